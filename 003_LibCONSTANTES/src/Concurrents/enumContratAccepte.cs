namespace LibCONSTANTES.Concurrents
{
    /// <summary>
    /// L'état des contrats qu'un prêt fait signer (Contrat.Accepte) : le contrat avec l'équipe qui
    /// emprunte court pendant que le joueur attend son retour, celui avec son club est signé et
    /// reprend à la fin du prêt, l'ancien contrat est terminé
    /// </summary>
    public enum enumContratAccepte : byte
    {
        Attente = 0,
        Accepte = 1,
        Termine = 4
    }
}
