/*
 * Holds the questions of one session, tracks which one is current, and reports knowledge
 * statistics and timing. Navigation moves the current index only between enabled questions and
 * moves the IsActual flag from the old question to the new one. It raises PropertyChanged for both
 * the index and the question. Title, subtitle and current statistics live in the AuswertungsStand
 * created by the constructor, which also receives the question numbers and total points. Dispose
 * releases every question and drops the list, after which the catalogue must not be used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Dortetia.Common.Auswertung;
using DorteTia.Auswahldefinition;

namespace Dortetia.Common.Fragen
{
    public class FragenKatalog : INotifyPropertyChanged, IEnumerable, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public string Starthinweis { get; set; }

        
        public string Titel
        {
            get
            {
                return AuswertungsStand.OriginalTitel;
            }
            set
            {
                AuswertungsStand.OriginalTitel = value;
            }
        }
        public string UnterTitel
        {
            get
            {
                return AuswertungsStand.OriginalUntertitel;
            }
            set
            {
                AuswertungsStand.OriginalUntertitel = value;
            }
        }

        /// <summary>
        /// The collection passed in is kept by reference, so later changes to it by the caller
        /// appear here.
        /// </summary>
        public ObservableCollection<IFrageBase> AlleFragen { get; private set; }

        private int _aktNummer;

        public AuswertungsStand AuswertungsStand { get; private set; }
        /// <summary>
        /// Minus one means no time limit was given, and ZeitVorgabeInMinuten then derives one from
        /// the question count.
        /// </summary>
        private double _zeitVorgabe = -1;

        public FragenKatalog(string titel, string untertitel, ObservableCollection<IFrageBase> fragen, Fragendefinition fragendefinition)
        {
            AlleFragen = fragen;
            // This runs before AuswertungsStand exists. The setter only touches the questions, and
            // it does nothing on an empty list.
            AktuelleFragenNummer = 0;
            var arNumbers = fragen.Select(frage => frage.Nummer);
            // Question numbers are taken in list order. GetMaxPunkte sums the points of all
            // questions, whether enabled or not.
            AuswertungsStand = new AuswertungsStand(titel, untertitel, fragendefinition, arNumbers.ToArray(), GetMaxPunkte());
        }

        public FragenKatalog(string titel, string untertitel, ObservableCollection<IFrageBase> fragen, Fragendefinition fragendefinition, double zeitVorgabeInMinuten) :
            this(titel, untertitel, fragen, fragendefinition)
        {
            ZeitVorgabeInMinuten = zeitVorgabeInMinuten;
        }

        /// <summary>
        /// Indexing an empty list throws, so this needs at least one question.
        /// </summary>
        public IFrageBase AktuelleFrage
        {
            get { return AlleFragen[AktuelleFragenNummer]; }
        }

        public int AnzahlFragen
        {
            get { return AlleFragen.Count; }
        }

        public int AktuelleFragenNummer
        {
            get
            {
                return _aktNummer;
            }
            // The old question is cleared before the index changes and the new one is flagged
            // afterwards, so the flag moves across. Notifications fire even when the value is
            // unchanged.
            private set
            {
                if (AlleFragen.Count > 0)
                {
                    AktuelleFrage.IsActual = false;
                    _aktNummer = value;
                    AktuelleFrage.IsActual = true;
                    NotifyPropertyChanged("AktuelleFragenNummer");
                    NotifyPropertyChanged("AktuelleFrage");
                }
            }
        }

        /// <summary>
        /// True when no enabled question lies before the current one, even if disabled ones do; at
        /// index 0 it is always true.
        /// </summary>
        public bool IsErsteFrage
        {
            get
            {
                for (int i = _aktNummer - 1; i >= 0; i--)
                    if (AlleFragen[i].IsEnabled)
                        return false;

                return true;
            }
        }

        public bool IsLetzteFrage
        {
            get
            {
                for (int i = _aktNummer + 1; i < AlleFragen.Count; i++)
                    if (AlleFragen[i].IsEnabled)
                        return false;

                return true;
            }
        }

        /// <summary>
        /// Searches backwards for the nearest enabled question and jumps there. Example: at index
        /// 5, with questions 4 and 3 disabled and 2 enabled, i reaches 3 and the index becomes 2.
        /// If there is no enabled question before, the index stays.
        /// </summary>
        public void GoBack()
        {
            for (int i = 1; (_aktNummer - i) >= 0; i++)
            {
                if (AlleFragen[_aktNummer - i].IsEnabled)
                {
                    AktuelleFragenNummer -= i;
                    return;
                }
            }
        }

        /// <summary>
        /// Mirror of GoBack: jumps to the nearest enabled question after the current one, or stays
        /// if there is none.
        /// </summary>
        public void GoForward()
        {
            for (int i = 1; (i + _aktNummer) < AlleFragen.Count; i++)
            {
                if (AlleFragen[_aktNummer + i].IsEnabled)
                {
                    AktuelleFragenNummer += i;
                    return;
                }
            }
        }

        /// <summary>
        /// Matches by Equals, so the first equal question wins. If none matches, the current
        /// question is unchanged. Disabled questions can be selected this way.
        /// </summary>
        public void SetAktuelleFrage(IFrageBase frage)
        {
            int iPos = 0;
            foreach (IFrageBase fr in AlleFragen)
            {
                if (fr.Equals(frage))
                {
                    AktuelleFragenNummer = iPos;
                    return;
                }
                iPos++;
            }
        }

        /// <summary>
        /// With alles true, every question's input is cleared; otherwise only the current
        /// question's input is cleared.
        /// </summary>
        public void ClearBenutzerEingaben(bool alles)
        {
            if (alles)
            {
                foreach (IFrageBase frage in AlleFragen)
                    frage.ClearUserInput();

            }
            else
                AktuelleFrage.ClearUserInput();
        }

        /// <summary>
        /// Counts questions per level in the order Gut, GehtSo, Falsch, with every other level at
        /// index 3, the layout StatistikKonverter expects. Example: Gut, Falsch, Gut and one of any
        /// other level give {2, 0, 1, 1}.
        /// </summary>
        public int[] GetKenntnisstandStatistik()
        {
            int[] iStat = new int[4];

            foreach (IFrageBase frage in this.AlleFragen)
            {
                eKenntnisstand kennt = frage.FragenInfo.GetKentnisstand();
                switch (kennt)
                {
                    case eKenntnisstand.GehtSo:
                        iStat[1]++;
                        break;
                    case eKenntnisstand.Falsch:
                        iStat[2]++;
                        break;
                    case eKenntnisstand.Gut:
                        iStat[0]++;
                        break;
                    default:
                        iStat[3]++;
                        break;
                }
            }

            return iStat;
        }

        /// <summary>
        /// Recounted from the questions on every read, unlike StatistikAktuell, which comes from
        /// AuswertungsStand.
        /// </summary>
        public int[] StatistikGesamt
        {
            get
            {
                return GetKenntnisstandStatistik();
            }
        }

        public int[] StatistikAktuell
        {
            get { return AuswertungsStand.StatistikAktuell; }
        }

        /// <summary>
        /// Returns the stored value itself, -1 when no limit was set.
        /// </summary>
        public double ZeitOriginal
        {
            get { return _zeitVorgabe; }
        }

        /// <summary>
        /// Without a set limit, each question counts as half a minute, so 20 questions give 10
        /// minutes. Setting any negative value restores this default.
        /// </summary>
        public double ZeitVorgabeInMinuten
        {
            get
            { 
                if (_zeitVorgabe < 0)
                    return (AlleFragen.Count * 0.5);
                return _zeitVorgabe;
            }
            set { _zeitVorgabe = value; }
        }

        #region Private Methods

        public int GetMaxPunkte()
        {
            return AlleFragen.Sum(fr => fr.Punkte);
        }

        /// <summary>
        /// Dauer is recomputed from Start on every call, so the returned object holds the elapsed
        /// time at this call.
        /// </summary>
        public AuswertungsStand GetAuswertungsstand()
        {
            AuswertungsStand.Dauer = DateTime.Now - AuswertungsStand.Start;
            return AuswertungsStand;
        }

        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public IEnumerator GetEnumerator()
        {
            foreach (var frage in AlleFragen)
            {
                yield return frage;
            }
        }

        /// <summary>
        /// Each question is disposed in list order, and then the list reference is dropped. All
        /// exceptions are caught, so Dispose never throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (IFrageBase iFrage in this)
                {
                    iFrage.Dispose();
                }
                AlleFragen = null;
            }
            catch { }
        }
    }
}
