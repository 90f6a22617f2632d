using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    /// <summary>
    /// Le budget d'un club relevé un mois donné (une ligne de DYN_budget_mois)
    /// </summary>
    public class BudgetMois
    {
        /// <summary>
        /// Le budget d'un mois
        /// </summary>
        public BudgetMois(int id_equipe, int budget, byte mois, short annee)
        {
            IdEquipe = id_equipe;
            Budget = budget;
            Mois = mois;
            Annee = annee;
        }

        /// <summary>
        /// Lit le budget d'un mois
        /// </summary>
        /// <param name="r">La ligne de DYN_budget_mois</param>
        public BudgetMois(SQLiteDataReader r)
        {
            try
            {
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                Budget = Convert.ToInt32(r["budget"]);
                Mois = Convert.ToByte(r["mois"]);
                Annee = Convert.ToInt16(r["annee"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdEquipe { get; set; }

        public int Budget { get; set; }

        public byte Mois { get; set; }

        public short Annee { get; set; }
    }
}
