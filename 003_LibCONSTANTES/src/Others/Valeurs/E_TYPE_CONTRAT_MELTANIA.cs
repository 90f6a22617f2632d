namespace LibCONSTANTES.Others.Valeurs
{
    /// <summary>
    /// L'exception au plafond salarial sous laquelle un contrat de la ligue MELTANIA signé d'office se fait
    /// </summary>
    public enum E_TYPE_CONTRAT_MELTANIA : byte
    {
        /// <summary>Aucune exception (TypeException.PERSONNE)</summary>
        NORMALE = 1
    }
}
