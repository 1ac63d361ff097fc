/*
 * Stand-in for uoLib.Security.DES of the outside library uoLib.dll (no registry serves it).
 * Real DES (CBC, PKCS7) through the framework; the key and IV are the first 8 bytes of the key
 * string; ciphertext travels as base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace uoLib.Security
{
    public static class DES
    {
        public static string EncryptStr(string key, string text)
        {
            using (var des = Create(key))
            using (var enc = des.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>Returns an empty string for text that is not this key's ciphertext.</summary>
        public static string DecryptStr(string key, string text)
        {
            try
            {
                using (var des = Create(key))
                using (var dec = des.CreateDecryptor())
                {
                    byte[] data = Convert.FromBase64String(text);
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static DESCryptoServiceProvider Create(string key)
        {
            byte[] k = new byte[8];
            Array.Copy(Encoding.UTF8.GetBytes(key), k, Math.Min(8, Encoding.UTF8.GetByteCount(key)));
            return new DESCryptoServiceProvider { Key = k, IV = k };
        }
    }
}
