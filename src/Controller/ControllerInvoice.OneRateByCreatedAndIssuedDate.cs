/*
 * Reads signed invoices of one series and seller from the invoice view and returns them ordered by
 * invoice number. There are three kinds of list: HUY and passive THAYTHE adjustments, rows flagged
 * loigui or carrying one of two error statuses, and rows flagged cqtdagui. The plain variants open
 * one context from the CRM server id and filter by creation date, except the HoanTat variant,
 * which filters by issue date. Each AtServerDestination variant instead builds a per-year catalog
 * name from that server's connection string. It queries one year at a time, newest first, and
 * returns only the first non-empty year, so rows from different years are never merged.
 */
using DownloadCALVENIXInvoices.Entity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Linq;

namespace DownloadCALVENIXInvoices.Controller
{
    public static partial class ControllerInvoice
    {
        /// <summary>
        /// lấy hóa đơn theo ngày phát hành và ký và loại hóa đơn là 7
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterHuyAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            // Starts from the current year's database and steps back one year while nothing is
            // found, down to the 2021 database; if no year has rows, the empty list is returned.
            var listInvoice = new List<ListInvoiceGTGTOne>();
            // Example: run during 2025, the loop tries 2025, 2024, 2023, 2022 and 2021, which is
            // at most five databases.
            var currentYear = DateTime.Now.Year;
            // The first year that returns rows ends the loop. An exception counts as no rows.
            do
            {
                // The connection string is resolved again inside the try on every pass, so a
                // failure to resolve it also counts as an empty year.
                try
                {
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    // A value starting with "metadata=", in any letter case, is an Entity
                    // Framework connection string. Its provider part is pulled out because
                    // SqlConnectionStringBuilder rejects the metadata keyword, and that would make
                    // every year fail.
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var entityConnectionStringBuilder = new EntityConnectionStringBuilder(connectionString);
                        connectionString = entityConnectionStringBuilder.ProviderConnectionString;
                    }
                    var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
                    // The year is appended to the base catalog name with no separator. For
                    // example, a catalog "Inv" in 2024 becomes "Inv2024".
                    var constr = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var constrPortal = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var pass = sqlConnectionStringBuilder.Password;
                    // Only the year-suffixed catalog name, passed twice, and the password taken
                    // from the resolved string reach this constructor.
                    var dbe = new InvoicesEntities(constr, constrPortal, pass);
                    // TruncateTime compares dates without their time part, so both ends of the
                    // range are inclusive whole days. A row created at 23:59 on _datetimeto is
                    // kept. A THAYTHE row is kept only when PassiveInvoice is true, while HUY rows
                    // are kept regardless.
                    listInvoice = dbe.ListInvoiceGTGTOnes
                        .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                        && ((DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto))
                        && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))))
                        .OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                {
                    // ignored
                }
                // The decrement runs after the query even when it failed. Because this is a
                // do-while, the current year is always tried once before the 2021 bound is
                // checked.
                currentYear--;
            }
            while (currentYear >= 2021 && listInvoice.Count == 0);
            // The list comes from a single year: the first one, searching backwards, whose query
            // returned rows. If every year was empty or threw, the list stays empty.
            return listInvoice;
        }
        /// <summary>
        /// lấy hóa đơn theo ngày phát hành và ký, loại hóa đơn là 7 , theo người mua
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterBuyerTaxCodeHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            // Unlike the AtServerDestination variants, this one queries the database that the CRM
            // server id resolves to directly, with no year suffix, and disposes the context
            // afterwards. Errors propagate to the caller.
            using (var entities = new InvoicesEntities(CRMServerId))
            {
                // The filters match the seller-only HUY query, with BuyerTaxCode added as an exact
                // match.
                return entities.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode &&
                    ((DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto))
                    && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))))
                    .OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// lấy hóa đơn theo ngày phát hành và ký, loại hóa đơn là 7 , theo người mua
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterBuyerTaxCodeHuyAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            // Same year-by-year search as the method without a buyer.
            var listInvoice = new List<ListInvoiceGTGTOne>();
            var currentYear = DateTime.Now.Year;
            do
            {
                try
                {
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var entityConnectionStringBuilder = new EntityConnectionStringBuilder(connectionString);
                        connectionString = entityConnectionStringBuilder.ProviderConnectionString;
                    }
                    var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
                    // Same year-suffixed catalog naming as the seller-only variant. Here the year
                    // chooses the database, not a date filter, so invoices dated in another year
                    // are still matched if they are stored in this year's database.
                    var constr = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var constrPortal = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var pass = sqlConnectionStringBuilder.Password;
                    var dbe = new InvoicesEntities(constr, constrPortal, pass);
                    // A successful query with no rows leaves the list empty, so the loop moves on
                    // to the previous year.
                    listInvoice = dbe.ListInvoiceGTGTOnes
                        .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode
                        && ((DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto))
                        && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))))
                        .OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                {
                    // ignored
                }
                currentYear--;
            }
            while (currentYear >= 2021 && listInvoice.Count == 0);
            // As with the seller-only variant, an empty list means no year from the current one
            // down to 2021 produced matches.
            return listInvoice;
        }
        /// <summary>
        /// lấy hóa đơn theo ngày phát hành và ký và loại hóa đơn là 6
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            // Queries the CRM server's own database directly, with no year fallback, and any error
            // propagates.
            using (var entities = new InvoicesEntities(CRMServerId))
            {
                // A row qualifies for the error list when its Flag equals loigui or its FlagStatus
                // equals either literal text exactly. The OR means a row with a different Flag
                // still matches on status text alone, and the match is on DateCreate, not the
                // issue date.
                return entities.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                    ((DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto))
                    && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")))
                    .OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Failed-send invoices, searched year by year from the current year down to 2021. It
        /// stops at the first year with rows; a year whose query throws counts as empty.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterLoiAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            var listInvoice = new List<ListInvoiceGTGTOne>();
            var currentYear = DateTime.Now.Year;
            do
            {
                try
                {
                    // Resolving the connection string is inside the try, so a bad server id
                    // silently yields an empty list after all the years are tried.
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var entityConnectionStringBuilder = new EntityConnectionStringBuilder(connectionString);
                        connectionString = entityConnectionStringBuilder.ProviderConnectionString;
                    }
                    var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
                    var constr = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var constrPortal = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var pass = sqlConnectionStringBuilder.Password;
                    var dbe = new InvoicesEntities(constr, constrPortal, pass);
                    // Same error criteria as the single-database variant, applied to the
                    // year-suffixed database chosen on this pass.
                    listInvoice = dbe.ListInvoiceGTGTOnes
                        .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                        ((DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto))
                        && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")))
                        .OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                {
                    // ignored
                }
                // The loop continues only while the result is empty. If a year has rows, older
                // years are never queried, even when they would also match the date range.
                currentYear--;
            }
            while (currentYear >= 2021 && listInvoice.Count == 0);
            return listInvoice;
        }
        /// <summary>
        /// lấy hóa đơn theo ngày phát hành và ký, loại hóa đơn là 6, theo người mua
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterBuyerTaxCodeLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            // Error list narrowed to one buyer, read from the CRM server's database in a single
            // query.
            using (var entities = new InvoicesEntities(CRMServerId))
            {
                return entities.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode &&
                    ((DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto))
                    && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")))
                    .OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// lấy hóa đơn theo ngày phát hành và ký, loại hóa đơn là 6, theo người mua
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterBuyerTaxCodeLoiAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            var listInvoice = new List<ListInvoiceGTGTOne>();
            var currentYear = DateTime.Now.Year;
            do
            {
                try
                {
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var entityConnectionStringBuilder = new EntityConnectionStringBuilder(connectionString);
                        connectionString = entityConnectionStringBuilder.ProviderConnectionString;
                    }
                    var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
                    var constr = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var constrPortal = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var pass = sqlConnectionStringBuilder.Password;
                    var dbe = new InvoicesEntities(constr, constrPortal, pass);
                    // The buyer tax code is an exact match, combined with the same loigui or
                    // status-text criteria.
                    listInvoice = dbe.ListInvoiceGTGTOnes
                        .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode &&
                        ((DbFunctions.TruncateTime(i.DateCreate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.DateCreate) <= DbFunctions.TruncateTime(_datetimeto))
                        && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")))
                        .OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                {
                    // ignored
                }
                currentYear--;
            }
            while (currentYear >= 2021 && listInvoice.Count == 0);
            // The returned rows all come from one year-suffixed database, ordered by invoice
            // number.
            return listInvoice;
        }
        /// <summary>
        /// Builds the completed-invoice list from the CRM server's database. Unlike every other
        /// method here, it filters on InvoiceIssuedDate rather than DateCreate.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (var entities = new InvoicesEntities(CRMServerId))
            {
                // The database-side filter keeps rows flagged cqtdagui and drops every HUY
                // adjustment. THAYTHE rows are not yet narrowed at this point.
                var lst1 = entities.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                    ((DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom) && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto))) &&
                    (i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY))
                    .OrderBy(i => i.InvoiceNumber).ToList();
                // This second pass runs in memory and drops THAYTHE rows whose PassiveInvoice is
                // true. Those are exactly the replacement rows the HUY methods return, so the two
                // kinds of list never share an adjustment case. For example, a THAYTHE row with
                // PassiveInvoice false stays here.
                var lst2 = lst1.Where(i => (i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.THAYTHE) || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice != true)).OrderBy(i => i.InvoiceNumber).ToList();
                return lst2;
            }
        }

        /// <summary>
        /// Completed invoices, searched year by year down to 2021. The search stops at the first
        /// year that has rows.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportHoanTatAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            var currentYear = DateTime.Now.Year;
            var latestListInvoice = new List<ListInvoiceGTGTOne>();
            do
            {
                try
                {
                    // The metadata handling and year-suffixed catalog below match the other
                    // AtServerDestination methods. The result is assigned only after both
                    // filtering stages succeed.
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var entityConnectionStringBuilder = new EntityConnectionStringBuilder(connectionString);
                        connectionString = entityConnectionStringBuilder.ProviderConnectionString;
                    }
                    var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
                    var constr = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var constrPortal = $"{sqlConnectionStringBuilder.InitialCatalog}{currentYear}";
                    var pass = sqlConnectionStringBuilder.Password;
                    var dbe = new InvoicesEntities(constr, constrPortal, pass);
                    // Same database-side criteria as the single-database HoanTat: issue date
                    // within whole days, flag cqtdagui, no HUY.
                    var lst1 = dbe.ListInvoiceGTGTOnes
                        .Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode &&
                                    ((DbFunctions.TruncateTime(i.InvoiceIssuedDate) >=
                                      DbFunctions.TruncateTime(_datetimefom) &&
                                      DbFunctions.TruncateTime(i.InvoiceIssuedDate) <=
                                      DbFunctions.TruncateTime(_datetimeto))) &&
                                    (i.Flag == (int)flagTracuuAdmin.cqtdagui &&
                                     i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY))
                        .OrderBy(i => i.InvoiceNumber).ToList();
                    // The in-memory THAYTHE filter decides emptiness. If a year holds only passive
                    // THAYTHE rows, its result is empty and the loop falls back to the previous
                    // year.
                    latestListInvoice = lst1.Where(i => (i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.THAYTHE) ||
                                          (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice != true)).OrderBy(i => i.InvoiceNumber)
                        .ToList();
                }
                catch
                {
                    // ignored
                }
                // The decrement happens whether or not the year's query threw.
                currentYear--;
            }
            while (currentYear >= 2021 && latestListInvoice.Count == 0);
            // Returns the filtered list from the first qualifying year, or an empty list if none
            // qualified down to 2021.
            return latestListInvoice;
        }
    }
}
