using System;
using System.Windows.Forms;

namespace DownloadCALVENIXInvoices
{
    static class Program
    {
        /// <summary>
        /// Loads the Fonts folder, then opens MainView; the word "mahoa" opens the config
        /// encryption tool FormMaHoa instead.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            FontLoader.LoadFonts();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(args.Length > 0 && args[0] == "mahoa" ? (Form)new FormMaHoa() : new MainView());
        }
    }
}
