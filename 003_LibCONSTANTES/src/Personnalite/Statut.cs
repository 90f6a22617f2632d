namespace LibCONSTANTES.Personnalite
{
    /// <summary>
    /// Les statuts d'un joueur dans un contrat de la ligue MELTANIA (Contrat.Statut)
    /// </summary>
    public static class Statut
    {
        /// <summary>Le statut que le coach lui donne : titulaire</summary>
        public const byte COACH = 0;
        /// <summary>Un potentiel d'avenir</summary>
        public const byte DEBUTANT = 5;
        /// <summary>Un camouflet</summary>
        public const byte GLANDEUR = 6;
    }
}
