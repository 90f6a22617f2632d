using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    /// <summary>
    /// Cette classe presente la phase de Saison Reguliere pour la MELTANIA 90s
    /// </summary>
    public class PhaseSaisonReguliereMELTANIA90s : PhaseSaisonReguliereMELTANIA
    {
        #region Constructeurs
        /// <summary>
        /// Constructeur par defaut depuis un datareader
        /// </summary>
        /// <param name="r">datareader</param>
        public PhaseSaisonReguliereMELTANIA90s(SQLiteDataReader r) : base(r)
        { }
        #endregion

        #region Méthodes
        /// <summary>
        /// Méthode permettant de rechercher le nombre de journée totales dans la Phase
        /// </summary>
        /// <returns></returns>
        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            // Fixed at 82 match days whatever the group settings.
            return 82;
        }

        protected override string GetPathXMLFile(int annee)
        {
            string final = string.Empty;

            // The file path is the same for every year, since the suffix is always empty.
            return System.IO.Path.Combine(Utils.RechercherLePathDeLApplication(), "Database/USA_1990_1991/USA" + final + ".xml");
        }
        #endregion
    }
}
