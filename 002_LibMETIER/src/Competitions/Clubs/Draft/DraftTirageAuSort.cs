using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Draft
{
    /// <summary>
    /// Une ligne de la loterie de la draft pour un tour : l'équipe à cette place du classement, ses
    /// chances à la loterie et la place du choix qu'elle reçoit sans la loterie
    /// (une ligne de STA_draft_tirage_au_sort)
    /// </summary>
    public class DraftTirageAuSort
    {
        public DraftTirageAuSort(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                Tour = Convert.ToInt32(r["tour"]);
                PositionClassement = Convert.ToInt32(r["position_classement"]);
                ChanceLotterie = Convert.ToInt32(r["chance_loterie"]);
                PositionPick = Convert.ToInt32(r["position_pick"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; }
        public int Tour { get; }
        /// <summary>La place au classement (1 pour la première) de l'équipe que la ligne concerne</summary>
        public int PositionClassement { get; }
        /// <summary>Le nombre de billets de l'équipe à la loterie (0 : elle n'y participe pas)</summary>
        public int ChanceLotterie { get; }
        /// <summary>L'ordre du choix de l'équipe parmi ceux que la loterie ne tire pas</summary>
        public int PositionPick { get; }
    }
}
