using System;

namespace LibMETIER.Dates
{
    /// <summary>
    /// Les dates de la partie sont stockées en base en nombre entier de secondes depuis le
    /// 1er janvier 1970 (UTC, sans fuseau)
    /// </summary>
    public static class DateMetier
    {
        private static readonly DateTime DATE_ORIGINE = new DateTime(1970, 1, 1);

        /// <summary>
        /// Le nombre de secondes entre l'origine et la date (les millisecondes sont perdues)
        /// </summary>
        /// <param name="date">La date</param>
        /// <returns>Le nombre de secondes</returns>
        public static int RechercherNombreSecondesDansLaDate(this DateTime date)
        {
            return Convert.ToInt32(Math.Floor((date - DATE_ORIGINE).TotalSeconds));
        }

        /// <summary>
        /// La date située à ce nombre de secondes de l'origine
        /// </summary>
        /// <param name="secondes">Le nombre de secondes</param>
        /// <returns>La date</returns>
        public static DateTime RechercherDateDepuisSecondes(int secondes)
        {
            return DATE_ORIGINE.AddSeconds(secondes);
        }
    }
}
