/*
 * Small extension helpers: an in-place list shuffle driven by RandomHelper, German display labels
 * for knowledge levels, and a buffered copy between streams.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dortetia.Common.Helper
{
    public static class Extensions
    {
        #region Method: IList<T> MixElements
        /// <summary>
        /// Visits each index once and swaps it with a random index anywhere in the list, possibly
        /// itself. Null or empty lists are left alone.
        /// </summary>
        public static void MixElements<T>(this List<T> liste)
        {
            if (liste != null)
            {
                for (int indexA = 0; indexA < liste.Count; indexA++)
                {
                    int indexB = RandomHelper.Zufall(liste.Count);
                    T temp = liste[indexA];
                    liste[indexA] = liste[indexB];
                    liste[indexB] = temp;
                }
            }
        }
        #endregion Method: IList<T> MixElements

        #region Method: AsString

        /// <summary>
        /// Values outside the four named levels give "Undefiniert".
        /// </summary>
        public static string AsString(this DorteTia.Auswahldefinition.eKenntnisstand stand)
        {
            switch (stand)
            {
                case DorteTia.Auswahldefinition.eKenntnisstand.Falsch: return "Ungenügend";
                case DorteTia.Auswahldefinition.eKenntnisstand.GehtSo: return "Teilweise";
                case DorteTia.Auswahldefinition.eKenntnisstand.Gut: return "Sehr gut";
                case DorteTia.Auswahldefinition.eKenntnisstand.Unbekannt: return "Unbekannt";
                default: return "Undefiniert";
            }
        }

        #endregion Method: AsString

        /// <summary>
        /// Copies in 16 KB chunks from input's current position until Read returns 0. Neither
        /// stream is rewound, flushed or closed.
        /// </summary>
        public static void CopyTo(this Stream input, Stream output)
        {
            byte[] buffer = new byte[16 * 1024];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }
    }
}
