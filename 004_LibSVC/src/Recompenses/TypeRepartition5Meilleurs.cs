namespace LibSVC.Recompenses
{
    /// <summary>
    /// Comment se répartit une récompense : sur toute la compétition ou par conférence
    /// </summary>
    public enum TypeRepartition5Meilleurs : byte
    {
        NATIONAL = 1,
        CONFERENCES = 2
    }
}
