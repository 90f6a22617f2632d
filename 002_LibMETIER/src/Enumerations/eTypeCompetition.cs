namespace LibMETIER.Enumerations
{
    /// <summary>
    /// Le type d'équipe d'une compétition ou d'un contrat : un club ou une sélection nationale
    /// </summary>
    public enum eTypeCompetition : byte
    {
        Club = 0,
        International = 1
    }
}
