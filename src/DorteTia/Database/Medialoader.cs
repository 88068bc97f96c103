/*
 * Resolves media file references to usable paths while keeping any '#' fragment suffix. A
 * reference is returned as given when the file exists at that path or when the reference looks
 * remote. A missing local file is searched for under the application base directory in each
 * SearchPath folder, and the first match wins. An empty string signals that nothing was found.
 */
using System;
using System.Linq;
using System.IO;

namespace Dortetia.Database
{
    public static class Medialoader
    {
        #region Methoden

        public static string GetFullFilename(string a_filename)
        {
            // Discards the isMissing flag reported by the private overload.
            return GetFullFilename(a_filename, out _);
        }

        private static string GetFullFilename(string a_filename, out bool isMissing) // inclusive #
        {
            string postfix = string.Empty;

            // Postfix ermitteln und aus dem eigentlichen Dateinamen entfernen
            int pos = a_filename.IndexOf("#", 0);
            // Example: "bild.png#top" is checked as "bild.png" and, if found, returned with "#top"
            // appended again.
            if (pos >= 0)
            {
                postfix = a_filename.Substring(pos);
                a_filename = a_filename.Substring(0, pos);  // shorten
            }

            if (File.Exists(a_filename))
            {
                // gefunden
                isMissing = false;
                return a_filename + postfix;
            }
            else if (string.IsNullOrEmpty(a_filename) || a_filename.Trim().Length == 0)
            {
                // nicht gefunden (Datei fehlt)
                isMissing = false;
                return string.Empty;
            }
            else if (!IsLocalFilename(a_filename))
            {
                // nicht gefunden (Datei fehlt)
                isMissing = false;
                // Remote references are not checked and keep their fragment.
                return a_filename + postfix;
            }
            else
            {

                // nicht gefunden (Datei fehlt)
                isMissing = true;
                // isMissing stays true only when no search folder holds the file; the empty result
                // then carries no fragment.
                string result = string.Empty;

                try
                {
                    string root = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                    // VZs für Bilderbank prüfen.
                    for (int vz = 0; vz < SearchPath.Length; vz++)
                    {
                        // Each entry is combined with the application base directory, so entries
                        // starting with .. climb out of it.
                        result = Path.Combine(Path.Combine(root, SearchPath[vz]), a_filename);
                        if (File.Exists(result))
                        {
                            isMissing = false;
                            return result + postfix;
                        }
                    }
                    result = string.Empty;
                }
                catch (Exception)
                {
                    result = string.Empty;
                }

                return result;
            }
        }

        /// <summary>
        /// Grobe Einteilung ob Dateinamen local / remote
        /// </summary>
        public static bool IsLocalFilename(string a_file)
        {
            // Any name starting with http, even a plain file name such as httpdoc.txt, or
            // containing // counts as remote.
            if (a_file.StartsWith("http", StringComparison.OrdinalIgnoreCase) ||
                a_file.Contains("//"))
                return false;

            return true;
        }
        #endregion

        #region Eigenschaften

        /// <summary>
        /// Folders are searched in array order; the field is public and writable, so the list can
        /// be changed at run time.
        /// </summary>
        public static string[] SearchPath = new string[]
            {
                @"Media",
                @"Theorie",
                @"Theorie\Bilder",
                @"Karten", //zu erstellen in JALLERIX-Ordner
                @"Anlagen", //zu erstellen in JALLERIX-Ordner
                @"..\..\..\Quellen\Fragenkataloge\Seefunk 2012\Theorie",
                @"..\..\..\Quellen\Fragenkataloge\Seefunk 2012\Theorie\bilder" 
            };
        #endregion
    }
}
