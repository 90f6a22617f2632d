namespace LibMETIER.Competitions.Nationales
{
    /// <summary>
    /// Une compétition de sélections nationales
    /// </summary>
    public class CompetitionInternationale : Competition
    {
        /// <summary>
        /// La compétition principale (id à partir de 10000) qu'une compétition de qualification qualifie ; 0 pour une compétition principale
        /// </summary>
        public int Type { get; set; }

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
