/*
 * Reads signed invoice rows from ListInvoiceGTGTOnes for one invoice series and seller tax code
 * over an issued-date range counted in whole days. The rows are split into three groups by status:
 * rows with Flag cqtdagui that are not HUY, rows that are HUY or passive THAYTHE, and rows flagged
 * loigui or carrying one of two FlagStatus texts. Each group has a variant that runs against the
 * context built from CRMServerId. Each group also has an AtServerDestination variant that builds a
 * per-year catalog name and walks back year by year until one yields rows. Variants with a
 * buyerTaxCode parameter add a buyer filter, every list comes back ordered by InvoiceNumber, and
 * the methods share no state.
 */
using DownloadCALVENIXInvoices.Entity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace DownloadCALVENIXInvoices.Controller
{
    public static partial class ControllerInvoice
    {
        /// <summary>
        /// Completed-group query with a buyer filter. The SQL part keeps signed rows of the series,
        /// seller and buyer that have Flag cqtdagui and an AdjustmentType other than HUY. The
        /// in-memory step then removes passive THAYTHE rows, which the Huy queries return instead.
        /// Database exceptions propagate to the caller.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportBuyerTaxCodeHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            // The using block disposes the context after the list is materialized, so ToList has
            // to run inside it; a deferred query enumerated after disposal would fail.
            using (InvoicesEntities db = new InvoicesEntities(CRMServerId))
            {
                // TruncateTime drops the time of day on both sides, so the range is whole days,
                // inclusive. For example, from 2024-03-05 17:30 to 2024-03-10 08:00 keeps an
                // invoice issued 2024-03-10 23:59 and one issued 2024-03-05 00:10.
                var result = db.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true
                        && i.InvoiceSeries == InvoiceSeries
                        && i.sellerTaxCode == sellerTaxCode
                        && i.BuyerTaxCode == buyerTaxCode
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                        && i.Flag == (int)flagTracuuAdmin.cqtdagui
                        && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY
                    )
                    .OrderBy(i => i.InvoiceNumber)
                    .ToList();
                // This filter runs in memory on the loaded list, not in SQL. A row is dropped only
                // when it is THAYTHE and PassiveInvoice is true, so a THAYTHE row whose
                // PassiveInvoice is not true stays.
                var result2 = result
                    .Where(i =>
                        !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)
                )
                .OrderBy(i => (i.InvoiceNumber))
                .ToList();
                return result2;
            }
        }

        /// <summary>
        /// Archive version of the completed query with a buyer filter: same conditions, but the
        /// context is rebuilt for each year from the connection string of CRMServerId. Returns an
        /// empty list when no year from the current one down to 2021 gives rows after the passive
        /// THAYTHE filter, or when every attempt throws.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportBuyerTaxCodeHoanTatAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            List<ListInvoiceGTGTOne> result2 = new List<ListInvoiceGTGTOne>();
            // Starts from the local clock's year, so the first catalog tried changes at the turn
            // of the year.
            int year = DateTime.Now.Year;
            // Runs while years remain and nothing has been found yet. With a current year of 2025
            // it tries at most the suffixes 2025, 2024, 2023, 2022 and 2021, five attempts, and
            // stops at the first that yields rows, so matches in older years are never merged in.
            while (year >= 2021 && result2.Count == 0)
            {
                // Any exception while building the connection or running the query, for example
                // when that year's catalog cannot be opened, is caught and the search moves on to
                // the previous year.
                try
                {
                    #region Get ConnectionString
                    // The connection string is re-read and re-parsed on each pass, so every year
                    // starts from the same base catalog rather than from the previous year's name.
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    // An Entity Framework string beginning with metadata= wraps the SQL string,
                    // and lowercasing first lets METADATA= match too. SqlConnectionStringBuilder
                    // does not accept the metadata keyword, so the inner provider string is pulled
                    // out before parsing.
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectionString);
                        connectionString = efBuilder.ProviderConnectionString;
                    }
                    #endregion
                    var sqlSting = new SqlConnectionStringBuilder(connectionString);
                    // Appends the year to the base catalog name: a catalog named Invoices becomes
                    // Invoices2024 in the pass for 2024. userId receives that same value.
                    var userId = string.Concat(sqlSting.InitialCatalog, year);
                    var initialCatalog = string.Concat(sqlSting.InitialCatalog, year);
                    var password = sqlSting.Password;
                    // The year-suffixed name and the base password are passed to the
                    // three-argument constructor.
                    InvoicesEntities db = new InvoicesEntities(userId, initialCatalog, password);
                    // Same conditions as the plain completed query. If SQL returns rows but all of
                    // them are passive THAYTHE, result2 stays empty and the search continues to
                    // the previous year.
                    var result = db.ListInvoiceGTGTOnes
                        .Where(i => i.isSign == true
                            && i.InvoiceSeries == InvoiceSeries
                            && i.sellerTaxCode == sellerTaxCode
                            && i.BuyerTaxCode == buyerTaxCode
                            && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                            && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                            && i.Flag == (int)flagTracuuAdmin.cqtdagui
                            && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY
                        )
                        .OrderBy(i => i.InvoiceNumber)
                        .ToList();
                    // Assigning to result2 ends the loop on the next check when rows were found.
                    result2 = result
                        .Where(i =>
                            !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)
                    )
                    .OrderBy(i => (i.InvoiceNumber))
                    .ToList();
                }
                catch
                {
                    // The year is decremented here as well because continue skips the decrement at
                    // the end of the body; without it a failing year would be retried forever.
                    year--;
                    continue;
                }
                // Reached only after a query that did not throw. If that query produced rows, the
                // while condition ends the loop and the decremented year goes unused.
                year--;
            }
            // Holds the rows of the first year that had any, or the initial empty list when none
            // matched.
            return result2;
        }

        /// <summary>
        /// Huy group without a buyer filter: signed rows of the series and seller in the day range
        /// whose AdjustmentType is HUY, or THAYTHE with PassiveInvoice true. Unlike the completed
        /// query, Flag is not checked, so these rows come back whatever their send status.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities db = new InvoicesEntities(CRMServerId))
            {
                return db.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true
                        && i.InvoiceSeries == InvoiceSeries
                        && i.sellerTaxCode == sellerTaxCode
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                        && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                    )
                    .OrderBy(i => i.InvoiceNumber)
                    .ToList();
            }
        }

        /// <summary>
        /// Archive version of the Huy query, with the same year walk, connection rebuild and
        /// exception handling as the completed archive method. The query result is assigned
        /// directly, so any row SQL returns ends the search.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportHuyAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            List<ListInvoiceGTGTOne> result = new List<ListInvoiceGTGTOne>();
            int year = DateTime.Now.Year;
            while (year >= 2021 && result.Count == 0)
            {
                try
                {
                    #region Get ConnectionString
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectionString);
                        connectionString = efBuilder.ProviderConnectionString;
                    }
                    #endregion
                    var sqlSting = new SqlConnectionStringBuilder(connectionString);
                    var userId = string.Concat(sqlSting.InitialCatalog, year);
                    var initialCatalog = string.Concat(sqlSting.InitialCatalog, year);
                    var password = sqlSting.Password;
                    InvoicesEntities db = new InvoicesEntities(userId, initialCatalog, password);
                    result = db.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true
                        && i.InvoiceSeries == InvoiceSeries
                        && i.sellerTaxCode == sellerTaxCode
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                        && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                    )
                    .OrderBy(i => i.InvoiceNumber)
                    .ToList();
                }
                catch
                {
                    // Decrementing before continue keeps a failing year from being retried.
                    year--;
                    continue;
                }
                year--;
            }
            // Empty when every year from the current one down to 2021 returned no rows or threw.
            return result;
        }

        /// <summary>
        /// Same as the Huy query above, with an added equality filter on BuyerTaxCode.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportBuyerTaxCodeHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities db = new InvoicesEntities(CRMServerId))
            {
                return db.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true
                        && i.InvoiceSeries == InvoiceSeries
                        && i.sellerTaxCode == sellerTaxCode
                        && i.BuyerTaxCode == buyerTaxCode
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                        && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                    )
                    .OrderBy(i => i.InvoiceNumber)
                    .ToList();
            }
        }
        /// <summary>
        /// Archive version of the buyer-filtered Huy query. It searches years newest first and
        /// returns the first non-empty result.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportBuyerTaxCodeHuyAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            List<ListInvoiceGTGTOne> result = new List<ListInvoiceGTGTOne>();
            int year = DateTime.Now.Year;
            while (year >= 2021 && result.Count == 0)
            {
                try
                {
                    #region Get ConnectionString
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectionString);
                        connectionString = efBuilder.ProviderConnectionString;
                    }
                    #endregion
                    var sqlSting = new SqlConnectionStringBuilder(connectionString);
                    var userId = string.Concat(sqlSting.InitialCatalog, year);
                    var initialCatalog = string.Concat(sqlSting.InitialCatalog, year);
                    var password = sqlSting.Password;
                    InvoicesEntities db = new InvoicesEntities(userId, initialCatalog, password);
                    // Only the buyer condition differs from the archive Huy query without a buyer
                    // filter.
                    result = db.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true
                        && i.InvoiceSeries == InvoiceSeries
                        && i.sellerTaxCode == sellerTaxCode
                        && i.BuyerTaxCode == buyerTaxCode
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                        && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                    )
                    .OrderBy(i => i.InvoiceNumber)
                    .ToList();
                }
                catch
                {
                    year--;
                    continue;
                }
                year--;
            }
            return result;
        }

        /// <summary>
        /// Loi group: signed rows in the series, seller and day range that either have Flag loigui
        /// or a FlagStatus exactly equal to one of the two listed texts. AdjustmentType is not
        /// checked, so a HUY row that meets these conditions also appears in the Huy lists.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities db = new InvoicesEntities(CRMServerId))
            {
                // The FlagStatus comparisons are exact string equalities translated to SQL, so
                // whether case or accent differences still match depends on the column collation,
                // not on this code.
                return db.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true
                        && i.InvoiceSeries == InvoiceSeries
                        && i.sellerTaxCode == sellerTaxCode
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                        //lấy thêm trạng thái lỗi gửi.
                        && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                    )
                    .OrderBy(i => i.InvoiceNumber)
                    .ToList();
            }
        }

        /// <summary>
        /// Archive variant of the query above. It walks back from the current year to 2021 and
        /// stops at the first year that has rows.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportLoiAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            List<ListInvoiceGTGTOne> result = new List<ListInvoiceGTGTOne>();
            int year = DateTime.Now.Year;
            // A year whose query runs without error but returns nothing moves the search to the
            // next older year, the same as a year that throws.
            while (year >= 2021 && result.Count == 0)
            {
                try
                {
                    #region Get ConnectionString
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectionString);
                        connectionString = efBuilder.ProviderConnectionString;
                    }
                    #endregion
                    // Only the catalog name changes per year; the password passed on comes from
                    // the base connection string.
                    var sqlSting = new SqlConnectionStringBuilder(connectionString);
                    var userId = string.Concat(sqlSting.InitialCatalog, year);
                    var initialCatalog = string.Concat(sqlSting.InitialCatalog, year);
                    var password = sqlSting.Password;
                    InvoicesEntities db = new InvoicesEntities(userId, initialCatalog, password);
                    result = db.ListInvoiceGTGTOnes
                            .Where(i => i.isSign == true
                                && i.InvoiceSeries == InvoiceSeries
                                && i.sellerTaxCode == sellerTaxCode
                                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                                //lấy thêm trạng thái lỗi gửi.
                                && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                            )
                            .OrderBy(i => i.InvoiceNumber)
                            .ToList();
                }
                catch
                {
                    year--;
                    continue;
                }
                year--;
            }
            return result;
        }
        /// <summary>
        /// Loi query with an added BuyerTaxCode equality; the status conditions match the query
        /// without a buyer filter.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportBuyerTaxCodeLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities db = new InvoicesEntities(CRMServerId))
            {
                return db.ListInvoiceGTGTOnes
                    .Where(i => i.isSign == true
                        && i.InvoiceSeries == InvoiceSeries
                        && i.sellerTaxCode == sellerTaxCode
                        && i.BuyerTaxCode == buyerTaxCode
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                        && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                        //lấy thêm trạng thái lỗi gửi.
                        && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                    )
                    .OrderBy(i => i.InvoiceNumber)
                    .ToList();
            }
        }

        /// <summary>
        /// Archive version of the buyer-filtered Loi query. Like the other archive methods, it
        /// returns rows from one year only: the newest year that has any.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateExportBuyerTaxCodeLoiAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            List<ListInvoiceGTGTOne> result = new List<ListInvoiceGTGTOne>();
            int year = DateTime.Now.Year;
            while (year >= 2021 && result.Count == 0)
            {
                try
                {
                    #region Get ConnectionString
                    var connectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectionString.ToLower().StartsWith("metadata="))
                    {
                        var efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectionString);
                        connectionString = efBuilder.ProviderConnectionString;
                    }
                    #endregion
                    var sqlSting = new SqlConnectionStringBuilder(connectionString);
                    var userId = string.Concat(sqlSting.InitialCatalog, year);
                    var initialCatalog = string.Concat(sqlSting.InitialCatalog, year);
                    var password = sqlSting.Password;
                    InvoicesEntities db = new InvoicesEntities(userId, initialCatalog, password);
                    result = db.ListInvoiceGTGTOnes
                            .Where(i => i.isSign == true
                                && i.InvoiceSeries == InvoiceSeries
                                && i.sellerTaxCode == sellerTaxCode
                                && i.BuyerTaxCode == buyerTaxCode
                                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= DbFunctions.TruncateTime(_datetimefom)
                                && DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= DbFunctions.TruncateTime(_datetimeto)
                                //lấy thêm trạng thái lỗi gửi.
                                && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                            )
                            .OrderBy(i => i.InvoiceNumber)
                            .ToList();
                }
                catch
                {
                    // Decrementing before continue moves the next pass to the previous year's
                    // catalog.
                    year--;
                    continue;
                }
                year--;
            }
            // Empty list when no year matched.
            return result;
        }
    }
}
