using LibMETIER.Calendrier;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Les ordres dans lesquels on trie des matchs du calendrier
    /// </summary>
    public class ComparaisonCalendriers
    {
        /// <summary>
        /// Du match le plus ancien au plus récent
        /// </summary>
        public static int TrierMatchsParDateAsc(CalendrierMatch match1, CalendrierMatch match2)
        {
            return match1.DateDuMatch.CompareTo(match2.DateDuMatch);
        }
    }
}
