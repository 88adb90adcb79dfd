using System;
using System.Linq;
using System.Security.Cryptography;
using DownloadCALVENIXInvoices.Entity;

namespace DownloadCALVENIXInvoices.Controller
{
    /// <summary>
    /// Checks a user of a server's invoice database. The stored password is Base64 of a 0 byte, a
    /// 16-byte salt and a 32-byte PBKDF2 (HMAC-SHA1, 1000 rounds) hash of the password.
    /// </summary>
    public static class SecurityMembership
    {
        /// <summary>
        /// result: OK, no_user, user_is_lock, user_is_active (not active) or Fail (wrong password).
        /// </summary>
        public static UsersCRMCustomer ValidateUser(Guid CRMServerId, string userName, string password, out string result)
        {
            using (InvoicesEntities context = new InvoicesEntities(CRMServerId))
            {
                UsersCRMCustomer user = context.UsersCRMCustomers.FirstOrDefault(i => i.UserName == userName);
                if (user == null)
                    result = "no_user";
                else if (user.IsLockedOut)
                    result = "user_is_lock";
                else if (user.Active != true)
                    result = "user_is_active";
                else if (!VerifyHashedPassword(user.Password, password))
                    result = "Fail";
                else
                    result = "OK";
                return user;
            }
        }

        private static bool VerifyHashedPassword(string hashedPassword, string password)
        {
            byte[] stored = Convert.FromBase64String(hashedPassword ?? "");
            if (stored.Length != 49 || stored[0] != 0)
                return false;
            byte[] salt = new byte[16];
            Buffer.BlockCopy(stored, 1, salt, 0, 16);
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, salt, 1000))
            {
                byte[] hash = pbkdf2.GetBytes(32);
                return hash.SequenceEqual(stored.Skip(17));
            }
        }
    }
}
