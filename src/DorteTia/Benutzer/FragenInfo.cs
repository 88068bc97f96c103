/*
 * Records the history of knowledge ratings for one question together with the time of the most
 * recent rating. From that history it derives the last rating, a smoothed rating over the last two
 * entries, and the number of days since the last query. Ratings are added through
 * SetKenntnisstand, which appends and stamps the time, and Clear resets both.
 */
using System;
using System.Collections.Generic;

namespace DorteTia.Benutzer
{
    [Serializable]
    public class FragenInfo
    {

        private DateTime? zeit = null;

        /// <summary>
        /// Oldest rating first; the last entry is the newest.
        /// </summary>
        private readonly List<Auswahldefinition.eKenntnisstand> history;

        internal FragenInfo()
        {
            this.history = new List<Auswahldefinition.eKenntnisstand>();
        }

        public DateTime? LetzteAbfrage
        {
            get
            {
                return this.zeit;
            }
        }

        public List<Auswahldefinition.eKenntnisstand> KenntnisstandHistory
        {
            get
            {
                // Returns the live list, so callers can change the history without updating
                // LetzteAbfrage.
                return history;
            }
        }

        public void SetKenntnisstand(Auswahldefinition.eKenntnisstand kenntnisstand)
        {
            // Stores local time, which GetLetzteAbfrageInTagen compares against DateTime.Now.
            zeit = DateTime.Now;
            this.history.Add(kenntnisstand);
        }

        public int AbfragenAnzahl
        {
            get
            {
                return this.history.Count;
            }
        }

        public Auswahldefinition.eKenntnisstand LetzterKenntnisstand
        {
            get
            {

                if (this.AbfragenAnzahl == 0)
                {
                    return Auswahldefinition.eKenntnisstand.Unbekannt;
                }

                return this.history[history.Count - 1];
            }
        }

        /// <summary>
        /// Gemittelt über die letzten zwei Zustände ist
        /// Gut+Gut == Gut
        /// Gut+Gehtso == Gehtso
        /// Gut+Schlecht == Gehtso
        /// Sonst wie letzter Fall.
        /// </summary>
        public Auswahldefinition.eKenntnisstand GetKentnisstand()
        {

            if (this.AbfragenAnzahl == 0)
            {
                return Auswahldefinition.eKenntnisstand.Unbekannt;
            }
            else if (this.AbfragenAnzahl == 1)
            {
                return this.history[0];
            }

            Auswahldefinition.eKenntnisstand k0 = this.history[history.Count - 1];
            Auswahldefinition.eKenntnisstand k1 = this.history[history.Count - 2];
            Auswahldefinition.eKenntnisstand result = k0;

            // Only a latest Gut looks at the previous rating: Gut after Gut stays Gut, Gut after
            // anything else becomes GehtSo, and any other latest rating is returned unchanged.
            // Example: [Schlecht, Gut] gives GehtSo, while [Gut, Schlecht] gives Schlecht.
            switch (result)
            {
                case Auswahldefinition.eKenntnisstand.Gut:
                    if (k0 == Auswahldefinition.eKenntnisstand.Gut && k1 == Auswahldefinition.eKenntnisstand.Gut)
                    {
                        result = Auswahldefinition.eKenntnisstand.Gut;
                    }
                    else
                    {
                        result = Auswahldefinition.eKenntnisstand.GehtSo;
                    }
                    break;
                default:
                    break;
            }

            return result;
        }

        public int GetLetzteAbfrageInTagen()
        {

            if (!this.zeit.HasValue)
            {
                // A question that was never queried counts as the longest possible gap.
                return int.MaxValue;
            }

            DateTime jetzt = DateTime.Now;
            DateTime last = this.zeit.Value;

            // Cutting off the time of day counts calendar days. For example, if the last query was
            // yesterday at 23:00 and it is now 08:00, the difference is 1 day 08:00, giving 1,
            // where the raw 9 hours would give 0.
            last = last.Subtract(new TimeSpan(last.Hour, last.Minute, last.Second));
            var diff = jetzt - last;              
            return diff.Days;
        }

        public void Clear()
        {
            this.zeit = null;
            this.history.Clear();
        }
    }
}
