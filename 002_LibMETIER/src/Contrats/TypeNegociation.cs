namespace LibMETIER.Contrats
{
    /// <summary>
    /// Où en est la négociation d'un contrat proposé (ContratJoueur.TypeNegociation)
    /// </summary>
    public enum TypeNegociation : byte
    {
        EnCours = 0,
        /// <summary>Le joueur a refusé l'offre de l'équipe de l'utilisateur : elle ne compte plus, l'équipe peut en envoyer une autre</summary>
        NegociationPerdue = 1
    }
}
