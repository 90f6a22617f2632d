namespace LibMETIER.Classements
{
    /// <summary>
    /// Une équipe qualifiée d'office pour une phase de compétition
    /// </summary>
    public class CompetitionEquipeQualifiee
    {
    }
}
