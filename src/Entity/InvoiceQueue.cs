/*
 * Describes one queued item for a customer. It holds a Resend counter, the IDSend and TypeSend
 * pair, message codes and text (MLTDiep, MTDiep, MTDTChieu, MLoi, MTa), the raw TDiepXML string
 * and a time. The message fields share names and the string type with the invoice list entities.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public  class InvoiceQueue
    {
        [Key]
        public Guid InvoiceQueueID { get; set; }
        public Guid? ParentCustomerId { get; set; }
        public Guid? UserCustomerId { get; set; }
        public string NameCustomer { get; set; }
        public int? Resend { get; set; }
        public Guid? IDSend { get; set; }
        public string TypeSend { get; set; }
        public string MLTDiep { get; set; }
        public string MTDiep { get; set; }
        public string MTDTChieu { get; set; }
        public string MLoi { get; set; }
        public string MTa { get; set; }
        public string TDiepXML { get; set; }
        public DateTime? Datetime { get; set; }

        public InvoiceQueue()
        {
        }
    }
}
