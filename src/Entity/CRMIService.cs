using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// An invoice series of a seller in the invoice database, with its invoice type and signature
    /// settings.
    /// </summary>
    public class CRMIService
    {
        [Key]
        public Guid CRMServiceId { get; set; }
        public Guid? InvoiceTypeId { get; set; }
        public string sellerTaxCode { get; set; }
        public string sellerLegalName { get; set; }
        public string invoiceSeries { get; set; }
        public string CNDigitalSigntures { get; set; }
    }
}
