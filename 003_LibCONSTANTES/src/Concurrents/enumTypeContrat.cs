namespace LibCONSTANTES.Concurrents
{
    /// <summary>
    /// Le type du contrat qu'un prêt fait signer (Contrat.TypeContrat)
    /// </summary>
    public enum enumTypeContrat : byte
    {
        /// <summary>Le contrat normal d'un joueur professionnel (Contrat.NORMAL)</summary>
        JoueurProfessionnel = 0
    }
}
