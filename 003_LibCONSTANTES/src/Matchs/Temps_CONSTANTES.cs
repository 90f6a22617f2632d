namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Unités de temps du match.
    /// </summary>
    public static class Temps_CONSTANTES
    {
        public const int MS_DANS_UNE_SECONDE = 1000;
    }
}
