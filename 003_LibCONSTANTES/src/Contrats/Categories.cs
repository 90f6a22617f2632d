namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Les compétitions qui font un cursus particulier (leur id)
    /// </summary>
    public enum Categories
    {
        MELTANIA = 44,
        NCAA = 71
    }
}
