/*
 * Pairs a club team with its city and that city's coordinates as a two-element array, latitude
 * then longitude, for the geographic grouping of the FIBA Europe Cup pool phase. A missing city
 * gives {0, 0}. Valeurs is filled only by the constructors, so setting Ville afterwards leaves it
 * unchanged.
 */
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class GeographicSort
    {
        #region Attributs

        private EquipeClub _equipe;
        private Ville _ville;
        private double[] _valeurs;

        #endregion

        #region Constructeurs

        public GeographicSort(EquipeClub equipe, Ville ville)
        {
            _equipe = equipe;
            _ville = ville;

            if (_ville == null)
            {
                _valeurs = new double[2];
            }
            else
            {
                _valeurs = new double[] { ville.Latitude, ville.Longitude };
            }
        }

        /// <summary>
        /// Shares the team and city references of the source and rebuilds Valeurs from the city, so
        /// a Valeurs array assigned to the source through its setter is not carried over.
        /// </summary>
        public GeographicSort(GeographicSort copie)
        {
            _equipe = copie.Equipe;
            _ville = copie._ville;

            if (_ville != null)
            {
                _valeurs = new double[] { _ville.Latitude, _ville.Longitude };
            }
            else
            {
                _valeurs = new double[2];
            }
        }

        #endregion

        #region Propriétés

        public Ville Ville
        {
            get
            {
                return _ville;
            }

            set
            {
                _ville = value;
            }
        }

        public EquipeClub Equipe
        {
            get
            {
                return _equipe;
            }

            set
            {
                _equipe = value;
            }
        }

        public double[] Valeurs
        {
            get
            {
                return _valeurs;
            }

            set
            {
                _valeurs = value;
            }
        }

        #endregion

    }
}
