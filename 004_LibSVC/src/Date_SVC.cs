using LibDAO;
using LibMEMOIRE.Partie;
using System;

namespace LibSVC
{
    /// <summary>
    /// L'utilitaire qui gère les informations liées aux dates
    /// </summary>
    public class Date_SVC
    {
        /// <summary>
        /// Methode permettant de mettre la date à jour
        /// </summary>
        /// <param name="date_jour">jour</param>
        /// <param name="date_mois">mois</param>
        /// <param name="date_annee">annee</param>
        public static void MiseAJourDeLaDate(byte date_jour, byte date_mois, short date_annee)
        {
            // The database is written before the in-memory date, so a failure in the DAO leaves
            // the current game date unchanged.
            new Date_DAO().MiseAJourDeLaDate(date_jour, date_mois, date_annee);
            // The time is pinned to 01:00 so every stored game date carries the same time of day.
            Partie_Memoire.DateActuelle = new DateTime(date_annee, date_mois, date_jour, 1, 0, 0);
        }

        /// <summary>
        /// Methode permettant de mettre la date à jour
        /// </summary>
        /// <param name="d">date</param>
        public static void MiseAJourDeLaDate(DateTime d)
        {
            // The byte and short conversions match the DAO signature; day, month and year always
            // fit those ranges.
            new Date_DAO().MiseAJourDeLaDate(Convert.ToByte(d.Day), Convert.ToByte(d.Month), Convert.ToInt16(d.Year));
            Partie_Memoire.DateActuelle = new DateTime(Convert.ToInt16(d.Year), Convert.ToByte(d.Month), Convert.ToByte(d.Day), 1, 0, 0);
        }

        /// <summary>
        /// Methode permettant de récupérer la date en cours
        /// </summary>
        public static DateTime RecupererLaDate()
        {            
            return new Date_DAO().RecupererLaDate();
        }  
    }
    
}
