namespace LibCONSTANTES.Others.Valeurs
{
    /// <summary>
    /// Les sortes de recrutement des équipes qui ne sont pas de la ligue MELTANIA (EquipeClub.TypeRecrutement)
    /// </summary>
    public enum E_TYPE_CONTRAT_FFBB : byte
    {
        /// <summary>Un club professionnel</summary>
        CLUB = 0,
        /// <summary>Les équipes qui recrutent comme la ligue MELTANIA</summary>
        SELECTION = 1,
        /// <summary>Le centre de formation d'un club, qui recrute des espoirs</summary>
        CENTRE_FORMATION_CLUB = 2
    }
}
