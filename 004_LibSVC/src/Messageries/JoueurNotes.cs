using LibMETIER.Joueurs;

namespace LibSVC.Messageries
{
    /// <summary>
    /// Les notes d'un joueur telles que les messages les comparent
    /// </summary>
    public static class JoueurNotes
    {
        /// <summary>La note moyenne du joueur (sa moyenne de calcul) : la plus haute nomme le meilleur joueur d'un échange</summary>
        public static double Moyenneratings(this Joueur joueur)
        {
            return joueur.Moyenne;
        }
    }
}
