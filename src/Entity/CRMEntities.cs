using System.Data.Entity;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// The CRM database: its servers and customers.
    /// </summary>
    public class CRMEntities : DbContext
    {
        public CRMEntities(string connectionString) : base(connectionString)
        {
        }

        public DbSet<CRMServer> CRMServers { get; set; }
        public DbSet<CRMCustomer> CRMCustomers { get; set; }
    }
}
