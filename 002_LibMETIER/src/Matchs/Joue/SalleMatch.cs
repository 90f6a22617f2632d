/*
 * Pairs a SalleXML with an EtatSalle built for the parent MatchJoue, both exposed through settable
 * properties in a Serializable class.
 */
using LibMETIER.Equipes.Salle;
using System;

namespace LibMETIER.Matchs.Joue
{
    [Serializable]
    public class SalleMatch
    {
        private SalleXML _salle;
        private EtatSalle _etatSalleObjet;

        public SalleXML SalleObjet
        {
            get
            {
                return this._salle;
            }
            set
            {
                this._salle = value;
            }
        }

        public EtatSalle EtatSalleObjet
        {
            get
            {
                return this._etatSalleObjet;
            }
            set
            {
                this._etatSalleObjet = value;
            }
        }


        /// <summary>
        /// A null salle is replaced by new SalleXML(0, 0), so construction never leaves SalleObjet
        /// null.
        /// </summary>
        public SalleMatch(SalleXML salle, MatchJoue _parent)
        {
            this._salle = salle;
            if (salle == null)
            {
                this._salle = new SalleXML(0, 0);
            }
            
            this._etatSalleObjet = new EtatSalle(_parent);
        }
    }
}
