using LibMETIER.Equipes;
using LibSVC.Equipes;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Les ordres dans lesquels on trie des équipes
    /// </summary>
    public class ComparaisonEquipes
    {
        /// <summary>
        /// De la meilleure moyenne de l'effectif à la moins bonne
        /// </summary>
        public static int TrierEquipesParMoyenneDesc(Equipe equipe1, Equipe equipe2)
        {
            return -EquipesClubs_SVC.GetMoyenneEquipe(equipe1.IdEquipe).CompareTo(EquipesClubs_SVC.GetMoyenneEquipe(equipe2.IdEquipe));
        }
    }
}
