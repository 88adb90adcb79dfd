/*
 * Holds string payloads under DeliveryNoteId, a key of the same name and type as
 * ListDeliveryNote's key. These are InvoiceXML with its Sign, SignCancel and SignCQT variants,
 * TDiepXML, InvoiceInfo and InvoiceItemInfo. InvoiceItemInfo here is a string, not the
 * InvoiceItemInfo class, so item data must be parsed out of it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public class ListDeliveryNotesXML
    {
        [Key]
        public Guid DeliveryNoteId { get; set; }
        public string InvoiceXML { get; set; }
        public string InvoiceXMLSign { get; set; }
        public string InvoiceXMLSignCancel { get; set; }
        public string InvoiceXMLSignCQT { get; set; }
        public string TDiepXML { get; set; }
        public string InvoiceInfo { get; set; }
        public string InvoiceItemInfo { get; set; }
    }
}
