namespace LibCONSTANTES.Humains
{
    /// <summary>
    /// L'état de retraite d'un joueur (DYN_joueur.retraite)
    /// </summary>
    public enum EnumTypeRetraite : byte
    {
        /// <summary>
        /// Le joueur est à la retraite
        /// </summary>
        OuiR = Retraites_CONSTANTES.EN_RETRAITE
    }
}
