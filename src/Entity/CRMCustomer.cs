using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// Customer of the CRM database, found by tax code; DownloadPermision and DownloadAmount allow
    /// the bulk download and bound it per run.
    /// </summary>
    public class CRMCustomer
    {
        [Key]
        public Guid CRMCustomerId { get; set; }
        public string TaxCode { get; set; }
        public string NameCustomer { get; set; }
        public string LegalRepresentative { get; set; }
        public string AddressTax { get; set; }
        public bool? DownloadPermision { get; set; }
        public int? DownloadAmount { get; set; }
    }
}
