/*
 * Tests a set of helpers: HtmlHelper's text and link conversion, string encryption with a
 * password, registry access through JallerixRegistry, RegistryHelper and SharedStatistic,
 * diagnostics from Helper, and extension methods for DataRow, lists, eKenntnisstand and XML. Tests
 * that write to the current user's registry put a new GUID into each key or value name, so no
 * entry exists before the test and runs don't see each other's values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CommonLib.Generics;
using CommonLib.Generics.Xml;
using CommonLib.Shared;
using Dortetia.Common.Helper;
using Dortetia.Common.Shared;
using Dortetia.Theorie;
using DorteTia.Auswahldefinition;
using Microsoft.Win32;
using Xunit;

namespace DorteTia.Tests
{
    public class HtmlHelperTests
    {
        /// <summary>
        /// Writes the html to a file of its own, reads it back with lesen and deletes the file.
        /// </summary>
        private static string AusDatei(string html, Func<string, string> lesen)
        {
            // GetTempFileName creates an empty file with a unique name, which WriteAllText
            // overwrites; the finally block deletes it even when lesen throws.
            string datei = Path.GetTempFileName();
            File.WriteAllText(datei, html);
            try
            {
                return lesen(datei);
            }
            finally
            {
                File.Delete(datei);
            }
        }

        [Fact]
        public void Umlauts_are_replaced_by_entities_and_back()
        {
            string html = HtmlHelper.ReplaceUmlaute("Größe Übel");
            // ö, ß and Ü become their named HTML entities, and ReplaceUmlauteBack turns them back.
            Assert.Equal("Gr&ouml;&szlig;e &Uuml;bel", html);
            Assert.Equal("Größe Übel", HtmlHelper.ReplaceUmlauteBack(html));
        }

        [Fact]
        public void Tags_are_stripped_from_text_and_from_a_file()
        {
            // Tags are dropped and entities decoded, so &szlig; becomes ß.
            Assert.Equal("Große Fahrt", HtmlHelper.GetHtmlWithoutTags("<p>Gro&szlig;e <b>Fahrt</b></p>"));
            // Line breaks in the file's text survive while the tags go, so the heading and the
            // paragraph give three lines.
            Assert.Equal("März\nMan muss\nbremsen", AusDatei("<h1>M&auml;rz</h1>\n<p>Man muss\nbremsen</p>", HtmlHelper.GetHtmlFileWithoutTags));
        }

        [Fact]
        public void GetPartFromHtmlWithoutTags_reads_from_the_anchor_to_the_next_heading()
        {
            string html = "<h2>Eins</h2><p>Erster</p><a name=\"Teil2\"></a><p>Zweiter <b>Teil</b></p><h2>Drei</h2><p>Dritter</p>";
            // Returns the text from the anchor named Teil2 up to the next h2 heading, without tags
            // and in lower case; the anchor is given with its leading #.
            Assert.Equal("zweiter teil", HtmlHelper.GetPartFromHtmlWithoutTags(html, "#Teil2"));
            Assert.Equal("zweiter teil", AusDatei(html, datei => HtmlHelper.GetHtmlFilePartWithoutTags(datei, "#Teil2")));
            // An anchor that doesn't exist gives an empty string rather than an exception.
            Assert.Equal(string.Empty, HtmlHelper.GetPartFromHtmlWithoutTags(html, "#Fehlt"));
        }

        [Fact]
        public void ConvertLinkSource_turns_a_windows_path_into_a_file_url()
        {
            Assert.Equal("file://127.0.0.1/C$/src/Seite.htm", HtmlHelper.ConvertLinkSource(@"C:\src\Seite.htm", false));
            Assert.Equal("http://example.org/a.htm", HtmlHelper.ConvertLinkSource("http://example.org/a.htm", false));
        }
    }

    public class EncryptionTests
    {
        [Fact]
        public void A_string_comes_back_with_its_password_only()
        {
            string geheim = Encryption.EncryptString("Hallo Welt", "Kennwort");
            Assert.NotEqual("Hallo Welt", geheim);
            Assert.Equal("Hallo Welt", Encryption.DecryptString(geheim, "Kennwort"));
            // Decrypting with another password doesn't throw; it gives an empty string.
            Assert.Equal(string.Empty, Encryption.DecryptString(geheim, "Falsch"));
        }
    }

    public class RegistryTests
    {
        [Fact]
        public void JallerixRegistry_sets_reads_and_finds_an_entry()
        {
            string name = "Test" + Guid.NewGuid().ToString("N");
            Assert.False(JallerixRegistry.HKCU.ExistsEntry(name));
            JallerixRegistry.HKCU.SetEntry(name, "Wert");
            Assert.True(JallerixRegistry.HKCU.ExistsEntry(name));
            Assert.Equal("Wert", JallerixRegistry.HKCU.ReadEntry(name));

            // The same entry read through a disposable HKCU object shows the earlier value and
            // takes a new one.
            using (JallerixRegistry registry = JallerixRegistry.HKCU)
            {
                Assert.Equal("Wert", registry.ReadEntry(name));
                registry.SetEntry(name, "Neu");
                Assert.Equal("Neu", registry.ReadEntry(name));
            }
        }

        [Fact]
        public void RegistryHelper_reads_a_written_bool_or_the_default()
        {
            string pfad = @"Software\Elsarix Software\Test" + Guid.NewGuid().ToString("N");
            // Before writing, the default true comes back; after WriteBool with false, the stored
            // false wins; a name never written still gives the default.
            Assert.True(RegistryHelper.ReadBool(pfad, "An", true));
            RegistryHelper.WriteBool(pfad, "An", false);
            Assert.False(RegistryHelper.ReadBool(pfad, "An", true));
            Assert.True(RegistryHelper.ReadBool(pfad, "Fehlt", true));
        }

        [Fact]
        public void SharedStatistic_round_trip_and_unreadable_parts()
        {
            string key = "Test" + Guid.NewGuid().ToString("N");
            SharedStatistic.SaveStatistic(key, new[] { 3, 1, 0, 2 });
            Assert.Equal(new[] { 3, 1, 0, 2 }, SharedStatistic.LoadStatistic(key));

            using (RegistryKey hKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Elsarix Software\SharedStatistic"))
            {
                // Writes the stored value directly to check parsing: in "3;x;2" the unreadable x
                // is read as 0, so three entries remain.
                hKey.SetValue(key, "3;x;2");
            }
            Assert.Equal(new[] { 3, 0, 2 }, SharedStatistic.LoadStatistic(key));
            // A value that doesn't exist gives a single 0 rather than an empty array.
            Assert.Equal(new[] { 0 }, SharedStatistic.LoadStatistic(key + "Fehlt"));
        }
    }

    public class DiagnoseTests
    {
        [Fact]
        public void GetHash_is_the_upper_case_md5()
        {
            // The expected value is the MD5 digest of "abc" in upper-case hex without separators.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Helper.GetHash("abc"));
        }

        [Fact]
        public void GetAllLoadedAssemblies_lists_each_name_in_bold()
        {
            string liste = Helper.GetAllLoadedAssemblies();
            // The list starts with the number of loaded assemblies and a <br />, then gives each
            // assembly's name in <b> followed by its version.
            Assert.StartsWith("Insgesamt " + AppDomain.CurrentDomain.GetAssemblies().Length + "<br />", liste);
            Assert.Contains("<b>DorteTia</b>, Version=", liste);
        }

        [Fact]
        public void GetBetriebssystemName_names_the_system_and_its_version()
        {
            string name = Helper.GetBetriebssystemName();
            Assert.StartsWith("Name: ", name);
            Assert.Contains(", OS-Version: " + Environment.OSVersion.VersionString, name);
        }

        [Fact]
        public void CheckIfProcessExists_finds_and_kills_a_process()
        {
            // A unique name means the lookup by process name can only find this process.
            string name = "dts" + Guid.NewGuid().ToString("N").Substring(0, 10);
            string programm = Path.Combine(Path.GetTempPath(), name);
            // The copy runs the system sleep program under that name, so the process carries the
            // name.
            File.Copy("/bin/sleep", programm);
            Process prozess = Process.Start(programm, "60");
            try
            {
                // This call finds the process and kills it, so WaitForExit returns true, and the
                // second lookup no longer finds it.
                Assert.True(Helper.CheckIfProcessExists(name, true, true));
                Assert.True(prozess.WaitForExit(5000));
                Assert.False(Helper.CheckIfProcessExists(name, false, false));
            }
            finally
            {
                // Kills the process if an assertion failed before it ended, then deletes the copy.
                if (!prozess.HasExited)
                    prozess.Kill();
                File.Delete(programm);
            }
        }
    }

    public class ErweiterungenTests
    {
        private static DataRow NeueZeile()
        {
            var tabelle = new DataTable();
            tabelle.Columns.Add("Text", typeof(string));
            tabelle.Columns.Add("Zahl", typeof(int));
            tabelle.Columns.Add("Stand", typeof(string));
            DataRow zeile = tabelle.NewRow();
            // A literal backslash followed by n, two characters, which GetDataAsString turns into
            // Environment.NewLine.
            zeile["Text"] = "erste\\nzweite";
            // DBNull counts as no data: ContainsData is false, GetDataAsInt gives -1 and GetData
            // gives its default.
            zeile["Zahl"] = DBNull.Value;
            zeile["Stand"] = "gehtso";
            return zeile;
        }

        [Fact]
        public void DataRowExtensions_read_with_fallbacks()
        {
            DataRow zeile = NeueZeile();
            Assert.Equal("erste" + Environment.NewLine + "zweite", zeile.GetDataAsString("Text"));
            Assert.False(zeile.ContainsData("Zahl"));
            Assert.Equal(-1, zeile.GetDataAsInt("Zahl"));
            // A column that doesn't exist gives an empty string or false instead of throwing.
            Assert.Equal(string.Empty, zeile.GetDataAsString("Fehlt"));
            Assert.False(zeile.GetDataAsBool("Fehlt"));
            // The lower-case "gehtso" is parsed to GehtSo, and text that names no member gives the
            // default.
            Assert.Equal(eKenntnisstand.GehtSo, zeile.GetData("Stand", eKenntnisstand.Unbekannt));
            Assert.Equal(eKenntnisstand.Unbekannt, zeile.GetData("Text", eKenntnisstand.Unbekannt));
            Assert.Equal(7, zeile.GetData("Zahl", 7));
            // Because the value is DBNull, the default comes back for a string just as for an int.
            Assert.Equal("leer", zeile.GetData("Zahl", "leer"));
        }

        [Fact]
        public void MixElements_keeps_every_element()
        {
            List<int> liste = Enumerable.Range(1, 50).ToList();
            // Only checks that each of 1..50 is still there exactly once, not what order the
            // shuffle produces.
            liste.MixElements();
            Assert.Equal(Enumerable.Range(1, 50), liste.OrderBy(i => i));
        }

        [Fact]
        public void AsString_names_each_level()
        {
            Assert.Equal("Sehr gut", eKenntnisstand.Gut.AsString());
            Assert.Equal("Teilweise", eKenntnisstand.GehtSo.AsString());
            Assert.Equal("Ungenügend", eKenntnisstand.Falsch.AsString());
            Assert.Equal("Undefiniert", eKenntnisstand.Undefiniert.AsString());
        }

        [Fact]
        public void XmlExtensions_give_the_default_for_a_missing_node()
        {
            XElement element = XElement.Parse("<Frage nr=\"7\">Text</Frage>");
            Assert.Equal("Text", element.GetValueOrDefault("leer"));
            // Element("Fehlt") is null, and the extension still returns the default instead of
            // throwing.
            Assert.Equal("leer", element.Element("Fehlt").GetValueOrDefault("leer"));
            Assert.Equal("7", element.Attribute("nr").GetValueOrDefault("0"));
            Assert.Equal("0", element.Attribute("fehlt").GetValueOrDefault("0"));
            // GetValue on a missing attribute gives null.
            Assert.Null(element.Attribute("fehlt").GetValue());
        }
    }
}
