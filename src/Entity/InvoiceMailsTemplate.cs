/*
 * Holds a mail template as a title string and a body string, identified by the Guid key
 * InvoiceMailsTemplateMail.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public class InvoiceMailsTemplate
    {
        [Key]
        public Guid InvoiceMailsTemplateMail { get; set; }
        public string TitleContentSendMail { get; set; }
        public string ContentSendMail { get; set; }
        public InvoiceMailsTemplate()
        {
        }
    }
}
