using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// One CRM server of the CRM database: the name shown in "Link" and the connection string of
    /// its invoice database.
    /// </summary>
    public class CRMServer
    {
        [Key]
        public Guid CRMServerId { get; set; }
        public string ManagerSite { get; set; }
        public string ConnectionString { get; set; }
    }
}
