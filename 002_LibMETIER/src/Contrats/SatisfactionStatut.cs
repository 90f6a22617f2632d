namespace LibMETIER.Contrats
{
    /// <summary>
    /// Les statuts promis dans le contrat d'un espoir (Contrat.Statut)
    /// </summary>
    public static class SatisfactionStatut
    {
        public const byte JoueurCadre = 1;
        public const byte Capitaine = 2;
        public const byte SolideElement = 3;
        /// <summary>Le boute-en-train du vestiaire</summary>
        public const byte CoqueleuxDuVestiaire = 4;
        public const byte MeilleurEspoir = 5;
    }
}
