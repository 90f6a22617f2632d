namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Le statut d'un match
    /// </summary>
    public enum enumStatutMatch : byte
    {
        /// <summary>
        /// Le match est traité ; 7, le mois de juillet où commence une partie quand une date le prend
        /// </summary>
        Traite = 7
    }
}
