using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Calendrier
{
    /// <summary>
    /// Le lien entre un match du calendrier et sa place dans une série de playoffs : la compétition,
    /// la phase, la saison, le tour, la série (index du match dans le tour) et le numéro du match
    /// dans la série (une ligne de DYN_playoff_correspondance)
    /// </summary>
    public class PlayoffsCorrespondance
    {
        public PlayoffsCorrespondance()
        {
        }

        /// <summary>
        /// Lit une ligne de DYN_playoff_correspondance
        /// </summary>
        public PlayoffsCorrespondance(SQLiteDataReader r)
        {
            try
            {
                IdMatch = Convert.ToInt32(r["id_match"]);
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                IdPhase = Convert.ToInt32(r["id_phase"]);
                Annee = Convert.ToInt16(r["annee"]);
                Tour = Convert.ToByte(r["tour"]);
                IndexMatch = Convert.ToByte(r["index_match"]);
                MatchNb = Convert.ToByte(r["match_nb"]);
                Conference = Convert.ToInt32(r["conference"]);
                Groupe = Convert.ToByte(r["groupe"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdMatch { get; set; }
        public int IdCompetition { get; set; }
        public int IdPhase { get; set; }
        /// <summary>
        /// L'année de début de la saison
        /// </summary>
        public short Annee { get; set; }
        public byte Tour { get; set; }
        /// <summary>
        /// La série du tour à laquelle appartient le match
        /// </summary>
        public byte IndexMatch { get; set; }
        /// <summary>
        /// Le numéro du match dans sa série (1 pour le premier)
        /// </summary>
        public byte MatchNb { get; set; }
        public int Conference { get; set; }
        public byte Groupe { get; set; }
    }
}
