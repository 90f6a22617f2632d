/*
 * Holds one team's entry and its distance to each conference centre for the FIBA Europe Cup pool
 * draw. The pool phase calls CalculerValeurParRapportAuCentre once per centre. It then sorts towns
 * by the tuple whose centre is the same object as a cluster's ObjectCenter, taking the first
 * match, so repeated calls for one centre add duplicates that are ignored.
 */
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class GeographicalTown
    {
        #region Attributs
        private GeographicSort _valeur;
        private List<Tuple<GeographicCenter, double>> _valeursAuxCentres;
        #endregion

        #region Constructeurs
        public GeographicalTown(GeographicSort valeur)
        {
            _valeur = valeur;
            _valeursAuxCentres = new List<Tuple<GeographicCenter,double>>();
        }
        #endregion

        #region Méthodes

        /// <summary>
        /// Retourne la valeur par rapport à un centre donné
        /// </summary>
        /// <param name="centre">centre</param>
        public void CalculerValeurParRapportAuCentre(GeographicCenter centre)
        {
            try
            {
                double valeurAuCentre = 0;

                // A team with no city keeps a distance of 0, which places it first whenever towns
                // are ordered by closeness to any centre.
                if (_valeur.Ville != null)
                {
                    valeurAuCentre = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(_valeur.Ville.Latitude, _valeur.Ville.Longitude, centre.Coordonnees[0], centre.Coordonnees[1]);
                }
                
                _valeursAuxCentres.Add(new Tuple<GeographicCenter, double>(centre, valeurAuCentre));
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, and no tuple is added for that centre.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerValeurParRapportAuCentre"));
            }
        }
        #endregion

        #region Propriétés
        public GeographicSort Valeur
        {
            get
            {
                return _valeur;
            }

            set
            {
                _valeur = value;
            }
        }

        public List<Tuple<GeographicCenter, double>> ValeursAuxCentres
        {
            get
            {
                return _valeursAuxCentres;
            }

            set
            {
                _valeursAuxCentres = value;
            }
        }
        #endregion


    }
}
