/*
 * Exercises the invoice, CRM and membership controllers against real PostgreSQL rows: each test
 * writes rows with the TestDatabase helpers Insert and HashPassword, then checks which invoice
 * numbers, records or result codes the controllers hand back. Reset runs in the constructor, and
 * because xUnit builds a new instance for every [Fact], it runs ahead of each test. Insert takes a
 * target first: Invoices, Invoices plus a year, or "crm". The year-suffixed targets hold the rows
 * that the AtServerDestination methods search. One and Numbers keep invoice rows short to write
 * and results easy to compare as ordered number arrays.
 */
using System;
using System.Linq;
using DownloadCALVENIXInvoices.Controller;
using DownloadCALVENIXInvoices.Entity;
using Xunit;
using static DownloadCALVENIXInvoices.Tests.TestDatabase;

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// The controllers as the program calls them, on rows written into PostgreSQL.
    /// </summary>
    public class ControllerTests
    {
        const string Seller = "0101010101";
        const string Series = "1C26TAA";
        /// <summary>
        /// Follows the clock, so the newest archive year used by the tests moves with the current
        /// year instead of being fixed.
        /// </summary>
        static readonly int LastYear = DateTime.Now.Year - 1;

        public ControllerTests()
        {
            Reset();
        }

        /// <summary>
        /// Builds a signed invoice of Seller and Series with Flag 3, no adjustment and a creation
        /// and issue time of 10 March 2026 09:00. These defaults make the row completed, so each
        /// test overrides only the field it is checking.
        /// </summary>
        static ListInvoiceGTGTOne One(int number, int flag = 3, int? adjustment = null, bool? passive = null, string buyer = "0202020202", DateTime? created = null)
        {
            return new ListInvoiceGTGTOne
            {
                InvoiceGTGTOneId = Guid.NewGuid(), sellerTaxCode = Seller, InvoiceSeries = Series, InvoiceNumber = number, isSign = true,
                Flag = flag, AdjustmentType = adjustment, PassiveInvoice = passive, BuyerTaxCode = buyer, DateCreate = created ?? new DateTime(2026, 3, 10, 9, 0, 0), InvoiceIssuedDate = created ?? new DateTime(2026, 3, 10, 9, 0, 0)
            };
        }

        /// <summary>
        /// Value throws on a row without a number; every row read back here has one, and the array
        /// keeps the order the controller returned.
        /// </summary>
        static int[] Numbers(System.Collections.Generic.IEnumerable<ListInvoiceGTGTOne> list)
        {
            return list.Select(i => i.InvoiceNumber.Value).ToArray();
        }

        [Fact]
        public void CRMServersAreInSiteOrderAndCustomersFoundByTaxCode()
        {
            Insert("crm", new CRMServer { CRMServerId = Guid.NewGuid(), ManagerSite = "https://a.example" },
                new CRMCustomer { CRMCustomerId = Guid.NewGuid(), TaxCode = Seller, NameCustomer = "Công ty A", DownloadPermision = true, DownloadAmount = 50 });

            // Only one server is inserted, yet two sites are expected, so the controller's list
            // must end with localhost after the stored servers.
            Assert.Equal(new[] { "https://a.example", "localhost" }, ControllerCRM.CRMServer().Select(i => i.ManagerSite));
            Assert.Equal(50, ControllerCRM.CRMCustomer(Seller).DownloadAmount);
            // An unknown tax code gives null rather than an empty customer.
            Assert.Null(ControllerCRM.CRMCustomer("999"));
        }

        [Fact]
        public void NumberRangeSplitsCompletedCancelledAndError()
        {
            // Each row isolates one rule. Row 2 is adjustment 3 with PassiveInvoice true, 3 is
            // adjustment 7, 4 has Flag 2, and 5 is adjustment 3 with PassiveInvoice false. Row 6
            // lies outside 1–5, and the last row repeats number 3 unsigned.
            Insert(Invoices, One(1), One(2, adjustment: 3, passive: true), One(3, adjustment: 7), One(4, flag: 2), One(5, adjustment: 3, passive: false),
                One(6), new ListInvoiceGTGTOne { InvoiceGTGTOneId = Guid.NewGuid(), sellerTaxCode = Seller, InvoiceSeries = Series, InvoiceNumber = 3, isSign = false, Flag = 3 });

            // Completed holds 1 and 5, so adjustment 3 counts as completed when PassiveInvoice is
            // false, and the unsigned copy of 3 is left out.
            Assert.Equal(new[] { 1, 5 }, Numbers(ControllerInvoice.GetListInvoiceOneToNumberHoanTat(ServerId, 1, 5, Series, Seller)));
            // Adjustment 3 with PassiveInvoice true and adjustment 7 are both cancelled; the
            // unsigned 3 adds no second entry.
            Assert.Equal(new[] { 2, 3 }, Numbers(ControllerInvoice.GetListInvoiceOneToNumberHuy(ServerId, 1, 5, Series, Seller)));
            Assert.Equal(new[] { 4 }, Numbers(ControllerInvoice.GetListInvoiceOneToNumberLoi(ServerId, 1, 5, Series, Seller)));
            // A range given high-to-low matches nothing; the bounds are not swapped.
            Assert.Empty(ControllerInvoice.GetListInvoiceOneToNumberHoanTat(ServerId, 5, 1, Series, Seller));
        }

        [Fact]
        public void DateRangeCountsWholeDaysAndBuyerFilterNarrows()
        {
            Insert(Invoices, One(1, created: new DateTime(2026, 3, 9, 23, 59, 0)), One(2, created: new DateTime(2026, 3, 10, 0, 0, 0)),
                One(3, created: new DateTime(2026, 3, 11, 23, 59, 0), buyer: "0303030303"), One(4, created: new DateTime(2026, 3, 12)));

            // The range from 10 March 12:00 to 11 March 08:00 counts as whole days. Number 2 at
            // midnight and 3 at 23:59 on the 11th match, while 1, a minute before the 10th, and 4,
            // at the start of the 12th, do not.
            Assert.Equal(new[] { 2, 3 }, Numbers(ControllerInvoice.GetListInvoiceOneToDateCreaterHoanTat(ServerId, new DateTime(2026, 3, 10, 12, 0, 0), new DateTime(2026, 3, 11, 8, 0, 0), Series, Seller)));
            // All of numbers 1–4 are in range, so only the buyer tax code narrows the result to 3.
            Assert.Equal(new[] { 3 }, Numbers(ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHoanTat(ServerId, 1, 4, Series, Seller, "0303030303")));
        }

        [Fact]
        public void MultiRateAndSalesFamiliesFilterBySellerAndParent()
        {
            Guid parent = Guid.NewGuid();
            DateTime day = new DateTime(2026, 3, 10);
            // Multi-rate rows 8 and 9 differ from 7 only in seller or series. Sale 1 shares the
            // parent but not the seller, 2 the seller but not the parent, and 3 both but not the
            // series.
            Insert(Invoices,
                new ListInvoiceGTGT { InvoiceGTGTId = Guid.NewGuid(), sellerTaxCode = Seller, InvoiceSeries = Series, InvoiceNumber = 7, InvoiceIssuedDate = day, BuyerTaxCode = "B", isSign = true, Flag = 3 },
                new ListInvoiceGTGT { InvoiceGTGTId = Guid.NewGuid(), sellerTaxCode = "other", InvoiceSeries = Series, InvoiceNumber = 8, isSign = true, Flag = 3 },
                new ListInvoiceGTGT { InvoiceGTGTId = Guid.NewGuid(), sellerTaxCode = Seller, InvoiceSeries = "2C26TBB", InvoiceNumber = 9, InvoiceIssuedDate = day, BuyerTaxCode = "B", isSign = true, Flag = 3 },
                new ListInvoiceSale { InvoiceSaleId = Guid.NewGuid(), ParentCustomerId = parent, sellerTaxCode = "other", InvoiceSeries = Series, InvoiceNumber = 1, InvoiceIssuedDate = day, BuyerTaxCode = "B", isSign = true, Flag = 3 },
                new ListInvoiceSale { InvoiceSaleId = Guid.NewGuid(), ParentCustomerId = Guid.NewGuid(), sellerTaxCode = Seller, InvoiceSeries = Series, InvoiceNumber = 2, InvoiceIssuedDate = day, BuyerTaxCode = "B", isSign = true, Flag = 3 },
                new ListInvoiceSale { InvoiceSaleId = Guid.NewGuid(), ParentCustomerId = parent, sellerTaxCode = Seller, InvoiceSeries = "2C26TBB", InvoiceNumber = 3, InvoiceIssuedDate = day, BuyerTaxCode = "B", isSign = true, Flag = 3 });

            Assert.Equal(7, ControllerInvoice.GetListInvoiceNTSToNumberHoanTat(ServerId, 1, 10, Series, Seller).Single().InvoiceNumber);
            // By seller, sale 2 is found and 3 is dropped for its series.
            Assert.Equal(2, ControllerInvoice.GetListInvoiceSaleToNumberHoanTat(ServerId, 1, 10, Series, Seller).Single().InvoiceNumber);
            // By parent the seller is not checked, so sale 1 is found although its seller is
            // other.
            Assert.Equal(1, ControllerInvoice.GetListInvoiceSaleToNumberHoanTatParentId(ServerId, 1, 10, Series, parent).Single().InvoiceNumber);
            // The issued-date lookups of one buyer keep to the series asked for.
            Assert.Equal(7, ControllerInvoice.GetListInvoiceNTSToDateExportBuyerTaxCodeHoanTat(ServerId, day, day, Series, Seller, "B").Single().InvoiceNumber);
            Assert.Equal(2, ControllerInvoice.GetListInvoiceSaleToDateExportBuyerTaxCodeHoanTat(ServerId, day, day, Series, Seller, "B").Single().InvoiceNumber);
            Assert.Equal(1, ControllerInvoice.GetListInvoiceSaleToDateExportBuyerTaxCodeHoanTatParentId(ServerId, day, day, Series, parent, "B").Single().InvoiceNumber);
        }

        [Fact]
        public void ArchiveSearchTakesNewestYearWithRowsAndStopsAt2021()
        {
            // The newest archive year holds completed 1 and cancelled 5; 2021 holds 1 and 2; 2020
            // holds 3.
            Insert(Invoices + LastYear, One(1), One(5, adjustment: 7));
            Insert(Invoices + 2021, One(1), One(2));
            Insert(Invoices + 2020, One(3));

            // Range 1–3 stops at the newest year, which has 1, so 2021's 1 and 2 are not added.
            Assert.Equal(new[] { 1 }, Numbers(ControllerInvoice.GetListInvoiceOneToNumberHoanTatAtServerDestinationHoanTat(ServerId, 1, 3, Series, Seller)));
            // The newest year has no completed row in 2–3, so the search falls back to 2021 and
            // finds 2.
            Assert.Equal(new[] { 2 }, Numbers(ControllerInvoice.GetListInvoiceOneToNumberHoanTatAtServerDestinationHoanTat(ServerId, 2, 3, Series, Seller)));
            // Number 3 exists only in 2020, which the search never reaches.
            Assert.Empty(ControllerInvoice.GetListInvoiceOneToNumberHoanTatAtServerDestinationHoanTat(ServerId, 3, 3, Series, Seller));
            DateTime created = new DateTime(2026, 3, 10);
            // One's default creation date of 10 March 2026 lets the date lookups find the newest
            // year's rows: completed 1 and, for the cancelled lookup, 5.
            Assert.Equal(new[] { 1 }, Numbers(ControllerInvoice.GetListInvoiceOneToDateCreaterHoanTatAtServerDestination(ServerId, created, created, Series, Seller)));
            Assert.Equal(new[] { 5 }, Numbers(ControllerInvoice.GetListInvoiceOneToDateExportHuyAtServerDestination(ServerId, created, created, Series, Seller)));
        }

        [Fact]
        public void XmlTemplateAndSeriesLookups()
        {
            Guid invoice = Guid.NewGuid(), archived = Guid.NewGuid(), template = Guid.NewGuid();
            // The services go in with 2C26TBB first, so the ascending order expected below must
            // come from the lookup rather than from insertion.
            Insert(Invoices, new ListInvoiceGTGTOneXML { InvoiceGTGTOneId = invoice, InvoiceXMLSign = "<HDon/>" },
                new CRMITemplateFile { CRMTemplateFileId = template, TemplateFile = new byte[] { 1, 2 } },
                new CRMIService { CRMServiceId = Guid.NewGuid(), sellerTaxCode = Seller, invoiceSeries = "2C26TBB" },
                new CRMIService { CRMServiceId = Guid.NewGuid(), sellerTaxCode = Seller, invoiceSeries = "1C26TAA" });
            Insert(Invoices + LastYear, new ListInvoiceGTGTOneXML { InvoiceGTGTOneId = archived, InvoiceXMLSign = "<Old/>" });

            Assert.Equal("<HDon/>", ControllerInvoice.GetListInvoiceGTGTOneXML(ServerId, invoice).InvoiceXMLSign);
            // An XML stored only in the archive is missed by the plain lookup and reached only by
            // the AtServerDestination variant.
            Assert.Null(ControllerInvoice.GetListInvoiceGTGTOneXML(ServerId, archived));
            Assert.Equal("<Old/>", ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(ServerId, archived).InvoiceXMLSign);
            Assert.Null(ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(ServerId, Guid.NewGuid()));
            Assert.Equal(new byte[] { 1, 2 }, ControllerInvoice.GetCRMITemplateFile(ServerId, template).TemplateFile);
            Assert.Equal(new[] { "1C26TAA", "2C26TBB" }, ControllerInvoice.GetListCRMService(ServerId, Seller).Select(i => i.invoiceSeries));
        }

        [Fact]
        public void ValidateUserGivesEachResult()
        {
            Insert(Invoices,
                new UsersCRMCustomer { UserCustomerId = Guid.NewGuid(), UserName = "good", Password = HashPassword("mk123"), Active = true },
                new UsersCRMCustomer { UserCustomerId = Guid.NewGuid(), UserName = "locked", Password = HashPassword("mk123"), Active = true, IsLockedOut = true },
                new UsersCRMCustomer { UserCustomerId = Guid.NewGuid(), UserName = "inactive", Password = HashPassword("mk123"), Active = false });

            // Each tuple is user name, password and expected result. A wrong password gives Fail,
            // a missing user no_user, IsLockedOut user_is_lock, and Active false user_is_active.
            foreach (var expected in new[] { ("good", "mk123", "OK"), ("good", "mk124", "Fail"), ("none", "mk123", "no_user"), ("locked", "mk123", "user_is_lock"), ("inactive", "mk123", "user_is_active") })
            {
                SecurityMembership.ValidateUser(ServerId, expected.Item1, expected.Item2, out string result);
                Assert.Equal(expected.Item3, result);
            }
        }
    }
}
