/*
 * Drives the main window against the test databases. The print test adds three invoices for one
 * seller, prints into a temporary folder named by an environment variable, and checks the PDF
 * names and text. The Excel test signs in, calls the export handler from two current directories
 * and reads the workbook back. Process-wide state is restored and the temporary folders are
 * removed in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;
using DevExpress.XtraEditors;
using DownloadCALVENIXInvoices.Entity;
using Newtonsoft.Json;
using Xunit;
using static DownloadCALVENIXInvoices.Tests.TestDatabase;

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// "In hóa đơn" for the NTS and sales families, and the Excel list, through the window.
    /// </summary>
    public class PrintAndExcelTests
    {
        [Theory]
        [InlineData("A25276FF-A474-4072-AAB3-0AE1F800B3C9")]
        [InlineData("FCD1C345-335D-405D-9F16-BC787FEEF02A")]
        public void PrintSendsEachSelectedInvoiceToThePrinter(string type)
        {
            Guid family = new Guid(type);
            Guid service = InvoiceRows.AddSeller(family);
            // Three invoices are added but only numbers 1 and 2 are expected in print, so the
            // third checks that the other rows are left out.
            for (int number = 1; number <= 3; number++)
                InvoiceRows.Add(family, service, number, new DateTime(2026, 3, 10), totalDiscount: 100000);
            string printer = InvoiceRows.NewFolder();
            // The printed PDFs are looked for in this folder; the variable is process-wide, so it
            // is cleared in finally.
            Environment.SetEnvironmentVariable("DEVEXPRESS_PRINT_DIR", printer);
            try
            {
                using (var window = InvoiceRows.Open(1, 2))
                    window.Click("simpleButton_PrintInvoice");

                var printed = Directory.GetFiles(printer, "*.pdf").OrderBy(f => f).ToArray();
                // Names join a four-digit position, "HoaDon", the seller tax code, the series and
                // the seven-digit number, so invoice 2 gives
                // 0002-HoaDon-0101010101-1C26TAA-0000002.pdf.
                Assert.Equal(new[] { "0001-HoaDon-0101010101-1C26TAA-0000001.pdf", "0002-HoaDon-0101010101-1C26TAA-0000002.pdf" }, printed.Select(Path.GetFileName));
                Assert.Contains("Cong ty B2", InvoiceRows.PdfText(printed[1]));
                // The discount label must appear on exactly one line of the second PDF's text.
                Assert.Single(InvoiceRows.PdfText(printed[1]).Split('\n'), line => line.Contains("Chiet khau"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVEXPRESS_PRINT_DIR", null);
                Directory.Delete(printer, true);
            }
        }

        [Fact]
        public void ExcelListHoldsSellerAndInvoiceRows()
        {
            SignInTests.AddSeller(new Guid("53E98E5C-6428-4EAE-8293-077FCA83D935"));
            Guid id = Guid.NewGuid();
            // The invoice row and its XML row share one id; the XML holds the JSON InvoiceInfo
            // with the totals, and an empty item list.
            Insert(Invoices, new ListInvoiceGTGTOne { InvoiceGTGTOneId = id, sellerTaxCode = SignInTests.Seller, TemplateCode = "1", InvoiceSeries = InvoiceRows.Series, InvoiceNumber = 5,
                    InvoiceIssuedDate = new DateTime(2026, 3, 10), BuyerLegalName = "Công ty B", BuyerTaxCode = "0202020202", isSign = true, Flag = 3, Status = "Đã ký" },
                new ListInvoiceGTGTOneXML { InvoiceGTGTOneId = id, InvoiceInfo = JsonConvert.SerializeObject(new InvoiceInfo { invoiceSeries = InvoiceRows.Series, buyerAddressLine = "Hà Nội",
                    currencyCode = "VND", OneVATTaxCode = "10", totalAmountWithoutVAT = 1000000, totalAmountVAT = 100000, totalPay = 1100000 }), InvoiceItemInfo = "[]" });
            string folder = InvoiceRows.NewFolder();
            string current = Environment.CurrentDirectory;
            // Starting from the empty folder makes the first export fail, so its message can be
            // checked before the working run.
            Environment.CurrentDirectory = folder;
            try
            {
                using (var window = new Window())
                {
                    window.SignIn(SignInTests.Seller, SignInTests.Password);
                    // Index 0 is 1C26TAA, since the sign-in tests expect the series listed in that
                    // order.
                    window.Get<System.Windows.Forms.ComboBox>("comboBox_ListSeriInvoice").SelectedIndex = 0;
                    window.Get<ButtonEdit>("buttonEdit_Path").Text = folder;
                    // The button is hidden by the designer, so its handler is called as the click would.
                    var export = typeof(MainView).GetMethod("simpleButtonExportExcel_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                    export.Invoke(window.View, new object[] { null, EventArgs.Empty });
                    window.Pump();
                    Assert.Equal("Could not find document", window.Messages.Last());
                    Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    export.Invoke(window.View, new object[] { null, EventArgs.Empty });
                    window.Pump();
                    Assert.Equal("Đã xuất xong file excel", window.Messages.Last());
                }
                // The file name joins "Danh Sach HD", the seller tax code and the company name.
                using (var book = new XLWorkbook(Path.Combine(folder, "Danh Sach HD-0101010101-Công ty A.xlsx")))
                {
                    var sheet = book.Worksheet(1);
                    Assert.Equal("0101010101", sheet.Cell("C2").GetString());
                    Assert.Equal("Công ty A", sheet.Cell("C3").GetString());
                    // Row 7 is the only data row: number 5 is padded to "0000005", the date is
                    // written dd/MM/yyyy, and VAT code "10" becomes "10%".
                    Assert.Equal(new[] { "1", "C26TAA", "0000005", "10/03/2026", "Công ty B", "0202020202", "Hà Nội", "VND", "10%", "Đã ký" },
                        new[] { "A", "B", "C", "D", "E", "F", "G", "I", "K", "N" }.Select(c => sheet.Cell(c + "7").GetString()));
                    Assert.Equal(new[] { 1000000d, 100000d, 1100000d }, new[] { "J7", "L7", "M7" }.Select(c => sheet.Cell(c).GetDouble()));
                    Assert.True(sheet.Cell("A8").IsEmpty());
                }
            }
            finally
            {
                // The current directory is restored before the delete, because Windows will not
                // remove a folder that is a process's current directory.
                Environment.CurrentDirectory = current;
                Directory.Delete(folder, true);
            }
        }
    }
}
