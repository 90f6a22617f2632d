namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Type de défense d'un élément défensif ; les défenses renvoient leur code TypeDefense, de 0 à
    /// 5.
    /// </summary>
    public enum TypesDeDefenses
    {
        AUCUNE = -1
    }
}
