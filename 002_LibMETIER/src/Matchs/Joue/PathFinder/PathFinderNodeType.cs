namespace LibMETIER.Matchs.Joue.PathFinder
{
    /// <summary>
    /// Etat d'une case pendant une recherche de chemin : à explorer, explorée, ou sur le chemin
    /// trouvé.
    /// </summary>
    public enum PathFinderNodeType
    {
        Open = 1,
        Close = 2,
        Path = 3
    }
}
