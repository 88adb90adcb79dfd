/*
 * Looks up CRM server and customer rows, opening a new CRMEntities context per call with a
 * connection string that is decrypted once, when the class is first used.
 */
using System.Collections.Generic;
using System.Linq;
using DownloadCALVENIXInvoices.Entity;
using System.Configuration;

namespace DownloadCALVENIXInvoices.Controller
{
    public static class ControllerCRM
    {
        /// <summary>
        /// This runs in the type initializer, so a missing config entry or a failed decryption
        /// makes every later call throw TypeInitializationException.
        /// </summary>
        private static string _CRMEntityValue = ControllerEncode.DecryptConfig(ConfigurationManager.ConnectionStrings["CRMEntities"].ToString(), "CONFIG_ENCRYPTION_PASSPHRASE");

        public static List<CRMServer> CRMServer()
        {
            using (CRMEntities db = new CRMEntities(_CRMEntityValue))
            {
                return db.CRMServers.OrderBy(i => i.ManagerSite).ToList();
            }
        }
        public static CRMCustomer CRMCustomer(string TaxCode)
        {
            using (CRMEntities db = new CRMEntities(_CRMEntityValue))
            {
                return db.CRMCustomers.Where(i => i.TaxCode == TaxCode).FirstOrDefault();
            }
        }
    }
}
