namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Les cinq postes, dans l'ordre des aptitudes (1 à 5)
    /// </summary>
    public enum EPoste : byte
    {
        Meneur = 1,
        Arriere = 2,
        Ailier = 3,
        Interieur = 4,
        Pivot = 5
    }
}
