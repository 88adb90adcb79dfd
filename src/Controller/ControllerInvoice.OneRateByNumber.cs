/*
 * Reads invoice rows from ListInvoiceGTGTOnes and service rows from CRMIServices for one seller
 * tax code, narrowed by invoice series, an inclusive invoice-number range and sometimes a buyer
 * tax code. Methods that take only a CRMServerId open an InvoicesEntities context for that server
 * inside a using block. The AtServerDestination variants instead build a connection to a database
 * named after the year, trying the current year first and then earlier years down to 2021, and
 * return the first non-empty result. The HoanTat filters keep signed rows with Flag cqtdagui and
 * drop HUY rows and THAYTHE rows whose PassiveInvoice is true, while the Huy filters return those
 * dropped adjustment rows. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DownloadCALVENIXInvoices.Entity;

namespace DownloadCALVENIXInvoices.Controller
{
    public static partial class ControllerInvoice
    {
        /// <summary>
        /// Returns each CRMIService row whose sellerTaxCode matches, sorted by invoiceSeries.
        /// ToList loads the rows before the using block disposes the context, so the returned list
        /// no longer needs the context.
        /// </summary>
        public static List<CRMIService> GetListCRMService(Guid CRMServerId, string sellerTaxCode)
        {
            using (InvoicesEntities context = new InvoicesEntities(CRMServerId))
            {
                return context.CRMIServices.Where(i => i.sellerTaxCode == sellerTaxCode)
                    .OrderBy(i => i.invoiceSeries).ToList();
            }
        }

        /// <summary>
        /// The number range includes both ends: fromNumber 5 and toNumber 7 return numbers 5, 6 and
        /// 7, and a fromNumber greater than toNumber returns an empty list. This query has no
        /// isSign, Flag or AdjustmentType condition.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOne(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities context = new InvoicesEntities(CRMServerId))
            {
                return context.ListInvoiceGTGTOnes.Where(i => i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                    && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        /// <summary>
        /// Filters in two stages. The database query keeps signed rows with Flag equal to cqtdagui
        /// and AdjustmentType other than HUY, and the loaded list then drops THAYTHE rows whose
        /// PassiveInvoice is true.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberHoanTat(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities context = new InvoicesEntities(CRMServerId))
            {
                var list = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                    && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY).OrderBy(i => i.InvoiceNumber).ToList();
                // This filter runs in memory, so every row matching the first query is fetched
                // before the THAYTHE passive rows are removed. A THAYTHE row stays if its
                // PassiveInvoice is not true.
                return list.Where(i => {
                    if (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true) return false;
                    return true;
                }).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        
        /// <summary>
        /// Uses the same two-stage filter as GetListInvoiceOneToNumberHoanTat, with an added exact
        /// match on BuyerTaxCode.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberBuyerTaxCodeHoanTat(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities context = new InvoicesEntities(CRMServerId))
            {
                var list = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                    && i.BuyerTaxCode == buyerTaxCode&& i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY).OrderBy(i => i.InvoiceNumber).ToList();
                return list.Where(i => {
                    if (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true) return false;
                    return true;
                }).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Returns every signed row for the seller and series, whatever its number, Flag or
        /// adjustment type.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneBySellerTaxcode(Guid CRMServerId, string sellerTaxCode, string invoiceSeries)
        {
            using (InvoicesEntities context = new InvoicesEntities(CRMServerId))
            {
                var list = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.sellerTaxCode == sellerTaxCode && i.InvoiceSeries == invoiceSeries).OrderBy(i => i.InvoiceNumber).ToList();
                return list;
            }
        }

        /// <summary>
        /// Returns signed rows for the seller and series from the latest yearly database that has
        /// any. Example: run in 2024, it tries 2024, then 2023, then 2022, then 2021, and it stops
        /// at the first year that returns rows.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneBySellerTaxcodeAtServerDestination(Guid CRMServerId, string sellerTaxCode, string invoiceSeries)
        {
            List<ListInvoiceGTGTOne> list = new List<ListInvoiceGTGTOne>();
            // The do-while body runs at least once, for the current year. After each pass y drops
            // by one, and the loop ends when y falls below 2021 or when list holds rows.
            int y = DateTime.Now.Year;
            do
            {
                // If connecting or querying throws, list keeps its earlier empty value, so the
                // loop goes on to the previous year. If every year fails, the method returns an
                // empty list.
                try
                {
                    string connectString = InvoicesEntities.ConnectionString(CRMServerId);
                    // An Entity Framework connection string that starts with "metadata=" wraps the
                    // SQL Server string. SqlConnectionStringBuilder cannot parse the wrapper's
                    // keywords, so the inner provider string is taken out first. ToLower makes the
                    // prefix check case-insensitive.
                    if (connectString.ToLower().StartsWith("metadata="))
                    {
                        System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder efBuilder = new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(connectString);
                        connectString = efBuilder.ProviderConnectionString;
                    }
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectString);
                    // The user id and the database name are both the catalog name with the year
                    // appended, so catalog "Inv" and y 2023 give "Inv2023". Only the password is
                    // reused unchanged.
                    var userId = builder.InitialCatalog + y;
                    var databaseName = builder.InitialCatalog + y;
                    var password = builder.Password;
                    InvoicesEntities context = new InvoicesEntities(userId, databaseName, password);

                    list = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.sellerTaxCode == sellerTaxCode && i.InvoiceSeries == invoiceSeries).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                {
                    // ignored
                }
                y--;
            } while (y >= 2021 && list.Count == 0);
            return list;
        }

        /// <summary>
        /// Runs the year-by-year search for the rows that
        /// GetListInvoiceOneToNumberBuyerTaxCodeHoanTat selects. It uses the same database naming
        /// and stopping rule as GetListInvoiceOneBySellerTaxcodeAtServerDestination.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberBuyerTaxCodeHoanTatAtServerDestination(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            List<ListInvoiceGTGTOne> list = new List<ListInvoiceGTGTOne>();
            int y = DateTime.Now.Year;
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
                    var userId = builder.InitialCatalog + y;
                    var databaseName = builder.InitialCatalog + y;
                    var password = builder.Password;
                    InvoicesEntities context = new InvoicesEntities(userId, databaseName, password);

                    var list1 = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                    && i.BuyerTaxCode == buyerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY).OrderBy(i => i.InvoiceNumber).ToList();
                    // list is assigned only after both stages succeed, so an exception in the
                    // first query leaves it empty and the loop moves to the previous year. A year
                    // whose matching rows are all THAYTHE passive also gives an empty list, and
                    // the search goes on.
                    list = list1.Where(i =>
                    {
                        if (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true) return false;
                        return true;
                    }).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                {
                    // ignored
                }
                y--;
            } while (y >= 2021 && list.Count == 0);
            return list;
        }

        /// <summary>
        /// Runs the year-by-year search for the rows that GetListInvoiceOneToNumberHoanTat selects,
        /// with no buyer condition.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberHoanTatAtServerDestinationHoanTat(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            List<ListInvoiceGTGTOne> list = new List<ListInvoiceGTGTOne>();
            int y = DateTime.Now.Year;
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
                    var userId = builder.InitialCatalog + y;
                    var databaseName = builder.InitialCatalog + y;
                    var password = builder.Password;
                    InvoicesEntities context = new InvoicesEntities(userId, databaseName, password);

                    var list1 = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                    && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && i.Flag == (int)flagTracuuAdmin.cqtdagui && i.AdjustmentType != (int)E_INVOICEADJUSTMENTTYPE.HUY).OrderBy(i => i.InvoiceNumber).ToList();
                    list = list1.Where(i => {
                        if (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true) return false;
                        return true;
                    }).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch(Exception ex)
                {
                    // Writes the exception message to the console before the loop tries the
                    // previous year.
                    Console.WriteLine(ex.Message);
                }
                y--;
            } while (y >= 2021 && list.Count == 0);
            return list;
        }

        /// <summary>
        /// Selects signed rows that are HUY, or THAYTHE with PassiveInvoice true, which are the
        /// adjustment cases the HoanTat methods exclude. There is no Flag condition, so these rows
        /// are returned whatever their Flag value.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberHuy(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            using (InvoicesEntities context = new InvoicesEntities(CRMServerId))
            {
                var list = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                    && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && ((i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY) || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
                return list.ToList();
            }
        }

        /// <summary>
        /// Runs the year-by-year search for the rows that GetListInvoiceOneToNumberHuy selects. The
        /// whole filter runs in the database query, with no in-memory stage.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberHuyAtServerDestination(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode)
        {
            List<ListInvoiceGTGTOne> list = new List<ListInvoiceGTGTOne>();
            int y = DateTime.Now.Year;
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
                    var userId = builder.InitialCatalog + y;
                    var databaseName = builder.InitialCatalog + y;
                    var password = builder.Password;
                    InvoicesEntities context = new InvoicesEntities(userId, databaseName, password);

                    list = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                    && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && ((i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY) || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
                }
                catch
                {
                    // ignored
                }
                y--;
            } while (y >= 2021 && list.Count == 0);
            return list;
        }

        /// <summary>
        /// Makes the same selection as GetListInvoiceOneToNumberHuy, limited to one BuyerTaxCode.
        /// The second ToList copies the already loaded rows into a new list.
        /// </summary>
        public static List<ListInvoiceGTGTOne> GetListInvoiceOneToNumberBuyerTaxCodeHuy(Guid CRMServerId, int fromNumber, int toNumber, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities context = new InvoicesEntities(CRMServerId))
            {
                var list = context.ListInvoiceGTGTOnes.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode
                    && i.BuyerTaxCode == buyerTaxCode && i.InvoiceNumber >= fromNumber && i.InvoiceNumber <= toNumber && ((i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY) || (i.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && i.PassiveInvoice == true))).OrderBy(i => i.InvoiceNumber).ToList();
                return list.ToList();
            }
        }
    }
}
