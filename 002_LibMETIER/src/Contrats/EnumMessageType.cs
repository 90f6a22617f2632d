namespace LibMETIER.Contrats
{
    /// <summary>
    /// Les types des messages sur les contrats
    /// </summary>
    public static class EnumMessageType
    {
        /// <summary>Un joueur suivi a reçu une offre (SUJET_MESSAGE_11_0)</summary>
        public const byte JOUEUR_A_SIGNER_CONTRAT_SIMPLE = 11;
    }
}
