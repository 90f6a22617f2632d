namespace LibMETIER.Competitions.Nationales
{
    /// <summary>
    /// Une compétition de sélections nationales
    /// </summary>
    public class CompetitionInternationale : Competition
    {
        /// <summary>
        /// Le type de la compétition de sélections (coupe du monde, championnat continental ...)
        /// </summary>
        public byte Type { get; set; }

        /// <summary>
        /// Le nombre d'années entre deux éditions
        /// </summary>
        public byte Frequence { get; set; } = 1;

        /// <summary>
        /// Vrai si un pays accueille chaque édition (CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition)
        /// </summary>
        public bool AUnPaysOrganisateur { get; set; }
    }
}
