namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// L'état d'un contrat (sa colonne accepte)
    /// </summary>
    public class StatutContrat
    {
        public const byte EN_COURS = 0;
        /// <summary>Proposé, en attente de la réponse du joueur</summary>
        public const byte EN_ATTENTE = 2;
        /// <summary>Signé, en attente de son début</summary>
        public const byte SIGNE = 1;
        public const byte TERMINE = 4;
        public const byte REFUSE = 5;
    }
}
