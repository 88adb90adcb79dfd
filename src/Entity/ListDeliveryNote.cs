/*
 * Describes one delivery note record for a customer. It holds template, series and number, buyer
 * details and mail targets, totals, and the Original* reference fields. It also holds the message
 * codes MLTDiep, MTDiep, MTDTChieu, MLoi and MTa, and nullable flags and dates for signing,
 * holding, mailing, upload and approval. ListDeliveryNotesXML uses a Guid key named
 * DeliveryNoteId, the same name and type as this record's key, for its string payloads.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public class ListDeliveryNote
    {
        [Key]
        public Guid DeliveryNoteId { get; set; }
        public Guid? ParentCustomerId { get; set; }
        public Guid? UserCustomerId { get; set; }
        public string NameCustomer { get; set; }
        /// <summary>
        /// CRMServiceId and InvoiceTypeId are nullable Guids. InvoiceTypeId has the same type as
        /// InvoiceType's key, but no navigation property links them here, so reading the type takes
        /// a separate lookup.
        /// </summary>
        public Guid? CRMServiceId { get; set; }
        public Guid? InvoiceTypeId { get; set; }
        public string FlowTransactionId { get; set; }
        public int? Resend { get; set; }
        public string sellerTaxCode { get; set; }
        public string TemplateCode { get; set; }
        public string InvoiceSeries { get; set; }
        public string ContractNumber { get; set; }
        /// <summary>
        /// InvoiceNumber is int? while TemplateCode and InvoiceSeries are strings. Sorting or
        /// comparing on the number is numeric, while the other two compare as text.
        /// </summary>
        public int? InvoiceNumber { get; set; }
        public DateTime? InvoiceIssuedDate { get; set; }
        public string BuyerTaxCode { get; set; }
        public string BuyerLegalName { get; set; }
        public string BuyerEmail { get; set; }
        public string BuyerSend { get; set; }
        public string EmailSend { get; set; }
        public decimal? OneVATTaxPercentage { get; set; }
        public decimal? totalAmountWithoutVATDiscount { get; set; }
        public decimal? totalService { get; set; }
        public decimal? totalOther { get; set; }
        public decimal? TotalPay { get; set; }
        public string SellerSignedPersonName { get; set; }
        /// <summary>
        /// AdjustmentType and StyleAdjust are plain nullable ints with no enum. The meaning of each
        /// value lives in the code that sets and reads them.
        /// </summary>
        public int? AdjustmentType { get; set; }
        /// <summary>
        /// The Original* fields keep their own copies of another invoice's Guid, number, date,
        /// template, series and note. Their values stay as stored here whatever happens to the
        /// record they name.
        /// </summary>
        public Guid? OriginalInvoiceId { get; set; }
        public string OriginalInvoiceNote { get; set; }
        public int? OriginalInvoiceNumber { get; set; }
        public DateTime? OriginalDateCreate { get; set; }
        public string OriginalTemplateCode { get; set; }
        public string OriginalInvoiceSeries { get; set; }
        public string additionalReferenceDesc { get; set; }
        public DateTime? additionalReferenceDate { get; set; }
        public int? StyleAdjust { get; set; }
        public bool? IsInvoiceConvert { get; set; }
        public DateTime? DateInvoiceConvert { get; set; }
        public bool? PassiveInvoice { get; set; }
        public bool? isSign { get; set; }
        public string MCCQT { get; set; }
        /// <summary>
        /// Flag is int? and FlagStatus a string kept beside it; nothing in this class ties one
        /// value to the other.
        /// </summary>
        public int? Flag { get; set; }
        public string FlagStatus { get; set; }
        public string MLTDiep { get; set; }
        public string MTDiep { get; set; }
        public string MTDTChieu { get; set; }
        public string MLoi { get; set; }
        public string MTa { get; set; }
        /// <summary>
        /// The hold, mail, upload, sign and active flags are bool?, so each has three states. Test
        /// them with == true or == false rather than treating null as either.
        /// </summary>
        public bool? IsHold { get; set; }
        public bool? IsHoldDate { get; set; }
        public bool? IsHoldStay { get; set; }
        public bool? IsSendMail { get; set; }
        public bool? isUpload { get; set; }
        public string Status { get; set; }
        public bool? flagSign { get; set; }
        public bool? Active { get; set; }
        public string CRMOptions { get; set; }
        /// <summary>
        /// CNDigitalSigntures, CRMOptions and SignUSBTokenV are plain strings; any structure inside
        /// them is left to the code that writes them.
        /// </summary>
        public string CNDigitalSigntures { get; set; }
        public DateTime? Datetime { get; set; }
        public DateTime? DateApproval { get; set; }
        public string SignUSBTokenV { get; set; }
        public DateTime? DateCreate { get; set; }
    }
}
