namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Le type de compétition d'un match (DYN_championnat.type, DYN_calendrier.type_competition,
    /// DYN_stat.type_competition)
    /// </summary>
    public enum TypeCompetition : byte
    {
        /// <summary>
        /// Un championnat (les championnats d'un pays ont le type 0)
        /// </summary>
        CHAMPIONNAT = 0,
        /// <summary>
        /// Un match amical : il porte l'identifiant de la compétition de ses équipes mais ne
        /// compte pas pour elle
        /// </summary>
        amical = 2,
        /// <summary>
        /// Un match public hors compétition officielle, c'est-à-dire un amical
        /// </summary>
        Publique = amical,
        /// <summary>
        /// Une coupe
        /// </summary>
        COUPE = 50
    }
}
