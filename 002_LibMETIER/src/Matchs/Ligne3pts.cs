/*
 * Classifies a shot by its straight-line distance from the shooter to the target basket; the
 * droite flag picks the basket through Cible.GetPositionCible. The three tests are independent:
 * every shot under the rim is also interior. The comparisons are strict, so a distance of exactly
 * 6.25 is not a three-pointer, and exactly 3.5 is not interior.
 */
using LibMETIER.Equipes;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs
{
    public static class Ligne3pts
    {
        public const double DistanceTirs3pts = 6.25;
        public const double DistanceTirsInterieurs = 3.5;
        public const double DistanceTirsSousLeCercle = 1.5;

        public static bool IsTirA3pts(Position _joueurPosition, bool droite)
        {
            bool _point3pts = false;

            // At 6.3 from the target this returns true; at 6.25 it returns false.
            if (Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, Cible.GetPositionCible(droite)) > DistanceTirs3pts)
            {
                _point3pts = true;
            }

            return _point3pts;
        }

        public static bool IsTirInterieur(Position _joueurPosition, bool droite)
        {
            bool _point3pts = false;

            if (Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, Cible.GetPositionCible(droite)) < DistanceTirsInterieurs)
            {
                _point3pts = true;
            }

            return _point3pts;
        }

        public static bool IsTirSousLeCercle(Position _joueurPosition, bool droite)
        {
            bool _point3pts = false;

            // Below 1.5 both this test and IsTirInterieur are true.
            if (Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, Cible.GetPositionCible(droite)) < DistanceTirsSousLeCercle)
            {
                _point3pts = true;
            }

            return _point3pts;
        }
    }
}
