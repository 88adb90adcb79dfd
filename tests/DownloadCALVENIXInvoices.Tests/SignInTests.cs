/*
 * Signs in through the main window against freshly reset databases and checks the messages, labels
 * and tabs that follow. AddSeller resets the databases and writes one permitted seller with two
 * series, plus one account for each refusal, so every test starts from the same rows. The window's
 * timer records each message box text in order, and the refusal test compares that list as a
 * whole.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DownloadCALVENIXInvoices.Entity;
using Xunit;
using static DownloadCALVENIXInvoices.Tests.TestDatabase;

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// Sign-in and change of account through the window.
    /// </summary>
    public class SignInTests
    {
        /// <summary>
        /// Serves as both the tax code and the user name of the permitted seller; the other test
        /// classes reuse both constants.
        /// </summary>
        public const string Seller = "0101010101";
        public const string Password = "mk123";

        /// <summary>
        /// A seller allowed to download 50 invoices a run, with two series, and the accounts the
        /// refusals need.
        /// </summary>
        public static void AddSeller(Guid invoiceTypeId)
        {
            Reset();
            FontLoader.LoadFonts();
            // 0404040404 gets a CRM customer row without download permission; the seller's
            // DownloadAmount of 50 is the limit the window shows.
            Insert("crm", new CRMCustomer { CRMCustomerId = Guid.NewGuid(), TaxCode = Seller, NameCustomer = "Công ty A", DownloadPermision = true, DownloadAmount = 50 },
                new CRMCustomer { CRMCustomerId = Guid.NewGuid(), TaxCode = "0404040404", DownloadPermision = false, DownloadAmount = 50 });
            Insert(Invoices,
                new UsersCRMCustomer { UserCustomerId = Guid.NewGuid(), UserName = Seller, NameCustomer = "Công ty A", Password = HashPassword(Password), Active = true },
                new UsersCRMCustomer { UserCustomerId = Guid.NewGuid(), UserName = "0303030303", Password = HashPassword(Password), Active = true, IsLockedOut = true },
                new UsersCRMCustomer { UserCustomerId = Guid.NewGuid(), UserName = "0404040404", Password = HashPassword(Password), Active = true },
                new UsersCRMCustomer { UserCustomerId = Guid.NewGuid(), UserName = "0505050505", Password = HashPassword(Password), Active = true },
                new CRMIService { CRMServiceId = Guid.NewGuid(), InvoiceTypeId = invoiceTypeId, sellerTaxCode = Seller, sellerLegalName = "Công ty A", invoiceSeries = "2C26TBB" },
                new CRMIService { CRMServiceId = Guid.NewGuid(), InvoiceTypeId = invoiceTypeId, sellerTaxCode = Seller, sellerLegalName = "Công ty A", invoiceSeries = "1C26TAA" });
        }

        [Fact]
        public void GoodAccountShowsCompanyLimitAndSeries()
        {
            AddSeller(Guid.NewGuid());
            using (var window = new Window())
            {
                window.SignIn(Seller, Password);

                // A good sign-in shows exactly one message box.
                Assert.Equal(new[] { "Tài khoản hợp lệ" }, window.Messages);
                // The company name is shown upper-cased: "Công ty A" becomes "CÔNG TY A".
                Assert.Equal("CÔNG TY A", window.Get<Label>("label_CompanyName").Text);
                Assert.Equal("Số lượng tải hóa đơn 50/lần", window.Get<Label>("label_ViewInforAmountNumber").Text);
                var series = window.Get<ComboBox>("comboBox_ListSeriInvoice");
                Assert.Equal(new[] { "1C26TAA", "2C26TBB" }, series.Items.Cast<CRMIService>().Select(i => i.invoiceSeries));
                Assert.True(window.Get<Control>("xtraTabControl_Action").Enabled);
            }
        }

        [Fact]
        public void RefusalsShowTheirMessages()
        {
            AddSeller(Guid.NewGuid());
            using (var window = new Window())
            {
                // Seven attempts run in one window, each paired by position with a message below:
                // empty tax code, empty password, unknown account, wrong password, locked, no
                // permission, and the account with no CRM customer row.
                foreach (var (taxCode, password) in new[] { ("", Password), (Seller, ""), ("0909090909", Password), (Seller, "sai"), ("0303030303", Password), ("0404040404", Password), ("0505050505", Password) })
                    window.SignIn(taxCode, password);

                Assert.Equal(new[] { "Vui lòng nhập Mã số thuế", "Vui lòng nhập mật khẩu", "Không có tài khoản này",
                    "Tài khoản hoặc mật khẩu đăng nhập chưa chính xác, bạn vui lòng kiểm tra lại",
                    "Tài khoản bị khóa vui lòng liên hệ nhà cung cấp", "Tài khoản chưa được phân quyền tải hóa đơn hàng loạt", "Object reference not set to an instance of an object" }, window.Messages);
                // No refusal may enable the action tab.
                Assert.False(window.Get<Control>("xtraTabControl_Action").Enabled);
            }
        }

        [Fact]
        public void ChangeAccountClearsTheForm()
        {
            AddSeller(Guid.NewGuid());
            using (var window = new Window())
            {
                window.SignIn(Seller, Password);
                // Changing account after a good sign-in must return the form to its signed-out
                // state: placeholder name, empty boxes, information tab on, action tab off.
                window.Click("simpleButton_ChangeAccount");

                Assert.Equal("TÊN CÔNG TY", window.Get<Label>("label_CompanyName").Text);
                Assert.Equal("", window.Get<DevExpress.XtraEditors.TextEdit>("textEdit_MST").Text);
                Assert.Equal("", window.Get<DevExpress.XtraEditors.TextEdit>("textEdit_Password").Text);
                Assert.True(window.Get<Control>("xtraTabControl_Infomation").Enabled);
                Assert.False(window.Get<Control>("xtraTabControl_Action").Enabled);
            }
        }
    }
}
