/*
 * Collects the GeographicSort entries of one conference and computes their centre as the plain
 * mean of their latitudes and longitudes. Callers fill Donnees and then call CalculerCentre;
 * CoordonneesCentre and ObjectCenter stay null until that call. The pool phase passes ObjectCenter
 * to GeographicalTown and later finds each distance by comparing that same reference, so the
 * centre object must not be rebuilt between those steps.
 */
using System.Collections.Generic;
using LibMETIER.Geographie;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class GeographicalCluster
    {
        #region Attributs

        private List<GeographicSort> _donnees;
        private double[] coordonneesCentre;
        private GeographicCenter _objectCenter;

        #endregion

        #region Constructeurs

        public GeographicalCluster()
        {
            _donnees = new List<GeographicSort>();
        }

        #endregion

        #region Methodes

        public void CalculerCentre()
        {
            double lat = 0;
            double lon = 0;
            int nbVilles = 0;

            // Teams without a city add nothing to the sums and are not counted in the divisor.
            for (int i = 0; i < _donnees.Count; i++)
            {
                if (_donnees[i].Ville != null)
                {
                    lat += _donnees[i].Ville.Latitude;
                    lon += _donnees[i].Ville.Longitude;
                    nbVilles++;
                }
            }

            // Guarding the division keeps an empty or city-less cluster at centre {0, 0} instead
            // of NaN; e.g. cities at (40, 2) and (50, 8) give a centre of (45, 5).
            if (nbVilles > 0)
            {
                lat /= nbVilles;
                lon /= nbVilles;
            }

            coordonneesCentre = new double[] { lat, lon };

            _objectCenter = new GeographicCenter(coordonneesCentre);
        }

        #endregion

        #region Propriétés

        public List<GeographicSort> Donnees
        {
            get
            {
                return _donnees;
            }

            set
            {
                _donnees = value;
            }
        }

        public double[] CoordonneesCentre
        {
            get
            {
                return coordonneesCentre;
            }

            set
            {
                coordonneesCentre = value;
            }
        }

        public GeographicCenter ObjectCenter
        {
            get
            {
                return _objectCenter;
            }

            set
            {
                _objectCenter = value;
            }
        }

        #endregion

    }
}
