namespace LibMETIER.Contrats
{
    /// <summary>
    /// Les statuts promis à un joueur qui rejoint une équipe (Contrat.STATUTS)
    /// </summary>
    public static class EnumJoueurStatut
    {
        /// <summary>Titulaire tant que le blessé n'est pas revenu</summary>
        public const byte DEMI_TITULAIRE = (byte)Contrat.STATUTS.TITULAIRE_PAR_DEFAUT;
    }
}
