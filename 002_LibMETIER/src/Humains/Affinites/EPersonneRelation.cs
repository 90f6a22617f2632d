namespace LibMETIER.Humains.Affinites
{
    /// <summary>
    /// Qui aime ou qui est aimé dans une affinité (Affinites_CONSTANTES.TYPE_PERSONNE_...)
    /// </summary>
    public enum EPersonneRelation : byte
    {
        Joueur = 1,
        Coach = 2
    }
}
