/*
 * Shared helpers seed multi-rate (NTS) or sales invoices of series 1C26TAA with a report template,
 * open the window on a number or date range, and read back the written PDFs; the test class then
 * downloads through the window and checks the files. AddSeller must run before Add, since it
 * stores the template under the series' service id that Add then writes on each invoice. Open
 * expects the sign-in seller from SignInTests. PDF checks go through pdftotext, so the expected
 * strings match its plain-text layout output, and each test deletes its temp folder in finally
 * whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DownloadCALVENIXInvoices.Controller;
using DownloadCALVENIXInvoices.Entity;
using Newtonsoft.Json;
using Xunit;
using static DownloadCALVENIXInvoices.Tests.TestDatabase;

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// Rows of the multi-rate (NTS) and sales families, with a template of src/Database/Templates/, and the
    /// window's range controls.
    /// </summary>
    public static class InvoiceRows
    {
        /// <summary>
        /// Invoice-type ids that pick the family: Add writes the NTS tables for Nts and the sales
        /// tables for any other id.
        /// </summary>
        public static readonly Guid Nts = new Guid("A25276FF-A474-4072-AAB3-0AE1F800B3C9");
        public static readonly Guid Sales = new Guid("FCD1C345-335D-405D-9F16-BC787FEEF02A");
        public const string Series = "1C26TAA";

        /// <summary>The seller of SignInTests with the template of its family, plus seller info 3 and signed-by labels and the cells, on series 1C26TAA.</summary>
        public static Guid AddSeller(Guid type, string cells = "")
        {
            SignInTests.AddSeller(type);
            // Single throws unless exactly one of the seller's services has series 1C26TAA; its id
            // keys both the template and the invoices.
            Guid service = ControllerInvoice.GetListCRMService(ServerId, SignInTests.Seller).Single(s => s.invoiceSeries == Series).CRMServiceId;
            // Any type other than Nts gets the sales template.
            string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", type == Nts ? "NTS.xml" : "Sales.xml");
            // The three labels go in at the start of the report header; cells is added before
            // every closing row tag, since Replace hits each one; the result is stored as UTF-8
            // bytes.
            Insert(Invoices, new CRMITemplateFile { CRMTemplateFileId = service, TemplateFile = Encoding.UTF8.GetBytes(File.ReadAllText(template).Replace("<band kind=\"ReportHeader\">", "<band kind=\"ReportHeader\"><label name=\"xrlbSellerInfoOther3\"/><label name=\"signbyen\"/><label name=\"signbyenCQT\"/>")
                .Replace("</row>", cells + "</row>")), Logo = true, Blurred = true });
            return service;
        }

        /// <summary>An invoice of the family with one line "Bàn gỗ" 2 x 550.000, seller info 3, its JSON and its XML, signed by the seller and the tax authority.</summary>
        public static void Add(Guid type, Guid service, int number, DateTime date, int flag = 3, int? adjustment = null, decimal? totalService = null, decimal? totalDiscount = null, decimal? discount = null)
        {
            Guid id = Guid.NewGuid();
            // The totals fit the single line: 2 x 550,000 = 1,100,000, plus 110,000 VAT gives the
            // 1,210,000 to pay.
            string info = JsonConvert.SerializeObject(new InvoiceInfo { invoiceSeries = Series, sellerLegalName = "Công ty A", buyerLegalName = "Công ty B" + number, sellerInfoOther3 = "Thông tin ba", totalService = totalService, totalDiscount = totalDiscount, totalPay = 1210000 });
            string items = JsonConvert.SerializeObject(new[] { new InvoiceItemInfo { lineNumber = 1, itemName = "Bàn gỗ", unitName = "Cái", Quantities = 2, unitPrice = 550000, TotalAmountWithoutVat = 1100000, TotalAmount = 1100000, vatcode = "10", vatAmount = 110000, discountAmount = discount } });
            string xml = "<HDon><SHDon>" + number + "</SHDon></HDon>";
            // Invoices hang under the seller's customer row, looked up by tax code.
            Guid parent = ControllerCRM.CRMCustomer(SignInTests.Seller).CRMCustomerId;
            // All three XML copies are identical, so the file read back matches whichever copy was
            // written; MCCQT is M plus the number.
            if (type == Nts)
                Insert(Invoices, new ListInvoiceGTGT { InvoiceGTGTId = id, ParentCustomerId = parent, CRMServiceId = service, sellerTaxCode = SignInTests.Seller, InvoiceSeries = Series, InvoiceNumber = number, InvoiceIssuedDate = date, DateCreate = date, isSign = true, Flag = flag, FlagStatus = "Hoàn tất", MCCQT = "M" + number, AdjustmentType = adjustment },
                    new ListInvoiceGTGTsXML { InvoiceGTGTId = id, InvoiceXML = xml, InvoiceXMLSign = xml, InvoiceXMLSignCQT = xml, InvoiceInfo = info, InvoiceItemInfo = items });
            else
                Insert(Invoices, new ListInvoiceSale { InvoiceSaleId = id, ParentCustomerId = parent, CRMServiceId = service, sellerTaxCode = SignInTests.Seller, InvoiceSeries = Series, InvoiceNumber = number, InvoiceIssuedDate = date, DateCreate = date, isSign = true, Flag = flag, FlagStatus = "Hoàn tất", MCCQT = "M" + number, AdjustmentType = adjustment },
                    new ListInvoiceSalesXML { InvoiceSaleId = id, InvoiceXML = xml, InvoiceXMLSign = xml, InvoiceXMLSignCQT = xml, InvoiceInfo = info, InvoiceItemInfo = items });
        }

        /// <summary>Signs in, picks series 1C26TAA and sets the number range, or the creation-date range when from/to are dates.</summary>
        public static Window Open(int fromNumber, int toNumber, DateTime? fromDate = null, DateTime? toDate = null)
        {
            var window = new Window();
            window.SignIn(SignInTests.Seller, SignInTests.Password);
            // Index 0 relies on 1C26TAA being the first series listed.
            window.Get<ComboBox>("comboBox_ListSeriInvoice").SelectedIndex = 0;
            // Index 0 is the number range and 1 the date range; the numbers are still set in date
            // mode, where the sales test shows they are ignored.
            window.Get<RadioGroup>("radioGroup_SelectNumberOrDate").SelectedIndex = fromDate == null ? 0 : 1;
            window.Get<SpinEdit>("spinEdit_FromNumber").Value = fromNumber;
            window.Get<SpinEdit>("spinEdit_ToNumber").Value = toNumber;
            // Date type 0 filters on creation; toDate must be given with fromDate, or toDate.Value
            // throws.
            if (fromDate != null)
            {
                window.Get<RadioGroup>("radioGroup_SelectDateType").SelectedIndex = 0;
                window.Get<DateEdit>("dateEdit_FromDate").DateTime = fromDate.Value;
                window.Get<DateEdit>("dateEdit_ToDate").DateTime = toDate.Value;
            }
            return window;
        }

        public static string PdfText(string path)
        {
            // -layout keeps table columns on one line, and the trailing - sends the text to
            // standard output; the path is quoted so spaces survive.
            var start = new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -") { RedirectStandardOutput = true, UseShellExecute = false };
            using (var process = Process.Start(start))
            {
                // Reading to the end before WaitForExit keeps a full output pipe from blocking the
                // child process.
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        public static string NewFolder()
        {
            // A fresh GUID name gives each call its own empty folder under the temp path.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    /// <summary>
    /// Download of PDF and XML for the NTS family by number range and the sales family by
    /// creation date, through the window.
    /// </summary>
    public class DownloadNtsSalesTests
    {
        static void Download(Window window, string folder)
        {
            // Both file types are switched on, so each invoice in range yields a PDF and an XML.
            window.Get<ButtonEdit>("buttonEdit_Path").Text = folder;
            window.Get<CheckEdit>("checkEdit_DownloadPdf").Checked = true;
            window.Get<CheckEdit>("checkEdit_DownloadXML").Checked = true;
            window.Click("simpleButton_DownloadInvoice");
        }

        [Fact]
        public void NtsNumberRangeGivesPdfAndXmlWithCancelledWatermark()
        {
            // The extra cells add discount and after-tax columns to the item row.
            Guid service = InvoiceRows.AddSeller(InvoiceRows.Nts, "<cell name=\"tableCellDiscountAmount\"/><cell name=\"xrTableCellAmountAfterTax\"/>");
            // Invoice 1 alone carries a discount; 2 has adjustment type 7 and prints as cancelled,
            // 3 has type 5 with a negative service charge, and 4 lies outside the range 1..3.
            InvoiceRows.Add(InvoiceRows.Nts, service, 1, new DateTime(2026, 3, 10), discount: 100000);
            InvoiceRows.Add(InvoiceRows.Nts, service, 2, new DateTime(2026, 3, 11), adjustment: 7);
            InvoiceRows.Add(InvoiceRows.Nts, service, 3, new DateTime(2026, 3, 12), adjustment: 5, totalService: -50000);
            InvoiceRows.Add(InvoiceRows.Nts, service, 4, new DateTime(2026, 3, 12));
            string folder = InvoiceRows.NewFolder();
            try
            {
                using (var window = InvoiceRows.Open(1, 3))
                {
                    Download(window, folder);
                    Assert.Equal("Đã tải xong hóa đơn", window.Messages.Last());
                }
                string first = InvoiceRows.PdfText(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000001.pdf"));
                // The expected row fits 1,100,000 less the 100,000 discount = 1,000,000, then plus
                // the 110,000 VAT = 1,110,000; the text is matched without diacritics.
                foreach (var expected in new[] { "1C26TAA", "0000001", "Ngay 10 Thang 03 Nam 2026", "Cong ty B1", "1 | Ban go | Cai | 2 | 550.000 | 10 | 1.000.000 | 100.000 | 1.110.000", "1.210.000", "Thong tin ba", "(Signed digitally by)" })
                    Assert.Contains(expected, first);
                Assert.DoesNotContain("DA HUY", first);
                Assert.Contains("DA HUY", InvoiceRows.PdfText(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000002.pdf")));
                Assert.Equal("<HDon><SHDon>1</SHDon></HDon>", File.ReadAllText(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000001.xml")));
                string adjusted = InvoiceRows.PdfText(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000003.pdf"));
                // The multiline pattern needs the service-charge line to end with -50.000, and no
                // other-charges line may appear.
                Assert.Matches("(?m)^\\s*\\| Chi phi dich vu \\|.*-50\\.000\\s*$", adjusted);
                Assert.DoesNotContain("Chi phi khac", adjusted);
                Assert.False(File.Exists(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000004.pdf")));
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void SalesCreationDateRangeGivesPdfAndXml()
        {
            Guid service = InvoiceRows.AddSeller(InvoiceRows.Sales);
            // Invoice 1 is created an hour before the from date, invoice 2 at 08:00 on the to
            // date; the number range 1..1 would pick invoice 1, so the outcome shows that date
            // mode decides.
            InvoiceRows.Add(InvoiceRows.Sales, service, 1, new DateTime(2026, 3, 9, 23, 0, 0));
            InvoiceRows.Add(InvoiceRows.Sales, service, 2, new DateTime(2026, 3, 11, 8, 0, 0));
            string folder = InvoiceRows.NewFolder();
            try
            {
                using (var window = InvoiceRows.Open(1, 1, new DateTime(2026, 3, 10), new DateTime(2026, 3, 11)))
                {
                    Download(window, folder);
                    Assert.Equal("Đã tải xong hóa đơn", window.Messages.Last());
                }
                // Invoice 2 is downloaded though it was created after midnight of the to date, so
                // the to date counts as a whole day.
                string second = InvoiceRows.PdfText(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000002.pdf"));
                foreach (var expected in new[] { "1C26TAA", "0000002", "Ngay 11 Thang 03 Nam 2026", "Cong ty B2", "Ban go", "1.100.000", "1.210.000" })
                    Assert.Contains(expected, second);
                Assert.Equal("<HDon><SHDon>2</SHDon></HDon>", File.ReadAllText(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000002.xml")));
                Assert.False(File.Exists(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000001.pdf")));
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
