/*
 * Converts knowledge statistics between a four-element int array and a dictionary keyed by
 * eKenntnisstand. Indices 0 to 3 hold Gut, GehtSo, Falsch and Unbekannt in that fixed order.
 * FragenKatalog.GetKenntnisstandStatistik produces the same order, so its arrays can be passed in
 * directly.
 */
using System.Collections.Generic;
using DorteTia.Auswahldefinition;

namespace Dortetia.Common
{
    public static class StatistikKonverter
    {
        /// <summary>
        /// The array needs at least four elements, and any extra elements are ignored. Example: {5,
        /// 2, 1, 0} gives Gut=5, GehtSo=2, Falsch=1, Unbekannt=0.
        /// </summary>
        public static Dictionary<eKenntnisstand, int> Convert(int[] a_statInt)
        {
            Dictionary<eKenntnisstand, int> dict = new Dictionary<eKenntnisstand, int>();
            dict.Add(eKenntnisstand.Gut, a_statInt[0]);
            dict.Add(eKenntnisstand.GehtSo, a_statInt[1]);
            dict.Add(eKenntnisstand.Falsch, a_statInt[2]);
            dict.Add(eKenntnisstand.Unbekannt, a_statInt[3]);
            return dict;
        }

        /// <summary>
        /// All four keys must be present, or the indexer throws KeyNotFoundException. Any other
        /// keys are ignored.
        /// </summary>
        public static int[] Convert(Dictionary<eKenntnisstand, int> a_statDict)
        {
            int[] stat = new int[4];
            stat[0] = a_statDict[eKenntnisstand.Gut];
            stat[1] = a_statDict[eKenntnisstand.GehtSo];
            stat[2] = a_statDict[eKenntnisstand.Falsch];
            stat[3] = a_statDict[eKenntnisstand.Unbekannt];
            return stat;
        }

        /// <summary>
        /// Returns all four levels at zero, so the array Convert finds every key it reads.
        /// </summary>
        public static Dictionary<eKenntnisstand, int> CreateEmptyDict()
        {
            return new Dictionary<eKenntnisstand, int>
            {
                { eKenntnisstand.Gut, 0 },
                { eKenntnisstand.GehtSo, 0 },
                { eKenntnisstand.Falsch, 0 },
                { eKenntnisstand.Unbekannt, 0 }
            };
        }
    }
}
