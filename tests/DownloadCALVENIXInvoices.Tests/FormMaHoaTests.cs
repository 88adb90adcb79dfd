/*
 * Round-trips a sample connection string through the encryption form. Encrypting the plain text
 * must give exactly the encrypted CRMEntities string in the test config, and decrypting that
 * string must give the plain text back, so encryption has to be deterministic.
 */
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// The config encryption tool, driven through its own boxes and buttons.
    /// </summary>
    public class FormMaHoaTests
    {
        /// <summary>
        /// Reads a private field of the form by reflection; if the name is wrong, GetField returns
        /// null and the call throws.
        /// </summary>
        static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void EncryptsWhatTheProgramDecryptsAndBack()
        {
            string encrypted = ConfigurationManager.ConnectionStrings["CRMEntities"].ConnectionString;
            string plain = "Server=127.0.0.1;Database=crm;User Id=crm;Password=crm";
            using (var form = new FormMaHoa())
            {
                // The form is shown so its buttons can be selected, because PerformClick raises
                // Click only on a selectable button.
                form.Show();
                var source = Field<DevExpress.XtraEditors.TextEdit>(form, "textEdit_Chuoi");
                var result = Field<DevExpress.XtraEditors.TextEdit>(form, "textEdit_Equal");

                source.Text = plain;
                Field<Button>(form, "button_MaHoa").PerformClick();
                Assert.Equal(encrypted, result.Text);

                source.Text = encrypted;
                Field<Button>(form, "button_GiaiMa").PerformClick();
                Assert.Equal(plain, result.Text);
            }
        }
    }
}
