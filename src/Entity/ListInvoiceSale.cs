/*
 * Entity Framework row of the ListInvoiceSales set. Nearly every column is nullable, so a missing
 * value reads as null rather than zero, false or the empty Guid. No navigation properties are
 * declared, so related rows are reached only by joining on these ids in a query.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// Sales invoice header. Its XML sits in ListInvoiceSalesXML under InvoiceSaleId.
    /// </summary>
    public class ListInvoiceSale
    {
        /// <summary>
        /// Entity Framework's naming convention looks only for Id or ListInvoiceSaleId, so without
        /// this attribute the model has no key and fails to build.
        /// </summary>
        [Key]
        public Guid InvoiceSaleId { get; set; }
        public Guid? ParentCustomerId { get; set; }
        public Guid? UserCustomerId { get; set; }
        public string NameCustomer { get; set; }
        public Guid? CRMServiceId { get; set; }
        public Guid? InvoiceTypeId { get; set; }
        public string FlowTransactionId { get; set; }
        public int? Resend { get; set; }
        public string sellerTaxCode { get; set; }
        public string TemplateCode { get; set; }
        public string InvoiceSeries { get; set; }
        public string ContractNumber { get; set; }
        public int? InvoiceNumber { get; set; }
        public DateTime? InvoiceIssuedDate { get; set; }
        public bool? ListActive { get; set; }
        public string ListNumber { get; set; }
        public DateTime? ListDate { get; set; }
        public string BuyerTaxCode { get; set; }
        public string BuyerLegalName { get; set; }
        public string BuyerEmail { get; set; }
        public string BuyerSend { get; set; }
        public string EmailSend { get; set; }
        public decimal? OneVATTaxPercentage { get; set; }
        /// <summary>
        /// These decimal? amounts keep null distinct from 0. A LINQ Sum over them skips null rows
        /// rather than counting them as zero.
        /// </summary>
        public decimal? totalAmountWithoutVATDiscount { get; set; }
        public decimal? totalService { get; set; }
        public decimal? totalOther { get; set; }
        public decimal? TotalPay { get; set; }
        public string SellerSignedPersonName { get; set; }
        /// <summary>
        /// Holds E_INVOICEADJUSTMENTTYPE values as a plain int, so queries compare against a cast.
        /// For example, AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY matches 7, and a null
        /// row matches nothing.
        /// </summary>
        public int? AdjustmentType { get; set; }
        public Guid? OriginalInvoiceId { get; set; }
        public string OriginalInvoiceNote { get; set; }
        public DateTime? OriginalDateCreate { get; set; }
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
        /// <summary>
        /// Holds flagTracuuAdmin values as an int: (int)flagTracuuAdmin.loigui is 2 and cqtdagui is
        /// 3. Other numbers have no enum name.
        /// </summary>
        public int? Flag { get; set; }
        public string FlagStatus { get; set; }
        public string MLTDiep { get; set; }
        public string MTDiep { get; set; }
        public string MTDTChieu { get; set; }
        public string MLoi { get; set; }
        public string MTa { get; set; }
        public bool? IsHold { get; set; }
        public bool? IsHoldDate { get; set; }
        public bool? IsHoldStay { get; set; }
        public bool? IsSendMail { get; set; }
        public bool? isUpload { get; set; }
        public string Status { get; set; }
        public bool? flagSign { get; set; }
        /// <summary>
        /// Three-state, so a check written as Active == true, like the one ValidateUser makes for
        /// users, treats null as inactive.
        /// </summary>
        public bool? Active { get; set; }
        public string CRMOptions { get; set; }
        public string CNDigitalSigntures { get; set; }
        public DateTime? Datetime { get; set; }
        public DateTime? DateApproval { get; set; }
        public string SignUSBTokenV { get; set; }
        public DateTime? DateCreate { get; set; }
    }
}
