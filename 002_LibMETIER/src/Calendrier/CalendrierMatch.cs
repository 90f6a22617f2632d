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
        private float _coteHome;
        private float _coteAway;
        private byte _archives;
        private byte _groupe;

        /// <summary>
        /// Un nouveau match du calendrier, pas encore persisté (son id vient de la base)
        /// </summary>
        public CalendrierMatch(int id_competition, int equipe_home, int equipe_away, int id_salle, DateTime date_du_match, int pays_id, float cote_home = 0, float cote_away = 0, byte type_competition = 0, int journee_number = 0, byte archives = 0, int id_phase = 0, byte groupe = 0)
        {
            _idCompetition = id_competition;
            _equipeHome = equipe_home;
            _equipeAway = equipe_away;
            _idSalle = id_salle;
            _dateDuMatch = date_du_match;
            _idPays = pays_id;
            _coteHome = cote_home;
            _coteAway = cote_away;
            _typeCompetition = type_competition;
            _journee = journee_number;
            _archives = archives;
            _idPhase = id_phase;
            _groupe = groupe;
        }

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
                _coteHome = Convert.ToSingle(r["cote_home"]);
                _coteAway = Convert.ToSingle(r["cote_away"]);
                _archives = Convert.ToByte(r["archives"]);
                _groupe = Convert.ToByte(r["groupe"]);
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
        public int Pays_id { get { return _idPays; } set { _idPays = value; } }
        public byte Type_competition { get { return _typeCompetition; } set { _typeCompetition = value; } }
        /// <summary>
        /// La journée ou le tour du match dans sa phase
        /// </summary>
        public int Journee { get { return _journee; } set { _journee = value; } }
        public int IdPhase { get { return _idPhase; } set { _idPhase = value; } }
        /// <summary>
        /// La cote des paris sur la victoire de l'équipe qui reçoit (0 tant qu'elle n'est pas calculée)
        /// </summary>
        public float CoteHome { get { return _coteHome; } set { _coteHome = value; } }
        /// <summary>
        /// La cote des paris sur la victoire de l'équipe qui se déplace
        /// </summary>
        public float CoteAway { get { return _coteAway; } set { _coteAway = value; } }
        /// <summary>
        /// 1 quand le match a été archivé
        /// </summary>
        public byte Archives { get { return _archives; } set { _archives = value; } }
        /// <summary>
        /// Le groupe (ou la poule) du match dans sa phase
        /// </summary>
        public byte Groupe { get { return _groupe; } set { _groupe = value; } }
    }
}
