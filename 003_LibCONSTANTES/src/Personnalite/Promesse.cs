namespace LibCONSTANTES.Personnalite
{
    /// <summary>
    /// Les promesses de temps de jeu d'un contrat de la ligue MELTANIA (Contrat.Promesse), de aucune à celle d'un leader
    /// </summary>
    public static class Promesse
    {
        public const byte AUCUNE = 0;
        /// <summary>Du temps de jeu en bonus</summary>
        public const byte BONUS = 1;
        /// <summary>Le temps de jeu que son statut lui vaut</summary>
        public const byte STATUT_ATTENDU = 5;
        /// <summary>Le temps de jeu d'un leader</summary>
        public const byte LEADER = 7;
    }
}
