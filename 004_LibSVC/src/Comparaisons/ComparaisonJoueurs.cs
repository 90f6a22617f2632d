using LibMETIER.Joueurs;

namespace LibSVC.Comparaisons
{
    /// <summary>
    /// Les ordres dans lesquels on trie des joueurs
    /// </summary>
    public class ComparaisonJoueurs
    {
        /// <summary>
        /// De la meilleure moyenne à la moins bonne
        /// </summary>
        public static int TrierJoueursParMoyenneDesc(Joueur joueur1, Joueur joueur2)
        {
            return -joueur1.EtatCivil.Moyenne.CompareTo(joueur2.EtatCivil.Moyenne);
        }

        /// <summary>
        /// Des joueurs donnés par leur id, de la meilleure moyenne à la moins bonne
        /// </summary>
        public static int TrierJoueursIntParMoyenneDesc(int id_joueur1, int id_joueur2)
        {
            return TrierJoueursParMoyenneDesc(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur1), LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur2));
        }

        /// <summary>
        /// Du meilleur potentiel au moins bon
        /// </summary>
        public static int TrierJoueursParPotentiel(Joueur joueur1, Joueur joueur2)
        {
            return -joueur1.Attributs.PotentielDouble.CompareTo(joueur2.Attributs.PotentielDouble);
        }
    }
}
