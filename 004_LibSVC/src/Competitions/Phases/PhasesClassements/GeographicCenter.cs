/*
 * Holds a cluster centre as a coordinate array, with latitude at index 0 and longitude at index 1
 * as GeographicalCluster fills it. The constructor keeps the array it is given, so later changes
 * made by the caller show through.
 */
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class GeographicCenter
    {
        #region Attributs
        private double[] _coordonnees;
        #endregion

        #region Constructeurs
        public GeographicCenter(double[] coordonnees)
        {
            _coordonnees = coordonnees;
        }
        #endregion

        #region Propriétés
        public double[] Coordonnees
        {
            get
            {
                return _coordonnees;
            }

            set
            {
                _coordonnees = value;
            }
        }
        #endregion
    }
}
