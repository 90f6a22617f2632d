namespace LibMETIER.Contrats
{
    /// <summary>
    /// L'état d'une offre de contrat (Contrat.Accepte)
    /// </summary>
    public static class EnumTypeOffre
    {
        /// <summary>Proposée, elle attend la réponse du joueur</summary>
        public const byte ATTENTE_REPONSE = 2;
    }
}
