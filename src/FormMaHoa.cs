/*
 * A form whose two buttons pass the source box's text to ControllerEncode to encrypt or decrypt
 * it, and show the result in the second box.
 */
using System;
using System.Windows.Forms;

namespace DownloadCALVENIXInvoices
{
    public partial class FormMaHoa : Form
    {
        public FormMaHoa()
        {
            InitializeComponent();
        }

        private void button_MaHoa_Click(object sender, EventArgs e)
        {
            textEdit_Equal.Text = DownloadCALVENIXInvoices.Controller.ControllerEncode.EncryptConfig(textEdit_Chuoi.Text, "CONFIG_ENCRYPTION_PASSPHRASE");
        }

        private void button_GiaiMa_Click(object sender, EventArgs e)
        {
            // Uses the same passphrase literal as the encrypt handler.
            textEdit_Equal.Text = DownloadCALVENIXInvoices.Controller.ControllerEncode.DecryptConfig(textEdit_Chuoi.Text, "CONFIG_ENCRYPTION_PASSPHRASE");
        }
    }
}
