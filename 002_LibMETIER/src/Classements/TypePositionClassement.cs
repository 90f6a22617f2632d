namespace LibMETIER.Classements
{
    /// <summary>
    /// Quelle position d'un classement une règle vise (type_position d'une montée ou descente)
    /// </summary>
    public enum TypePositionClassement : byte
    {
        /// <summary>La position dans sa table, sa poule ou sa conférence</summary>
        PositionDansLeGroupe = 0,
        /// <summary>La position dans le classement de toute la phase</summary>
        PositionGlobale = 1,
        /// <summary>La position dans le classement de toute la phase, parmi les équipes d'une conférence</summary>
        PositionGlobaleConference = 2
    }
}
