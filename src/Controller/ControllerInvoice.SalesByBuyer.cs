/*
 * Reads signed sales invoices for one buyer tax code and one invoice series from ListInvoiceSales,
 * sorted into three groups: completed, cancelled (HUY, or THAYTHE with PassiveInvoice true) and
 * error. Each variant filters on either the seller tax code or the parent customer id. It then
 * bounds the rows by invoice number, creation day or issue day. Every method opens its own
 * InvoicesEntities for the given CRMServerId, runs one query, materializes it with ToList and
 * disposes the context, so calls share no state and can run in any order. Every result is ordered
 * by InvoiceNumber ascending.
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
        #region Hoá đơn sai sót
        /// <summary>
        /// Cancelled group by invoice number for one parent customer. Both bounds are inclusive, so
        /// fromNumber 5 and toNumber 5 returns only invoice number 5's rows, and fromNumber greater
        /// than toNumber returns an empty list. A row qualifies when AdjustmentType is HUY, or
        /// THAYTHE with PassiveInvoice true, and Flag is not checked.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberBuyerTaxCodeHuyParentId(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            // The context is created per call from CRMServerId and disposed when the block ends.
            // That is why the query is turned into a list before returning: a deferred query could
            // not be enumerated after disposal.
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber &&
                                               (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Error group by invoice number for one seller tax code. A row qualifies if its Flag
        /// equals loigui or its FlagStatus text equals either of the two error texts, so a row
        /// whose Flag holds another value still matches on the text alone. AdjustmentType is not
        /// checked, so a HUY row with an error status is returned here and by the cancelled queries
        /// too.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberBuyerTaxCodeLoi(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber &&
                                               (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// Same error test and inclusive number range as the seller form above, but rows are chosen
        /// by ParentCustomerId. Because sellerTaxCode is not filtered, rows with any seller under
        /// that parent qualify.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberBuyerTaxCodeLoiParentId(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber &&
                                               (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Completed group by creation day for one seller. Besides the signed, series and buyer
        /// filters, it requires Flag equal to cqtdagui and AdjustmentType other than HUY.
        /// TruncateTime on both sides compares calendar days only, so a row created late in the
        /// evening of the _datetimeto day is kept. Likewise, a _datetimefom carrying a time of day
        /// still includes that whole day.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterBuyerTaxCodeHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                // The database filter keeps completed invoices (Flag 3) that are not type 7. After
                // AsEnumerable, the second Where runs in memory and drops type 3 when
                // PassiveInvoice is exactly true, the rows the cancelled queries return. The list is
                // ordered again after that filter so callers still get it by invoice number.
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode
                && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY)
                    .OrderBy(i => i.InvoiceNumber).AsEnumerable().Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// ParentCustomerId form of the completed query above, with the same split between the
        /// database filter and the in-memory THAYTHE filter. The rows removed in memory are still
        /// read from the database first.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterBuyerTaxCodeHoanTatParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode
                && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY)
                    .OrderBy(i => i.InvoiceNumber).AsEnumerable().Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Cancelled group by creation day for one seller, with the same whole-day bounds as the
        /// completed query. Its adjustment test is the exact opposite of the completed query's two
        /// exclusions. It does not require Flag cqtdagui, though, so a row can land here whatever
        /// its Flag.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterBuyerTaxCodeHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode
                && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) &&
                                               (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// ParentCustomerId form of the cancelled query by creation day. All conditions sit in one
        /// database Where, so nothing is filtered in memory, unlike the completed queries.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterBuyerTaxCodeHuyParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) &&
                                             (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Error group by creation day for one seller. The day-only date bounds combine with the
        /// same Flag-or-FlagStatus test as the number-range error query, and neither a Flag
        /// cqtdagui nor an adjustment condition applies.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterBuyerTaxCodeLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode
                && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) &&
                                               (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// Parent-customer form of the error query by creation day. When nothing matches, the
        /// caller gets an empty list rather than null, since ToList always yields a list.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterBuyerTaxCodeLoiParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) &&
                                               (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        #endregion

        /// <summary>
        /// Completed group bounded by InvoiceIssuedDate rather than DateCreate, otherwise the same
        /// two-stage filter as the creation-day version. Flag cqtdagui and not HUY are checked in
        /// the database, then THAYTHE rows with PassiveInvoice true are removed in memory before
        /// the final sort. A row created in one period but issued in another is selected here by
        /// its issue day.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportBuyerTaxCodeHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY)
                    .OrderBy(i => i.InvoiceNumber).AsEnumerable().Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// Parent-customer form of the issue-day completed query; sellerTaxCode is not filtered, so
        /// rows from every seller under that parent can appear together.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportBuyerTaxCodeHoanTatParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY)
                    .OrderBy(i => i.InvoiceNumber).AsEnumerable().Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Cancelled group by issue day for one seller. Unlike the completed queries, Flag is not
        /// checked, so a row selected here by issue day may carry any sending status.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportBuyerTaxCodeHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) &&
                                               (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// Parent-customer form of the issue-day cancelled query, with inclusive whole-day bounds
        /// on InvoiceIssuedDate and the same HUY or passive THAYTHE test applied entirely in the
        /// database.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportBuyerTaxCodeHuyParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) &&
                                             (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
    }
}
