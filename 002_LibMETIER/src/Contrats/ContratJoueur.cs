namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un joueur avec une équipe
    /// </summary>
    public class ContratJoueur
    {
        /// <summary>
        /// Le salaire annuel du contrat
        /// </summary>
        public int SalaireAnnuel { get; set; }
    }
}
