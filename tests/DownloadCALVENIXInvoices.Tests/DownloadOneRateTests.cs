/*
 * Seeds one-rate VAT invoices of several families, each with its own report template, then runs
 * the download through the window and compares the PDF text and XML files it writes. Setup stores
 * the seller and a template keyed by a new service id, and AddInvoice writes invoice rows carrying
 * that id. Download signs in, clears every status and file-type box, applies the test's choices
 * and clicks download. xUnit makes a new instance per test, so each test gets a fresh folder from
 * the field initializer, which Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DownloadCALVENIXInvoices.Entity;
using Newtonsoft.Json;
using Xunit;
using static DownloadCALVENIXInvoices.Tests.SignInTests;
using static DownloadCALVENIXInvoices.Tests.TestDatabase;

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// The download job for the one-rate VAT invoice families, through the window, on rows
    /// written here with a template of the stand-in's XML format.
    /// </summary>
    public class DownloadOneRateTests : IDisposable
    {
        readonly string folder = InvoiceRows.NewFolder();

        public void Dispose() => Directory.Delete(folder, true);

        static readonly Guid One = new Guid("53E98E5C-6428-4EAE-8293-077FCA83D935");
        static readonly Guid Duoc = new Guid("4C4AD69A-EC44-4060-97DC-081EB903F3CD");
        static readonly Guid MayBay = new Guid("521D0336-1C64-4EE4-B0B3-01138B6E1FF8");
        static readonly Guid FCR = new Guid("521D0336-1C67-4EE4-B0B3-01138B6E1FF8");
        const string Series = "1C26TAA";
        /// <summary>
        /// 5 March of the current year at 09:30, so rows land in the current-year database and the
        /// archive test can step back exactly one year.
        /// </summary>
        static readonly DateTime Day = new DateTime(DateTime.Now.Year, 3, 5, 9, 30, 0);

        /// <summary>The seller and its template, keyed by the invoices' CRMServiceId; footer goes first in its footer band, cells last in its row.</summary>
        static Guid Setup(Guid invoiceTypeId, string template, string footer = "", string cells = "")
        {
            AddSeller(invoiceTypeId);
            var service = Guid.NewGuid();
            string layout = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", template));
            // The footer markup goes at the start of the report footer band and cells before every
            // closing row tag; the template is read from Templates beside the test binaries.
            Insert(Invoices, new CRMITemplateFile { CRMTemplateFileId = service, Logo = true, Blurred = true,
                TemplateFile = Encoding.UTF8.GetBytes(layout.Replace("<band kind=\"ReportFooter\">", "<band kind=\"ReportFooter\">" + footer).Replace("</row>", cells + "</row>")) });
            return service;
        }

        /// <summary>One signed invoice of one item (of Tchat 5 when it has details), with its JSON and XML, in the given database.</summary>
        static void AddInvoice(string database, Guid service, int number, DateTime created, DateTime issued, string buyerTaxCode,
            int flag = 3, int adjustmentType = 1, string flagStatus = "Hoàn tất", bool cqt = false, bool signed = true, params InvoiceItemHHDTrung[] details)
        {
            var id = Guid.NewGuid();
            // The buyer's name is built from its tax code, so the printed name shows which buyer
            // an invoice belongs to.
            string buyer = "Khách " + buyerTaxCode;
            // MCCQT is set only when cqt is true, as M plus the number.
            Insert(database, new ListInvoiceGTGTOne { InvoiceGTGTOneId = id, CRMServiceId = service, sellerTaxCode = Seller, InvoiceSeries = Series,
                TemplateCode = "1", InvoiceNumber = number, DateCreate = created, InvoiceIssuedDate = issued, IsHoldDate = true, BuyerTaxCode = buyerTaxCode,
                isSign = true, Flag = flag, FlagStatus = flagStatus, MCCQT = cqt ? "M" + number : null, AdjustmentType = adjustmentType });
            // The totals fit the one line: 2 x 500,000 = 1,000,000 before VAT, 10% adds 100,000,
            // and 1,100,000 is due; totalPlanes of 800,000 is checked only on the MayBay PDF.
            var info = new InvoiceInfo { templateCode = "1", invoiceSeries = Series, sellerLegalName = "Công ty A", sellerTaxCode = Seller,
                buyerLegalName = buyer, buyerTaxCode = buyerTaxCode, OneVATTaxCode = "10", totalAmountWithoutVATDiscount = 1000000m,
                totalAmountWithoutVAT = 1000000m, totalAmountVAT = 100000m, totalPlanes = 800000m, totalPay = 1100000m, totalAmountWithVATInWords = "Một triệu một trăm nghìn đồng." };
            var items = new[] { new InvoiceItemInfo { InvoiceItemId = Guid.NewGuid(), lineNumber = 1, itemName = "Hàng số " + number, unitName = "Cái",
                Quantities = 2, unitPrice = 500000m, TotalAmountWithoutVat = 1000000m, vatPercentage = 10, LotNumber = "LO" + number, DueDate = Day.AddYears(1),
                Tchat = details.Length > 0 ? 5 : (int?)null, ListHHDTrung = details.ToList() } };
            // The three stored copies share this body and differ only in Ky: unsigned,
            // seller-signed (null when signed is false) and tax-authority-signed (null unless
            // cqt), so AssertInvoiceXml can tell which copy was written.
            string xml = "<HDon><KHHDon>" + Series + "</KHHDon><SHDon>" + number + "</SHDon><NLap>" + issued.ToString("yyyy-MM-dd") + "</NLap><MSTNMua>" + buyerTaxCode
                + "</MSTNMua><THHDVu>Hàng số " + number + "</THHDVu><TgTTTBSo>1100000</TgTTTBSo>";
            Insert(database, new ListInvoiceGTGTOneXML { InvoiceGTGTOneId = id, InvoiceXML = xml + "<Ky>chưa</Ky></HDon>", InvoiceXMLSign = signed ? xml + "<Ky>người bán</Ky></HDon>" : null,
                InvoiceXMLSignCQT = cqt ? xml + "<Ky>CQT</Ky></HDon>" : null, InvoiceInfo = JsonConvert.SerializeObject(info), InvoiceItemInfo = JsonConvert.SerializeObject(items) });
        }

        /// <summary>Signs in, sets the job's controls and downloads into the folder.</summary>
        static Window Download(string folder, Action<Window> choose)
        {
            var window = new Window();
            window.SignIn(Seller, Password);
            window.Messages.Clear();
            var series = window.Get<ComboBox>("comboBox_ListSeriInvoice");
            // Single fails the test at once if the series is missing or listed twice.
            series.SelectedItem = series.Items.Cast<CRMIService>().Single(s => s.invoiceSeries == Series);
            window.Get<ButtonEdit>("buttonEdit_Path").Text = folder;
            // All six boxes are cleared, so only the boxes that the test's choose action checks
            // take effect.
            foreach (var box in new[] { "checkEdit_HDHoanTat", "checkEdit_HDDaHuy", "checkEdit_HDLoi", "checkEdit_DownloadPdf", "checkEdit_DownloadPdfConvert", "checkEdit_DownloadXML" })
                window.Get<CheckEdit>(box).Checked = false;
            choose(window);
            window.Click("simpleButton_DownloadInvoice");
            return window;
        }

        static void Check(Window window, params string[] boxes)
        {
            foreach (var box in boxes) window.Get<CheckEdit>(box).Checked = true;
        }

        static void Numbers(Window window, int from, int to)
        {
            window.Get<RadioGroup>("radioGroup_SelectNumberOrDate").SelectedIndex = 0;
            window.Get<SpinEdit>("spinEdit_FromNumber").Value = from;
            window.Get<SpinEdit>("spinEdit_ToNumber").Value = to;
        }

        static void Dates(Window window, int dateType, DateTime from, DateTime to)
        {
            window.Get<RadioGroup>("radioGroup_SelectNumberOrDate").SelectedIndex = 1;
            window.Get<RadioGroup>("radioGroup_SelectDateType").SelectedIndex = dateType;
            window.Get<DateEdit>("dateEdit_FromDate").DateTime = from;
            window.Get<DateEdit>("dateEdit_ToDate").DateTime = to;
        }

        /// <summary>
        /// D7 pads the number to seven digits: number 3 with .pdf gives
        /// HoaDon-&lt;seller&gt;-1C26TAA-0000003.pdf.
        /// </summary>
        static string Name(string folder, int number, string suffix) => Path.Combine(folder, "HoaDon-" + Seller + "-" + Series + "-" + number.ToString("D7") + suffix);

        /// <summary>
        /// A suffix such as -ChuyenDoi selects the converted PDF's name.
        /// </summary>
        static string Pdf(string folder, int number, string suffix = "") => InvoiceRows.PdfText(Name(folder, number, suffix + ".pdf"));

        static string Xml(string folder, int number) => System.IO.File.ReadAllText(Name(folder, number, ".xml"));

        /// <summary>The PDF holds the invoice's series, number, date, buyer, item and totals.</summary>
        static void AssertInvoicePdf(string text, int number, DateTime date, string buyerTaxCode)
        {
            // Series and number must each be a whole trimmed line; the other parts may appear
            // anywhere in the text and are written without diacritics.
            var lines = text.Split('\n').Select(l => l.Trim()).ToList();
            Assert.Contains(Series, lines);
            Assert.Contains(number.ToString("D7"), lines);
            // The date pattern quotes its words, so 5 March prints as Ngay 05 Thang 03 Nam
            // followed by the year.
            foreach (var part in new[] { date.ToString("'Ngay 'dd' Thang 'MM' Nam 'yyyy"), "Khach " + buyerTaxCode, buyerTaxCode,
                "Hang so " + number, "1.000.000", "1.100.000", "Mot trieu mot tram nghin dong." })
                Assert.Contains(part, text);
        }

        static void AssertInvoiceXml(string xml, int number, DateTime date, string buyerTaxCode, string signer)
        {
            // signer names which stored copy is expected, by its Ky text.
            Assert.Equal("<HDon><KHHDon>" + Series + "</KHHDon><SHDon>" + number + "</SHDon><NLap>" + date.ToString("yyyy-MM-dd") + "</NLap><MSTNMua>" + buyerTaxCode
                + "</MSTNMua><THHDVu>Hàng số " + number + "</THHDVu><TgTTTBSo>1100000</TgTTTBSo><Ky>" + signer + "</Ky></HDon>", xml);
        }

        [Fact]
        public void OneByNumberRangeDownloadsCompletedWithDetailRowsAndPaddingAndCancelledWithWatermark()
        {
            var service = Setup(One, "One.xml", "<label name=\"xrlbSoDong\" visible=\"false\">8</label><label name=\"signbyen\"/><label name=\"signbyenCQT\"/>",
                "<cell name=\"xrTableCellSMay\"/><cell name=\"xrTableCellTNGHang\"/><cell name=\"xrTableCellMSTNGHang\"/>");
            // Invoice 3 is completed with a tax-authority code and four detail fields; SMay,
            // TNGHang and MSTNGHang fill the three added cells, while SKhung has no cell.
            AddInvoice(Invoices, service, 3, Day, Day, "0202020202", cqt: true, details: new[] { new InvoiceItemHHDTrung { TTruong = "SKhung", DLieu = "RLHJF1234" },
                new InvoiceItemHHDTrung { TTruong = "SMay", DLieu = "JF12E5678" }, new InvoiceItemHHDTrung { TTruong = "TNGHang", DLieu = "Nguyễn Văn Gửi" },
                new InvoiceItemHHDTrung { TTruong = "MSTNGHang", DLieu = "0909090909" } });
            AddInvoice(Invoices, service, 4, Day, Day, "0202020202", adjustmentType: 7);
            // Number 9 lies past the range 1..5 and must not be downloaded.
            AddInvoice(Invoices, service, 9, Day, Day, "0202020202");

            using (var window = Download(folder, w => { Numbers(w, 1, 5); Check(w, "checkEdit_HDHoanTat", "checkEdit_HDDaHuy", "checkEdit_DownloadPdf", "checkEdit_DownloadXML"); }))
                Assert.Equal(new[] { "Đã tải xong hóa đơn" }, window.Messages);

            // Four files: a PDF and an XML for each of invoices 3 and 4.
            Assert.Equal(4, Directory.GetFiles(folder).Length);
            string completed = Pdf(folder, 3), cancelled = Pdf(folder, 4);
            AssertInvoicePdf(completed, 3, Day, "0202020202");
            AssertInvoicePdf(cancelled, 4, Day, "0202020202");
            Assert.DoesNotContain("DA HUY", completed);
            Assert.Contains("(Signed digitally by)", completed);
            Assert.Contains("DA HUY", cancelled);
            var lines = completed.Split('\n').Select(l => l.Trim()).ToList();
            // The item row shows the three detail values in the added cells; the next two lines
            // are the SKhung detail as its own row and then one blank row.
            int item = lines.IndexOf("1 | Hang so 3 | Cai | 2 | 500.000 | 1.000.000 | JF12E5678 | Nguyen Van Gui | 0909090909");
            Assert.Equal(new[] { "| So khung: RLHJF1234 | | | | | | |", "| | | | | | | |" }, lines.Skip(item + 1).Take(2));
            // Invoice 4 has no tax-authority code, so its XML is the seller-signed copy.
            AssertInvoiceXml(Xml(folder, 4), 4, Day, "0202020202", "người bán");
        }

        [Fact]
        public void DuocByCreatedDateDownloadsCompletedAndErrorAsConvertedPdf()
        {
            var service = Setup(Duoc, "Duoc.xml");
            // Issued 20 days after creation, so the creation-date filter and the printed date can
            // be told apart.
            DateTime issued = Day.AddDays(20);
            AddInvoice(Invoices, service, 5, Day, issued, "0202020202", cqt: true);
            AddInvoice(Invoices, service, 6, Day, issued, "0202020202", flag: 2, flagStatus: "Lỗi gửi");
            // Invoice 7 is created on the later date, outside the range, though it is issued on
            // Day.
            AddInvoice(Invoices, service, 7, issued, Day, "0202020202");

            // Date type 0 filters on creation; the range runs from midnight to 09:30 of Day, which
            // still covers rows created at 09:30.
            using (var window = Download(folder, w => { Dates(w, 0, Day.Date, Day); Check(w, "checkEdit_HDHoanTat", "checkEdit_HDLoi", "checkEdit_DownloadPdfConvert", "checkEdit_DownloadXML"); }))
                Assert.Equal(new[] { "Đã tải xong hóa đơn" }, window.Messages);

            // A converted PDF and an XML for each of invoices 5 and 6; the converted PDF takes the
            // -ChuyenDoi suffix.
            Assert.Equal(4, Directory.GetFiles(folder).Length);
            string completed = Pdf(folder, 5, "-ChuyenDoi"), error = Pdf(folder, 6, "-ChuyenDoi");
            // The printed date is the issue date, not the creation date.
            AssertInvoicePdf(completed, 5, issued, "0202020202");
            AssertInvoicePdf(error, 6, issued, "0202020202");
            Assert.Contains("(HOA DON CHUYEN DOI TU HOA DON DIEN TU)", completed);
            Assert.Contains("LO5", completed);
            Assert.DoesNotContain("HOA DON LOI", completed);
            Assert.Contains("HOA DON LOI", error);
            // Invoice 5 has a tax-authority code, so its XML is the authority-signed copy.
            AssertInvoiceXml(Xml(folder, 5), 5, issued, "0202020202", "CQT");
        }

        [Fact]
        public void MayBayByIssuedDateDownloadsOnlyTheBuyersInvoices()
        {
            var service = Setup(MayBay, "MayBay.xml");
            // Both are issued on Day but created 20 days before, so the filter on issue date (type
            // 1) is what finds them.
            AddInvoice(Invoices, service, 1, Day.AddDays(-20), Day, "0202020202");
            AddInvoice(Invoices, service, 2, Day.AddDays(-20), Day, "0303030303");

            using (var window = Download(folder, w =>
            {
                Dates(w, 1, Day, Day);
                // With the buyer filter on 0303030303 only invoice 2 passes, and only a PDF is
                // asked for, so the folder holds that single file.
                Check(w, "checkEdit_HDHoanTat", "checkEdit_DownloadPdf", "checkEdit_MSTBuyer");
                w.Get<TextEdit>("textEdit_MSTBuyer").Text = "0303030303";
            }))
                Assert.Equal(new[] { "Đã tải xong hóa đơn" }, window.Messages);

            Assert.Equal(new[] { Name(folder, 2, ".pdf") }, Directory.GetFiles(folder));
            string text = Pdf(folder, 2);
            AssertInvoicePdf(text, 2, Day, "0303030303");
            // 800.000 is the totalPlanes figure from the invoice info.
            Assert.Contains("800.000", text);
        }

        [Fact]
        public void FCRByNumberRangeDownloadsCancelledWithUnsignedXmlAndErrorWithoutTaxAuthorityCode()
        {
            var service = Setup(FCR, "FCR.xml", "<label name=\"signbyen\"/><label name=\"signbyenCQT\"/>");
            // Invoice 8 is cancelled and has no seller signature, 9 has a send error and no
            // tax-authority code, and 10 has the code.
            AddInvoice(Invoices, service, 8, Day, Day, "0202020202", adjustmentType: 7, signed: false);
            AddInvoice(Invoices, service, 9, Day, Day, "0202020202", flag: 2, flagStatus: "Lỗi gửi");
            AddInvoice(Invoices, service, 10, Day, Day, "0202020202", cqt: true);

            using (var window = Download(folder, w => { Numbers(w, 8, 10); Check(w, "checkEdit_HDHoanTat", "checkEdit_HDDaHuy", "checkEdit_HDLoi", "checkEdit_DownloadPdf", "checkEdit_DownloadXML"); }))
                Assert.Equal(new[] { "Đã tải xong hóa đơn" }, window.Messages);

            string text = Pdf(folder, 8);
            AssertInvoicePdf(text, 8, Day, "0202020202");
            Assert.Contains("DA HUY", text);
            // With no seller signature, the unsigned copy is written.
            AssertInvoiceXml(Xml(folder, 8), 8, Day, "0202020202", "chưa");
            string error = Pdf(folder, 9);
            Assert.Contains("HOA DON LOI", error);
            Assert.Contains("(Signed digitally by)", error);
            Assert.Contains("(Signed digitally by)", Pdf(folder, 10));
            // The error invoice, which has no tax-authority code, shows a line of Ma tra cuu:
            // followed by exactly 32 uppercase hex digits.
            Assert.Matches("(?m)^\\s*Ma tra cuu: [0-9A-F]{32}\\s*$", error);
        }

        [Fact]
        public void RowsOnlyInLastYearsArchiveAreDownloaded()
        {
            var service = Setup(One, "One.xml");
            // The row goes only into the database named Invoices plus last year's number, and none
            // into the current one.
            DateTime day = Day.AddYears(-1);
            AddInvoice(Invoices + day.Year, service, 2, day, day, "0202020202");

            // The range 1..3 finds number 2 there, so the download also searches last year's
            // database.
            using (var window = Download(folder, w => { Numbers(w, 1, 3); Check(w, "checkEdit_HDHoanTat", "checkEdit_DownloadPdf", "checkEdit_DownloadXML"); }))
                Assert.Equal(new[] { "Đã tải xong hóa đơn" }, window.Messages);

            AssertInvoicePdf(Pdf(folder, 2), 2, day, "0202020202");
            AssertInvoiceXml(Xml(folder, 2), 2, day, "0202020202", "người bán");
        }
    }
}
