namespace LibMETIER.Competitions.Regles.Phases
{
    /// <summary>
    /// Une compétition dont la phase attend la fin avant de commencer
    /// </summary>
    public class CompetitionAAttendre
    {
        private int _id;

        /// <summary>
        /// Une compétition à attendre
        /// </summary>
        /// <param name="id_competition_a_attendre">L'identifiant de la compétition</param>
        public CompetitionAAttendre(int id_competition_a_attendre)
        {
            _id = id_competition_a_attendre;
        }

        /// <summary>
        /// L'identifiant de la compétition à attendre
        /// </summary>
        public int Id
        {
            get { return _id; }
        }
    }
}
