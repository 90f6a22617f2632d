namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Comment une équipe recrute (DYN_equipe.type_recrutement) : 0 une équipe qui recrute, 1 une
    /// équipe MELTANIA, 2 un centre de formation (équipe de jeunes)
    /// </summary>
    public enum enumTypeRecrutement : byte
    {
        Recrutee = 0,
        Centre_Formation = 2
    }
}
