/*
 * Event data for a corrected question. It carries the question, the knowledge level it was rated
 * at and the points awarded, all fixed at construction.
 */
using System;
using DorteTia.Auswahldefinition;

namespace Dortetia.Common.Fragen
{
    public class CorrectedEventArgs : EventArgs
    {

        public CorrectedEventArgs(IFrageBase frage, eKenntnisstand k, int punkte)            
        {
            this.Frage = frage;            
            this.Kenntnisstand = k;
            this.Punkte = punkte;
        }

        public eKenntnisstand Kenntnisstand { get; private set; }

        public IFrageBase Frage { get; private set; }

        public int Punkte { get; private set; }        
    }
}
