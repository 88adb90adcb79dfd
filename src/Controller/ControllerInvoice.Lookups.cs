/*
 * Static lookups against the invoice database chosen by CRMServerId. Each method opens its own
 * InvoicesEntities context, runs one query and disposes the context before returning, so calls
 * share no state and need no set order. Most methods return the first matching row or null. The
 * two export queries instead return date-filtered lists ordered by InvoiceNumber, and one lookup
 * walks per-year databases backwards until it finds a row. The remaining helpers turn JSON strings
 * into option, invoice and item objects with Json.NET.
 */
using DownloadCALVENIXInvoices.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.EntityClient;
using System.Linq;

namespace DownloadCALVENIXInvoices.Controller
{
    public static partial class ControllerInvoice
    {
        /// <summary>
        /// Returns signed invoices of one series, seller and buyer whose issue date falls in the
        /// range. Dates are compared by calendar day at both ends inclusive, so a to-value with a
        /// time of day still covers invoices issued later that day. A row qualifies when its Flag
        /// equals flagTracuuAdmin.loigui or its FlagStatus equals one of the two listed texts. No
        /// matches gives an empty list, not null.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportBuyerTaxCodeLoi(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, string sellerTaxCode, string buyerTaxCode)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                return _db.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.sellerTaxCode == sellerTaxCode && i.BuyerTaxCode == buyerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }

        /// <summary>
        /// Same date, series, buyer and flag filter and the same ordering as the method above,
        /// except the seller is selected by ParentCustomerId rather than by sellerTaxCode.
        /// </summary>
        public static List<ListInvoiceSale> GetListInvoiceSaleToDateExportBuyerTaxCodeLoiParentId(Guid CRMServerId, DateTime _datetimefom, DateTime _datetimeto, string InvoiceSeries, Guid ParentId, string buyerTaxCode)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                return _db.ListInvoiceSales.Where(i => i.isSign == true && i.InvoiceSeries == InvoiceSeries && i.ParentCustomerId == ParentId && i.BuyerTaxCode == buyerTaxCode && System.Data.Entity.DbFunctions.TruncateTime(i.InvoiceIssuedDate) >= System.Data.Entity.DbFunctions.TruncateTime(_datetimefom) && System.Data.Entity.DbFunctions.TruncateTime(i.InvoiceIssuedDate) <= System.Data.Entity.DbFunctions.TruncateTime(_datetimeto) && (i.Flag == (int)flagTracuuAdmin.loigui || i.FlagStatus == "Lỗi gửi" || i.FlagStatus == "Đã có lỗi")).OrderBy(i => i.InvoiceNumber).ToList();
            }
        }
        // Li&#234;n qu&#227;n
        public static CRMIService GetCRMService(Guid CRMServerId, Guid CRMServiceId)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // Null when no service with this id exists on the selected server.
                return _db.CRMIServices.FirstOrDefault(i => i.CRMServiceId == CRMServiceId);
            }
        }

        public static UsersCRMOption StringtoCRMOptions(string _json)
        {
            // Malformed JSON throws a Json.NET exception, which is not caught here and reaches the
            // caller.
            return JsonConvert.DeserializeObject<UsersCRMOption>(_json);
        }

        public static CRMITemplateFile GetCRMITemplateFile(Guid CRMServerId, Guid _CRMServiceId)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // The Guid passed as _CRMServiceId is matched against CRMTemplateFileId; null when
                // none matches.
                return _db.CRMITemplateFiles.FirstOrDefault(c => c.CRMTemplateFileId == _CRMServiceId);
            }
        }

        #region Li&#234;n qu&#227;n h&#243;a đơn

        public static ListInvoiceGTGTOneXML GetListInvoiceGTGTOneXML(Guid CRMServerId, Guid _GTGTXMLOne_id)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // Looks only in the database behind CRMServerId; the method below searches the
                // yearly databases instead.
                return _db.ListInvoiceGTGTOneXMLs.FirstOrDefault(c => c.InvoiceGTGTOneId == _GTGTXMLOne_id);
            }
        }

        /// <summary>
        /// Searches year-suffixed databases, starting at the current year and stepping back one
        /// year per pass, until a row is found or 2021 has been tried. Example: in year Y with
        /// catalog C it tries CY, then C(Y-1), and so on down to C2021, then returns null. Because
        /// the loop is do-while, one year is always tried even if the clock reads earlier than
        /// 2021.
        /// </summary>
        public static ListInvoiceGTGTOneXML GetListInvoiceGTGTOneXMLAtServerDestination(Guid CRMServerId, Guid _GTGTXMLOne_id)
        {
            ListInvoiceGTGTOneXML ketqua = null;

            int year = DateTime.Now.Year;
            bool Lapxml = true;
            do
            {
                try
                {
                    string providerConnectionString = InvoicesEntities.ConnectionString(CRMServerId);
                    // An Entity Framework connection string wraps the SQL one behind a metadata=
                    // prefix. The inner provider string is pulled out so
                    // SqlConnectionStringBuilder can parse it, and ToLower makes the prefix test
                    // case-insensitive.
                    if (providerConnectionString.ToLower().StartsWith("metadata="))
                    {
                        EntityConnectionStringBuilder entityBuilder = new EntityConnectionStringBuilder(providerConnectionString);
                        providerConnectionString = entityBuilder.ProviderConnectionString;
                    }
                    System.Data.SqlClient.SqlConnectionStringBuilder sqlBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder(providerConnectionString);

                    // The login name and the database name are both the base catalog plus the
                    // year; the password is reused from the base connection.
                    string user = sqlBuilder.InitialCatalog + year;
                    string db = sqlBuilder.InitialCatalog + year;
                    string password = sqlBuilder.Password;

                    InvoicesEntities _db = new InvoicesEntities(user, db, password);
                    ketqua = _db.ListInvoiceGTGTOneXMLs.FirstOrDefault(c => c.InvoiceGTGTOneId == _GTGTXMLOne_id);
                }
                catch { }
                year = year - 1;
                if (year < 2021)
                {
                    Lapxml = false;
                }
                // ketqua is reassigned on every pass, so only a non-null result stops the search
                // early.
                if (ketqua != null) Lapxml = false;
            } while (Lapxml);
            return ketqua;
        }


        public static ListInvoiceGTGTsXML GetListInvoiceGTGTsXML(Guid CRMServerId, Guid _GTGTXMLs_id)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // Null when no multi-item GTGT XML row has this id.
                return _db.ListInvoiceGTGTsXMLs.FirstOrDefault(c => c.InvoiceGTGTId == _GTGTXMLs_id);
            }
        }

        #endregion Li&#234;n qu&#227;n h&#243;a đơn

        #region Li&#234;n qu&#227;n h&#243;a đơn b&#225;n h&#224;ng

        public static ListInvoiceSalesXML GetListInvoiceSalesXML(Guid CRMServerId, Guid _SalesXMLs_id)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // Null when no sales XML row has this id.
                return _db.ListInvoiceSalesXMLs.FirstOrDefault(c => c.InvoiceSaleId == _SalesXMLs_id);
            }
        }

        #endregion Li&#234;n qu&#227;n h&#243;a đơn b&#225;n h&#224;ng

        public static InvoiceInfo StringtoInvoiceInfo(string _json)
        {
            // Like the other JSON helpers, this maps property names through Json.NET; malformed
            // input throws to the caller.
            return JsonConvert.DeserializeObject<InvoiceInfo>(_json);
        }

        public static List<InvoiceItemInfo> ListInvoiceItemInfoJsonToList(string _json)
        {
            // The JSON must be an array; each element becomes one InvoiceItemInfo.
            return JsonConvert.DeserializeObject<List<InvoiceItemInfo>>(_json);
        }

        /// <summary>
        /// Item-line shape in which prices, quantities, amounts, percentages and the due date are
        /// all strings, so any numeric parsing or formatting is left to the code that fills or
        /// reads it. lineNumber is the only number field, and it is nullable.
        /// </summary>
        public class InvoiceItemInfoAdujst1
        {
            public Guid InvoiceItemId { get; set; }
            public int? lineNumber { get; set; }
            public string itemCode { get; set; }
            public string itemName { get; set; }
            public string unitName { get; set; }
            public string unitPrice { get; set; }
            public string Quantities { get; set; }

            public string QuantitiesExport { get; set; }

            public string QuantitiesReceive { get; set; }
            public string TotalAmountWithoutVat { get; set; }
            public string LotNumber { get; set; }
            public string DueDate { get; set; }
            public string promotion { get; set; }
            public string discountPercentage { get; set; }
            public string TotalAmount { get; set; }
            public string discountAmount { get; set; }

            public string vatPercentage { get; set; }
            public string vatDescription { get; set; }
            public string vatAmount { get; set; }
            public string vatcode { get; set; }

            /// Số tiền Thuế GTGT ĐC tăng/giảm. Ko sử dụng
            public string adjustmentVatAmount { get; set; }
        }

        public static ListInvoiceGTGTOne GetInvoiceHasOriginalInvoiceOneIReplacedPassive(Guid CRMServerId, Guid OriginalInvoiceId)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // Finds a signed passive invoice in the GTGTOne table whose adjustment type is
                // E_INVOICEADJUSTMENTTYPE.THAYTHE and which points at OriginalInvoiceId. The
                // methods below repeat this pattern for the GTGT and Sales tables. With several
                // matches FirstOrDefault has no ordering, so the query does not fix which one is
                // returned.
                return _db.ListInvoiceGTGTOnes.FirstOrDefault(c => c.OriginalInvoiceId == OriginalInvoiceId && c.isSign == true && c.PassiveInvoice == true && c.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE);
            }
        }

        public static ListInvoiceGTGTOne GetInvoiceHasOriginalInvoiceOneAdjustIdPassive(Guid CRMServerId, Guid OriginalInvoiceId)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // Adjustment variant: accepts AdjustmentType 5 or 9 instead of THAYTHE, and
                // returns null when neither exists.
                return _db.ListInvoiceGTGTOnes.FirstOrDefault(c => c.OriginalInvoiceId == OriginalInvoiceId && c.isSign == true && c.PassiveInvoice == true && (c.AdjustmentType == 5 || c.AdjustmentType == 9));
            }
        }

        public static ListInvoiceGTGT GetInvoiceHasOriginalInvoiceNTSReplaceIdPassive(Guid CRMServerId, Guid OriginalInvoiceId)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // Same THAYTHE lookup as the GTGTOne version, run against the ListInvoiceGTGTs
                // table.
                return _db.ListInvoiceGTGTs.FirstOrDefault(c => c.OriginalInvoiceId == OriginalInvoiceId && c.isSign == true && c.PassiveInvoice == true && c.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE);
            }
        }

        public static ListInvoiceGTGT GetInvoiceHasOriginalInvoiceNTSAdjustIdPassive(Guid CRMServerId, Guid OriginalInvoiceId)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // AdjustmentType 5 or 9 variant for the ListInvoiceGTGTs table.
                return _db.ListInvoiceGTGTs.FirstOrDefault(c => c.OriginalInvoiceId == OriginalInvoiceId && c.isSign == true && c.PassiveInvoice == true && (c.AdjustmentType == 5 || c.AdjustmentType == 9));
            }
        }

        public static ListInvoiceSale GetInvoiceHasOriginalInvoiceSalesIReplacedPassive(Guid CRMServerId, Guid OriginalInvoiceId)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // THAYTHE lookup against the sales invoice table.
                return _db.ListInvoiceSales.FirstOrDefault(c => c.OriginalInvoiceId == OriginalInvoiceId && c.isSign == true && c.PassiveInvoice == true && c.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE);
            }
        }

        public static ListInvoiceSale GetInvoiceHasOriginalInvoiceSalesAdjustIdPassive(Guid CRMServerId, Guid OriginalInvoiceId)
        {
            using (InvoicesEntities _db = new InvoicesEntities(CRMServerId))
            {
                // AdjustmentType 5 or 9 variant for the sales invoice table.
                return _db.ListInvoiceSales.FirstOrDefault(c => c.OriginalInvoiceId == OriginalInvoiceId && c.isSign == true && c.PassiveInvoice == true && (c.AdjustmentType == 5 || c.AdjustmentType == 9));
            }
        }
    }
}
