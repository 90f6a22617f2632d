using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Le niveau d'une compétition de professionnels, avec les salaires annuels moyens de chaque
    /// niveau de joueur (catégorie 0 de STA_competition_niveau_moyen)
    /// </summary>
    public class CompetitionNiveauMoyenPro : CompetitionNiveauMoyen
    {
        public CompetitionNiveauMoyenPro(SQLiteDataReader r) : base(r)
        {
            try
            {
                SalaireAnnuelTitulaire = Convert.ToInt32(r["salaire_annuel_titulaire"]);
                SalaireAnnuelBon = Convert.ToInt32(r["salaire_annuel_bon"]);
                SalaireAnnuelRemplacant = Convert.ToInt32(r["salaire_annuel_remplacant"]);
                SalaireAnnuelMauvais = Convert.ToInt32(r["salaire_annuel_mauvais"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Le salaire annuel moyen des joueurs du niveau des stars
        /// </summary>
        public int SalaireAnnuelTitulaire { get; }
        public int SalaireAnnuelBon { get; }
        public int SalaireAnnuelRemplacant { get; }
        public int SalaireAnnuelMauvais { get; }
    }
}
