namespace LibCONSTANTES.Evenements
{
    /// <summary>
    /// Le résultat d'une action longue, comme la création d'une partie
    /// </summary>
    public enum EnumResultAction : byte
    {
        Valid = 0,
        Failed = 1
    }
}
