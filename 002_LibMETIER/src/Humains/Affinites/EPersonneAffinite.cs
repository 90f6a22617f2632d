namespace LibMETIER.Humains.Affinites
{
    /// <summary>
    /// Le type d'une affinité envers une personne (Affinites_CONSTANTES.TYPE_AFFINITE_...)
    /// </summary>
    public enum EPersonneAffinite : byte
    {
        /// <summary>L'affinité d'un joueur pour un coach</summary>
        Coach = 25,
        /// <summary>L'affinité pour un joueur</summary>
        Joueur = 26
    }
}
