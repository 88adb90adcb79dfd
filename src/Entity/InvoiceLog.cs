/*
 * Records a log entry, with EventLog text, an Active flag and a time, for a customer. Because
 * [Key] sits on ParentCustomerId, a key-based table holds at most one row per ParentCustomerId.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public  class InvoiceLog
    {
        [Key]
        public Guid ParentCustomerId { get; set; }
        public Guid? UserCustomerId { get; set; }
        public string NameCustomer { get; set; }
        public string EventLog { get; set; }
        public bool? Active { get; set; }
        public DateTime? Datetime { get; set; }
        public InvoiceLog()
        {
        }
    }
}
