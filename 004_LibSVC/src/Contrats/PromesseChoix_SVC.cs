namespace LibSVC.Contrats
{
    /// <summary>
    /// Le temps de jeu qu'un contrat de la ligue MELTANIA promet (Contrat.Promesse)
    /// </summary>
    public static class PromesseChoix_SVC
    {
        public const byte AUCUNE = 0;
        public const byte environ_10_minutes = 1;
        public const byte ROTATION_environ_15_minutes = 2;
        public const byte ROTATION_environ_20_minutes = 3;
        public const byte ROTATION_environ_24_minutes = 4;
        public const byte ROTATION_environ_28_minutes = 5;
        /// <summary>Du temps pour découvrir la ligue</summary>
        public const byte DECOUVERTE = 6;
        /// <summary>Le temps de jeu d'une star</summary>
        public const byte STAR = 7;
    }
}
