/*
 * Tests FragenKatalog and its AuswertungsStand, using sample questions numbered from 1 whose
 * points are given per question and whose histories come from one shared Benutzerdaten. Navigation
 * moves the current question, and its IsActual flag, past disabled questions. The statistics count
 * levels in the order {Gut, GehtSo, Falsch, rest}. The evaluation sums the points of the latest
 * answer for each question and spells out the elapsed time in German.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dortetia.Common.Auswertung;
using Dortetia.Common.Fragen;
using DorteTia.Auswahldefinition;
using DorteTia.Benutzer;
using QuizExample;
using Xunit;

namespace DorteTia.Tests
{
    public class KatalogTests
    {
        private readonly Benutzerdaten daten = new Benutzerdaten();

        /// <summary>
        /// Questions 1, 2, 3, ... with the given points.
        /// </summary>
        private FragenKatalog NeuerKatalog(params int[] punkte)
        {
            // Question i+1 gets the i-th point value and its own FragenInfo, so NeuerKatalog(2, 1,
            // 1) gives questions 1 to 3 worth 4 points in all.
            var fragen = new ObservableCollection<IFrageBase>(
                punkte.Select((p, i) => (IFrageBase)new BeispielFrage(i + 1, "Frage " + (i + 1), p, this.daten.GetFragenInfo(i + 1))));
            return new FragenKatalog("Titel", "Untertitel", fragen, new Fragendefinition());
        }

        [Fact]
        public void Navigation_skips_disabled_questions_and_moves_IsActual()
        {
            FragenKatalog katalog = this.NeuerKatalog(1, 1, 1, 1, 1);
            // With indices 1 and 2 disabled, going forward from index 0 lands on index 3.
            katalog.AlleFragen[1].IsEnabled = false;
            katalog.AlleFragen[2].IsEnabled = false;
            Assert.True(katalog.AlleFragen[0].IsActual);
            Assert.True(katalog.IsErsteFrage);

            katalog.GoForward();
            // AktuelleFragenNummer is the zero-based index in AlleFragen, not the question number.
            Assert.Equal(3, katalog.AktuelleFragenNummer);
            Assert.False(katalog.AlleFragen[0].IsActual);
            Assert.True(katalog.AktuelleFrage.IsActual);
            Assert.False(katalog.IsErsteFrage);
            Assert.False(katalog.IsLetzteFrage);

            katalog.GoBack();
            Assert.Equal(0, katalog.AktuelleFragenNummer);
            // At the first enabled question, GoBack stays where it is.
            katalog.GoBack();
            Assert.Equal(0, katalog.AktuelleFragenNummer);

            katalog.SetAktuelleFrage(katalog.AlleFragen[4]);
            Assert.True(katalog.IsLetzteFrage);
            // At the last question, GoForward stays where it is.
            katalog.GoForward();
            Assert.Equal(4, katalog.AktuelleFragenNummer);

            // Once index 0 is disabled as well, index 3 counts as the first question, because
            // indices 1 and 2 are still disabled.
            katalog.AlleFragen[0].IsEnabled = false;
            katalog.SetAktuelleFrage(katalog.AlleFragen[3]);
            Assert.True(katalog.IsErsteFrage);
        }

        [Fact]
        public void GetKenntnisstandStatistik_counts_Gut_GehtSo_Falsch_and_the_rest()
        {
            FragenKatalog katalog = this.NeuerKatalog(1, 1, 1, 1);
            katalog.AlleFragen[0].FragenInfo.SetKenntnisstand(eKenntnisstand.Gut);
            katalog.AlleFragen[1].FragenInfo.SetKenntnisstand(eKenntnisstand.Falsch);
            katalog.AlleFragen[2].FragenInfo.SetKenntnisstand(eKenntnisstand.Gut);

            // Two Gut, no GehtSo and one Falsch; the fourth question, never asked, falls into the
            // last slot, and StatistikGesamt gives the same counts.
            Assert.Equal(new[] { 2, 0, 1, 1 }, katalog.GetKenntnisstandStatistik());
            Assert.Equal(new[] { 2, 0, 1, 1 }, katalog.StatistikGesamt);
        }

        [Fact]
        public void UpdateFragenstand_keeps_the_latest_answer_per_question()
        {
            FragenKatalog katalog = this.NeuerKatalog(2, 1, 1);
            // Before any answer, all three questions fall into the last slot.
            Assert.Equal(new[] { 0, 0, 0, 3 }, katalog.StatistikAktuell);

            AuswertungsStand stand = katalog.AuswertungsStand;
            // Question 1 is first Falsch with 0 points and then Gut with 2, and only the later
            // entry counts: the maximum is 2 + 1 + 1 = 4 and 2 points are reached, so 50 percent,
            // with one Gut, one Falsch and one question unanswered.
            stand.UpdateFragenstand(1, eKenntnisstand.Falsch, 0);
            stand.UpdateFragenstand(2, eKenntnisstand.Falsch, 0);
            stand.UpdateFragenstand(1, eKenntnisstand.Gut, 2);

            Assert.Equal(4, stand.MaxPunkte);
            Assert.Equal(2, stand.ErreichtePunkte);
            Assert.Equal(50, stand.PunkteProzent);
            Assert.Equal(new[] { 1, 0, 1, 1 }, katalog.StatistikAktuell);
        }

        [Fact]
        public void PunkteProzent_is_zero_without_reachable_points()
        {
            // The only question is worth 0 points, so nothing can be reached, and the percentage
            // is 0 rather than a division by zero.
            Assert.Equal(0, this.NeuerKatalog(0).AuswertungsStand.PunkteProzent);
        }

        [Fact]
        public void ZeitVorgabeInMinuten_is_half_a_minute_a_question_unless_set()
        {
            FragenKatalog katalog = this.NeuerKatalog(1, 1, 1);
            // Three questions at half a minute each give 1.5 minutes; ZeitOriginal is -1 when no
            // limit is passed.
            Assert.Equal(1.5, katalog.ZeitVorgabeInMinuten);
            Assert.Equal(-1, katalog.ZeitOriginal);

            // A limit of 20 minutes passed to the constructor replaces the computed value.
            var mitLimit = new FragenKatalog("T", "U", katalog.AlleFragen, new Fragendefinition(), 20);
            Assert.Equal(20, mitLimit.ZeitVorgabeInMinuten);
        }

        /// <summary>
        /// Only the largest unit is named, so 0:05:30 gives 5 Minuten and 2:00:10 gives 2 Stunden;
        /// a count of 1 is written as Eine, and minutes and seconds end with a space.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 45, "45 Sekunden ")]
        [InlineData(0, 0, 1, "Eine Sekunde ")]
        [InlineData(0, 5, 30, "5 Minuten ")]
        [InlineData(0, 1, 0, "Eine Minute ")]
        [InlineData(2, 0, 10, "2 Stunden")]
        public void DauerAsString_names_hours_minutes_or_seconds(int stunden, int minuten, int sekunden, string erwartet)
        {
            AuswertungsStand stand = this.NeuerKatalog(1).AuswertungsStand;
            stand.Dauer = new TimeSpan(stunden, minuten, sekunden);
            Assert.Equal(erwartet, stand.DauerAsString);
        }

        [Fact]
        public void DauerAsString_joins_hours_and_minutes()
        {
            AuswertungsStand stand = this.NeuerKatalog(1).AuswertungsStand;
            stand.Dauer = new TimeSpan(1, 3, 0);
            // One hour and three minutes gives both units, joined by "und" and a line break.
            Assert.Equal("Eine Stunde und " + Environment.NewLine + "3 Minuten ", stand.DauerAsString);
        }
    }
}
