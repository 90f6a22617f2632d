namespace LibMETIER.Enumerations
{
    /// <summary>
    /// Les fins anormales d'un match joué, à côté des états de MatchJoue (dont 50 et 51, les forfaits à domicile et
    /// à l'extérieur) : le joueur a quitté le match (Interrompu) ou l'a fait terminer (FinForce) ; il est alors
    /// réglé par forfait
    /// </summary>
    public enum eEtatMatch : byte
    {
        Interrompu = 52,
        FinForce = 53
    }
}
