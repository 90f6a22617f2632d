/*
 * Stores a 3D point of doubles that XmlSerializer and binary serialization can write, and offers
 * static geometry helpers on it. Most helpers work in the X/Y plane and ignore Z: the plain
 * distances, the vector norm, the sideways shift and the zone tests. Zones are passed as arrays of
 * corner positions and read by fixed index. Instances change through their setters, but the
 * multiply operator copies before scaling, so its operand is left as it was.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

namespace LibTRANSVERSE.Classes
{
    /// <summary>
    /// The XML root name and namespace are fixed here, and the properties below use element names
    /// unlike their own, so existing XML only reads back while these strings stay as they are.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Position", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Position
    {
        //----------------------------------------
        //
        // LES VARIABLES PRIVEES
        //
        //----------------------------------------
        private double _x;
        private double _y;
        private double _z;


        //----------------------------------------
        //
        // LES PROPRIETES
        //
        //----------------------------------------
        [XmlElement(ElementName ="zzzx")]
        public double X
        {
            get { return _x; }
            set { this._x = value; }
        }

        [XmlElement(ElementName ="rfet")]
        public double Y
        {
            get { return _y; }
            set { this._y = value; }
        }
        [XmlElement(ElementName ="rfezazat")]
        public double Z
        {
            get { return _z; }
            set { this._z = value; }
        }


        //----------------------------------------
        //
        // CONSTRUCTEURS GENERIQUES
        //
        //----------------------------------------
        public Position()
        {
            this._x = 0;
            this._y = 0;
            this._z = 0;
        }


        public Position(Position copie)
        {
            this._x = copie._x;
            this._y = copie._y;
            this._z = copie._z;
        }


        /// <summary>
        /// Builds a 2D point with Z set to 0; DecalerPositionSelonNorme returns its result through
        /// this constructor, so that result also has Z 0.
        /// </summary>
        public Position(double _x, double _y)
        {
            this._x = _x;
            this._y = _y;
            this._z = 0;
        }


        /// <summary>
        /// Adds the two positions component by component, Z included: (1,2,3) and (4,5,6) give
        /// (5,7,9).
        /// </summary>
        public Position(Position _pos1, Position _pos2)
        {
            this._x = _pos1._x + _pos2._x;
            this._y = _pos1._y + _pos2._y;
            this._z = _pos1._z + _pos2._z;
        }


        public Position(double _x, double _y, double _z)
        {
            this._x = _x;
            this._y = _y;
            this._z = _z;
        }


        //----------------------------------------
        //
        // METHODES GENERIQUES
        //
        //----------------------------------------

        /// <summary>
        /// Methode permettant de retourner la distance entre une premiere position et une seconde position
        /// </summary>
        /// <param name="premierePosition">Position de la premiere entite</param>
        /// <param name="secondePosition">Position de la seconde entite</param>
        /// <returns>
        /// double : distance separant les deux positions
        /// </returns>
        public static double RetourneDistanceEntreDeuxPositions(Position premierePosition, Position secondePosition) 
        {
            // Only X and Y count, so two points that differ only in Z are at distance 0.
            return RetourneDistanceEntreDeuxPositions(premierePosition.X, premierePosition.Y, secondePosition.X, secondePosition.Y);
        }

        public static double RetourneDistanceEntreDeuxPositions(double x1, double y1, double x2, double y2)
        {
            // Plain Euclidean distance: (0,0) to (3,4) gives 5.
            return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
        }

        public static double RetourneNormeDUnVecteur(Position Vecteur)
        {
            // The vector's length in the X/Y plane, with Z ignored.
            return Math.Sqrt(Vecteur._x * Vecteur._x + Vecteur._y * Vecteur._y);

        }

        public static double RetourneDistanceEntreDeuxPositionsZ(Position premierePosition, Position secondePosition)
        {
            // Measures in the Z/Y plane and ignores X: (0,1,0) to (9,5,3) gives 5.
            return Math.Sqrt((premierePosition._z - secondePosition._z) * (premierePosition._z - secondePosition._z) + (premierePosition._y - secondePosition._y) * (premierePosition._y - secondePosition._y));
        }
        /// <summary>
        /// Methode permettant de retourner la position separee d une norme entre deux points (permettant d eviter des collisions)
        /// </summary>
        /// <param name="_posInitiale">1er point</param>
        /// <param name="_posFinale">2eme point</param>
        /// <param name="droite">si la personne se decale a droite</param>
        /// <returns></returns>
        public static Position DecalerPositionSelonNorme(Position _posInitiale, Position _posFinale, double normeAEnlever, bool droite)
        {
            // Returns a point moved back from _posFinale by normeAEnlever along the line from
            // _posInitiale, with the offsets rounded to whole numbers.
            double decalageX = 0;
            double decalageY = 0;

            double _y = Math.Abs(_posFinale._y - _posInitiale._y);
            double _x = Math.Abs(_posFinale._x - _posInitiale._x);

            // The X offset's sign comes only from droite, not from which way the line runs in X:
            // false subtracts it from the final X, true adds it.
            int signeD = 1;

            if (droite)
                signeD = -1;


            int signeH = 1;

            // The Y offset is subtracted when the line rises in Y and added when it falls, so a
            // non-zero Y offset always steps back toward _posInitiale.
            if (_posFinale._y < _posInitiale._y)
                signeH = -1;

            // recherche de l'angle

            if (_y == 0)
            {
                // Flat line in Y: only X moves, and here the whole resulting X is rounded, not
                // just the offset.
                decalageX = Convert.ToInt32(Math.Round((double)(_posFinale._x - signeD * normeAEnlever), 0));
                decalageY = _posFinale._y;
            }
            else if (_x == 0)
            {
                // on est sur un cas particulier et la formule de la tangente ne marche pas
                decalageY = Convert.ToInt32(Math.Round((double)(_posFinale._y - signeH * normeAEnlever), 0));
                decalageX = _posFinale._x;
            }
            else
            {
                // formule generique
                double angle = Math.Atan(_y / _x);

                // Both deltas are absolute, so the angle lies between 0 and pi/2 and cos and sin
                // give non-negative shares of the distance. From (0,0) to (30,40) with norme 10
                // and droite false, cos is 0.6 and sin 0.8, the offsets are 6 and 8 and the result
                // is (24,32); with droite true X becomes 36.
                decalageX = _posFinale._x - signeD * Convert.ToInt32(Math.Round(normeAEnlever * Math.Cos(angle), 0));
                decalageY = _posFinale._y - signeH * Convert.ToInt32(Math.Round(normeAEnlever * Math.Sin(angle), 0));
            }


            return new Position(decalageX, decalageY);
        }

        public static Position GetPositionAuCentreDeLaZone(Position[] limiteZone)
        {
            // Uses only corners 0, 1 and 2: half the X gap from corner 0 to corner 1 and half the
            // Y gap from corner 0 to corner 2 are added to corner 0. Corners (0,0), (10,0), (10,6)
            // give (5,3).
            return new Position(limiteZone[0].X + System.Math.Abs((limiteZone[1].X - limiteZone[0].X) / 2), limiteZone[0].Y + System.Math.Abs((limiteZone[2].Y - limiteZone[0].Y) / 2));
        }

        public static bool IsPositionDansLaZone(Position position, Position[] limiteZone)
        {
            bool dansZone = false;

            // Needs four corners, and every bound is inclusive. Corners 0 and 1 set the lowest Y,
            // corners 2 and 3 the highest Y, corners 0 and 3 the lowest X and corners 1 and 2 the
            // highest X, and all eight tests must hold. With (0,0), (10,0), (10,6), (0,6) the
            // point (10,6) is inside.
            if (position.X >= limiteZone[0].X && position.Y >= limiteZone[0].Y && position.X <= limiteZone[1].X && position.Y >= limiteZone[1].Y &&
                position.X <= limiteZone[2].X && position.Y <= limiteZone[2].Y && position.X >= limiteZone[3].X && position.Y <= limiteZone[3].Y)
            {
                dansZone = true;
            }

            return dansZone;
        }

        public override string ToString()
        {
            // The doubles are formatted with the current culture, so under a French culture X 1.5
            // prints as (1,5 ; 2 ; 0).
            return "(" + X + " ; " + Y + " ; " + Z+")";
        }

        // Methode permettant de multiplier les coordonnees d'une position
        // Ne pas utiliser z pour l'ui
        public static Position operator *(Position pos, float a)
        {
            // Copies first so the caller's Position is not modified; Z is scaled as well, so
            // (2,3,1) * 0.5 gives (1, 1.5, 0.5).
            pos = new Position(pos);
            pos.X *= a;
            pos.Y *= a;
            pos.Z *= a;
            return pos;
        }



    }
}
