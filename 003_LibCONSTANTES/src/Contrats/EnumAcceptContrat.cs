namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// L'état d'un contrat de joueur ou de coach (DYN_contrat.accepte, DYN_contrat_coach.accepte) :
    /// 0 en cours, 4 terminé et archivé
    /// </summary>
    public enum EnumAcceptContrat : byte
    {
        Encours = 0,
        EncoursCoach = 0,
        Archive = 4,
        ArchiveCoach = 4
    }
}
