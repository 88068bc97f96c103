/*
 * Loads the user data for "QuizExample" and builds a catalogue of three BeispielFrage whose
 * FragenInfo come from that data. Main walks the catalogue from AktuelleFrage with GoForward until
 * the last question is answered or standard input ends. Each level read by LeseKenntnisstand is
 * set on the question's FragenInfo and recorded in the catalogue's AuswertungsStand, with points
 * only for Gut. The result is then printed, shown in a message box and the user data saved.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using CommonLib.Generics;
using Dortetia.Common.Auswertung;
using Dortetia.Common.Fragen;
using DorteTia.Auswahldefinition;
using DorteTia.Benutzer;

namespace QuizExample
{
    /// <summary>
    /// Plays the part of a program using the library: one round through a small catalogue, the
    /// levels read from standard input, the result shown and kept in the user's data.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Benutzerverwaltung verwaltung = Benutzerverwaltung.Init("QuizExample");
            verwaltung.Laden(false);
            Benutzerdaten daten = verwaltung.Benutzerdaten;

            // Each question gets the FragenInfo that the loaded user data holds for its number.
            var fragen = new ObservableCollection<IFrageBase>
            {
                new BeispielFrage(1, "Wie heißt die Hauptstadt von Deutschland?", 2, daten.GetFragenInfo(1)),
                new BeispielFrage(2, "Wie viele Tage hat eine Woche?", 1, daten.GetFragenInfo(2)),
                new BeispielFrage(3, "Welche Farbe hat der Himmel?", 1, daten.GetFragenInfo(3))
            };
            var katalog = new FragenKatalog("Beispielkatalog", "Drei Fragen zum Ausprobieren", fragen, new Fragendefinition());

            while (true)
            {
                IFrageBase frage = katalog.AktuelleFrage;
                Console.WriteLine("Frage {0}: {1}", frage.Nummer, frage.AufgabenStellungText);
                if (frage.SprachAusgabe.IsQuestionAvailable)
                {
                    Console.WriteLine("(Die Frage wird vorgelesen.)");
                    frage.SprachAusgabe.PlayQuestion(true);
                }

                eKenntnisstand? stand = LeseKenntnisstand();
                // End of input stops the round early; the result for the questions answered so far
                // is still shown and saved.
                if (stand == null)
                    break;

                frage.FragenInfo.SetKenntnisstand(stand.Value);
                // Points count only for Gut: question 1 answered Gut records 2, while GehtSo or
                // Falsch records 0.
                katalog.AuswertungsStand.UpdateFragenstand(frage.Nummer, stand.Value, stand == eKenntnisstand.Gut ? frage.Punkte : 0);

                // Checked before GoForward, so the loop never steps past the last question.
                if (katalog.IsLetzteFrage)
                    break;
                katalog.GoForward();
            }

            AuswertungsStand auswertung = katalog.GetAuswertungsstand();
            string ergebnis = string.Format(
                "Punkte: {0} von {1} ({2} %)\nStatistikAktuell (Gut, GehtSo, Falsch, Unbekannt): {3}\nStatistikGesamt (Gut, GehtSo, Falsch, Unbekannt): {4}",
                auswertung.ErreichtePunkte, auswertung.MaxPunkte, auswertung.PunkteProzent,
                string.Join(", ", katalog.StatistikAktuell), string.Join(", ", katalog.StatistikGesamt));
            Console.WriteLine(ergebnis);

            // Without a user at the keyboard the result box closes itself after a few seconds.
            if (Console.IsInputRedirected)
                SchliesseFensterNach(5);
            // Show blocks until the box is closed, so the closing timer has to be started before
            // this call.
            NewMessageBox.Show(ergebnis, "Auswertung", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            // Reached only after the message box has been closed.
            verwaltung.Speichern(false);
        }

        /// <summary>
        /// Null when standard input has ended.
        /// </summary>
        private static eKenntnisstand? LeseKenntnisstand()
        {
            // Asks again until a valid level is entered or input ends.
            while (true)
            {
                Console.Write("Kenntnisstand (Gut, GehtSo, Falsch): ");
                string eingabe = Console.ReadLine();
                if (eingabe == null)
                    return null;

                eKenntnisstand stand;
                // The text is trimmed and case is ignored, so " gut " is accepted. TryParse also
                // accepts a numeric string such as "7"; the second test rejects it, along with any
                // member other than these three.
                if (Enum.TryParse(eingabe.Trim(), true, out stand)
                    && (stand == eKenntnisstand.Gut || stand == eKenntnisstand.GehtSo || stand == eKenntnisstand.Falsch))
                    return stand;

                Console.WriteLine("Bitte Gut, GehtSo oder Falsch eingeben.");
            }
        }

        private static void SchliesseFensterNach(int sekunden)
        {
            // A Windows Forms timer, so Tick runs in the message loop of the open box; 5 seconds
            // become 5000 ms.
            var timer = new Timer { Interval = sekunden * 1000 };
            timer.Tick += (sender, e) =>
            {
                // Stopped first, so the forms are closed only once.
                timer.Stop();
                // Copied with ToList because closing a form changes OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    form.Close();
            };
            timer.Start();
        }
    }
}
