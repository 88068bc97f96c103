/*
 * Describes one picture with its optional part files and turns it into a WPF image on demand.
 * AsImage loads the picture once per instance and shares it across instances through a static
 * cache keyed by Id and file path. It falls back to a packaged placeholder when loading fails or
 * no file is set. CreateBildInfoList expands a list of descriptions into display entries, dropping
 * attachments on request and splitting an entry into one clone per part file. Dispose empties the
 * shared cache for every instance, not just this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Dortetia.Common.Media;

namespace Dortetia.Common
{
    public class BildInfo : IDisposable
    {
        /// <summary>
        /// A cache shared by all instances and keyed by Id and picture file, since the separated
        /// part images of one Id each show a file of their own. Only positive Ids are cached, and
        /// the first image added for a key stays.
        /// </summary>
        private static readonly Dictionary<Tuple<int, string>, BitmapImage> GlobalImages = new Dictionary<Tuple<int, string>, BitmapImage>();

        /// <summary>
        /// Per-instance result of AsImage; once set, later calls return it without touching the
        /// shared cache.
        /// </summary>
        private BitmapImage image;

        private BildFile[] m_teildateien;

        public int Id { get; private set; }

        public string Beschreibung { get; set; }

        public BildInfoTyp Typ { get; set; }

        public bool ShowInWindow { get; private set; }

        public string AnhangInfo { get; private set; }

        public BildFile[] Teildateien
        {
            get
            {
                // A null array reads as empty, and entries without a file path are dropped, so a
                // fresh filtered array is returned on each call.
                return (this.m_teildateien ?? new BildFile[0]).Where(item => !string.IsNullOrEmpty(item.FilePath)).ToArray();
            }

            private set
            {
                this.m_teildateien = value;
            }
        }

        public BildFile Datei { get; set; }

        public BildInfo(int id, string description, BildInfoTyp typ, BildFile datei, BildFile[] teildateien, string anhangInfo, bool showInWindow)
        {
            this.Id = id;
            this.Beschreibung = description;
            this.Typ = typ;
            this.Datei = datei;
            this.Teildateien = teildateien;
            this.AnhangInfo = anhangInfo;
            this.ShowInWindow = showInWindow;
        }

        public bool HasPictureFile
        {
            get
            {
                return this.Datei != null && !string.IsNullOrEmpty(this.Datei.FilePath);
            }
        }

        public BitmapImage AsImage
        {
            get
            {
                if (this.image != null)
                {
                    return this.image;
                }

                try
                {
                    BitmapImage bitmapImage;
                    // The key may carry a null path when Datei is null; Ids of zero or below never
                    // read from or write to the cache.
                    var key = Tuple.Create(this.Id, this.Datei?.FilePath);
                    if (this.Id > 0 && GlobalImages.TryGetValue(key, out bitmapImage))
                    {
                        this.image = bitmapImage;
                    }

                    if (this.image == null && this.HasPictureFile)
                    {
                        this.image = this.Datei.CreateBitmapImage();
                        // Freezing makes the image read-only, so the same instance can be handed
                        // out from the shared cache.
                        this.image.Freeze();

                        if (this.Id > 0 && !GlobalImages.ContainsKey(key))
                        {
                            GlobalImages.Add(key, this.image);
                        }
                    }
                }
                catch
                {
                }

                // Reached when loading threw or there was no picture file; the placeholder is kept
                // in this instance only, never in the shared cache.
                if (this.image == null)
                {
                    this.image = new BitmapImage(new Uri(@"pack://application:,,,/FLDesign;component/CentralDesign/Images/DummyBild.png"));
                }

                return this.image;
            }
        }

        public void Dispose()
        {
            try
            {
                if (GlobalImages.Count > 0)
                {
                    GlobalImages.Clear();
                }

                if (this.image != null)
                {
                    // The inner catch lets the remaining fields be cleared even when disposing the
                    // stream fails.
                    try
                    {
                        this.image.StreamSource.Dispose();
                    }
                    catch
                    {
                    }

                    this.image = null;
                }

                this.Teildateien = null;
                this.Beschreibung = null;
                this.Datei = null;
                this.AnhangInfo = null;
            }
            catch (Exception)
            {
            }
        }

        internal BildInfo Clone()
        {
            // Datei is shared by reference while each part file is cloned; since Teildateien
            // filters, entries without a path do not reach the clone.
            return new BildInfo(this.Id, this.Beschreibung, this.Typ, this.Datei, this.Teildateien.Select(item => item.Clone()).ToArray(), this.AnhangInfo, this.ShowInWindow);
        }
    }

    public static class BildInfoListExtension
    {
        public static List<BildInfo> CreateBildInfoList(this IList<BildInfo> list, bool a_includeAnhaenge, bool a_separateBilder)
        {
            var bildlist = new List<BildInfo>();
            foreach (var item in list)
            {
                if (a_includeAnhaenge || item.Typ != BildInfoTyp.Anhang)
                {
                    // Example: an entry with three part files and a_separateBilder true yields
                    // three clones with the same Id but different Datei, so each gets its own
                    // cache slot in AsImage.
                    if (a_separateBilder && item.Teildateien.Any())
                    {
                        // Eine eigene Bildinformation für jede Teildatei erzeugen
                        foreach (var teild in item.Teildateien)
                        {
                            var bi = item.Clone();
                            bi.Datei = teild;
                            bildlist.Add(bi);
                        }
                    }
                    else
                    {
                        // Cloning here too means setting Datei on a returned entry leaves the
                        // input list untouched.
                        bildlist.Add(item.Clone());
                    }
                }
            }
            return bildlist;
        }
    }
}
