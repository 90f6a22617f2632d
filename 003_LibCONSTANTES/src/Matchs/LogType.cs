namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Codes des actions du journal d'un match (LogAction.TypeAction) écrits sous un nom ; les
    /// autres le sont en clair : 0 et 1 trois points réussi et raté, 2 et 3 deux points, 8 lancer
    /// franc réussi, 14 faute offensive, 15 faute subie, 16 contre, 17 tir contré.
    /// </summary>
    public enum LogType
    {
        REBOND_OFFENSIF = 4,
        REBOND_DEFENSIF = 5,
        LANCER_FRANC_RATE = 9,
        BALLE_PERDUE = 11,
        BALLE_INTERCEPTEE = 12,
        COEQUIPIER_EXPERIENCE = 13
    }
}
