namespace LibCONSTANTES.Others.Valeurs
{
    /// <summary>
    /// Le sexe des joueurs (comme ESexe)
    /// </summary>
    public enum E_SEXE : byte
    {
        MASCULIN = 0,
        FEMININ = 1
    }
}
