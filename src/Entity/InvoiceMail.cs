/*
 * Stores mail-sending settings for a customer: server, account, password, port and protocol, with
 * an Active flag and a time. Port is a string, so code that opens a connection must parse it to a
 * number and handle text that does not parse.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public class InvoiceMail
    {
        [Key]
        public Guid InvoiceMailId { get; set; }
        public Guid? ParentCustomerId { get; set; }
        public Guid? UserCustomerId { get; set; }
        public string NameCustomer { get; set; }
        public string SMTPServer { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public string Port { get; set; }
        public string protocol { get; set; }
        public DateTime? Datetime { get; set; }
        public bool? Active { get; set; }

        public InvoiceMail()
        {
           
        }
    }
}
