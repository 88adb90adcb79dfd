/*
 * Holds one invoice line as a plain data object. It carries codes and names, unit, price and
 * quantities, lot and due date, and discount, VAT and adjustment values, plus nested
 * InvoiceItemHHDTrung entries in ListHHDTrung. Every number, date and flag is nullable, so an
 * unset value stays null instead of reading as zero or false. The [Key] on InvoiceItemId marks the
 * identity for stores that read data annotations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public class InvoiceItemInfo
    {
        [Key]
        public Guid InvoiceItemId { get; set; }

        public int? lineNumber { get; set; }
        public string itemCode { get; set; }
        public string itemName { get; set; }
        public string unitName { get; set; }
        /// <summary>
        /// unitPrice, the quantity fields and the amounts are decimal?. Lifted arithmetic on them
        /// gives null when any operand is null: 2m * unitPrice is null while unitPrice is unset.
        /// Use GetValueOrDefault or a null check when totalling lines.
        /// </summary>
        public decimal? unitPrice { get; set; }
        public decimal? Quantities { get; set; }
        public decimal? QuantitiesExport { get; set; }
        public decimal? QuantitiesReceive { get; set; }
        public decimal? TotalAmountWithoutVat { get; set; }
        public string LotNumber { get; set; }
        public DateTime? DueDate { get; set; }
        public bool? promotion { get; set; }
        public bool? checkService { get; set; }
        public decimal? discountPercentage { get; set; }
        public decimal? TotalAmount { get; set; }
        public decimal? discountAmount { get; set; }
        public decimal? vatPercentage { get; set; }
        public string vatDescription { get; set; }
        public decimal? vatAmount { get; set; }
        public string vatcode { get; set; }
        public decimal? adjustmentVatAmount { get; set; }
        public DateTime? Datetime { get; set; }
        public int? Tchat { get; set; }
        public int? StyleAdjust { get; set; }
        public string TchatName { get; set; }
        public bool? EditIntoMoney { get; set; }
        public bool? EditIntoVatMoney { get; set; }
        /// <summary>
        /// The constructor leaves this list unset, so it is null until a caller assigns one. Check
        /// for null before adding to it or iterating it.
        /// </summary>
        public List<InvoiceItemHHDTrung> ListHHDTrung { get; set; }

        public string SKhung { get; set; }
        public string SMay { get; set; }
        public string BKSPTVChuyen { get; set; }
        public string TNGHang { get; set; }
        public string DCNGHang { get; set; }
        public string MSTNGHang { get; set; }
        public string MDDNGHang { get; set; }

        public InvoiceItemInfo()
        {
        }

    }
    /// <summary>
    /// Carries three string values per entry and has no [Key]. Here it appears only as an element
    /// of ListHHDTrung.
    /// </summary>
    public class InvoiceItemHHDTrung
    {
        public string LHHDTrung { get; set; }
        public string TTruong { get; set; }
        public string DLieu { get; set; }

        public InvoiceItemHHDTrung()
        {
        }
    }
}
