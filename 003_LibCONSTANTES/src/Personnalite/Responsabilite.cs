namespace LibCONSTANTES.Personnalite
{
    /// <summary>
    /// Les responsabilités d'un joueur dans un contrat de la ligue MELTANIA (Contrat.Responsabilite)
    /// </summary>
    public static class Responsabilite
    {
        /// <summary>Un leader</summary>
        public const byte HAUT = 1;
        /// <summary>Il découvre son rôle</summary>
        public const byte BAS = 5;
    }
}
