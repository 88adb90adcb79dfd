/*
 * Queries the ListInvoiceSales table for signed invoices of a given series and returns them sorted
 * by InvoiceNumber, grouped by the outcome the caller asks for: the HUY set, the error set, or the
 * completed set. Each method opens its own InvoicesEntities context for the given CRMServerId,
 * runs a single query, materializes it with ToList and disposes the context before returning.
 * Methods come in pairs that differ only in scope: sellerTaxCode matches on the seller's tax code,
 * while the ParentId variants match ParentCustomerId instead. The DateCreater methods filter on
 * DateCreate, the DateExport methods on InvoiceIssuedDate, and the Number methods on an
 * InvoiceNumber range.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DownloadCALVENIXInvoices.Entity;

namespace DownloadCALVENIXInvoices.Controller
{
    public static partial class ControllerInvoice
    {
        //--------------------------Hủy---------------------------
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            // The context is built per call from CRMServerId and is disposed by the using block,
            // so nothing is shared between calls.
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                // Both date bounds are compared after DbFunctions.TruncateTime, so the range is
                // whole days and inclusive at both ends. For example, if _datetimeto is 08:00 on
                // some day, a row created at 23:59 that same day is still returned. The HUY set is
                // any row with AdjustmentType HUY, plus THAYTHE rows whose PassiveInvoice is true.
                var _listInvoice = entities.ListInvoiceSales.Where(i=>i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode ==sellerTaxCode
                && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || ( i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                ).OrderBy(i => i.InvoiceNumber).ToList();
                // ToList has already run the query, so the caller gets a filled list that stays
                // valid after the context is disposed; when no row matches, the list is empty
                // rather than null.
                return _listInvoice;
            }                       
        }

        /// <summary>
        /// Same HUY-set query as GetListInvoiceSaleToDateCreaterHuy, scoped by ParentCustomerId
        /// instead of sellerTaxCode.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterHuyParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                // Only the scope test changes; the day-truncated DateCreate range and the
                // HUY-or-passive-THAYTHE condition are identical to the seller-scoped version.
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId ==ParentId
                && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice;
            }
        }
        /// <summary>
        /// Returns signed rows created within the day range that are marked as errored.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                // A row counts as an error if Flag equals loigui or FlagStatus exactly equals
                // either of the two literal status strings, so a row can qualify through the text
                // alone even when Flag holds another value. AdjustmentType is not checked, so a
                // HUY row can appear both here and in the HUY lists.
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice;
            }
        }
        /// <summary>
        /// Error-set query scoped by ParentCustomerId; otherwise identical to
        /// GetListInvoiceSaleToDateCreaterLoi.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateCreaterLoiParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId
                && DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto) && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice;
            }
        }
        //----------------------------Tải về| In ------------------------
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            // The completed set is built in two stages: the database filter first, then an
            // in-memory filter on the returned list.
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                // Unlike the DateCreater methods, the range here is on InvoiceIssuedDate. The
                // database keeps only rows whose Flag is cqtdagui and whose AdjustmentType is not
                // HUY.
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY
                ).OrderBy(i => i.InvoiceNumber).ToList();

                // This step drops THAYTHE rows with PassiveInvoice true. Together with the
                // database filter, this removes every row the HUY query would return for the same
                // range. The second OrderBy gives the same InvoiceNumber order as the query.
                return _listInvoice.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// ParentCustomerId-scoped version of GetListInvoiceSaleToDateExportHoanTat, with the same
        /// two-stage filter.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportHoanTatParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY
                ).OrderBy(i => i.InvoiceNumber).ToList();

                // Removes passive THAYTHE rows in memory, just as the seller-scoped version does,
                // so the two scopes classify rows the same way.
                return _listInvoice.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// HUY set by issue date: the same condition as GetListInvoiceSaleToDateCreaterHuy, but the
        /// range is applied to InvoiceIssuedDate instead of DateCreate.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                // Flag is not tested here, so HUY rows are returned whatever their Flag value;
                // this differs from the completed query, which requires cqtdagui.
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice;
            }
        }
        /// <summary>
        /// ParentCustomerId-scoped HUY set over the day-truncated InvoiceIssuedDate range.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportHuyParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice;
            }
        }
        /// <summary>
        /// Error set by issue date, using the same Flag-or-status-text test as
        /// GetListInvoiceSaleToDateCreaterLoi.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                // Because the error test ignores AdjustmentType and the completed test requires
                // Flag cqtdagui, a row flagged cqtdagui whose FlagStatus matches one of the error
                // strings appears in both the completed list and this one.
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice;
            }
        }
        /// <summary>
        /// ParentCustomerId-scoped error set over InvoiceIssuedDate.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportLoiParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto) && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice;
            }
        }
        /// <summary>
        /// Completed set selected by invoice number instead of date, narrowed further to one buyer
        /// by BuyerTaxCode.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberBuyerTaxCodeHoanTat(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                // The number bounds are inclusive, so fromNumber 5 and toNumber 7 return numbers
                // 5, 6 and 7 when they exist; if fromNumber is greater than toNumber, the result
                // is empty. No date filter applies, and BuyerTaxCode must match exactly.
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode
                && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY).OrderBy(i => i.InvoiceNumber).ToList();
                // This is the same in-memory exclusion of passive THAYTHE rows used by the
                // date-based completed queries.
                return _listInvoice.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// ParentCustomerId-scoped version of the buyer and number-range completed query.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberBuyerTaxCodeHoanTatParentId(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode
                && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// HUY set for one buyer within an inclusive InvoiceNumber range, scoped by sellerTaxCode.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToNumberBuyerTaxCodeHuy(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities entities = new InvoicesEntities(CRMServerId))
            {
                // Like the other HUY queries, this ignores Flag and date. It returns HUY rows plus
                // THAYTHE rows with PassiveInvoice true, limited to the number range and to
                // matching BuyerTaxCode.
                var _listInvoice = entities.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode
                && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
                return _listInvoice;
            }
        }
    }
}
