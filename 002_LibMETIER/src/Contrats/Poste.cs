namespace LibMETIER.Contrats
{
    /// <summary>
    /// Les responsabilités promises dans le contrat d'un espoir (Contrat.Responsabilite)
    /// </summary>
    public static class Poste
    {
        public const byte SansIntéret = 0;
        public const byte Titulaire = 1;
        /// <summary>Titulaire partagé</summary>
        public const byte DualyStarter = 2;
        public const byte RemplacantInconditionel = 3;
        /// <summary>Ancien joueur qui revient</summary>
        public const byte ExJoueurDepaysé = 4;
        public const byte MembreDeLaRotation = 6;
    }
}
