/*
 * Holds string payloads under InvoiceGTGTOneId, a key of the same name and type as
 * ListInvoiceGTGTOne's key. These are InvoiceXML with its Sign, SignCancel and SignCQT variants,
 * TDiepXML, InvoiceInfo and InvoiceItemInfo. InvoiceItemInfo here is a string, not the
 * InvoiceItemInfo class, so item data must be parsed out of it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public class ListInvoiceGTGTOneXML
    {
        [Key]
        public Guid InvoiceGTGTOneId { get; set; }
        public string InvoiceXML { get; set; }
        public string InvoiceXMLSign { get; set; }
        public string InvoiceXMLSignCancel { get; set; }
        public string InvoiceXMLSignCQT { get; set; }
        public string TDiepXML { get; set; }
        public string InvoiceInfo { get; set; }
        public string InvoiceItemInfo { get; set; }
    }
}
