using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Tutoriels
{
    /// <summary>
    /// Un tutoriel du jeu : il se montre à sa date tant qu'il est actif
    /// </summary>
    public class Tutoriel
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public bool Actif { get; set; }

        /// <summary>
        /// Lit une ligne de DYN_tutoriel, dont la date est en secondes (DateMetier)
        /// </summary>
        public Tutoriel(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                Date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                Actif = Convert.ToBoolean(r["actif"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
    }
}
