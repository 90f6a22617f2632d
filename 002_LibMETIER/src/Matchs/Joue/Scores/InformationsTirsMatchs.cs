using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.Joue.Scores
{
    /// <summary>
    /// Nombre de tirs attendu par équipe sur un match de cette compétition et de cette durée : le
    /// moteur allonge les possessions d'une équipe qui tire plus que le maximum, et les raccourcit
    /// sous le minimum. A zéro, aucune borne ne s'applique.
    /// </summary>
    public class InformationsTirsMatchs
    {
        public InformationsTirsMatchs()
        {
        }

        /// <summary>
        /// Lit les bornes d'une compétition (une ligne de STA_informations_tirs_matchs)
        /// </summary>
        public InformationsTirsMatchs(SQLiteDataReader r)
        {
            try
            {
                TirsMinimum = Convert.ToDouble(r["tirs_minimum"]);
                TirsMaximum = Convert.ToDouble(r["tirs_maximum"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public double TirsMinimum { get; set; }

        public double TirsMaximum { get; set; }
    }
}
