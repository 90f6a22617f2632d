namespace LibMETIER.Evenements.Enumeration
{
    /// <summary>
    /// Le lien d'une équipe associée à un club (EquipeAssociee.TypeAssociation)
    /// </summary>
    public enum TypeLienEquipe : byte
    {
        /// <summary>
        /// Son équipe de jeunes
        /// </summary>
        Espoirs = 1
    }
}
