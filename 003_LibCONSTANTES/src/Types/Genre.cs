namespace LibCONSTANTES.Types
{
    /// <summary>
    /// Le sexe des joueurs d'une compétition ou d'une équipe
    /// </summary>
    public static class Genre
    {
        public const byte Masculin = 0;
        public const byte Feminin = 1;
    }
}
