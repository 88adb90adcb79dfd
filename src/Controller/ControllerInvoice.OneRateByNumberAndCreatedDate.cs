/*
 * Queries the ListInvoiceGTGTOnes set for signed invoices of one series and seller, filtered
 * either by an inclusive invoice-number range or by an inclusive creation-date window, and returns
 * them ordered by InvoiceNumber. Some methods read one context built from CRMServerId. The
 * AtServerDestination methods instead build a context per year from that server's connection
 * string and return the first year, counting down to 2021, that yields rows. Each call opens its
 * own contexts and shares no state, so the methods can be called in any order.
 */
using DownloadCALVENIXInvoices.Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace DownloadCALVENIXInvoices.Controller
{
    public static partial class ControllerInvoice
    {
        
        /// <summary>
        /// Returns invoices whose AdjustmentType is HUY, or THAYTHE with PassiveInvoice set, inside
        /// the number range and for the given buyer. It reads the per-year catalogs, newest first.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberBuyerTaxCodeHuyAtServerDestination(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            // Stays empty if every year throws or matches nothing, so callers get an empty list
            // rather than null.
            List<ListInvoiceGTGTOne> autalLists = new List<ListInvoiceGTGTOne>();

            // If the current year is Y, the loop tries Y, Y-1 and so on down to 2021. It always
            // makes at least one attempt, because the test runs after the body.
            int year = DateTime.Now.Year;
            do
            {
                try
                {
                    // The connection string is re-read and re-parsed on every pass; only the year
                    // suffix changes between passes.
                    string connectString = InvoicesEntities.ConnectionString(CRMServerId);
                    // An Entity Framework connection string begins with "metadata=" and wraps the
                    // SQL one. SqlConnectionStringBuilder rejects the metadata keyword, so without
                    // this unwrap every pass would throw and the method would always return empty.
                    if (connectString.ToLower().StartsWith("metadata="))
                    {
                        System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectString);
                        connectString = efBuilder.ProviderConnectionString;
                    }
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectString);
                    // The year is appended to the base catalog name, so a catalog "Invoices" with
                    // year 2023 becomes "Invoices2023". Both of the first two constructor
                    // arguments get this same name.
                    string CTXLQDLive = builder.InitialCatalog + year;
                    string CTXLQDLiveData = builder.InitialCatalog + year;
                    string CTXLQDLivePassword = builder.Password;

                    // This per-year context is not wrapped in a using block, unlike the
                    // single-server methods.
                    InvoicesEntities CTXLQDLiveEntity = new InvoicesEntities(CTXLQDLive, CTXLQDLiveData, CTXLQDLivePassword);

                    // The range is inclusive at both ends, so fromNumber 5 and toNumber 5 selects
                    // only invoice 5. When fromNumber exceeds toNumber, every year matches nothing
                    // and the loop runs all the way down to 2021.
                    autalLists = CTXLQDLiveEntity.ListInvoiceGTGTOnes.Where(i =>
                    i.isSign == true &&
                    i.InvoiceSeries == InvoiceSeries &&
                    i.sellerTaxCode == sellerTaxCode &&
                       i.BuyerTaxCode == buyerTaxCode &&
                    i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                    ).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                { }
                // The loop stops once a year returns rows or the year drops below 2021. A year
                // whose query threw leaves the list empty, so the search goes on to the year
                // before.
                year = year - 1;

            }
            while (year >= 2021 && autalLists.Count == 0);

            // Holds rows from one year only, the newest year that had any; rows from older years
            // are never merged in.
            return autalLists;
        }

        /// <summary>
        /// Returns invoices marked as a send error in the number range, read from the single
        /// context for CRMServerId.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberLoi(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            // ToList runs inside the using block, so the query executes before the context is
            // disposed and the returned list stays usable.
            using (var context = new InvoicesEntities(CRMServerId))
            {
                // A row qualifies if any one of three markers holds: Flag equals loigui, or
                // FlagStatus equals one of the two literal status strings.
                var invoice = context.ListInvoiceGTGTOnes.Where(i =>
                i.isSign == true && i.InvoiceSeries == InvoiceSeries &&
                i.sellerTaxCode == sellerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return invoice;
            }
        }

        /// <summary>
        /// Per-year form of the error query above, using the same connection unwrapping, year
        /// suffix and stop rule as the HUY search.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberLoiAtServerDestination(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            List<ListInvoiceGTGTOne> autalLists = new List<ListInvoiceGTGTOne>();

            int year = DateTime.Now.Year;
            do
            {
                try
                {


                    string connectString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectString.ToLower().StartsWith("metadata="))
                    {
                        System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectString);
                        connectString = efBuilder.ProviderConnectionString;
                    }
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectString);
                    string CTXLQDLive = builder.InitialCatalog + year;
                    string CTXLQDLiveData = builder.InitialCatalog + year;
                    string CTXLQDLivePassword = builder.Password;

                    InvoicesEntities CTXLQDLiveEntity = new InvoicesEntities(CTXLQDLive, CTXLQDLiveData, CTXLQDLivePassword);

                    // Same three-way error test as the single-server query. An exception here is
                    // swallowed, and that year counts as empty.
                    autalLists = CTXLQDLiveEntity.ListInvoiceGTGTOnes.Where(i =>
                    i.isSign == true &&
                    i.InvoiceSeries == InvoiceSeries &&
                    i.sellerTaxCode == sellerTaxCode &&
                    i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                    ).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                { }
                // The year is decremented even after a successful query, but the loop condition
                // then ends the search because the list is non-empty.
                year = year - 1;

            }
            while (year >= 2021 && autalLists.Count == 0);

            return autalLists;
        }

        /// <summary>
        /// Same error query as the number-range version, narrowed further to a single buyer tax
        /// code.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberBuyerTaxCodeLoi(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                // The buyer match is an extra AND term, so it can only shrink the result of the
                // seller-only query.
                var invoice = context.ListInvoiceGTGTOnes.Where(i =>
                i.isSign == true &&
                i.InvoiceSeries == InvoiceSeries &&
                i.sellerTaxCode == sellerTaxCode &&
                   i.BuyerTaxCode == buyerTaxCode &&
                i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                ).OrderBy(i => i.InvoiceNumber).ToList();
                return invoice;
            }
        }

        /// <summary>
        /// Per-year form of the buyer-filtered error query; it stops at the newest year with
        /// matching rows.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberBuyerTaxCodeLoiAtServerDestination(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            List<ListInvoiceGTGTOne> autalLists = new List<ListInvoiceGTGTOne>();

            int year = DateTime.Now.Year;
            do
            {
                try
                {


                    string connectString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectString.ToLower().StartsWith("metadata="))
                    {
                        System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectString);
                        connectString = efBuilder.ProviderConnectionString;
                    }
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectString);
                    string CTXLQDLive = builder.InitialCatalog + year;
                    string CTXLQDLiveData = builder.InitialCatalog + year;
                    string CTXLQDLivePassword = builder.Password;

                    InvoicesEntities CTXLQDLiveEntity = new InvoicesEntities(CTXLQDLive, CTXLQDLiveData, CTXLQDLivePassword);

                    // Shares the error markers and inclusive number range with the single-server
                    // buyer query.
                    autalLists = CTXLQDLiveEntity.ListInvoiceGTGTOnes.Where(i =>
                    i.isSign == true &&
                    i.InvoiceSeries == InvoiceSeries &&
                    i.sellerTaxCode == sellerTaxCode &&
                       i.BuyerTaxCode == buyerTaxCode && 
                    i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")
                    ).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                { }
                year = year - 1;

            }
            while (year >= 2021 && autalLists.Count == 0);

            return autalLists;
        }

        /// <summary>
        /// HOÀN TẤT
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            // Selects rows with Flag cqtdagui created inside the date window, leaving out HUY rows
            // and THAYTHE rows whose PassiveInvoice is set.
            using (var context = new InvoicesEntities(CRMServerId))
            {
                // TruncateTime compares whole days on both sides, so a row created at 15:30 on the
                // end date is still included. If _datetimefom is later than _datetimeto, nothing
                // matches.
                var invoice = context.ListInvoiceGTGTOnes.Where(i =>
                i.isSign == true &&
                i.InvoiceSeries == InvoiceSeries &&
                i.sellerTaxCode == sellerTaxCode
                 
                && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) &&
                System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto)
                && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY
                ).OrderBy(i => i.InvoiceNumber).ToList();
                // The THAYTHE-with-PassiveInvoice exclusion runs in memory on the loaded list,
                // after the server-side query has already removed HUY rows.
                var allList = invoice.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
                return allList;
            }
        }

        /// <summary>
        /// Searches the yearly archives from this year down to 2021 and stops at the first year
        /// that has rows; a year whose query throws counts as empty.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterHoanTatAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            // An empty result means no year from the current one down to 2021 had qualifying rows,
            // or every such year threw.
            List<ListInvoiceGTGTOne> autalLists = new List<ListInvoiceGTGTOne>();

            int year = DateTime.Now.Year;
            do
            {
                try
                {


                    string connectString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectString.ToLower().StartsWith("metadata="))
                    {
                        System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectString);
                        connectString = efBuilder.ProviderConnectionString;
                    }
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectString);
                    string CTXLQDLive = builder.InitialCatalog + year;
                    string CTXLQDLiveData = builder.InitialCatalog + year;
                    string CTXLQDLivePassword = builder.Password;

                    InvoicesEntities CTXLQDLiveEntity = new InvoicesEntities(CTXLQDLive, CTXLQDLiveData, CTXLQDLivePassword);

                    // The date window and Flag test match the single-server completed query; only
                    // the catalog differs.
                    autalLists = CTXLQDLiveEntity.ListInvoiceGTGTOnes.Where(i =>
                    i.isSign == true &&
                    i.InvoiceSeries == InvoiceSeries &&
                    i.sellerTaxCode == sellerTaxCode
                    && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) &&
                    System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto)
                && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY
                    ).OrderBy(i => i.InvoiceNumber).ToList();

                    // This in-memory filter runs before the loop test, so a year whose rows are
                    // all passive THAYTHE counts as empty and the search continues into the
                    // previous year.
                    autalLists = autalLists.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                { }
                year = year - 1;

            }
            while (year >= 2021 && autalLists.Count == 0);

            return autalLists;
        }

        /// <summary>
        /// Completed invoices for one buyer: Flag cqtdagui, created in the window, and neither HUY
        /// nor passive THAYTHE.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterBuyerTaxCodeHoanTat(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                var invoice = context.ListInvoiceGTGTOnes.Where(i =>
                i.isSign == true &&
                i.InvoiceSeries == InvoiceSeries &&
                i.sellerTaxCode == sellerTaxCode &&
                i.BuyerTaxCode == buyerTaxCode
                 
                && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) &&
                System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto)
                && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY
                ).OrderBy(i => i.InvoiceNumber).ToList();
                // Same in-memory exclusion as in the seller-only completed query; the list is
                // already loaded, so it costs no extra database trip.
                var allList = invoice.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
                return allList;
            }
        }

        /// <summary>
        /// Year-by-year version of the buyer-filtered completed query, searched as above.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterBuyerTaxCodeHoanTatAtServerDestination(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            // Starts empty, which is what is returned when every year is skipped or empty.
            List<ListInvoiceGTGTOne> autalLists = new List<ListInvoiceGTGTOne>();

            int year = DateTime.Now.Year;
            do
            {
                try
                {


                    string connectString = InvoicesEntities.ConnectionString(CRMServerId);
                    if (connectString.ToLower().StartsWith("metadata="))
                    {
                        System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectString);
                        connectString = efBuilder.ProviderConnectionString;
                    }
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectString);
                    string CTXLQDLive = builder.InitialCatalog + year;
                    string CTXLQDLiveData = builder.InitialCatalog + year;
                    string CTXLQDLivePassword = builder.Password;

                    InvoicesEntities CTXLQDLiveEntity = new InvoicesEntities(CTXLQDLive, CTXLQDLiveData, CTXLQDLivePassword);

                    // Filters by buyer and by inclusive whole-day creation dates. The passive
                    // THAYTHE exclusion follows on the loaded rows.
                    autalLists = CTXLQDLiveEntity.ListInvoiceGTGTOnes.Where(i =>
                    i.isSign == true &&
                    i.InvoiceSeries == InvoiceSeries &&
                    i.sellerTaxCode == sellerTaxCode
                     && i.BuyerTaxCode == buyerTaxCode
                     && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom)
                     && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto)
                && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY
                    ).OrderBy(i => i.InvoiceNumber).ToList();

                    // Filtering before the loop test means a year can fetch rows and still count
                    // as empty. For example, a year with two rows, both passive THAYTHE, moves the
                    // search on to the year before.
                    autalLists = autalLists.Where(i => !(i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true)).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                { }
                year = year - 1;

            }
            while (year >= 2021 && autalLists.Count == 0);

            return autalLists;
        }

        /// <summary>
        /// Date-window counterpart of the HUY number search. It reads only the single context, with
        /// no Flag condition and no year loop.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToDateCreaterHuy(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode)
        {
            using (var context = new InvoicesEntities(CRMServerId))
            {
                // The adjustment test selects exactly the HUY and passive-THAYTHE rows that the
                // completed queries exclude, using the same inclusive whole-day window.
                var invoice = context.ListInvoiceGTGTOnes.Where(i =>
                i.isSign == true &&
                i.InvoiceSeries == InvoiceSeries &&
                i.sellerTaxCode == sellerTaxCode

                && System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) &&
                System.Data.Entity.DbFunctions.TruncateTime(i.DateCreate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))
                ).OrderBy(i => i.InvoiceNumber).ToList();
                // Returns the rows as loaded and ordered by InvoiceNumber, with no further
                // in-memory filtering.
                return invoice;
            }
        }
    }
}
