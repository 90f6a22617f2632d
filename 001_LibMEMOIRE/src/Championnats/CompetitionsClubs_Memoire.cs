using LibMETIER.Competitions.Clubs;

namespace LibMEMOIRE.Championnats
{
    /// <summary>
    /// CorrespondanceChampionnat[id] gives the index in ListeChampionnatsClubs, so every id must
    /// fall inside that array.
    /// </summary>
    public class CompetitionsClubs_Memoire
    {
        /// <summary>
        /// Table de correspondance (ieCompetitionClub.Id -> vraie position dans la liste).
        /// </summary>
        public static int[] CorrespondanceChampionnat;

        /// <summary>
        /// Liste contenant tous les objets CompetitionClub prsents sur l'application.
        /// </summary>
        public static CompetitionClub[] ListeChampionnatsClubs;
    }
}
