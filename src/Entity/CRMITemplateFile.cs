using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// Report template of an invoice series, with its logo and background pattern.
    /// </summary>
    public class CRMITemplateFile
    {
        [Key]
        public Guid CRMTemplateFileId { get; set; }
        public byte[] TemplateFile { get; set; }
        public bool? Logo { get; set; }
        public string LogoFile { get; set; }
        public bool? Blurred { get; set; }
        public string PatternBlurredFile { get; set; }
    }
}
