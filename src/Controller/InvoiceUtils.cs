/*
 * Builds composite format strings for String.Format with a chosen number of optional decimal
 * places.
 */
using DownloadCALVENIXInvoices.Entity;

namespace DownloadCALVENIXInvoices.Controller
{
    public static class InvoiceUtils
    {
        public static string generatedecimailFotmat(int n)
        {
            // n=2 gives {0:#,0.##}, a grouped integer part with up to two decimals and trailing
            // zeros dropped. An n of zero or less gives {0:#,0}.
            string format = "{0:#,0}";
            if (n > 0)
            {
                string decimalStr = "";
                for (int i = 0; i < n; i++)
                {
                    decimalStr = decimalStr + "#";
                }

                format = "{0:#,0." + decimalStr + "}";
            }

            return format;
        }

        public static string generatedecimailFotmatVN(int n)
        {
            // n=2 gives {0:#.0,##}; an n of zero or less keeps {0:#.0}.
            string format = "{0:#.0}";
            if (n > 0)
            {
                string decimalStr = "";
                for (int i = 0; i < n; i++)
                {
                    decimalStr = decimalStr + "#";
                }

                format = "{0:#.0," + decimalStr + "}";
            }

            return format;
        }
    }
}
