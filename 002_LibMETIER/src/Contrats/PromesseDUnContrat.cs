namespace LibMETIER.Contrats
{
    /// <summary>
    /// Les promesses faites dans le contrat d'un espoir (Contrat.Promesse)
    /// </summary>
    public static class PromesseDUnContrat
    {
        public const byte Aucune = 0;
        /// <summary>Un club qui vise haut</summary>
        public const byte Ambition = 1;
        public const byte ClauseLibératoire = 2;
        /// <summary>Une place après sa carrière</summary>
        public const byte Retraite = 3;
        public const byte Formation = 4;
        /// <summary>Du temps de jeu pour un jeune</summary>
        public const byte JoueurJeune = 5;
        /// <summary>Un apport d'argent</summary>
        public const byte ApportFinancierERavalement = 6;
    }
}
