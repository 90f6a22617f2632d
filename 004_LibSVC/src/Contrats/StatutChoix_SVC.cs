namespace LibSVC.Contrats
{
    /// <summary>
    /// Les statuts qu'un contrat de la ligue MELTANIA promet (Contrat.Statut), du titulaire au camouflet
    /// </summary>
    public static class StatutChoix_SVC
    {
        public const byte TITULAIRE = 0;
        public const byte cinquieme_joueur = 1;
        public const byte sixieme_joueur = 2;
        public const byte septieme_joueur = 3;
        /// <summary>Un joueur de la rotation</summary>
        public const byte rotational = 4;
        public const byte potentiel_d_avenir = 5;
        /// <summary>Un statut en dessous de ce qu'il vaut</summary>
        public const byte camouflet = 6;
    }
}
