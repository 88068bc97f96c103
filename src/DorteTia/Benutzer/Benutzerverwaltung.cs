/*
 * Keeps one process-wide manager that loads and saves a Benutzerdaten object as a BinaryFormatter
 * file named after the user, inside a per-program folder under the local application data
 * directory. Instance creates a manager for program type "Def" on first use unless Init has
 * supplied another type, and Init always replaces the current manager. Laden records the user name
 * and guarantees a non-null Benutzerdaten even when loading fails. Speichern writes that object
 * back under the last loaded name, so Laden has to run first. An unreadable file is moved aside
 * with a .failed suffix so that the next load starts fresh.
 */
using CommonLib.Generics;
using FlCommon.Generics;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace DorteTia.Benutzer
{
    public class Benutzerverwaltung
    {
        private const string DEFAULT_NAME = "default";

        public static string RootDirPath
        {
            get
            {

                // This is the same root that GetFilename builds, without the program-type
                // subfolder.
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Elsarix Software");
            }
        }

        private string daten_Benutzername = string.Empty;

        private Benutzerdaten daten;

        private static Benutzerverwaltung instance = null;

        private readonly string programmType = string.Empty;

        private Benutzerverwaltung(string programmType)
        {
            this.programmType = programmType;
        }

        public static Benutzerverwaltung Instance
        {
            get
            {

                // Lazy default; Init replaces it, and references obtained earlier keep pointing to
                // the old instance.
                if (instance == null)
                {
                    instance = new Benutzerverwaltung("Def");
                }

                return instance;
            }
        }

        public static Benutzerverwaltung Init(string programmType)
        {
            instance = new Benutzerverwaltung(programmType);
            return instance;
        }

        private FileInfo GetFilename(string benutzername)
        {

            // Example: program type "Def" and user "default" give <root>\def\default.user, where
            // <root> is RootDirPath; the type is lower-cased and the user name is used as given.
            return new FileInfo(System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Elsarix Software\" + this.programmType.ToLowerInvariant()), benutzername + ".user"));
        }

        public bool Laden(string benutzername, bool throwException)
        {
            bool success = false;

            try
            {
                Logging.LogMessage("Benutzerdaten werden geladen...");
                FileInfo file = this.GetFilename(benutzername);
                // Set before reading, so a later Speichern targets this user even when loading
                // fails.
                this.daten_Benutzername = benutzername;
                daten = null;

                if (file.Exists)
                {
                    Logging.LogMessage("Benutzerdatei existiert!");

                    using (FileStream fs = file.OpenRead())
                    {

                        BinaryFormatter bf = new BinaryFormatter();

                        // Deserialization triggers Benutzerdaten.CheckAfterDeserialized, which
                        // fills in any missing dictionaries.
                        daten = (Benutzerdaten)bf.Deserialize(fs);

                        NewMessageBox.Benutzer = this.daten;

                        success = true;
                    }

                    Logging.LogMessage("Benutzerdaten wurden erfolgreich geladen!");
                }
                else
                {
                    Logging.LogMessage("Benutzerdatei existiert nicht und wird jetzt angelegt!");
                }
            }
            catch (Exception exception)
            {
                Logging.LogMessage(exception);
                // The unreadable file is moved aside before the optional rethrow, so the next
                // Laden starts with an empty data set instead of failing again.
                this.TryToFix(benutzername);

                if (throwException)
                {
                    throw;
                }
            }
            finally
            {
                // Runs on every path, including a rethrow, so Benutzerdaten is never null after
                // Laden and NewMessageBox.Benutzer refers to the same object.
                if (daten == null)
                {
                    daten = new Benutzerdaten();                   
                    NewMessageBox.Benutzer = this.daten;
                }
            }

            return success;
        }

        private void TryToFix(string benutzername)
        {
            try
            {
                FileInfo fi = this.GetFilename(benutzername);
                // Each step swallows its own errors; if the rename fails, the delete still tries
                // to remove the file so that it cannot block the next load.
                fi.MoveTo(fi.FullName + ".failed");
            }
            catch { }

            try
            {
                this.GetFilename(benutzername).Delete();
            }
            catch { }
        }

        public bool Laden(bool throwException)
        {
            return this.Laden(DEFAULT_NAME, throwException);
        }

        public bool Speichern(bool throwException)
        {

            try
            {
                Logging.LogMessage("Benutzerdaten werden gespeichert...");
                // daten_Benutzername stays an empty string until Laden has run.
                FileInfo file = this.GetFilename(this.daten_Benutzername);

                if (!file.Directory.Exists)
                {
                    file.Directory.Create();
                }

                // FileMode.Create truncates an existing file, so each save fully replaces the
                // previous one.
                using (FileStream fs = file.Open(FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, this.daten);
                }

                Logging.LogMessage("Benutzerdaten wurden erfolgreich gespeichert!");
                return true;

            }
            catch (Exception e)
            {
                Logging.LogMessage("Fehler beim Speichern der Benutzerdaten: " + e);
                // Errors are logged and shown in a dialog; without throwException the caller
                // learns of the failure only through the false result.
                ExceptionDialog.ShowDialog(e);

                if (throwException)
                {
                    throw;
                }
            }

            return false;
        }

        public Benutzerdaten Benutzerdaten
        {
            get
            {
                // Stays null until the first Laden.
                return daten;
            }
        }
    }
}
