namespace LibMETIER.Contrats
{
    /// <summary>
    /// L'état de l'intérêt d'une équipe pour un joueur (JoueurInteret.Statut)
    /// </summary>
    public static class EnumInteretStatut
    {
        public const byte AUCUN = 0;
        /// <summary>L'équipe lui a fait une proposition</summary>
        public const byte POSSIBLE = 1;
    }
}
