/*
 * Tests how Benutzerverwaltung saves and loads user data, and the per-question query history kept
 * in FragenInfo. Each test uses its own program type, a random folder name under
 * Benutzerverwaltung.RootDirPath, and the user file is <root>/<type>/<name>.user. Loading,
 * including loading without a file, also sets NewMessageBox.Benutzer to the data loaded. Corrupt
 * files and files that cannot be written are produced directly on disk to drive the error paths.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CommonLib.Generics;
using DorteTia.Auswahldefinition;
using DorteTia.Benutzer;
using Xunit;

namespace DorteTia.Tests
{
    public class BenutzerTests
    {
        /// <summary>
        /// A program type of its own for each test, so no user file of another run is found.
        /// </summary>
        private static string NeuerProgrammTyp()
        {
            // "test" followed by the first 12 hex digits of a new GUID, such as test3f2a9c0e41b7.
            return "test" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        private static string BenutzerDatei(string programmTyp, string benutzer)
        {
            return Path.Combine(Benutzerverwaltung.RootDirPath, programmTyp, benutzer + ".user");
        }

        [Fact]
        public void Speichern_then_Laden_reads_the_data_and_levels_back()
        {
            string typ = NeuerProgrammTyp();
            Benutzerverwaltung verwaltung = Benutzerverwaltung.Init(typ);
            // No file exists yet, so Laden returns false and starts with empty data, which the
            // next lines fill.
            Assert.False(verwaltung.Laden("anna", false));
            verwaltung.Benutzerdaten.SaveDaten("Farbe", "blau");
            verwaltung.Benutzerdaten.GetFragenInfo(7).SetKenntnisstand(eKenntnisstand.Gut);
            Assert.True(verwaltung.Speichern(false));
            Assert.True(File.Exists(BenutzerDatei(typ, "anna")));

            Benutzerverwaltung neu = Benutzerverwaltung.Init(typ);
            Assert.True(neu.Laden("anna", false));
            Assert.Equal("blau", neu.Benutzerdaten.GetDaten<string>("Farbe"));
            Assert.Equal(eKenntnisstand.Gut, neu.Benutzerdaten.GetFragenInfo(7).GetKentnisstand());
            // One SetKenntnisstand call counts as one query, so AbfragenAnzahl comes back as 1.
            Assert.Equal(1, neu.Benutzerdaten.GetFragenInfo(7).AbfragenAnzahl);
            Assert.Same(neu.Benutzerdaten, NewMessageBox.Benutzer);

            // A user file of an older version holds no dictionary for the keyed data.
            typeof(Benutzerdaten).GetField("dictDaten", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(neu.Benutzerdaten, null);
            // Even after a save and a load with that field null, SaveDaten must still store the
            // value and GetDaten must read it.
            Assert.True(neu.Speichern(false));
            Assert.True(neu.Laden("anna", false));
            neu.Benutzerdaten.SaveDaten("Farbe", "rot");
            Assert.Equal("rot", neu.Benutzerdaten.GetDaten<string>("Farbe"));
        }

        [Fact]
        public void Laden_without_a_file_starts_fresh_data_that_message_boxes_use()
        {
            Benutzerverwaltung verwaltung = Benutzerverwaltung.Init(NeuerProgrammTyp());
            Assert.False(verwaltung.Laden(false));
            Assert.NotNull(verwaltung.Benutzerdaten);
            Assert.Same(verwaltung.Benutzerdaten, NewMessageBox.Benutzer);
        }

        [Fact]
        public void A_corrupt_user_file_is_moved_aside_and_Laden_starts_fresh()
        {
            string typ = NeuerProgrammTyp();
            string datei = BenutzerDatei(typ, "bernd");
            Directory.CreateDirectory(Path.GetDirectoryName(datei));
            // Text that is no valid user file stands for a corrupt one.
            File.WriteAllText(datei, "kaputt");

            Benutzerverwaltung verwaltung = Benutzerverwaltung.Init(typ);
            // Laden returns false, renames the bad file unchanged to <name>.user.failed, and
            // starts fresh data in which question 1 has no queries.
            Assert.False(verwaltung.Laden("bernd", false));
            Assert.False(File.Exists(datei));
            Assert.Equal("kaputt", File.ReadAllText(datei + ".failed"));
            Assert.Equal(0, verwaltung.Benutzerdaten.GetFragenInfo(1).AbfragenAnzahl);

            File.WriteAllText(datei, "kaputt");
            // With the flag true, the same corrupt file makes Laden throw, yet Benutzerdaten stays
            // set.
            Assert.ThrowsAny<Exception>(() => verwaltung.Laden("bernd", true));
            Assert.NotNull(verwaltung.Benutzerdaten);
        }

        [Fact]
        public void Speichern_shows_the_error_when_the_file_cannot_be_written()
        {
            string typ = NeuerProgrammTyp();
            Directory.CreateDirectory(Benutzerverwaltung.RootDirPath);
            // A plain file takes the name of the program-type folder, so the user file can't be
            // created beneath it and Speichern fails.
            File.WriteAllText(Path.Combine(Benutzerverwaltung.RootDirPath, typ), "kein Ordner");
            Benutzerverwaltung verwaltung = Benutzerverwaltung.Init(typ);
            verwaltung.Laden(false);

            bool gespeichert = true;
            string meldung = null;
            bool mitIcon = false;
            // Speichern runs while the handler reads the text and icon of the error box it opens
            // and then clicks OK, so that Speichern can return.
            MessageBoxTests.Beantworte(
                () =>
                {
                    gespeichert = verwaltung.Speichern(false);
                    return DialogResult.None;
                },
                form =>
                {
                    meldung = MessageBoxTests.Control<Label>(form, "labelMessage").Text;
                    mitIcon = MessageBoxTests.Control<PictureBox>(form, "pbIcon").Image != null;
                    MessageBoxTests.Control<Button>(form, "dbtnOK").PerformClick();
                },
                out Form dialog);

            // Speichern reports false and shows a dialog titled Fehler with a message and an icon.
            Assert.False(gespeichert);
            Assert.Equal("Fehler", dialog.Text);
            Assert.False(string.IsNullOrEmpty(meldung));
            Assert.True(mitIcon);
        }

        [Fact]
        public void GetDaten_gives_the_default_for_a_missing_key_or_another_type()
        {
            Benutzerdaten daten = new Benutzerdaten();
            // The first read of a missing key keeps its default, so the second call asks with 9
            // but gets the 3 stored before.
            Assert.Equal(3, daten.GetDaten("Zahl", 3));
            Assert.Equal(3, daten.GetDaten("Zahl", 9));
            daten.SaveDaten("Text", "a");
            // A stored string read as an int gives the default 5, and the string stays readable
            // afterwards.
            Assert.Equal(5, daten.GetDaten("Text", 5));
            Assert.Equal("a", daten.GetDaten<string>("Text"));
        }

        /// <summary>
        /// Cases: with no query the result is Unbekannt, and with one it is that level; otherwise
        /// only the last two count, so GehtSo then Gut gives GehtSo, Falsch then Gut gives GehtSo,
        /// and Gut then Falsch gives Falsch.
        /// </summary>
        [Theory]
        [InlineData(new eKenntnisstand[0], eKenntnisstand.Unbekannt)]
        [InlineData(new[] { eKenntnisstand.GehtSo }, eKenntnisstand.GehtSo)]
        [InlineData(new[] { eKenntnisstand.Gut, eKenntnisstand.Gut }, eKenntnisstand.Gut)]
        [InlineData(new[] { eKenntnisstand.GehtSo, eKenntnisstand.Gut }, eKenntnisstand.GehtSo)]
        [InlineData(new[] { eKenntnisstand.Falsch, eKenntnisstand.Gut }, eKenntnisstand.GehtSo)]
        [InlineData(new[] { eKenntnisstand.Gut, eKenntnisstand.Falsch }, eKenntnisstand.Falsch)]
        [InlineData(new[] { eKenntnisstand.Gut, eKenntnisstand.Gut, eKenntnisstand.GehtSo }, eKenntnisstand.GehtSo)]
        public void GetKentnisstand_averages_the_last_two_levels(eKenntnisstand[] verlauf, eKenntnisstand erwartet)
        {
            FragenInfo info = new Benutzerdaten().GetFragenInfo(1);
            foreach (eKenntnisstand stand in verlauf)
                info.SetKenntnisstand(stand);

            Assert.Equal(erwartet, info.GetKentnisstand());
        }

        [Fact]
        public void GetLetzteAbfrageInTagen_is_max_before_the_first_query_and_zero_today()
        {
            FragenInfo info = new Benutzerdaten().GetFragenInfo(1);
            // Before any query the age in days is int.MaxValue; right after a query it is 0.
            Assert.Equal(int.MaxValue, info.GetLetzteAbfrageInTagen());
            info.SetKenntnisstand(eKenntnisstand.Falsch);
            Assert.Equal(0, info.GetLetzteAbfrageInTagen());
            // Clear drops the history, so the last level goes back to Unbekannt.
            info.Clear();
            Assert.Equal(eKenntnisstand.Unbekannt, info.LetzterKenntnisstand);
        }
    }
}
