namespace LibCONSTANTES.Concurrents
{
    /// <summary>
    /// L'état d'une offre de transfert (Transfert.Accepte) : en attente du club, acceptée par le
    /// club (puis un de plus à chaque refus du joueur), expirée au quatrième refus
    /// </summary>
    public enum enumTransfertAccepte : byte
    {
        Attente = 0,
        Accepte = 1,
        Expire = 4
    }
}
