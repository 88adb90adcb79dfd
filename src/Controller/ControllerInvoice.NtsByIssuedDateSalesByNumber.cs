/*
 * Queries signed invoice rows for one invoice series from the database chosen by CRMServerId and
 * returns them as lists sorted by InvoiceNumber. Each method runs one LINQ to Entities filter in
 * the database that combines three parts: a scope (seller tax code, seller plus buyer tax code, or
 * ParentCustomerId), a range (whole days of InvoiceIssuedDate or DateCreate, or an inclusive
 * InvoiceNumber span) and a status group. The HoanTat group keeps rows flagged cqtdagui that are
 * neither HUY nor THAYTHE with PassiveInvoice true. The Huy group holds exactly those HUY and
 * passive THAYTHE rows and does not test Flag, and the Loi group matches the loigui flag or either
 * of two FlagStatus texts. The methods share no state, so they can be called in any order, and
 * each opens and disposes its own context.
 */
using DownloadCALVENIXInvoices.Entity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;


namespace DownloadCALVENIXInvoices.Controller
{
    public static partial class ControllerInvoice
    {

        #region GELISTINVOICE_GTGT_BY_DATE_BUYER
        /// <summary>
        /// Returns HoanTat ListInvoiceGTGT rows for one seller and buyer pair, filtered in two
        /// stages: the database query does most of the work, and the passive THAYTHE exclusion runs
        /// afterwards in memory.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateExportBuyerTaxCodeHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            // Each call creates and disposes its own context, and ToList runs inside the using
            // block, so the returned list is fully loaded before the context is disposed.
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // TruncateTime on both sides compares by calendar day, so the range includes both
                // end days in full. An invoice issued at 17:30 on the "to" day passes because both
                // values truncate to that day's midnight; a plain comparison against a "to" value
                // of midnight would drop it. A "from" day later than the "to" day yields an empty
                // list. HUY rows are excluded here in SQL.
                var temp = Edbc.ListInvoiceGTGTs.Where(
                                                            i =>
                                                                  i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode &&
                                                                  DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                                                                  &&
                                                                  DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui

                                                                    && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY

                                                      ).OrderBy(i => i.InvoiceNumber).ToList();

                // This second filter runs over the loaded list and drops only THAYTHE rows whose
                // PassiveInvoice equals true. For example, rows (1, THAYTHE, passive true), (2,
                // THAYTHE, passive false) and (3, other type) come back as 2 and 3. The result is
                // sorted by InvoiceNumber and is an empty list, not null, when nothing remains.
                return temp.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Returns the rows that the HoanTat methods exclude by adjustment type: HUY rows plus
        /// THAYTHE rows with PassiveInvoice true. There is no Flag condition, so these rows come
        /// back whatever their Flag, while HoanTat also requires cqtdagui.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateExportHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // Uses the same day-truncated issued-date range as the HoanTat query. The OR keeps
                // a row that is HUY, or that is THAYTHE with PassiveInvoice true; a THAYTHE row
                // with PassiveInvoice false is not returned.
                var temp = Edbc.ListInvoiceGTGTs.Where(
                                                                   i =>
                                                                         i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                                                                         DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                                                                         &&
                                                                         DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                                                                         && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                                                             ).OrderBy(i => i.InvoiceNumber).ToList();
                // Already ordered by InvoiceNumber in the query; the list is empty, not null, when
                // no row matches.
                return temp;
            }
        }

        /// <summary>
        /// Same as the seller-level Huy query, but also restricted to one BuyerTaxCode.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateExportBuyerTaxCodeHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // BuyerTaxCode must equal buyerTaxCode exactly, in addition to the seller tax code
                // and series, so invoices of other buyers of the same seller are left out.
                var temp = Edbc.ListInvoiceGTGTs.Where(
                                                      i =>
                                                            i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode &&
                                                            DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                                                            &&
                                                            DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                                                             && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                                          ).OrderBy(i => i.InvoiceNumber).ToList();
                return temp;
            }
        }

        /// <summary>
        /// Returns signed rows in an error state within the issued-date range for one seller and
        /// series.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateExportLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // The three error tests are ORed, so one is enough: Flag equal to loigui, or
                // FlagStatus equal to either literal text as written. There is no AdjustmentType
                // test, so a HUY row in error appears both here and in the Huy lists.
                var temp = Edbc.ListInvoiceGTGTs.Where(
                                                                   i =>
                                                                         i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                                                                         DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                                                                         &&
                                                                         DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)

                                                                          && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                                                      ).OrderBy(i => i.InvoiceNumber).ToList();

                // The list is sorted by InvoiceNumber from the query; no second in-memory pass is
                // applied to error rows.
                return temp;
            }
        }

        /// <summary>
        /// Buyer-level version of the Loi query; it also requires an exact BuyerTaxCode match.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateExportBuyerTaxCodeLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // Same filter as the seller-level Loi query, plus the BuyerTaxCode equality.
                var temp = Edbc.ListInvoiceGTGTs.Where(
                                                      i =>
                                                            i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode &&
                                                            DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                                                            &&
                                                            DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)

                                                             && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                                          ).OrderBy(i => i.InvoiceNumber).ToList();
                return temp;
            }
        }


        #endregion

        #region GELISTINVOICE_BY_NUMBER

        /// <summary>
        /// Selects ListInvoiceSale rows by number instead of date, using the same HoanTat rules and
        /// two-stage filtering as the date-based HoanTat queries.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberHoanTat(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // The number range is inclusive at both ends. From 100 to 105 can return numbers
                // 100 through 105, equal bounds return at most one number, and a "from" greater
                // than "to" returns an empty list. Dates play no part in this filter.
                var temp = Edbc.ListInvoiceSales.Where(
                                                            i =>
                                                                  i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                                                                  i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber
                                                                  &&
                                                                   i.Flag == (int)flagTracuuAdmin.cqtdagui

                                                                    && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY

                                                      ).OrderBy(i => i.InvoiceNumber).ToList();

                // Removes THAYTHE rows with PassiveInvoice true from the loaded rows, keeping the
                // InvoiceNumber order.
                return temp.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Same as the by-number HoanTat query, but scoped by ParentCustomerId instead of
        /// sellerTaxCode, so rows under that parent match whatever their seller tax code.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberHoanTatParentId(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // ParentCustomerId replaces the seller tax code test; the series, signature,
                // number range, cqtdagui flag and non-HUY tests are unchanged.
                var temp = Edbc.ListInvoiceSales.Where(
                                                            i =>
                                                                  i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId &&
                                                                  i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber
                                                                  &&
                                                                   i.Flag == (int)flagTracuuAdmin.cqtdagui

                                                                    && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY

                                                      ).OrderBy(i => i.InvoiceNumber).ToList();

                // The same in-memory exclusion of passive THAYTHE rows as the other HoanTat
                // methods.
                return temp.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Number-range version of the seller-level Huy query; it returns HUY and passive THAYTHE
        /// rows regardless of Flag.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberHuy(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // The inclusive InvoiceNumber span takes the place of the date range; the
                // adjustment-type OR matches the date-based Huy queries.
                var temp = Edbc.ListInvoiceSales.Where(
                                                                   i =>
                                                                         i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                                                                  i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber
                                                                         && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                                                             ).OrderBy(i => i.InvoiceNumber).ToList();
                // Sorted by InvoiceNumber from the query; empty when nothing matches.
                return temp;
            }
        }

        /// <summary>
        /// Huy rows by number range under one ParentCustomerId instead of one seller tax code.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberHuyParentId(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                var temp = Edbc.ListInvoiceSales.Where(
                                                                   i =>
                                                                         i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId &&
                                                                 i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber
                                                                         && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                                                             ).OrderBy(i => i.InvoiceNumber).ToList();
                return temp;
            }
        }

        /// <summary>
        /// Number-range version of the seller-level Loi query, with the same three ORed error tests
        /// and no AdjustmentType test.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberLoi(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // A row passes if its number lies in the inclusive span and any one error test
                // holds.
                var temp = Edbc.ListInvoiceSales.Where(
                                                                   i =>
                                                                         i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                                                                  i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber

                                                                          && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                                                      ).OrderBy(i => i.InvoiceNumber).ToList();

                return temp;
            }
        }

        /// <summary>
        /// Loi rows by number range under one ParentCustomerId instead of one seller tax code.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberLoiParentId(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                var temp = Edbc.ListInvoiceSales.Where(
                                                                   i =>
                                                                         i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId &&
                                                                  i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber

                                                                          && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                                                      ).OrderBy(i => i.InvoiceNumber).ToList();

                return temp;
            }
        }


        #endregion

        #region GELISTINVOICE_BY_DATE_CREATOR

        /// <summary>
        /// HoanTat rows by creation day: DateCreate is truncated and compared in place of
        /// InvoiceIssuedDate. Results are still ordered by InvoiceNumber, not by date.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // Both DateCreate bounds are truncated, so every row created on the first or last
                // day of the range is included.
                var temp = Edbc.ListInvoiceSales.Where(
                                                            i =>
                                                                  i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                                                                  DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom)
                                                                  &&
                                                                  DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui

                                                                    && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY

                                                      ).OrderBy(i => i.InvoiceNumber).ToList();

                // A second pass drops passive THAYTHE rows from the loaded list, as in the other
                // HoanTat methods.
                return temp.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Creation-day HoanTat query scoped by ParentCustomerId instead of sellerTaxCode; the rest
        /// of the filter matches the seller-level version.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterHoanTatParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities Edbc = new InvoicesEntities(CRMServerId))
            {
                // Combines the ParentCustomerId scope with the truncated DateCreate range, the
                // cqtdagui flag and the non-HUY test in one database query.
                var temp = Edbc.ListInvoiceSales.Where(
                                                            i =>
                                                                  i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId &&
                                                                  DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom)
                                                                  &&
                                                                  DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui

                                                                    && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY

                                                      ).OrderBy(i => i.InvoiceNumber).ToList();

                // Drops passive THAYTHE rows in memory and returns the rest sorted by
                // InvoiceNumber; the list is empty, not null, when nothing remains.
                return temp.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        #endregion

    }
}
