/*
 * Holds the XML texts of one sales invoice as an Entity Framework entity, reached through the
 * ListInvoiceSalesXMLs set of InvoicesEntities.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// XML texts for one sales invoice, one row per InvoiceSaleId.
    /// </summary>
    public class ListInvoiceSalesXML
    {
        /// <summary>
        /// Needed because InvoiceSaleId does not match the Id or ListInvoiceSalesXMLId key naming
        /// convention, so Entity Framework would otherwise find no key.
        /// </summary>
        [Key]
        public Guid InvoiceSaleId { get; set; }
        public string InvoiceXML { get; set; }
        public string InvoiceXMLSign { get; set; }
        public string InvoiceXMLSignCancel { get; set; }
        public string InvoiceXMLSignCQT { get; set; }
        public string TDiepXML { get; set; }
        public string InvoiceInfo { get; set; }
        public string InvoiceItemInfo { get; set; }
    }
}
