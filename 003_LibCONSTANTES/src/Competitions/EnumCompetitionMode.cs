namespace LibCONSTANTES.Competitions
{
    /// <summary>
    /// Une compétition jouée dans la partie ou seulement simulée (DYN_championnat.joue)
    /// </summary>
    public enum EnumCompetitionMode : byte
    {
        Simuler = 0,
        Jouer = 1
    }
}
