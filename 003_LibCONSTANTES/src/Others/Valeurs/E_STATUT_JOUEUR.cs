namespace LibCONSTANTES.Others.Valeurs
{
    /// <summary>
    /// L'état du contrat d'un joueur libre qu'une équipe fait signer (Contrat.Accepte)
    /// </summary>
    public enum E_STATUT_JOUEUR : byte
    {
        /// <summary>Le contrat court dès sa signature</summary>
        ACTIF = 0
    }
}
