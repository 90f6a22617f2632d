namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Geste de l'arbitre qui annonce une faute défensive : faute simple, tenue, poussée.
    /// </summary>
    public enum TypeLancerFrancsArbitre : byte
    {
        MANQUE = 0,
        NORMALEMENT_REUSSI_REUSSI = 1,
        NORMALEMENT_REUSSI_RATE = 2
    }
}
