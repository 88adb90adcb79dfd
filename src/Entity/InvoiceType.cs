/*
 * Describes an invoice type by name, denominator, note and Specialized text, with an optional
 * Date. The list entities carry a nullable InvoiceTypeId of the same Guid type as this key.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public class InvoiceType
    {
        [Key]
        public Guid  InvoiceTypeId { get; set; }
        public string  NameInvoiceType { get; set; }
        public string DenominatorInvoiceType { get; set; }
        public string NoteInvoiceType { get; set; }
        public string Specialized { get; set; }
        public DateTime? Date { get; set; }

        public InvoiceType()
        {
        }
    }
}
