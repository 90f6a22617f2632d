using LibMETIER.Matchs;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Les ordres dans lesquels on trie les joueurs d'un match selon leurs statistiques
    /// </summary>
    public class ComparaisonStatistiques
    {
        /// <summary>
        /// De la plus grande valeur d'homme du match à la plus petite
        /// </summary>
        public static int TrierStatistiquesParValeurHommeDuMatchDesc(JoueurMatch joueur1, JoueurMatch joueur2)
        {
            return -joueur1.Stats.valeurHommeDuMatch.CompareTo(joueur2.Stats.valeurHommeDuMatch);
        }
    }
}
