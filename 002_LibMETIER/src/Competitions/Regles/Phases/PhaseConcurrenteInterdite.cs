namespace LibMETIER.Competitions.Regles.Phases
{
    /// <summary>
    /// Une phase d'une autre compétition qui ne peut pas se jouer en même temps que celle-ci
    /// </summary>
    public class PhaseConcurrenteInterdite
    {
    }
}
