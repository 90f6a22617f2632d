namespace LibCONSTANTES.Others.Valeurs
{
    /// <summary>
    /// La façon dont un club recrute (EquipeClub.TypeRecrutement)
    /// </summary>
    public enum E_TYPE_RECRUTEMENT_EQUIPE : byte
    {
        /// <summary>Des contrats simples, comme les clubs que l'ordinateur dirige</summary>
        NON_JOUABLE = 0,
        /// <summary>Les contrats de la ligue MELTANIA</summary>
        MELTANIA = 1,
        /// <summary>Des espoirs</summary>
        JEUNE = 2
    }
}
