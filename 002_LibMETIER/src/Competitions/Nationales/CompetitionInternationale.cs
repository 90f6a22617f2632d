namespace LibMETIER.Competitions.Nationales
{
    /// <summary>
    /// Une compétition de sélections nationales
    /// </summary>
    public class CompetitionInternationale : Competition
    {
        /// <summary>
        /// La compétition se joue dans la partie
        /// </summary>
        public bool IsActive { get; set; }
    }
}
