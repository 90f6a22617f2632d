namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Comment une équipe associée forme les joueurs de son club (EquipeAssociee.TypeAssociation)
    /// </summary>
    public enum TypeFormations : byte
    {
        /// <summary>L'équipe de jeunes, qui recrute des espoirs chaque année</summary>
        Recrutement_Annuel = 1,
        Reserve = 2
    }
}
