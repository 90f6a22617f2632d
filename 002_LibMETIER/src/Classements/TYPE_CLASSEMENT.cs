using LibMETIER.Competitions.Phases;

namespace LibMETIER.Classements
{
    /// <summary>
    /// Le type de classement d'une phase (valeurs de TypeClassementPhase)
    /// </summary>
    public enum TYPE_CLASSEMENT : byte
    {
        CLASSIQUE = TypeClassementPhase.StandardStandings,
        PAR_POULE = TypeClassementPhase.Pools,
        PAR_CONFERENCE = TypeClassementPhase.Conferences
    }
}
