namespace LibMETIER.Contrats
{
    /// <summary>
    /// Les types de contrat qu'une équipe propose pour un besoin (Contrat.TypeContrat)
    /// </summary>
    public static class EnumTypeContratJoueur
    {
        /// <summary>Le contrat normal (Contrat.NORMAL)</summary>
        public const byte TYPE_CONTRAT_SIMPLE = 0;
    }
}
