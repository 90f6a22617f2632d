namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Les responsabilités qu'un club confie à un joueur dans son contrat (Contrat.Responsabilite)
    /// </summary>
    public enum ResponsabilitesClub : byte
    {
        /// <summary>Aucune</summary>
        RESPONSABILITE_USAGER = 0,
        RESPONSABILITE_JOUEUR = 1,
        RESPONSABILITE_CONSEILLER = 2,
        RESPONSABILITE_COACH = 3,
        RESPONSABILITE_MANAGER = 4,
        RESPONSABILITE_PRESIDENT = 5
    }
}
