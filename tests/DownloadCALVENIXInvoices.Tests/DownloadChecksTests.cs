/*
 * Drives the sign-in window through its download button to pin down the refusal messages, the
 * cancel during a running job and the exit confirmation. Each test seeds a seller and signed
 * one-rate invoices of series 1C26TAA with AddInvoices, then picks a series with Choose. The first
 * test changes one control at a time and clicks, so each click trips exactly one check. The
 * window's Messages list is the shared record: it is cleared after sign-in so that only download
 * messages remain, and each test compares it whole and in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DownloadCALVENIXInvoices.Entity;
using Xunit;
using static DownloadCALVENIXInvoices.Tests.TestDatabase;

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// The download's input checks, its cancel between invoices and the exit, through the window.
    /// </summary>
    public class DownloadChecksTests
    {
        static readonly Guid OneRate = new Guid("53E98E5C-6428-4EAE-8293-077FCA83D935");

        /// <summary>
        /// Signed, completed one-rate invoices 1..count of the series 1C26TAA, each with its XML.
        /// </summary>
        static void AddInvoices(int count)
        {
            // Numbers run from 1 to count inclusive, so AddInvoices(51) gives invoices 1..51 and a
            // range starting at 52 finds nothing.
            for (int number = 1; number <= count; number++)
            {
                Guid id = Guid.NewGuid();
                // Flag 3 and isSign mark the row as signed and done; the XML carries the number,
                // so a written file shows which invoice it came from.
                Insert(Invoices, new ListInvoiceGTGTOne { InvoiceGTGTOneId = id, sellerTaxCode = SignInTests.Seller, InvoiceSeries = "1C26TAA", InvoiceNumber = number, isSign = true, Flag = 3 },
                    new ListInvoiceGTGTOneXML { InvoiceGTGTOneId = id, InvoiceXMLSign = "<HDon><SHDon>" + number + "</SHDon></HDon>" });
            }
        }

        static void Choose(Window window, string series)
        {
            var list = window.Get<ComboBox>("comboBox_ListSeriInvoice");
            // FindIndex gives -1 when no service has the series, which leaves the list with no
            // selection rather than failing here.
            list.SelectedIndex = list.Items.Cast<CRMIService>().ToList().FindIndex(i => i.invoiceSeries == series);
        }

        [Fact]
        public void DownloadRefusesWithItsMessages()
        {
            SignInTests.AddSeller(OneRate);
            // Two more series on other invoice-type ids; choosing either of them is answered with
            // its own not-yet-available message instead of a download.
            Insert(Invoices, new CRMIService { CRMServiceId = Guid.NewGuid(), InvoiceTypeId = new Guid("9F2C1C7F-DC9E-4CCB-929F-94E84DB44E3F"), sellerTaxCode = SignInTests.Seller, invoiceSeries = "6K26NBB" },
                new CRMIService { CRMServiceId = Guid.NewGuid(), InvoiceTypeId = new Guid("5E8E5855-352B-4409-AF4F-FFF488C56D8F"), sellerTaxCode = SignInTests.Seller, invoiceSeries = "6K26DCC" });
            AddInvoices(51);
            using (var window = new Window())
            {
                window.SignIn(SignInTests.Seller, SignInTests.Password);
                // Drops the sign-in message so the assertion below sees only the nine download
                // answers.
                window.Messages.Clear();
                Choose(window, "1C26TAA");
                var path = window.Get<ButtonEdit>("buttonEdit_Path");
                var from = window.Get<SpinEdit>("spinEdit_FromNumber");
                var to = window.Get<SpinEdit>("spinEdit_ToNumber");
                var byDate = window.Get<RadioGroup>("radioGroup_SelectNumberOrDate");
                var pdf = window.Get<CheckEdit>("checkEdit_DownloadPdf");

                // No folder is set yet, which gives the first message; from here on each step
                // clears the previous fault and adds the next one.
                window.Click("simpleButton_DownloadInvoice");
                path.Text = InvoiceRows.NewFolder();
                from.Value = 0;
                window.Click("simpleButton_DownloadInvoice");
                from.Value = 3;
                to.Value = 2;
                window.Click("simpleButton_DownloadInvoice");
                to.Value = 3;
                // The date range with a from date of tomorrow trips the date-order check, so the
                // test expects the default to date to lie before it.
                byDate.SelectedIndex = 1;
                window.Get<DateEdit>("dateEdit_FromDate").DateTime = DateTime.Today.AddDays(1);
                window.Click("simpleButton_DownloadInvoice");
                byDate.SelectedIndex = 0;
                // Back to numbers 3..3 with PDF off; getting the file-type message shows that XML
                // is also unchecked at this point.
                pdf.Checked = false;
                window.Click("simpleButton_DownloadInvoice");
                pdf.Checked = true;
                // 52..60 lies past the 51 seeded invoices, so nothing is found.
                from.Value = 52;
                to.Value = 60;
                window.Click("simpleButton_DownloadInvoice");
                // 1..51 covers all 51 invoices, and that count is refused as over the per-download
                // limit.
                from.Value = 1;
                to.Value = 51;
                window.Click("simpleButton_DownloadInvoice");
                Choose(window, "6K26NBB");
                window.Click("simpleButton_DownloadInvoice");
                Choose(window, "6K26DCC");
                window.Click("simpleButton_DownloadInvoice");

                // One message per click above, in click order; a skipped or doubled check shifts
                // the whole array.
                Assert.Equal(new[] { "Vui lòng chọn nơi lưu hóa đơn", "Số hóa đơn phải lớn hơn 0", "Giá trị Từ số phải nhỏ hoặc bằng giá trị Đến số",
                    "Từ ngày phải nhỏ hơn hoặc bằng đến ngày", "Vui lòng chọn loại file cần tải", "Không tìm thấy hóa đơn nào cần tải",
                    "Số lượng hóa đơn tải 1 lần vượt mức quy định", "Phiếu xuất kho nội bộ đang cập nhật sau. Liên hệ 19001234 để được hỗ trợ",
                    "Phiếu xuất kho đại lý đang cập nhật sau. Liên hệ 19001234 để được hỗ trợ" }, window.Messages);
                // No refused attempt may write a file into the chosen folder.
                Assert.Empty(Directory.GetFiles(path.Text));
            }
            // A seller without any series: the download tells the error and gives the buttons back.
            Insert("crm", new CRMCustomer { CRMCustomerId = Guid.NewGuid(), TaxCode = "0606060606", DownloadPermision = true, DownloadAmount = 50 });
            Insert(Invoices, new UsersCRMCustomer { UserCustomerId = Guid.NewGuid(), UserName = "0606060606", NameCustomer = "Công ty F", Password = HashPassword(SignInTests.Password), Active = true });
            using (var window = new Window())
            {
                window.SignIn("0606060606", SignInTests.Password);
                window.Get<ButtonEdit>("buttonEdit_Path").Text = InvoiceRows.NewFolder();
                window.Click("simpleButton_DownloadInvoice");
                // Messages is not cleared here, so the sign-in answer comes first and the
                // exception's text second; the enabled tab control shows that the window gave its
                // actions back.
                Assert.Equal(new[] { "Tài khoản hợp lệ", "Object reference not set to an instance of an object" }, window.Messages);
                Assert.True(window.Get<Control>("xtraTabControl_Action").Enabled);
            }
        }

        [Fact]
        public void CancelStopsBetweenInvoicesAndThoatExitsAfterConfirmation()
        {
            SignInTests.AddSeller(OneRate);
            AddInvoices(50);
            using (var window = new Window())
            {
                window.SignIn(SignInTests.Seller, SignInTests.Password);
                window.Messages.Clear();
                Choose(window, "1C26TAA");
                string folder = InvoiceRows.NewFolder();
                window.Get<ButtonEdit>("buttonEdit_Path").Text = folder;
                // To 50 covers every seeded invoice; with only XML chosen, each finished invoice
                // is one file, so the file count equals the invoices done.
                window.Get<SpinEdit>("spinEdit_ToNumber").Value = 50;
                window.Get<CheckEdit>("checkEdit_DownloadPdf").Checked = false;
                window.Get<CheckEdit>("checkEdit_DownloadXML").Checked = true;

                // "Thoát" is clicked as soon as the window shows the first invoice done.
                bool clicked = false;
                // Attached before the click so the first progress report of the job's worker is
                // seen.
                window.Get<System.ComponentModel.BackgroundWorker>("backgroundWorker_Download").ProgressChanged += (sender, e) =>
                {
                    // The clicked flag makes the cancel fire once; later reports that arrive
                    // before the job stops are ignored.
                    if (!clicked && e.UserState.ToString().StartsWith("Tải xong"))
                    {
                        clicked = true;
                        window.Get<SimpleButton>("simpleButton_CancelAction").PerformClick();
                    }
                };
                window.Click("simpleButton_DownloadInvoice");

                // Only the cancel message appears, with no completion message, so the job stopped
                // early.
                Assert.Equal(new[] { "Đã hủy tải hóa đơn" }, window.Messages);
                int written = Directory.GetFiles(folder).Length;
                // At least invoice 1 was written and at most 49, so the stop came between invoices
                // rather than after the last one.
                Assert.InRange(written, 1, 49);
                Assert.Equal("<HDon><SHDon>1</SHDon></HDon>", File.ReadAllText(Path.Combine(folder, "HoaDon-0101010101-1C26TAA-0000001.xml")));

                // With no job running, the same button asks to exit; Answer supplies the reply to
                // that confirmation.
                window.Answer = DialogResult.No;
                window.Click("simpleButton_CancelAction");
                Assert.True(window.View.Visible);
                window.Answer = DialogResult.Yes;
                window.Click("simpleButton_CancelAction");
                Assert.False(window.View.Visible);
                // Each exit attempt adds the question once, whatever the answer.
                Assert.Equal(new[] { "Đã hủy tải hóa đơn", "Bạn có chắc là muốn thoát không?", "Bạn có chắc là muốn thoát không?" }, window.Messages);
            }
        }
    }
}
