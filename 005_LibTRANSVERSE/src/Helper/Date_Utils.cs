using System;
using System.Globalization;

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

        /// <summary>
        /// Le numéro de la semaine de la date dans son année : les semaines commencent le lundi, la
        /// première est celle qui a au moins quatre jours dans l'année
        /// </summary>
        public static int GetWeekNumber(DateTime date)
        {
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        /// <summary>
        /// Le lundi de la semaine d'un numéro donné dans une année, numérotée comme GetWeekNumber : la semaine 1
        /// est celle du 4 janvier
        /// </summary>
        public static DateTime GetFirstDateOfWeek(int annee, int semaine)
        {
            DateTime quatreJanvier = new DateTime(annee, 1, 4);
            DateTime lundiSemaine1 = quatreJanvier.AddDays(-(((int)quatreJanvier.DayOfWeek + 6) % 7));
            return lundiSemaine1.AddDays((semaine - 1) * 7);
        }
    }
}
