namespace LibCONSTANTES.Others.Valeurs
{
    /// <summary>
    /// Une option d'une période de recrutement, active ou non
    /// </summary>
    public enum E_OPTION : byte
    {
        PAS_ACTIF = 0,
        ACTIF = 1
    }
}
