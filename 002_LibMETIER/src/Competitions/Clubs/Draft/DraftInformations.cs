using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Draft
{
    /// <summary>
    /// Comment se déroule la draft d'une compétition (une ligne de STA_draft_informations)
    /// </summary>
    public class DraftInformations
    {
        private int _idCompetition;
        private byte _dateJour;
        private byte _dateMois;
        private byte _nbTours;

        /// <summary>
        /// Lit une ligne de STA_draft_informations
        /// </summary>
        public DraftInformations(SQLiteDataReader r, SQLiteConnection connev)
        {
            try
            {
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _dateJour = Convert.ToByte(r["date_jour"]);
                _dateMois = Convert.ToByte(r["date_mois"]);
                _nbTours = Convert.ToByte(r["nb_tours"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdCompetition { get { return _idCompetition; } }
        /// <summary>
        /// Le jour de la draft
        /// </summary>
        public byte DateJour { get { return _dateJour; } }
        /// <summary>
        /// Le mois de la draft
        /// </summary>
        public byte DateMois { get { return _dateMois; } }
        /// <summary>
        /// Le nombre de tours de la draft
        /// </summary>
        public byte NbTours { get { return _nbTours; } }
    }
}
