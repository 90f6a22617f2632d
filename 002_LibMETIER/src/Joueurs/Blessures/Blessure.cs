using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs.Blessures
{
    /// <summary>
    /// Un type de blessure que peut subir un joueur, avec le nombre de jours qu'elle l'arrête au
    /// moins et au plus (une ligne de STA_blessure)
    /// </summary>
    public class Blessure
    {
        public Blessure()
        {
            NomBlessure = "";
        }

        /// <summary>Lit une ligne de STA_blessure</summary>
        public Blessure(SQLiteDataReader r) : this()
        {
            try
            {
                id = Convert.ToInt32(r["id"]);
                NomBlessure = Convert.ToString(r["nom"]);
                JourMini = Convert.ToInt32(r["jour_mini"]);
                JourMax = Convert.ToInt32(r["jour_max"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// L'identifiant de la blessure
        /// </summary>
        public int id { get; set; }

        /// <summary>Le nom de la blessure</summary>
        public string NomBlessure { get; set; }

        /// <summary>Le nombre de jours que la blessure arrête un joueur, au moins</summary>
        public int JourMini { get; set; }

        /// <summary>Le nombre de jours que la blessure arrête un joueur, au plus</summary>
        public int JourMax { get; set; }
    }
}
