namespace LibMETIER.Evenements.Enumeration
{
    /// <summary>
    /// Les équipes que touchent les événements de la saison
    /// </summary>
    public enum Engagement : byte
    {
        /// <summary>
        /// Toutes les équipes qui ont des joueurs, des deux sexes (le sexe 100 des recherches d'équipes)
        /// </summary>
        Equipes_avec_Joueurs = 100
    }
}
