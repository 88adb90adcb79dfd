/*
 * Describes a delivery note record as a separate type from ListDeliveryNote, with most of the same
 * fields under the Guid key DeliveryNoteAgencyId. ListDeliveryNoteAgencysXML uses a key of the
 * same name and type. This type lacks sellerTaxCode, BuyerEmail, BuyerSend, EmailSend,
 * OneVATTaxPercentage and OriginalDateCreate. It also lacks IsHoldDate, IsHoldStay, isUpload,
 * CRMOptions, CNDigitalSigntures and SignUSBTokenV, as well as Datetime, DateApproval and
 * DateCreate. It has a single Date in their place.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public class ListDeliveryNoteAgency
    {
        [Key]
        public Guid DeliveryNoteAgencyId { get; set; }
        /// <summary>
        /// ParentCustomerId is a nullable Guid here, so a row may exist without one, and code
        /// grouping by customer must handle null.
        /// </summary>
        public Guid? ParentCustomerId { get; set; }
        public Guid? UserCustomerId { get; set; }
        public string NameCustomer { get; set; }
        public Guid? CRMServiceId { get; set; }
        public Guid? InvoiceTypeId { get; set; }
        public string FlowTransactionId { get; set; }
        public int? Resend { get; set; }
        public string TemplateCode { get; set; }
        public string InvoiceSeries { get; set; }
        public string ContractNumber { get; set; }
        public int? InvoiceNumber { get; set; }
        /// <summary>
        /// invoiceIssuedDate, buyerTaxCode, buyerLegalName and sellerSignedPersonName start
        /// lowercase here but uppercase on ListDeliveryNote. Code moving values between the two
        /// types must account for the different casing.
        /// </summary>
        public DateTime? invoiceIssuedDate { get; set; }
        public string buyerTaxCode { get; set; }
        public string buyerLegalName { get; set; }
        public decimal? totalAmountWithoutVATDiscount { get; set; }
        public decimal? totalService { get; set; }
        public decimal? totalOther { get; set; }
        public decimal? TotalPay { get; set; }
        public string sellerSignedPersonName { get; set; }
        public int? AdjustmentType { get; set; }
        public Guid? OriginalInvoiceId { get; set; }
        public string OriginalInvoiceNote { get; set; }
        public int? OriginalInvoiceNumber { get; set; }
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
        public int? Flag { get; set; }
        public string FlagStatus { get; set; }
        public string MLTDiep { get; set; }
        public string MTDiep { get; set; }
        public string MTDTChieu { get; set; }
        public string MLoi { get; set; }
        public string MTa { get; set; }
        /// <summary>
        /// IsHold is the only hold flag here, so code shared with ListDeliveryNote cannot read
        /// IsHoldDate or IsHoldStay from this type.
        /// </summary>
        public bool? IsHold { get; set; }
        public bool? IsSendMail { get; set; }
        public string Status { get; set; }
        public bool? flagSign { get; set; }
        /// <summary>
        /// Date is the only timestamp on this type, so code that filters or sorts these records by
        /// time can use only this field.
        /// </summary>
        public DateTime? Date { get; set; }
        public bool? Active { get; set; }
    }
}
