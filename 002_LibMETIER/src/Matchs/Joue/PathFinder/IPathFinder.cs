using System.Collections.Generic;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs.Joue.PathFinder
{
    /// <summary>
    /// Le chemin d'un humain sur la grille du terrain, et quand le recalculer.
    /// </summary>
    public interface IPathFinder
    {
        /// <summary>
        /// Les cases à suivre, la prochaine en dernier.
        /// </summary>
        List<PathFinderFast.PathFinderNode> ListeDesPointsASuivre { get; }

        /// <summary>
        /// Vrai quand le chemin doit être recalculé, par exemple parce qu'un joueur s'est mis
        /// dessus.
        /// </summary>
        bool RafraichissementAFaire { get; set; }

        /// <summary>
        /// Temps écoulé du match au dernier calcul du chemin.
        /// </summary>
        int DernierRafraichissement { get; set; }

        /// <summary>
        /// Cherche le chemin entre deux cases de la grille.
        /// </summary>
        List<PathFinderFast.PathFinderNode> FindPath(Point start, Point end);

        /// <summary>
        /// Arrête une recherche en cours.
        /// </summary>
        void FindPathStop();
    }
}
