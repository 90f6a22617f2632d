namespace LibCONSTANTES.Types
{
    /// <summary>
    /// Le sens d'une règle de montée ou de descente (CompetitionRelegationPromotion.Type)
    /// </summary>
    public static class CompetitionMonteeDescente
    {
        public const byte Descente = 0;
        public const byte Promotion = 1;
    }
}
