namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Le statut d'un joueur (Joueur.Statut)
    /// </summary>
    public enum EStatut : byte
    {
        /// <summary>Un professionnel, libre de signer où il veut quand il n'a pas de contrat</summary>
        LIBRE = 0,
        /// <summary>Un espoir</summary>
        JEUNE = 1
    }
}
