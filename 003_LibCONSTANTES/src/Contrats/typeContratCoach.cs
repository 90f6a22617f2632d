namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Le type d'un contrat de coach (DYN_contrat_coach.type_contrat) : avec un club ou avec une
    /// sélection nationale
    /// </summary>
    public enum typeContratCoach : byte
    {
        CDDClub = 0,
        SelectionNationale = 1
    }
}
