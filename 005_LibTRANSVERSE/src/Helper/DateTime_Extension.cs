namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Les longueurs de calendrier qui servent à dire une durée en semaines ou en mois
    /// </summary>
    public static class DateTime_Extension
    {
        /// <summary>
        /// Le nombre de jours d'une semaine
        /// </summary>
        public const int NB_JOURS_PAR_SEMAINE = 7;

        /// <summary>
        /// Le nombre de jours d'un mois, quand on compte une durée en mois
        /// </summary>
        public const int NB_JOURS_PAR_MOIS = 30;
    }
}
