namespace LibCONSTANTES.Competitions.Clubs
{
    /// <summary>
    /// Les ids des compétitions dont le code a besoin
    /// </summary>
    public static class CompetitionConstantes
    {
        /// <summary>Le championnat universitaire</summary>
        public const int COMPETITION_NCAA = 71;
    }
}
