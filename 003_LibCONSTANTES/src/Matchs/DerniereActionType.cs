namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Valeur des dernières actions d'un joueur (AjouterDerniereAction) : positive quand l'action
    /// lui profite, négative sinon.
    /// </summary>
    public enum DerniereActionType
    {
        BALLE_PERDUE = -2,
        FAUTE_SOUFFERTE = -1,
        FAUTE_PROVOQUEE = 1,
        INTERCEPTION = 2
    }
}
