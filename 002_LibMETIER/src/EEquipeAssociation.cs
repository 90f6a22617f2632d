namespace LibMETIER
{
    /// <summary>
    /// Comment une équipe est associée à un club (EquipeClub.TypeAssociation)
    /// </summary>
    public enum EEquipeAssociation : byte
    {
        /// <summary>L'équipe de jeunes du club</summary>
        JEUNES = 1,
        /// <summary>L'équipe réserve du club, qui reçoit des joueurs à sa disposition</summary>
        ASSOCIE = 2
    }
}
