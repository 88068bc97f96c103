/*
 * Refers to one image file, resolved to a full path once at construction. It loads the file either
 * as a System.Drawing image or as a WPF BitmapImage. EncryptionHelper decides from the file name
 * whether the file is decrypted first. The caller owns the returned images.
 */
using FS.Shared.Encryptor;

namespace Dortetia.Common.Media
{
    public class BildFile
    {
        public string FilePath { get; private set; }
        
        public BildFile(string filePath)
        {
            FilePath = Dortetia.Database.Medialoader.GetFullFilename(filePath);                        
        }

        public System.Drawing.Image CreateImage()
        {
            if (EncryptionHelper.IsEncryptedFilename(FilePath))
                return EncryptionHelper.DecryptImage(FilePath);

            return BildInfoHelper.LoadImage(FilePath);            
        }

        /// <summary>
        /// For encrypted files, the decrypted drawing image is disposed when the using block ends,
        /// after the conversion has run.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage CreateBitmapImage()
        {
            if (EncryptionHelper.IsEncryptedFilename(FilePath))
            {
                using (System.Drawing.Image frImage = EncryptionHelper.DecryptImage(FilePath))
                {
                    return BildInfoHelper.ConvertImage2BitmapImage(frImage);
                }
            }

            return BildInfoHelper.LoadBitmapImage(FilePath);            
        }

        /// <summary>
        /// The stored, already resolved path is passed through the constructor again.
        /// </summary>
        public BildFile Clone()
        {
            return new BildFile(FilePath);
        }
    }
}
