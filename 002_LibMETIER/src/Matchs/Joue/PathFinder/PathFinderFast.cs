using System;
using System.Collections.Generic;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs.Joue.PathFinder
{
    /// <summary>
    /// Recherche de chemin A* sur la grille du match (joueurs ou arbitres) : une case vaut 0 quand
    /// on ne peut pas la traverser, sinon son coût. On se déplace dans les huit directions, une
    /// diagonale coûtant un peu plus qu'un pas droit, sans couper le coin d'une case bloquée.
    /// </summary>
    public class PathFinderFast : IPathFinder
    {
        /// <summary>
        /// Grille sur laquelle l'humain cherche son chemin.
        /// </summary>
        public enum TypeHumain
        {
            Player,
            Referee
        }

        /// <summary>
        /// Une case du chemin.
        /// </summary>
        public struct PathFinderNode
        {
            public int X;
            public int Y;

            public PathFinderNode(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// Au-delà de ce nombre de cases explorées, la recherche abandonne : l'humain va alors tout
        /// droit.
        /// </summary>
        private const int LIMITE_DE_RECHERCHE = 4000;

        private const int COUT_PAS_DROIT = 10;
        private const int COUT_PAS_DIAGONAL = 14;

        private static readonly int[,] DIRECTIONS = { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { 1, -1 }, { 1, 1 }, { -1, 1 }, { -1, -1 } };

        private readonly byte[,] _grille;
        private bool _arretDemande;

        public List<PathFinderNode> ListeDesPointsASuivre { get; private set; }

        public bool RafraichissementAFaire { get; set; }

        public int DernierRafraichissement { get; set; }

        public PathFinderFast(MatchJoue parent, TypeHumain type)
        {
            _grille = type == TypeHumain.Referee ? parent.GridPathFinderReferees : parent.GridPathFinderPlayer;
            ListeDesPointsASuivre = new List<PathFinderNode>();
        }

        /// <summary>
        /// Le chemin de start à end, de la case d'arrivée (index 0) à la case de départ (en
        /// dernier) ; vide quand il n'y en a pas, que la recherche est arrêtée ou qu'une des cases
        /// est hors de la grille.
        /// </summary>
        public List<PathFinderNode> FindPath(Point start, Point end)
        {
            ListeDesPointsASuivre = new List<PathFinderNode>();
            _arretDemande = false;

            int largeur = _grille.GetLength(0);
            int hauteur = _grille.GetLength(1);
            if (!EstDansLaGrille(start, largeur, hauteur) || !EstDansLaGrille(end, largeur, hauteur) || _grille[end.X, end.Y] == 0)
            {
                return ListeDesPointsASuivre;
            }

            int[,] coutDepuisLeDepart = new int[largeur, hauteur];
            PathFinderNodeType[,] etats = new PathFinderNodeType[largeur, hauteur];
            int[,] parentX = new int[largeur, hauteur];
            int[,] parentY = new int[largeur, hauteur];
            SortedSet<Tuple<int, int, int>> ouverts = new SortedSet<Tuple<int, int, int>>();

            coutDepuisLeDepart[start.X, start.Y] = 0;
            etats[start.X, start.Y] = PathFinderNodeType.Open;
            parentX[start.X, start.Y] = start.X;
            parentY[start.X, start.Y] = start.Y;
            ouverts.Add(Tuple.Create(Heuristique(start.X, start.Y, end), start.X, start.Y));

            int explorees = 0;
            bool trouve = false;
            while (ouverts.Count > 0 && !_arretDemande && explorees < LIMITE_DE_RECHERCHE)
            {
                Tuple<int, int, int> courant = ouverts.Min;
                ouverts.Remove(courant);
                int x = courant.Item2;
                int y = courant.Item3;
                if (etats[x, y] == PathFinderNodeType.Close)
                {
                    continue;
                }
                etats[x, y] = PathFinderNodeType.Close;
                explorees++;

                if (x == end.X && y == end.Y)
                {
                    trouve = true;
                    break;
                }

                for (int d = 0; d < 8; d++)
                {
                    int nx = x + DIRECTIONS[d, 0];
                    int ny = y + DIRECTIONS[d, 1];
                    if (nx < 0 || ny < 0 || nx >= largeur || ny >= hauteur || _grille[nx, ny] == 0 || etats[nx, ny] == PathFinderNodeType.Close)
                    {
                        continue;
                    }
                    bool diagonale = d >= 4;
                    if (diagonale && (_grille[nx, y] == 0 || _grille[x, ny] == 0))
                    {
                        continue;
                    }
                    int cout = coutDepuisLeDepart[x, y] + _grille[nx, ny] * (diagonale ? COUT_PAS_DIAGONAL : COUT_PAS_DROIT);
                    if (etats[nx, ny] != PathFinderNodeType.Open || cout < coutDepuisLeDepart[nx, ny])
                    {
                        coutDepuisLeDepart[nx, ny] = cout;
                        parentX[nx, ny] = x;
                        parentY[nx, ny] = y;
                        etats[nx, ny] = PathFinderNodeType.Open;
                        ouverts.Add(Tuple.Create(cout + Heuristique(nx, ny, end), nx, ny));
                    }
                }
            }

            if (trouve)
            {
                int x = end.X;
                int y = end.Y;
                while (x != start.X || y != start.Y)
                {
                    etats[x, y] = PathFinderNodeType.Path;
                    ListeDesPointsASuivre.Add(new PathFinderNode(x, y));
                    int px = parentX[x, y];
                    y = parentY[x, y];
                    x = px;
                }
                ListeDesPointsASuivre.Add(new PathFinderNode(start.X, start.Y));
            }
            return ListeDesPointsASuivre;
        }

        public void FindPathStop()
        {
            _arretDemande = true;
        }

        /// <summary>
        /// Distance estimée jusqu'à l'arrivée, en pas diagonaux puis droits au coût d'une case
        /// libre.
        /// </summary>
        private static int Heuristique(int x, int y, Point end)
        {
            int dx = Math.Abs(x - end.X);
            int dy = Math.Abs(y - end.Y);
            return COUT_PAS_DIAGONAL * Math.Min(dx, dy) + COUT_PAS_DROIT * Math.Abs(dx - dy);
        }

        private static bool EstDansLaGrille(Point p, int largeur, int hauteur)
        {
            return p.X >= 0 && p.Y >= 0 && p.X < largeur && p.Y < hauteur;
        }
    }
}
