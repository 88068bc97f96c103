/*
 * Implements IFrageBase for the example program, a free-text question with no data row, pictures
 * or input of its own. The constructor takes number, text, points and the user's FragenInfo. Most
 * members give fixed answers: never corrected, never answered right, no data entered. Only the
 * text, number, points, enabled flag and control mode are kept here, and the knowledge level is
 * read from FragenInfo on each access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dortetia.Common.Fragen;
using Dortetia.Common.Media;
using DorteTia.Auswahldefinition;
using DorteTia.Benutzer;

namespace QuizExample
{
    /// <summary>
    /// A question as a program using the library holds it: text, points, the user's FragenInfo and
    /// its recordings.
    /// </summary>
    public class BeispielFrage : IFrageBase
    {
        public BeispielFrage(int nummer, string text, int punkte, FragenInfo fragenInfo)
        {
            this.Nummer = nummer;
            this.AufgabenStellungText = text;
            this.Punkte = punkte;
            this.FragenInfo = fragenInfo;
            // The recordings are bound to this question object through AudioSupport.
            this.SprachAusgabe = new AudioSupport(this);
            this.IsEnabled = true;
        }

        public int Nummer { get; private set; }
        public int Punkte { get; private set; }
        public string AufgabenStellungText { get; private set; }
        public FragenInfo FragenInfo { get; private set; }
        public AudioSupport SprachAusgabe { get; private set; }
        public bool IsEnabled { get; set; }
        public bool IsActual { get; set; }
        public bool IsSelected { get; set; }

        public DataRow DataRow { get { return null; } }
        public string Thema { get { return string.Empty; } }
        public eFragentyp Fragentyp { get { return eFragentyp.FreiText; } }
        public string SplittedText { get { return this.AufgabenStellungText; } }
        public IBildInfos AufgabenBilder { get { return null; } }
        public IBildInfos AntwortBilder { get { return null; } }
        /// <summary>
        /// Not stored here, so a null FragenInfo from the constructor makes this getter throw.
        /// </summary>
        public eKenntnisstand CurrentKenntnisStand { get { return this.FragenInfo.GetKentnisstand(); } }
        public eFragenControlMode CurrentControlMode { get; private set; }
        public bool IsCorrected { get { return false; } }
        public bool IsDatenEingegeben { get { return false; } }
        public bool IsDatenVorhanden { get { return false; } }
        /// <summary>
        /// A new empty list is built on each access, so anything added to it is lost.
        /// </summary>
        public List<FrageZusatzInfo> ZusatzInfos { get { return new List<FrageZusatzInfo>(); } }
        public bool IsRichtigBeantwortet { get { return false; } }

        public void SetControlMode(eFragenControlMode mode)
        {
            this.CurrentControlMode = mode;
        }

        /// <summary>
        /// Nothing to clear, since this question keeps no user input and IsDatenEingegeben stays
        /// false.
        /// </summary>
        public void ClearUserInput()
        {
        }

        public void Dispose()
        {
        }
    }
}
