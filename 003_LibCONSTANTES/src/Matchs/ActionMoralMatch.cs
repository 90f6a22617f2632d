namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Actions de match qui font monter ou descendre le moral du joueur qui les fait ou les subit.
    /// </summary>
    public enum ActionMoralMatch
    {
        Tir2PtsReussi,
        Tir3PtsReussi,
        PenetrationReussi,
        Penetration3ptsReussi,
        Contre,
        Interception,
        TirContre,
        BallePerdue
    }
}
