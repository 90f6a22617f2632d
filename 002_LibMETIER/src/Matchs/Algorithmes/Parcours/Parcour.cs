/*
 * Base for path pieces: by default a piece has no positions and its last position is (0, 0).
 * ParcoursPosition and Chemin override both.
 */
using LibTRANSVERSE.Classes;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Algorithmes.Parcours
{
    public abstract class Parcour
    {
        public virtual List<Position> retournerLesPositions()
        {
            return new List<Position>();
        }
        public virtual Position retournerLaDernierePosition()
        {
            return new Position(0, 0);
        }
    }
}
