namespace LibCONSTANTES.Concurrents
{
    /// <summary>
    /// L'état d'un prêt (Pret.Accepte)
    /// </summary>
    public enum enumAccepte : byte
    {
        Propose = 0,
        Accepte = 1,
        Expire = 2
    }
}
