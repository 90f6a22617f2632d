using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Classements
{
    /// <summary>
    /// Une équipe qualifiée d'office pour une phase de compétition : celle qui finit à une position
    /// (dans un groupe, une conférence) d'une phase d'une autre compétition
    /// (une ligne de STA_competition_equipes_qualifiees)
    /// </summary>
    public class CompetitionEquipeQualifiee
    {
        public CompetitionEquipeQualifiee(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdPhase = Convert.ToInt32(r["id_phase"]);
                IdCompetitionOrigine = Convert.ToInt32(r["id_competition_origine"]);
                PhaseOrigine = Convert.ToByte(r["phase_origine"]);
                GroupeOrigine = Convert.ToByte(r["groupe_origine"]);
                PositionOrigine = Convert.ToInt16(r["position_origine"]);
                IdConferenceOrigine = Convert.ToInt32(r["id_conference_origine"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; }
        /// <summary>La phase pour laquelle l'équipe est qualifiée</summary>
        public int IdPhase { get; }
        /// <summary>La compétition où l'équipe se qualifie</summary>
        public int IdCompetitionOrigine { get; }
        /// <summary>L'ordre de la phase de cette compétition</summary>
        public byte PhaseOrigine { get; }
        public byte GroupeOrigine { get; }
        public short PositionOrigine { get; }
        public int IdConferenceOrigine { get; }
    }
}
