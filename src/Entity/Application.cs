using System;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// Application that users and roles belong to.
    /// </summary>
    public class Application
    {
        public Guid ApplicationId { get; set; }
    }
}
