/*
 * Parses a picture reference and its options into a picture description, and loads picture files
 * into System.Drawing or WPF images. Create splits the comma list into PictureFile entries whose
 * names are resolved through the media loader. It then builds a case-insensitive option dictionary
 * and reads orientation and type from it. PictureFile decides per file whether to decrypt it or
 * read it from disk. BildInfoHelper does the reading and the re-encoding into a memory stream that
 * backs each BitmapImage.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using FS.Shared.Encryptor;

namespace Dortetia.Common
{
    public class OLDBildInfo
    {
        private BitmapImage uiPicture;

        private OLDBildInfo() { }

        /// <summary>
        /// Builds the description from the comma-separated picture list and "key=value" options,
        /// such as "typ=karte" and "orientation=vertical".
        /// </summary>
        public static OLDBildInfo Create(string pictureElement, string[] optionElements)
        {
            var result = new OLDBildInfo();
            result.Pictures = CreatePictureList(pictureElement);
            var options = CreateOptionsDictionary(optionElements);
            result.SetOrientation(options);
            result.SetBildType(options);
            return result;
        }

        public bool HasPicture
        {
            get
            {
                if (this.Pictures == null) return false;
                return this.Pictures.Length > 0;
            }
        }

        public eBildInfoTyp BildTyp { get; private set; }

        public eOrientation Orientation { get; private set; }

        public PictureFile[] Pictures { get; private set; }

        public PictureFile FirstPicture
        {
            get
            {
                if (!this.HasPicture) return null;
                return this.Pictures[0];
            }
        }

        public BitmapImage PictureForFragenAnzeige
        {
            get
            {
                // Loaded once and cached; FirstPicture is null without pictures, so HasPicture
                // must be true before this is read.
                if (this.uiPicture != null) return this.uiPicture;
                return this.uiPicture = this.FirstPicture.CreateBitmapImage();
            }
        }

        private void SetBildType(StringDictionary optionDictionary)
        {
            // A missing or unknown "typ" leaves Unbekannt.
            if (!optionDictionary.ContainsKey(Typ))
                return;

            // StringDictionary keys are case-insensitive, so "Typ=Karte" matches too, and the
            // value is lowered before it is compared.
            switch (optionDictionary[Typ].ToLowerInvariant())
            {
                case Typ_Karte:
                    this.BildTyp = eBildInfoTyp.Karte;
                    break;
                case Typ_Kartenloesung:
                    this.BildTyp = eBildInfoTyp.Kartenloesung;
                    break;
                default:
                    this.BildTyp = eBildInfoTyp.Unbekannt;
                    break;
            }
        }

        private void SetOrientation(StringDictionary optionDictionary)
        {
            // Without an orientation option the property keeps its default, Horizontal; any value
            // starting with h in any case gives Horizontal, and every other value, including a
            // typo, gives Vertical.
            if (optionDictionary.ContainsKey(PicOrientation))
            {
                if (optionDictionary[PicOrientation].ToLower().StartsWith("h", StringComparison.InvariantCultureIgnoreCase)) this.Orientation = eOrientation.Horizontal;
                else this.Orientation = eOrientation.Vertical;
            }
        }

        private static PictureFile[] CreatePictureList(string pictureElement)
        {
            var retvalue = new List<PictureFile>();
            // Empty entries are skipped, so "a.jpg,,b.jpg," gives two pictures; entries are not
            // trimmed before they are resolved.
            foreach (var file in pictureElement.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                retvalue.Add(new PictureFile(Database.Medialoader.GetFullFilename(file)));
            }
            return retvalue.ToArray();
        }

        private const string Typ = "typ";

        private const string Typ_Karte = "karte";

        private const string Typ_Kartenloesung = "kartenloesung";

        private const string PicOrientation = "orientation";

        private static StringDictionary CreateOptionsDictionary(string[] elements)
        {
            var dict = new StringDictionary();
            foreach (var option in elements)
            {
                var optTokenArray = option.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                // After splitting on '=' and dropping empty pieces, exactly two pieces must
                // remain: "typ=karte" is kept, while "typ=" and "a=b=c" are ignored.
                if (optTokenArray.Length == 2)
                {
                    var key = optTokenArray[0].Trim();
                    var value = optTokenArray[1].Trim();
                    // The first occurrence of a key wins; a later duplicate, also one in other
                    // casing, is ignored.
                    if (!dict.ContainsKey(key))
                    {
                        dict.Add(key, value);
                    }
                }
            }
            return dict;
        }

        public class PictureFile
        {
            internal String FilePath { get; set; }

            internal PictureFile(String filePath)
            {
                this.FilePath = filePath;
            }

            public Image CreateImage()
            {
                if (EncryptionHelper.IsEncryptedFilename(this.FilePath))
                {
                    return EncryptionHelper.DecryptImage(this.FilePath);
                }

                return BildInfoHelper.LoadImage(this.FilePath);
            }

            public BitmapImage CreateBitmapImage()
            {
                if (EncryptionHelper.IsEncryptedFilename(this.FilePath))
                {
                    // The decrypted image is disposed once it has been copied into the memory
                    // stream behind the returned BitmapImage.
                    using (Image frImage = EncryptionHelper.DecryptImage(this.FilePath))
                    {
                        return BildInfoHelper.ConvertImage2BitmapImage(frImage);
                    }
                }

                return BildInfoHelper.LoadBitmapImage(this.FilePath);
            }
        }

        public enum eBildInfoTyp
        {
            Unbekannt,
            Karte,
            Kartenloesung,
            Anhang
        }

        public enum eOrientation
        {
            Horizontal,
            Vertical
        }
    }

    public static class BildInfoHelper
    {
        public static Image LoadImage(string pictureFile)
        {
            return Image.FromFile(pictureFile);
        }

        public static BitmapImage LoadBitmapImage(string pictureFile)
        {
            var memStream = new MemoryStream();
            // The source image is disposed right after being copied, which releases the file that
            // Image.FromFile holds open.
            using (var img = Image.FromFile(pictureFile))
            {
                System.Drawing.Imaging.ImageFormat format;
                // A .png extension in any case keeps PNG encoding; every other extension is
                // re-encoded as JPEG.
                if (Path.GetExtension(pictureFile).ToLower() == ".png")
                    format = System.Drawing.Imaging.ImageFormat.Png;
                else
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                img.Save(memStream, format);
                // Rewinding is required so the BitmapImage reads the encoded data from the start;
                // the stream stays open as its StreamSource.
                memStream.Position = 0;
            }
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = memStream;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        public static SizeF ScaleImageByHeight(SizeF oldSize, float newHeight)
        {
            // Example: 400 x 300 with newHeight 150 gives scale 2 and returns 200 x 150, keeping
            // the aspect ratio.
            var scale = oldSize.Height / newHeight;
            newHeight = oldSize.Height / scale;
            var newWidth = oldSize.Width / scale;
            return new SizeF(newWidth, newHeight);
        }

        internal static BitmapImage ConvertImage2BitmapImage(Image image)
        {
            var memStream = new MemoryStream();
            // Always JPEG, so any transparency in the source is lost.
            image.Save(memStream, System.Drawing.Imaging.ImageFormat.Jpeg);
            memStream.Position = 0;
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = memStream;
            bitmapImage.EndInit();
            return bitmapImage;
        }
    }
}
