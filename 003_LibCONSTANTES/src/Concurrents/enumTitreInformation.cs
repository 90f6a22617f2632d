namespace LibCONSTANTES.Concurrents
{
    /// <summary>
    /// Les titres des informations de ligue sur les prêts (INFO_LIGUE_TITRE_12 : un prêt commence,
    /// INFO_LIGUE_TITRE_13 : il finit)
    /// </summary>
    public enum enumTitreInformation
    {
        _12 = 12,
        _13 = 13
    }
}
