using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    /// <summary>
    /// Un résultat de match tel que le journal l'annonce : qui a reçu qui, quand, et le score
    /// </summary>
    public class JournalResultat
    {
        /// <summary>
        /// Lit une ligne de DYN_calendrier jointe à son DYN_resultat
        /// </summary>
        public JournalResultat(SQLiteDataReader r)
        {
            try
            {
                IdMatch = Convert.ToInt32(r["match_id"]);
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                DateDuMatch = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                EquipeHome = Convert.ToInt32(r["equipe_home"]);
                EquipeAway = Convert.ToInt32(r["equipe_away"]);
                ScoreHome = Convert.ToInt32(r["home_score"]);
                ScoreAway = Convert.ToInt32(r["away_score"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdMatch { get; }
        public int IdCompetition { get; }
        public DateTime DateDuMatch { get; }
        public int EquipeHome { get; }
        public int EquipeAway { get; }
        public int ScoreHome { get; }
        public int ScoreAway { get; }
    }
}
