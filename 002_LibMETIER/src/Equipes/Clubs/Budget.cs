using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    /// <summary>
    /// Le budget de la saison d'un club (une ligne de DYN_budget) : ses recettes prévues, sa masse salariale
    /// et ce qu'il lui reste
    /// </summary>
    public class Budget
    {
        /// <summary>
        /// Un budget vide
        /// </summary>
        /// <param name="id_equipe">Le club</param>
        public Budget(int id_equipe)
        {
            Id_equipe = id_equipe;
        }

        /// <summary>
        /// Lit un budget
        /// </summary>
        /// <param name="r">La ligne de DYN_budget</param>
        public Budget(SQLiteDataReader r)
        {
            try
            {
                Id_equipe = Convert.ToInt32(r["id_equipe"]);
                Budget_init = Convert.ToInt32(r["budget_init"]);
                Budget_actuel = Convert.ToInt32(r["budget_actuel"]);
                Masse_salariale = Convert.ToInt32(r["masse_salariale"]);
                Sponsor = Convert.ToInt32(r["sponsor"]);
                Sponsor_collectivite = Convert.ToInt32(r["sponsor_collectivite"]);
                Subvention = Convert.ToInt32(r["subvention"]);
                Droit_tv = Convert.ToInt32(r["droit_tv"]);
                Centre_formation = Convert.ToInt32(r["centre_formation"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id_equipe { get; set; }

        /// <summary>
        /// Le budget du début de saison : la somme des sponsors, subventions et droits télé
        /// </summary>
        public int Budget_init { get; set; }

        /// <summary>
        /// Ce qu'il reste au club (négatif en cas de déficit)
        /// </summary>
        public int Budget_actuel { get; set; }

        public int Masse_salariale { get; set; }

        public int Sponsor { get; set; }

        public int Sponsor_collectivite { get; set; }

        public int Subvention { get; set; }

        public int Droit_tv { get; set; }

        /// <summary>
        /// Ce que coûte par an le centre de formation
        /// </summary>
        public int Centre_formation { get; set; }
    }
}
