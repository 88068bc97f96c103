using System;

namespace DorteTia.Auswahldefinition
{
    /// <summary>
    /// Which questions are asked, and in which order.
    /// </summary>
    [Serializable]
    public class Fragendefinition
    {
        public eAuswahlModus AuswahlModus { get; set; }

        public eKenntnisstandAuswahl Kenntnisstand { get; set; }

        /// <summary>
        /// The selected question numbers.
        /// </summary>
        public int[] Auswahl { get; set; }

        public eReihenfolge Reihenfolge { get; set; }

        /// <summary>
        /// Only questions last asked at least this many days ago; 0 means no filter.
        /// </summary>
        public int LetzterZugriffVorTagen { get; set; }

        /// <summary>
        /// A shallow copy: the selection array is shared until one side assigns a new one.
        /// </summary>
        public Fragendefinition Clone()
        {
            return (Fragendefinition)this.MemberwiseClone();
        }
    }
}
