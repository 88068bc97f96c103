/*
 * Encrypts strings with a password. The password and the fixed salt feed PasswordDeriveBytes,
 * which yields a 32-byte key and then a 16-byte IV. The UTF-16 bytes are encrypted with Rijndael
 * under its default CBC mode and PKCS7 padding, and the result is Base64. DecryptString reverses
 * these steps and returns an empty string on any failure.
 */
using CommonLib.Log;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CommonLib.Shared
{
    public class Encryption
    {
        private static readonly ILog Log = LogManager.GetLogger("CommonLib.Shared.Encryption");

        /// <summary>
        /// Used by both directions; changing it makes every stored ciphertext unreadable.
        /// </summary>
        private static readonly byte[] salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        #region Implementation (Symmetric)
        private static byte[] EncryptString(byte[] clearText, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearText, 0, clearText.Length);
            // Closing the CryptoStream writes the final padded block, so ToArray must come after
            // it.
            cs.Close();
            return ms.ToArray();
        }

        public static string EncryptString(string clearText, string Password)
        {
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);
            // The key is requested before the IV. Successive GetBytes calls continue one stream,
            // so DecryptString must ask in the same order.
            return Convert.ToBase64String(EncryptString(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        private static byte[] DecryptString(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();
            return ms.ToArray();
        }

        public static string DecryptString(string cipherText, string Password)
        {
            try
            {
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);
                byte[] decryptedData = DecryptString(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));
                return System.Text.Encoding.Unicode.GetString(decryptedData);
            }
            catch (Exception)
            {
                // Bad Base64, a wrong password that fails the padding check, or any other error
                // ends here, and the result looks the same as decrypting an empty string.
                return String.Empty;
            }
        }
        #endregion
    }
}
