using System.Drawing;

namespace DownloadCALVENIXInvoices.Properties
{
    /// <summary>
    /// Images of the program, embedded beside this file.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Mark put on a signed invoice (a blank placeholder image).
        /// </summary>
        internal static Bitmap sign
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("DownloadCALVENIXInvoices.Properties.sign.png")); }
        }
    }
}
