namespace LibMETIER.Contrats
{
    /// <summary>
    /// La façon dont un club recrute (EquipeClub.TypeRecrutement)
    /// </summary>
    public enum TypeRecrutement : byte
    {
        /// <summary>Des contrats simples</summary>
        Normal = 0,
        /// <summary>Les contrats de la ligue MELTANIA</summary>
        MELTANIA = 1,
        /// <summary>Des espoirs</summary>
        Jeune = 2,
        /// <summary>Des pigistes médicaux pour remplacer ses blessés</summary>
        PigisteQuiTombe = 3
    }
}
