using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Une place dans le tableau d'une phase à élimination : la série (IndexMatch) d'un tour, et
    /// l'équipe qui vient l'occuper (une position d'un classement, le vainqueur ou le perdant d'une
    /// série d'un tour précédent, une équipe qualifiée), dans une conférence et un groupe
    /// (une ligne de STA_competition_phase_brackets)
    /// </summary>
    public class CompetitionBracket
    {
        public CompetitionBracket(int id, int id_phase, byte tour, short position_equipe_phase_precedente, byte position_conference_phase_precedente, byte groupe_equipe_phase_precedente,
            int id_competition_equipe_qualifiee, byte ordre_phase, byte type_provenance_equipes, byte index_match_precedent, byte tour_precedent, byte index_match, byte domicile,
            int id_conference, byte id_groupe, int id_equipe_qualifiee)
        {
            Id = id;
            IdPhase = id_phase;
            Tour = tour;
            PositionEquipePhasePrecedente = position_equipe_phase_precedente;
            PositionConferencePhasePrecedente = position_conference_phase_precedente;
            GroupeEquipePhasePrecedente = groupe_equipe_phase_precedente;
            IdCompetitionEquipeQualifiee = id_competition_equipe_qualifiee;
            OrdrePhase = ordre_phase;
            TypeProvenanceEquipes = type_provenance_equipes;
            IndexMatchPrecedent = index_match_precedent;
            TourPrecedent = tour_precedent;
            IndexMatch = index_match;
            Domicile = domicile;
            IdConference = id_conference;
            IdGroupe = id_groupe;
            IdEquipeQualifiee = id_equipe_qualifiee;
        }

        public CompetitionBracket(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdPhase = Convert.ToInt32(r["id_phase"]);
                Tour = Convert.ToByte(r["tour"]);
                PositionEquipePhasePrecedente = Convert.ToInt16(r["position_equipe_phase_precedente"]);
                PositionConferencePhasePrecedente = Convert.ToByte(r["position_conference_phase_precedente"]);
                GroupeEquipePhasePrecedente = Convert.ToByte(r["groupe_equipe_phase_precedente"]);
                IdCompetitionEquipeQualifiee = Convert.ToInt32(r["id_competition_equipe_qualifiee"]);
                OrdrePhase = Convert.ToByte(r["ordre_phase"]);
                TypeProvenanceEquipes = Convert.ToByte(r["type_provenance_equipe"]);
                IndexMatchPrecedent = Convert.ToByte(r["index_match_precedent"]);
                TourPrecedent = Convert.ToByte(r["tour_precedent"]);
                IndexMatch = Convert.ToByte(r["index_match"]);
                Domicile = Convert.ToByte(r["domicile"]);
                IdConference = Convert.ToInt32(r["id_conference"]);
                IdGroupe = Convert.ToByte(r["id_groupe"]);
                IdEquipeQualifiee = Convert.ToInt32(r["id_equipe_qualifiee"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; set; }
        public int IdPhase { get; set; }
        public byte Tour { get; set; }
        /// <summary>La position, dans le classement de la phase d'où elle vient, de l'équipe qui occupe la place</summary>
        public short PositionEquipePhasePrecedente { get; set; }
        /// <summary>Sa position dans sa conférence de la phase d'où elle vient</summary>
        public byte PositionConferencePhasePrecedente { get; set; }
        /// <summary>Son groupe dans la phase d'où elle vient</summary>
        public byte GroupeEquipePhasePrecedente { get; set; }
        /// <summary>La compétition d'où vient l'équipe</summary>
        public int IdCompetitionEquipeQualifiee { get; set; }
        /// <summary>L'ordre de la phase d'où vient l'équipe</summary>
        public byte OrdrePhase { get; set; }
        /// <summary>D'où vient l'équipe (TypesOrigineEquipesMatchsCompetition : position, vainqueur, perdant, phase terminée)</summary>
        public byte TypeProvenanceEquipes { get; set; }
        /// <summary>La série du tour précédent dont l'équipe est le vainqueur ou le perdant</summary>
        public byte IndexMatchPrecedent { get; set; }
        public byte TourPrecedent { get; set; }
        /// <summary>La série du tour que la place occupe</summary>
        public byte IndexMatch { get; set; }
        /// <summary>1 si l'équipe de cette place reçoit</summary>
        public byte Domicile { get; set; }
        public int IdConference { get; set; }
        public byte IdGroupe { get; set; }
        /// <summary>L'équipe qualifiée (CompetitionEquipeQualifiee) qui occupe la place, 0 sinon</summary>
        public int IdEquipeQualifiee { get; set; }
    }
}
