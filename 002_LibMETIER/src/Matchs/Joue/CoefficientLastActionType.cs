namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Actions notées par équipe dans les coefficients qui bornent le match (Coefficients), avec
    /// leur temps de jeu.
    /// </summary>
    public enum CoefficientLastActionType
    {
        PANIER_REUSSI,
        PANIER_RATE,
        CONTRE,
        INTERCEPTION,
        FAUTE,
        BALLE_PERDUE,
        BLESSURE
    }
}
