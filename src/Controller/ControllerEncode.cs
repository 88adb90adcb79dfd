/*
 * Encrypts and decrypts config strings with TripleDES in ECB mode, keyed by the MD5 hash of a
 * passphrase; DecryptConfig undoes EncryptConfig only when both get the same passphrase.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DownloadCALVENIXInvoices.Controller
{
    public static class ControllerEncode
    {
        public static string EncryptConfig(string source, string key)
        {
            using (TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider())
            {
                using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
                {
                    // MD5 gives 16 bytes, which TripleDES accepts as a key; ECB uses no IV, so
                    // equal text and passphrase give equal output.
                    Byte[] desKey = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
                    tripleDES.Key = desKey;
                    tripleDES.Mode = CipherMode.ECB;
                    Byte[] data = Encoding.UTF8.GetBytes(source);
                    // Default PKCS7 padding fills whole 8-byte blocks, so a 5-byte input becomes 8
                    // bytes and then 12 Base64 characters.
                    return Convert.ToBase64String(tripleDES.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
        public static string DecryptConfig(string encrypt, string key)
        {
            using (TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider())
            {
                using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
                {
                    Byte[] desKey = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
                    tripleDES.Key = desKey;
                    tripleDES.Mode = CipherMode.ECB;
                    // Text that is not Base64 throws FormatException here; a wrong passphrase
                    // usually fails the padding check with CryptographicException.
                    Byte[] data = Convert.FromBase64String(encrypt);
                    return Encoding.UTF8.GetString(tripleDES.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
