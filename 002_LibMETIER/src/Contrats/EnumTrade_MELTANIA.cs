namespace LibMETIER.Contrats
{
    /// <summary>
    /// L'état d'un échange de joueurs de la ligue MELTANIA
    /// </summary>
    public static class EnumTrade_MELTANIA
    {
        public const byte PROPOSE = 0;
        /// <summary>L'échange est envoyé : il reste à l'autre équipe à le signer</summary>
        public const byte ATTENTE_SIGNATURE = 1;
        /// <summary>L'autre équipe l'a signé : les joueurs et les choix de draft ont changé d'équipe</summary>
        public const byte ACCEPTE = 2;
        /// <summary>L'autre équipe l'a refusé, ou il n'est plus possible</summary>
        public const byte REFUSE = 3;
    }
}
