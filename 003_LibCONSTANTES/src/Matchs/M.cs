namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Unités de temps du match.
    /// </summary>
    public static class M
    {
        public const int MS_DANS_UNE_SECONDE = 1000;
    }
}
