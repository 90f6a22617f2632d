namespace LibCONSTANTES.Enumerations.BDD
{
    /// <summary>
    /// Le type d'une compétition tel que la base le stocke (DYN_championnat.type, DYN_calendrier.type_competition)
    /// </summary>
    public enum Enumere_TypeCompetition : byte
    {
        Championnat = 0
    }
}
