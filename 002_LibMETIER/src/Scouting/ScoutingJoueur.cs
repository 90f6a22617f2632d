using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Scouting
{
    /// <summary>
    /// La mission d'un scout qui observe un joueur, de DateDebut à DateFin (une ligne de
    /// DYN_rapport_joueur)
    /// </summary>
    public class ScoutingJoueur
    {
        /// <summary>
        /// Une mission pas encore enregistrée (Id 0)
        /// </summary>
        public ScoutingJoueur()
        {
        }

        /// <summary>
        /// Lit une mission ; les dates sont en secondes (DateMetier)
        /// </summary>
        public ScoutingJoueur(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                ScoutId = Convert.ToInt32(r["scout_id"]);
                JoueurId = Convert.ToInt32(r["joueur_id"]);
                DateDebut = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut"]));
                DateFin = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; set; }

        public int ScoutId { get; set; }

        public int JoueurId { get; set; }

        public DateTime DateDebut { get; set; }

        public DateTime DateFin { get; set; }
    }
}
