namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Comment une phase classe ses équipes (type_classement de la phase) ; mêmes valeurs que
    /// TypeClassement et Classements.TYPE_CLASSEMENT
    /// </summary>
    public enum TypeClassementPhase : byte
    {
        /// <summary>Pas de classement (phase à élimination)</summary>
        Null = 0,
        /// <summary>Une seule table</summary>
        StandardStandings = 1,
        /// <summary>Par poules</summary>
        Pools = 2,
        /// <summary>Par conférences et divisions</summary>
        Conferences = 3
    }
}
