/*
 * Plain data holder with no logic of its own: text fields for the template, series, seller and
 * buyer come first, then decimal totals and amount groups. The property names are the keys the
 * stored JSON is matched against, so renaming one, or changing its casing where the serializer is
 * case-sensitive, can leave that value unread.
 */
namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// General information of an invoice, stored as JSON in the InvoiceInfo column of the XML
    /// tables. Amounts are nullable: a missing amount is not zero.
    /// </summary>
    public class InvoiceInfo
    {
        public string templateCode { get; set; }
        public string invoiceSeries { get; set; }
        public string currencyCode { get; set; }
        public string paymentMethodName { get; set; }
        public string invoiceNote { get; set; }
        public string DiscountNote { get; set; }
        public string OneVATTaxCode { get; set; }
        public string sellerLegalName { get; set; }
        public string sellerTaxCode { get; set; }
        public string sellerAddressLine { get; set; }
        public string sellerPhoneNumber { get; set; }
        public string sellerFax { get; set; }
        public string sellerEmail { get; set; }
        public string sellerWebsite { get; set; }
        public string sellerBankName { get; set; }
        public string sellerBankAccount { get; set; }
        public string sellerInfoOther1 { get; set; }
        public string sellerInfoOther2 { get; set; }
        public string sellerInfoOther3 { get; set; }
        public string sellerInfoOther4 { get; set; }
        public string buyerLegalName { get; set; }
        public string buyerTaxCode { get; set; }
        public string buyerAddressLine { get; set; }
        public string buyerContactPersonName { get; set; }
        public string buyerPhoneNumber { get; set; }
        public string buyerEmail { get; set; }
        public string buyerBankAccount { get; set; }
        public string buyerInfoOther { get; set; }
        public string buyerSHChieu { get; set; }
        public string buyerMDVQHNSach { get; set; }
        public string CCCDan { get; set; }
        public string totalAmountWithVATInWords { get; set; }
        /// <summary>
        /// Sums of these need explicit null handling: in C# a lifted sum such as totalService +
        /// totalOther is null when either operand is null, so 100 plus a missing value gives null,
        /// not 100.
        /// </summary>
        public decimal? totalAmountWithoutVAT { get; set; }
        public decimal? totalAmountWithoutVATDiscount { get; set; }
        public decimal? totalAmountVAT { get; set; }
        public decimal? totalDiscount { get; set; }
        public decimal? totalService { get; set; }
        public decimal? totalOther { get; set; }
        public decimal? totalPlanes { get; set; }
        public decimal? totalPay { get; set; }
        /// <summary>
        /// This untagged triple (amount without VAT, VAT amount, amount with VAT) is repeated below
        /// once per suffix. Each field is independent, so one suffix can be filled while the others
        /// stay null.
        /// </summary>
        public decimal? AmountWithoutVAT { get; set; }
        public decimal? AmountVAT { get; set; }
        public decimal? AmountWithVAT { get; set; }
        public decimal? AmountWithoutVAT0 { get; set; }
        public decimal? AmountWithoutVAT5 { get; set; }
        public decimal? AmountWithoutVAT8 { get; set; }
        public decimal? AmountWithoutVAT10 { get; set; }
        public decimal? AmountVAT0 { get; set; }
        public decimal? AmountVAT5 { get; set; }
        public decimal? AmountVAT8 { get; set; }
        public decimal? AmountVAT10 { get; set; }
        public decimal? AmountWithVAT0 { get; set; }
        public decimal? AmountWithVAT5 { get; set; }
        public decimal? AmountWithVAT8 { get; set; }
        public decimal? AmountWithVAT10 { get; set; }
        /// <summary>
        /// Unlike the other groups, the KC group has no with-VAT field, only its without-VAT and
        /// VAT amounts. The X group has all three.
        /// </summary>
        public decimal? AmountWithoutVATKC { get; set; }
        public decimal? AmountVATKC { get; set; }
        public decimal? AmountWithoutVATX { get; set; }
        public decimal? AmountVATX { get; set; }
        public decimal? AmountWithVATX { get; set; }
    }
}
