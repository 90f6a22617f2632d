namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
	/// <summary>
	/// Élément systemes de base pour les annonces de l'arbitre
	/// </summary>
    public class AnnonceArbitre : FondamentalArbitre
	{	
        /// <summary>
        /// Stays false unless a subclass sets it; when true the announcement is aimed at the score
        /// table and adds the shirt-number and follow-up gestures.
        /// </summary>
        public bool IsAnnonceScoreTable;

        /// <summary>
        /// Class constructor
        /// </summary>
        public AnnonceArbitre()
            : base()
        {
            this.IsAnnonceScoreTable = false;
            // Referee announcements cannot be removed once queued.
            this.CanBeDeleted = false;
        }
    }
}
