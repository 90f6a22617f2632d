namespace LibMETIER.Contrats
{
    /// <summary>
    /// L'état d'un contrat que le joueur a accepté (Contrat.Accepte)
    /// </summary>
    public enum Acceptation : byte
    {
        /// <summary>Le contrat court</summary>
        ACCEPTE = 0,
        /// <summary>Signé, il commencera plus tard</summary>
        ATTENTE_DEBUT = 1,
        /// <summary>Il a couru et il est fini ou remplacé</summary>
        ACCEPTE_RESILIE = 4
    }
}
