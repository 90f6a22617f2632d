namespace LibSVC.Contrats
{
    /// <summary>
    /// Les responsabilités qu'un contrat de la ligue MELTANIA confie (Contrat.Responsabilite)
    /// </summary>
    public static class ResponsabiliteChoix_SVC
    {
        public const byte TITULAIRE = 0;
        public const byte LEADER = 1;
        public const byte OPTION_OFFENSIVE = 2;
        public const byte OPTION_DEFENSIVE = 3;
        public const byte OPTION_GENERALE = 4;
        public const byte DECOUVERTE_DU_ROLE = 5;
    }
}
