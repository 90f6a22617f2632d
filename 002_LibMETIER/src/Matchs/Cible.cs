/*
 * Gives fixed 3D rim points for the left basket, or mirrored to the right one when droite is true.
 * The three points differ only in X (1.35, 1.575 and 1.75) and share Y and Z.
 */
namespace LibMETIER.Matchs
{
    using global::LibCONSTANTES.Matchs;
    using global::LibTRANSVERSE.Classes;

    public static class Cible
    {
        private static Position position_panier_centre = new Position(1.575, 7.5, 3.05);
        private static Position position_fond_cercle = new Position(1.35, 7.5, 3.05);
        private static Position position_avant_cercle = new Position(1.75, 7.5, 3.05);

        public static Position GetPositionCible(bool droite)
        {
            if (droite)
            {
                // Mirroring subtracts X from the court width: a width W gives W - 1.575, while Y
                // and Z stay the same. The left side returns the shared static instance, and the
                // right side returns a new Position on each call.
                return new Position(Terrain_CONSTANTES.DimensionTerrainLargeur - position_panier_centre.X, position_panier_centre.Y, position_panier_centre.Z);
            }
            return position_panier_centre;
        }

        public static Position GetPositionCibleFondCercle(bool droite)
        {
            if (droite)
            {
                return new Position(Terrain_CONSTANTES.DimensionTerrainLargeur - position_fond_cercle.X, position_fond_cercle.Y, position_fond_cercle.Z);
            }
            return position_fond_cercle;
        }

        public static Position GetPositionCibleDebutCercle(bool droite)
        {
            if (droite)
            {
                return new Position(Terrain_CONSTANTES.DimensionTerrainLargeur - position_avant_cercle.X, position_avant_cercle.Y, position_avant_cercle.Z);
            }
            return position_avant_cercle;
        }
    }
}
