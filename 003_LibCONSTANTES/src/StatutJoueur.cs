namespace LibCONSTANTES
{
    /// <summary>
    /// DYN_joueur.statut tel que le scouting le filtre : 0 un joueur pro, 1 un jeune sans contrat pro
    /// </summary>
    public enum StatutJoueur : byte
    {
        JOUEUR = 0,
        FREEAGENT = 1
    }
}
