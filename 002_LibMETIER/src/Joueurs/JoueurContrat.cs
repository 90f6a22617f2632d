namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Le contrat que le joueur a en cours, gardé en mémoire avec lui
    /// </summary>
    public class JoueurContrat
    {
        /// <summary>
        /// Le salaire mensuel du contrat en cours (0 pour un joueur libre)
        /// </summary>
        public int Salaire { get; set; }
    }
}
