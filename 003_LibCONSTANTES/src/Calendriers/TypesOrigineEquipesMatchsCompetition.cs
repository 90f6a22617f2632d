namespace LibCONSTANTES.Calendriers
{
    /// <summary>
    /// D'où vient une équipe d'un match du tableau : qualifiée au départ, vainqueur ou perdant d'un
    /// match d'un tour précédent, ou d'une phase terminée
    /// </summary>
    public static class TypesOrigineEquipesMatchsCompetition
    {
        public const byte Qualifiee = 0;
        public const byte Winner = 1;
        public const byte Loser = 2;
        public const byte Terminer = 3;
    }
}
