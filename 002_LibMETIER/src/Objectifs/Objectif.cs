using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Objectifs
{
    /// <summary>
    /// L'objectif d'une équipe dans une compétition pour la saison : celui que fixent les dirigeants
    /// et celui que vise le coach (un type d'objectif, l'ordre de la phase à atteindre et la
    /// compétition visée), la note de réussite une fois la compétition finie et le poids de la
    /// compétition
    /// </summary>
    public class Objectif
    {
        private int _idEquipe;
        private int _idCompetition;
        private byte _objectifDirigeant;
        private byte _objectifCoach;

        public Objectif(int id_equipe, int id_competition, byte objectif_dirigeant, byte objectif_coach)
        {
            _idEquipe = id_equipe;
            _idCompetition = id_competition;
            _objectifDirigeant = objectif_dirigeant;
            _objectifCoach = objectif_coach;
        }

        /// <summary>
        /// Un objectif des dirigeants (type, ordre de la phase, compétition visée), celui du coach
        /// (type) et la note de satisfaction
        /// </summary>
        public Objectif(int id_equipe, int id_competition, byte objectif_dirigeant, byte ordre_phase_objectif, int id_competition_objectif, byte objectif_coach, byte note_satisfaction)
            : this(id_equipe, id_competition, objectif_dirigeant, objectif_coach)
        {
            OrdrePhaseObjectif = ordre_phase_objectif;
            IdCompetitionObjectif = id_competition_objectif;
            Note_satisfaction = note_satisfaction;
        }

        /// <summary>
        /// Lit une ligne de DYN_objectif
        /// </summary>
        public Objectif(SQLiteDataReader r)
        {
            try
            {
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _objectifDirigeant = Convert.ToByte(r["objectif_dirigeant"]);
                OrdrePhaseObjectif = Convert.ToByte(r["ordre_phase_objectif"]);
                IdCompetitionObjectif = Convert.ToInt32(r["id_competition_objectif"]);
                _objectifCoach = Convert.ToByte(r["objectif_coach"]);
                OrdrePhaseObjectifCoach = Convert.ToByte(r["ordre_phase_objectif_coach"]);
                IdCompetitionObjectifCoach = Convert.ToInt32(r["id_competition_objectif_coach"]);
                Note_satisfaction = Convert.ToByte(r["note_satisfaction"]);
                Poid_competition = Convert.ToByte(r["poid_competition"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id_equipe { get { return _idEquipe; } }
        public int IdCompetition { get { return _idCompetition; } }
        public byte Objectif_dirigeant { get { return _objectifDirigeant; } set { _objectifDirigeant = value; } }
        public byte Objectif_coach { get { return _objectifCoach; } set { _objectifCoach = value; } }

        /// <summary>
        /// L'ordre de la phase que les dirigeants veulent atteindre (255 : aucune)
        /// </summary>
        public byte OrdrePhaseObjectif { get; set; }

        /// <summary>
        /// La compétition que les dirigeants veulent atteindre (0 : la compétition elle-même)
        /// </summary>
        public int IdCompetitionObjectif { get; set; }

        public byte OrdrePhaseObjectifCoach { get; set; }
        public int IdCompetitionObjectifCoach { get; set; }

        /// <summary>
        /// La note de réussite de l'objectif ; 255 tant que le coach peut encore le changer
        /// </summary>
        public byte Note_satisfaction { get; set; }

        /// <summary>
        /// Le poids de la compétition dans la saison de l'équipe (1 championnat, 3 Europe, 5 coupe)
        /// </summary>
        public byte Poid_competition { get; set; }

        /// <summary>
        /// Donne la note de satisfaction telle quelle, sans la borner (255 sert de marqueur)
        /// </summary>
        public void UpdateSatisfactionNonBornee(byte note)
        {
            Note_satisfaction = note;
        }

        /// <summary>
        /// La compétition et les deux objectifs, pour les journaux : "12 : 3/4"
        /// </summary>
        public override string ToString()
        {
            return _idCompetition + " : " + _objectifDirigeant + "/" + _objectifCoach;
        }
    }
}
