namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Une place dans le tableau d'une phase à élimination
    /// </summary>
    public class CompetitionBracket
    {
    }
}
