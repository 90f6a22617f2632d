namespace LibCONSTANTES.Others.Valeurs
{
    /// <summary>
    /// Ce que le contrat d'un joueur libre qu'une équipe de l'ordinateur fait signer lui donne
    /// </summary>
    public enum E_CONTRAT_TYPE : byte
    {
        /// <summary>Un contrat sans rien de particulier : statut et promesse de base (Contrat.STATUTS.TITULAIRE_PUR, Contrat.PROMESSES.RIEN)</summary>
        STANDARD = 0
    }
}
