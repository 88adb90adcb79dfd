using System;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using DownloadCALVENIXInvoices.Controller;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// The invoice database of one CRM server, or one of its yearly archive databases.
    /// </summary>
    public class InvoicesEntities : DbContext
    {
        /// <summary>
        /// Opens the invoice database that the CRM database names for this server.
        /// </summary>
        public InvoicesEntities(Guid CRMServerId) : base(ConnectionString(CRMServerId))
        {
        }

        /// <summary>
        /// Opens a yearly archive database on the archive host of App.config.
        /// </summary>
        public InvoicesEntities(string user, string database, string password)
            : base("Server=" + ConfigurationManager.AppSettings["ArchiveServer"] + ";Database=" + database + ";User Id=" + user + ";Password=" + password)
        {
        }

        /// <summary>
        /// The connection string of the server's invoice database, as the CRM database holds it.
        /// </summary>
        public static string ConnectionString(Guid CRMServerId)
        {
            return ControllerCRM.CRMServer().First(i => i.CRMServerId == CRMServerId).ConnectionString;
        }

        public DbSet<ListInvoiceGTGTOne> ListInvoiceGTGTOnes { get; set; }
        public DbSet<ListInvoiceGTGT> ListInvoiceGTGTs { get; set; }
        public DbSet<ListInvoiceSale> ListInvoiceSales { get; set; }
        public DbSet<ListInvoiceGTGTOneXML> ListInvoiceGTGTOneXMLs { get; set; }
        public DbSet<ListInvoiceGTGTsXML> ListInvoiceGTGTsXMLs { get; set; }
        public DbSet<ListInvoiceSalesXML> ListInvoiceSalesXMLs { get; set; }
        public DbSet<CRMIService> CRMIServices { get; set; }
        public DbSet<CRMITemplateFile> CRMITemplateFiles { get; set; }
        public DbSet<UsersCRMCustomer> UsersCRMCustomers { get; set; }
    }
}
