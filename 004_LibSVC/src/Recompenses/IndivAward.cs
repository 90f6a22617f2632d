namespace LibSVC.Recompenses
{
    /// <summary>
    /// Les codes des récompenses individuelles (Type_recompense) que donne le calcul des
    /// récompenses : 0 le MVP de la saison, 1 le rookie, 2 le jeune, 5 le sixième homme, 6 le
    /// défenseur, 76 le MVP de la journée, 88 celui de la semaine, 100 celui d'une phase
    /// </summary>
    public enum IndivAward : byte
    {
        /// <summary>Le meilleur joueur de la saison du pays de la compétition</summary>
        MVP_NAT_GOOD = 3,
        /// <summary>Le meilleur joueur de la saison venu d'un autre pays</summary>
        MVP_NAT_BAD = 4,
        TOP_EVAL = 7,
        TOP_SCORER = 8,
        TOP_PASSER = 9,
        TOP_REBOUNDER = 10,
        TOP_STEALER = 11,
        TOP_BLOCKER = 12,
        THE_5_OF_THE_YEAR = 30,
        THE_5_OF_THE_YEAR_SECOND = 31,
        THE_5_OF_THE_YEAR_THIRD = 32,
        THE_5_OF_THE_YEAR_YOUNG = 33,
        THE_5_OF_THE_YEAR_YOUNG_SECOND = 34,
        MVP_OF_THE_MONTH = 53,
        THE_5_OF_THE_MONTH = 54,
        /// <summary>Le cinq de la journée</summary>
        THE_5_OF_THE_TOUR = 77,
        THE_5_OF_THE_WEEK = 90
    }
}
