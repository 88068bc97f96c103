/*
 * Stand-in for the product's picture decryption (FS.Shared.Encryptor). It only recognises an
 * encrypted picture by its file name; decoding one is not done here and is refused.
 */
using System;
using System.Drawing;

namespace FS.Shared.Encryptor
{
    public static class EncryptionHelper
    {
        /// <summary>
        /// Encrypted pictures carry this extension.
        /// </summary>
        public const string EncryptedExtension = ".enc";

        public static bool IsEncryptedFilename(string fileName)
        {
            return fileName != null && fileName.EndsWith(EncryptedExtension, StringComparison.OrdinalIgnoreCase);
        }

        public static Image DecryptImage(string fileName)
        {
            throw new NotSupportedException("Encrypted pictures are not decoded here: " + fileName);
        }
    }
}
