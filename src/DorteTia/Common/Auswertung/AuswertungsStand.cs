/*
 * Records the progress of one evaluation run over a fixed list of question numbers. The
 * constructor copies the given question definition into one that selects exactly those numbers in
 * forward order, and UpdateFragenstand stores the latest knowledge level and points for each
 * question. The totals, the percentage and the per-level statistics are computed from those two
 * dictionaries on every read. The remaining properties format Start and Dauer as German display
 * text. Dauer is not set here, so the caller must assign it.
 */
using Dortetia.Common.Generics;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Dortetia.Common.Auswertung
{
    [Serializable]
    public class AuswertungsStand
    {
        public DateTime Start { get; private set; }
        public TimeSpan Dauer { get; set; }
        public string Kommentar { get; set; }
        public DorteTia.Auswahldefinition.Fragendefinition Fragendefinition { get; private set; }
        public string OriginalTitel { get; set; }
        public string OriginalUntertitel { get; set; }
        /// <summary>
        /// Recomputed on each read. Because each question number holds only its latest points,
        /// answering a question again replaces its points rather than adding to them.
        /// </summary>
        public int ErreichtePunkte { get { return PunkteAktuell.Values.Sum(); } }
        public int MaxPunkte { get; private set; }
        public double PunkteProzent
        {
            get
            {
                if (MaxPunkte == 0)
                    return 0;
                // Rounded to one decimal. Example: MaxPunkte 7 and ErreichtePunkte 3 give 100 / 7
                // * 3 = 42.857..., returned as 42.9. When MaxPunkte is 0 the method returns 0
                // instead of dividing by zero.
                return Math.Round(100 / (double)MaxPunkte * ErreichtePunkte, 1);
            }
        }

        /// <summary>
        /// Works on a clone so the caller's definition stays unchanged. It also clones the number
        /// array, so later changes to the caller's array do not alter the stored selection.
        /// </summary>
        private static DorteTia.Auswahldefinition.Fragendefinition CreateFragendefinitionWithNr(DorteTia.Auswahldefinition.Fragendefinition def, int[] nr)
        {
            DorteTia.Auswahldefinition.Fragendefinition result = def.Clone();
            result.AuswahlModus = DorteTia.Auswahldefinition.eAuswahlModus.NachFragenNrListe;
            result.Kenntnisstand = DorteTia.Auswahldefinition.eKenntnisstandAuswahl.AlleFragen;
            result.Auswahl = (int[])nr.Clone();
            result.Reihenfolge = DorteTia.Auswahldefinition.eReihenfolge.Vorwaerts;
            result.LetzterZugriffVorTagen = 0;
            return result;
        }

        public Dictionary<int, DorteTia.Auswahldefinition.eKenntnisstand> KenntnisstandAktuell { get; private set; }

        public Dictionary<int, int> PunkteAktuell { get; private set; }

        public int[] StatistikAktuell
        {
            get
            {
                Dictionary<DorteTia.Auswahldefinition.eKenntnisstand, int> res = StatistikKonverter.CreateEmptyDict();
                foreach (KeyValuePair<int, DorteTia.Auswahldefinition.eKenntnisstand> kvp in KenntnisstandAktuell)
                {
                    res[kvp.Value]++;
                }

                // Example: 10 selected questions with 2 Gut and 1 Falsch give schonBeantwortet 3
                // and Unbekannt 7. Any Unbekannt entries counted from the dictionary are
                // overwritten by this difference.
                int schonBeantwortet = res[DorteTia.Auswahldefinition.eKenntnisstand.Falsch] + res[DorteTia.Auswahldefinition.eKenntnisstand.GehtSo] + res[DorteTia.Auswahldefinition.eKenntnisstand.Gut];

                int fragenAnzahl = Fragendefinition.Auswahl.Count();

                res[DorteTia.Auswahldefinition.eKenntnisstand.Unbekannt] = fragenAnzahl - schonBeantwortet;
                return StatistikKonverter.Convert(res);
            }
        }

        /// <summary>
        /// Inserts or overwrites the entry for the question number in both dictionaries, so both
        /// hold the same keys with one value per question.
        /// </summary>
        public void UpdateFragenstand(int nr, DorteTia.Auswahldefinition.eKenntnisstand stand, int erreichtePunkte)
        {
            if (KenntnisstandAktuell.ContainsKey(nr))
                KenntnisstandAktuell[nr] = stand;
            else
                KenntnisstandAktuell.Add(nr, stand);

            if (PunkteAktuell.ContainsKey(nr))
                PunkteAktuell[nr] = erreichtePunkte;
            else
                PunkteAktuell.Add(nr, erreichtePunkte);
        }

        public AuswertungsStand(string originalTitel, string originalUntertitel, DorteTia.Auswahldefinition.Fragendefinition fragendefinition, int[] fragenNr, int maxPunkte)
        {
            OriginalTitel = originalTitel;
            OriginalUntertitel = originalUntertitel;
            // Local time of construction. Datum, Time, Titel and StartAsString all format this
            // value.
            Start = DateTime.Now;
            MaxPunkte = maxPunkte;
            Fragendefinition = CreateFragendefinitionWithNr(fragendefinition, fragenNr);
            KenntnisstandAktuell = new Dictionary<int, DorteTia.Auswahldefinition.eKenntnisstand>();

            PunkteAktuell = new Dictionary<int, int>();
        }



        public string Datum { get { return Start.ToShortDateString(); } }
        public string Time { get { return Start.ToShortTimeString(); } }
        public string Titel { get { return String.Format("{0} vom {1} um {2}", OriginalTitel, Datum, Time); } }
        public string StartAsString { get { return String.Format("{0} um {1}", Datum, Time); } }
        /// <summary>
        /// Uses only the Hours, Minutes and Seconds components, and shows seconds only when hours
        /// and minutes are both zero. Example: 1 h 5 min 20 s gives "Eine Stunde und ", a line
        /// break, then "5 Minuten ". 45 s gives "45 Sekunden ".
        /// </summary>
        public string DauerAsString
        {
            get
            {
                string result = string.Empty;
                if (Dauer.Hours > 0)
                {
                    if (Dauer.Hours == 1)
                        result += "Eine Stunde";
                    else
                        result += String.Format("{0} Stunden", Dauer.Hours);
                }
                if (Dauer.Minutes > 0)
                {
                    if (Dauer.Hours > 0)
                        result = result + " und " + Environment.NewLine;

                    if (Dauer.Minutes == 1)
                        result += "Eine Minute ";
                    else
                        result += String.Format("{0} Minuten ", Dauer.Minutes);
                }
                if (Dauer.Hours <= 0)
                {
                    if (Dauer.Minutes <= 0)
                    {
                        if (Dauer.Seconds == 1)
                            result += "Eine Sekunde ";
                        else
                            result = String.Format("{0} Sekunden ", Dauer.Seconds);
                    }
                }
                return result;
            }
        }
    }



}
