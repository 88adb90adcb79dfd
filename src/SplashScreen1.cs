using System.Windows.Forms;

namespace DownloadCALVENIXInvoices
{
    /// <summary>
    /// Màn hình chờ khi mở chương trình.
    /// </summary>
    public class SplashScreen1 : DevExpress.XtraSplashScreen.SplashScreen
    {
        public SplashScreen1()
        {
            Controls.Add(new Label { Text = "Đang khởi động...", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        }
    }
}
