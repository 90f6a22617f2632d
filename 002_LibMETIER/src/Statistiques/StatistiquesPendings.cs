namespace LibMETIER.Statistiques
{
    /// <summary>
    /// Statistiques d'un joueur gagnées pendant une action, en attente : elles sont ajoutées au
    /// joueur et à son équipe quand l'action est terminée.
    /// </summary>
    public class StatistiquesPendings
    {
        /// <summary>
        /// L'identifiant du joueur concerné.
        /// </summary>
        public int IdJoueur { get; set; }

        /// <summary>
        /// Le rang de son équipe dans le match (0 ou 1).
        /// </summary>
        public int RangEquipe { get; set; }

        /// <summary>
        /// Les statistiques à lui ajouter.
        /// </summary>
        public StatistiquesJoueur Stats { get; set; }
    }
}
