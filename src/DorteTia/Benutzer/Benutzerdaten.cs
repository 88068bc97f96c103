/*
 * Holds one user's learning data in a serializable form: two maps of FragenInfo records keyed by
 * id, one for questions and one for exams, plus a string-keyed bag of arbitrary values. Lookups
 * create missing entries on demand, so reading also grows the stored data. After deserialization,
 * any dictionary missing from the stored data is recreated empty.
 */
using System;
using System.Collections.Generic;

namespace DorteTia.Benutzer
{
    /// <summary>
    /// Liegen in Benutzerdatei
    /// </summary>
    [Serializable]
    public class Benutzerdaten : CommonLib.Shared.IBenutzerdaten
    {

        /// <summary>
        /// Per-question records keyed by question id; pruefungen keeps a separate set of records
        /// under the same kind of id.
        /// </summary>
        private Dictionary<int, FragenInfo> fragen;

        private Dictionary<int, FragenInfo> pruefungen;

        /// <summary>
        /// Free-form settings bag; values must be serializable for the binary file to be written.
        /// </summary>
        private Dictionary<string, object> dictDaten;

        internal Benutzerdaten()
        {
            this.fragen = new Dictionary<int, FragenInfo>();
            this.pruefungen = new Dictionary<int, FragenInfo>();
            this.dictDaten = new Dictionary<string, object>();
        }

        /// <summary>
        /// Fragenkenntnisse
        /// </summary>
        public FragenInfo GetFragenInfo(int id)
        {

            // Lookup-or-create: an unknown id gets a new empty FragenInfo stored immediately, so
            // even a read adds an entry, and later changes to the returned object persist.
            if (this.fragen.ContainsKey(id))
            {
                return this.fragen[id];
            }

            FragenInfo info = new FragenInfo();
            this.fragen.Add(id, info);
            return info;
        }

        /// <summary>
        /// Prüfungsnkenntnisse (Was Sie jetzt benötigen)
        /// </summary>
        public FragenInfo GetPruefungsInfo(int id)
        {

            // Follows the same lookup-or-create rule as GetFragenInfo, applied to the exam map.
            if (this.pruefungen.ContainsKey(id))
            {
                return this.pruefungen[id];
            }

            FragenInfo info = new FragenInfo();
            this.pruefungen.Add(id, info);
            return info;
        }

        public void RemoveFragenInfos()
        {
            this.fragen.Clear();
            this.pruefungen.Clear();
        }

        /// <summary>
        /// Gibt den Wert zurück und falls der Key nicht vorhanden ist, wird er erzeugt.
        /// </summary>
        public T GetDaten<T>(string keyName, T defaultWert)
        {

            if (this.dictDaten == null)
                this.dictDaten = new Dictionary<string, object>();

            T result = defaultWert;
            bool exception = false;
            object obj = null;

            // A missing key or a stored null falls through to the default, which is then stored; a
            // non-null value of another type also yields the default but is left in place.
            // Example: with "x" holding the string "5", GetDaten<int>("x", 3) returns 3 and keeps
            // "5"; with "x" absent it returns 3 and stores 3.
            if (this.dictDaten.ContainsKey(keyName))
                obj = this.dictDaten[keyName];

            try
            {
                if (obj is T)
                    result = (T)obj;
            }
            catch (Exception)
            {
                exception = true;
            }

            if (exception || obj == null)
            {
                result = defaultWert;
                this.SaveDaten(keyName, result);
            }

            return result;
        }

        public T GetDaten<T>(string keyName)
        {
            // For reference types this stores null under a missing key, so the key exists
            // afterwards but still reads as the default.
            return this.GetDaten<T>(keyName, default(T));
        }

        public void SaveDaten(string keyName, object daten)
        {           
            // Remove followed by Add overwrites any earlier value; dictDaten is not null-checked
            // here and relies on the constructor or CheckAfterDeserialized.
            if (this.dictDaten.ContainsKey(keyName))
            {
                this.dictDaten.Remove(keyName);
            }

            this.dictDaten.Add(keyName, daten);
        }

        /// <summary>
        /// BinaryFormatter calls this after reading; fields absent from the stored data arrive as
        /// null and are replaced by empty dictionaries.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void CheckAfterDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            if (this.pruefungen == null)
                this.pruefungen = new Dictionary<int, FragenInfo>();
            if (this.fragen == null)
                this.fragen = new Dictionary<int, FragenInfo>();
            if (this.dictDaten == null)
                this.dictDaten = new Dictionary<string, object>();
        }
    }
}
