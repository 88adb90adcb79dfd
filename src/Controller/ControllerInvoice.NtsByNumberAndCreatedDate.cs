/*
 * Reads signed ListInvoiceGTGT rows for one seller tax code and invoice series from the database
 * chosen by CRMServerId, and groups them three ways, named HoanTat, Huy and Loi. Each group can be
 * selected by an inclusive invoice-number range or by a DateCreate day range, with or without an
 * exact BuyerTaxCode match. HoanTat can also be selected by an InvoiceIssuedDate day range. Each
 * method opens its own InvoicesEntities, runs one query, materializes it with ToList before the
 * context is disposed, and returns it ordered by InvoiceNumber. The methods share no state and
 * need no call order.
 */
using DownloadCALVENIXInvoices.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DownloadCALVENIXInvoices.Controller
{
    public static partial class ControllerInvoice
    {
        /// <summary>
        /// Returns signed invoices in the inclusive number range whose Flag is cqtdagui and whose
        /// AdjustmentType is not HUY, minus THAYTHE rows with PassiveInvoice true. Those removed
        /// rows are the ones the Huy queries accept, so no row appears in both this list and a Huy
        /// list. A fromNumber larger than toNumber yields an empty list.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToNumberHoanTat(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                // Comparing with == true keeps only rows whose isSign is true. Every condition
                // here is translated to SQL and run by ToList while the context is still open, so
                // only matching rows are loaded.
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType!=(int)E_INVOICEADJUSTMENTTYPE.HUY).OrderBy(i => i.InvoiceNumber).ToList();
                // This second filter runs in memory over the loaded list. PassiveInvoice != true
                // keeps THAYTHE rows whose PassiveInvoice is anything but true. For example, a
                // THAYTHE row with PassiveInvoice true is dropped here and is returned instead by
                // GetListInvoiceNTSToNumberHuy.
                return (invoices.Where(i => i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.THAYTHE || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice != true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }


        /// <summary>
        /// Same selection as GetListInvoiceNTSToNumberHoanTat, narrowed to rows whose BuyerTaxCode
        /// equals buyerTaxCode exactly.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToNumberBuyerTaxCodeHoanTat(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType!=(int)E_INVOICEADJUSTMENTTYPE.HUY).OrderBy(i => i.InvoiceNumber).ToList();
                return (invoices.Where(i => i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.THAYTHE || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice != true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Returns signed invoices in the inclusive number range that are either HUY or THAYTHE
        /// with PassiveInvoice true. Unlike the HoanTat queries, Flag is not checked, so a row
        /// qualifies whatever its Flag value.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToNumberHuy(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                // The whole condition, including the adjustment-type test, is translated to SQL,
                // so no in-memory pass follows and the list is returned as loaded.
                var invoices = _context.ListInvoiceGTGTs
                     .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)))
                     .OrderBy(i => i.InvoiceNumber).ToList();
                return invoices;
            }
        }

        /// <summary>
        /// Buyer-filtered form of GetListInvoiceNTSToNumberHuy; it adds an exact BuyerTaxCode match
        /// and is otherwise the same.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToNumberBuyerTaxCodeHuy(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                var invoices = _context.ListInvoiceGTGTs
                     .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)))
                     .OrderBy(i => i.InvoiceNumber).ToList();
                return invoices;
            }
        }

        /// <summary>
        /// Returns signed invoices in the inclusive number range marked as failed, either by Flag
        /// equal to loigui or by FlagStatus equal to one of two literal texts. AdjustmentType is
        /// not tested, so a HUY or THAYTHE row can appear both here and in a Huy list.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToNumberLoi(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {

            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                // The FlagStatus texts are compared for exact equality in SQL. A stored value that
                // differs in spelling or spacing does not match, and whether letter case matters
                // depends on the database collation.
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi"))
                    .OrderBy(i => i.InvoiceNumber).ToList();
                return invoices;
            }
        }


        /// <summary>
        /// Buyer-filtered form of GetListInvoiceNTSToNumberLoi, with the same Flag and FlagStatus
        /// tests.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToNumberBuyerTaxCodeLoi(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi"))
                    .OrderBy(i => i.InvoiceNumber).ToList();
                return invoices;
            }
        }

        /// <summary>
        /// Date-based counterpart of GetListInvoiceNTSToNumberHoanTat. The number range is replaced
        /// by a DateCreate range, while the Flag, HUY and PassiveInvoice rules stay the same.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateCreaterHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {

            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                // DbFunctions.TruncateTime drops the time part on both sides in SQL, so the range
                // covers whole days and is inclusive at both ends. For example, _datetimefom at
                // 15:00 on one day and _datetimeto at 08:00 two days later still take rows created
                // at 00:10 on the first day and at 23:50 on the last. These calls only work inside
                // the EF query, so they cannot move after ToList.
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY)
                    .OrderBy(i => i.InvoiceNumber).ToList();
                // Applies the same in-memory removal of THAYTHE rows with PassiveInvoice true as
                // the number-based HoanTat query.
                return (invoices.Where(i => i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.THAYTHE || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice != true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Adds an exact BuyerTaxCode match to GetListInvoiceNTSToDateCreaterHoanTat.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateCreaterBuyerTaxCodeHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode==buyerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY)
                    .OrderBy(i => i.InvoiceNumber).ToList();
                return (invoices.Where(i => i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.THAYTHE || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice != true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Returns HUY rows, and THAYTHE rows with PassiveInvoice true, whose DateCreate day falls
        /// within the range. As with the number-based Huy query, Flag is ignored.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateCreaterHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)))
                   .OrderBy(i => i.InvoiceNumber).ToList();
                return invoices;
            }
        }

        /// <summary>
        /// Buyer-filtered form of GetListInvoiceNTSToDateCreaterHuy, with the same whole-day range.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateCreaterBuyerTaxCodeHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode==buyerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)))
                   .OrderBy(i => i.InvoiceNumber).ToList();
                return invoices;
            }
        }

        /// <summary>
        /// Returns failed-send rows by DateCreate day range. It uses the same loigui and FlagStatus
        /// tests as GetListInvoiceNTSToNumberLoi and has no adjustment-type filter.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateCreaterLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && (i.Flag==(int)flagTracuuAdmin.loigui||i.FlagStatus=="Lỗi gửi" || i.FlagStatus == "Đã có lỗi"))
                  .OrderBy(i => i.InvoiceNumber).ToList();
                return invoices;
            }
        }

        /// <summary>
        /// Adds an exact BuyerTaxCode match to GetListInvoiceNTSToDateCreaterLoi.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateCreaterBuyerTaxCodeLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode==buyerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi"))
                  .OrderBy(i => i.InvoiceNumber).ToList();
                return invoices;
            }
        }
        /// <summary>
        /// Like GetListInvoiceNTSToDateCreaterHoanTat, but filters on InvoiceIssuedDate instead of
        /// DateCreate, so a row created on one day and issued on another is chosen by its issue
        /// day. It is the only query here that uses InvoiceIssuedDate, and it has no buyer, Huy or
        /// Loi form.
        /// </summary>
        public static List<ListInvoiceGTGT> GetListInvoiceNTSToDateExportHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {

            using (InvoicesEntities _context = new InvoicesEntities(CRMServerId))
            {
                // Truncation makes the InvoiceIssuedDate range whole-day and inclusive; rows whose
                // InvoiceIssuedDate is null in the database fail the SQL comparison and are left
                // out.
                var invoices = _context.ListInvoiceGTGTs.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType!=(int)E_INVOICEADJUSTMENTTYPE.HUY)
                    .OrderBy(i => i.InvoiceNumber).ToList();
                // Applies the same in-memory PassiveInvoice rule and sorts by InvoiceNumber, so
                // the list comes back in number order, not issue order.
                return (invoices.Where(i => i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.THAYTHE || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice != true))).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

    }
}
