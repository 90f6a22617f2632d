namespace LibSVC.Recompenses
{
    /// <summary>
    /// La périodicité d'une récompense : la journée, la semaine, le mois, la saison ou une phase
    /// </summary>
    public enum TypeRecompense : byte
    {
        JOURNEES = 0,
        SEMAINES = 1,
        MOIS = 2,
        ANNEES = 3,
        PHASES = 4
    }
}
