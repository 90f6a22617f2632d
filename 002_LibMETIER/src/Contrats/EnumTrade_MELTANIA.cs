namespace LibMETIER.Contrats
{
    /// <summary>
    /// L'état d'un échange de joueurs de la ligue MELTANIA
    /// </summary>
    public static class EnumTrade_MELTANIA
    {
        public const byte PROPOSE = 0;
        /// <summary>Les deux équipes sont d'accord : il reste à le signer</summary>
        public const byte ATTENTE_SIGNATURE = 1;
    }
}
