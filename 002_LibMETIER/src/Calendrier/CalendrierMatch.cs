using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Calendrier
{
    /// <summary>
    /// Un match du calendrier : qui reçoit qui, où, quand, dans quelle compétition et quelle phase
    /// (une ligne de DYN_calendrier)
    /// </summary>
    public class CalendrierMatch
    {
        private int _idMatch;
        private int _idCompetition;
        private int _equipeHome;
        private int _equipeAway;
        private int _idSalle;
        private DateTime _dateDuMatch;
        private int _idPays;
        private byte _typeCompetition;
        private int _journee;
        private int _idPhase;

        /// <summary>
        /// Lit une ligne de DYN_calendrier, dont la date est en secondes (DateMetier)
        /// </summary>
        public CalendrierMatch(SQLiteDataReader r)
        {
            try
            {
                _idMatch = Convert.ToInt32(r["match_id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _equipeHome = Convert.ToInt32(r["equipe_home"]);
                _equipeAway = Convert.ToInt32(r["equipe_away"]);
                _idSalle = Convert.ToInt32(r["id_salle"]);
                _dateDuMatch = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                _idPays = Convert.ToInt32(r["pays_id"]);
                _typeCompetition = Convert.ToByte(r["type_competition"]);
                _journee = Convert.ToInt32(r["journee"]);
                _idPhase = Convert.ToInt32(r["id_phase"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdMatch { get { return _idMatch; } set { _idMatch = value; } }
        public int IdCompetition { get { return _idCompetition; } set { _idCompetition = value; } }
        /// <summary>
        /// L'équipe qui reçoit
        /// </summary>
        public int EquipeHome { get { return _equipeHome; } set { _equipeHome = value; } }
        /// <summary>
        /// L'équipe qui se déplace
        /// </summary>
        public int EquipeAway { get { return _equipeAway; } set { _equipeAway = value; } }
        public int IdSalle { get { return _idSalle; } set { _idSalle = value; } }
        public DateTime DateDuMatch { get { return _dateDuMatch; } set { _dateDuMatch = value; } }
        public int IdPays { get { return _idPays; } set { _idPays = value; } }
        public byte Type_competition { get { return _typeCompetition; } set { _typeCompetition = value; } }
        /// <summary>
        /// La journée ou le tour du match dans sa phase
        /// </summary>
        public int Journee { get { return _journee; } set { _journee = value; } }
        public int IdPhase { get { return _idPhase; } set { _idPhase = value; } }
    }
}
