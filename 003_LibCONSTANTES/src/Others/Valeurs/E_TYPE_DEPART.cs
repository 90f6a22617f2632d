namespace LibCONSTANTES.Others.Valeurs
{
    /// <summary>
    /// D'où vient un joueur qu'une équipe fait signer, repris comme responsabilité de son contrat
    /// </summary>
    public enum E_TYPE_DEPART : byte
    {
        /// <summary>Un joueur libre</summary>
        CONTRAT_FREE_AGENT = 0
    }
}
