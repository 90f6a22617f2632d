using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Jeunes
{
    /// <summary>
    /// Le budget d'une équipe de jeunes selon sa renommée, dans une compétition (une ligne de
    /// STA_repartition_budget_jeunes ; id_competition 0 pour la répartition par défaut) : des bourses pour
    /// compléter l'effectif et un budget pour le staff
    /// </summary>
    public class RepartitionBudgetJeunes
    {
        /// <summary>
        /// Lit une répartition
        /// </summary>
        /// <param name="r">La ligne de STA_repartition_budget_jeunes</param>
        public RepartitionBudgetJeunes(SQLiteDataReader r)
        {
            try
            {
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                Reputation = Convert.ToInt32(r["reputation"]);
                NombreDeJoueursParEquipe = Convert.ToInt32(r["nombre_joueurs_par_equipe"]);
                BudgetParBourse = Convert.ToInt32(r["budget_par_bourse"]);
                BudgetStaff = Convert.ToInt32(r["budget_staff"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdCompetition { get; set; }

        /// <summary>
        /// La renommée nationale à partir de laquelle la répartition s'applique
        /// </summary>
        public int Reputation { get; set; }

        public int NombreDeJoueursParEquipe { get; set; }

        public int BudgetParBourse { get; set; }

        public int BudgetStaff { get; set; }
    }
}
