/*
 * Tests BildFile, which turns a picture name into a path and loads the image, and the height-based
 * scaling helper. A bare name is found through the search path; here that is a Media folder under
 * the application base directory, where a freshly drawn PNG is saved. A suffix starting with #
 * stays on the resolved path, and a name ending in .enc is refused when loaded.
 */
using System;
using System.Drawing;
using System.IO;
using Dortetia.Common;
using Dortetia.Common.Media;
using Xunit;

namespace DorteTia.Tests
{
    public class BildTests
    {
        /// <summary>
        /// A PNG of 40x30 pixels in the Media folder of Medialoader's search path; its name alone.
        /// </summary>
        private static string NeuesBildInMedia()
        {
            string name = "bild-" + Guid.NewGuid().ToString("N") + ".png";
            string ordner = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Media");
            Directory.CreateDirectory(ordner);
            using (var bild = new Bitmap(40, 30))
            {
                bild.Save(Path.Combine(ordner, name), System.Drawing.Imaging.ImageFormat.Png);
            }
            return name;
        }

        [Fact]
        public void CreateImage_loads_a_picture_found_through_the_search_path()
        {
            string name = NeuesBildInMedia();
            var datei = new BildFile(name);
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Media", name), datei.FilePath);

            using (Image bild = datei.CreateImage())
            {
                Assert.Equal(new Size(40, 30), bild.Size);
            }

            // The part after # stays behind the resolved path, for example
            // <base>/Media/bild-….png#2.
            Assert.Equal(datei.FilePath + "#2", new BildFile(name + "#2").FilePath);
        }

        [Fact]
        public void An_encrypted_picture_is_refused()
        {
            string datei = Path.Combine(Path.GetTempPath(), "karte.enc");
            File.WriteAllText(datei, "verschlüsselt");
            // A name ending in .enc counts as encrypted, and loading it throws
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => new BildFile(datei).CreateImage());
        }

        [Fact]
        public void A_remote_name_is_left_as_it_is()
        {
            // A web address keeps its # part untouched, and a blank name gives an empty path.
            Assert.Equal("http://example.org/bild.png#1", new BildFile("http://example.org/bild.png#1").FilePath);
            Assert.Equal(string.Empty, new BildFile(" ").FilePath);
        }

        [Fact]
        public void ScaleImageByHeight_keeps_the_aspect_ratio()
        {
            // Going from height 300 to 150 is a factor of 0.5, so the width 400 becomes 200.
            Assert.Equal(new SizeF(200, 150), BildInfoHelper.ScaleImageByHeight(new SizeF(400, 300), 150));
        }
    }
}
