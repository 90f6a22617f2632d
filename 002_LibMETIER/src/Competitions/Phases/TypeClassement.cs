namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Le classement d'une phase : une table, des groupes ou des conférences (valeurs de TypeClassementPhase)
    /// </summary>
    public enum TypeClassement : byte
    {
        Classique = TypeClassementPhase.StandardStandings,
        Groupe = TypeClassementPhase.Pools,
        Conference = TypeClassementPhase.Conferences
    }
}
