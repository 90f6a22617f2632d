namespace LibCONSTANTES.Concurrents
{
    /// <summary>
    /// Les types des messages du dirigeant sur les offres de transfert (OA) et les prêts
    /// </summary>
    public enum enumMessagerie : byte
    {
        /// <summary>Le joueur n'a pas répondu à temps à notre offre</summary>
        Dirigeant_prop_OA_FIN_SANS_REPONSE_JOUEUR = 41,
        Dirigeant_prop_OA_ACCEPTE = 47,
        Dirigeant_prop_OA_NONACCEPTE = 48,
        /// <summary>Le club n'a pas répondu à temps à notre offre</summary>
        Dirigeant_prop_transfert_FIN = 50,
        /// <summary>Une offre reçue attend notre réponse</summary>
        Dirigeant_prop_OA_LIMITE = 51,
        Dirigeant_pret_DEBUT = 52,
        Dirigeant_pret_FIN = 53,
        /// <summary>Un joueur que nous prêtons part</summary>
        Dirigeant_pret_PROP_DEBUT = 54,
        /// <summary>Une proposition de prêt n'a pas eu de réponse à temps</summary>
        Dirigeant_prop_pret_FIN = 55,
        /// <summary>Une proposition de prêt reçue attend notre réponse</summary>
        Dirigeant_prop_pret_LIMITE = 56
    }
}
