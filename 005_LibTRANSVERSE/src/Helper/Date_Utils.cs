using System;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Calculs sur les dates du calendrier
    /// </summary>
    public class Date_Utils
    {
        /// <summary>
        /// Le nombre de jours d'un mois (29 en février d'une année bissextile)
        /// </summary>
        /// <param name="annee">L'année</param>
        /// <param name="mois">Le mois, de 1 à 12</param>
        /// <returns>Le nombre de jours</returns>
        public static int RechercherLeNombreDeJoursDansLeMois(int annee, int mois)
        {
            return DateTime.DaysInMonth(annee, mois);
        }
    }
}
