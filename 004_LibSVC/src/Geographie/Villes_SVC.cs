using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Geographie;
using LibMETIER.Geographie;

namespace LibSVC.Geographie
{
    /// <summary>
    /// Looks up cities and computes great-circle distances between them.
    /// </summary>
    public class Villes_SVC
    {
        private const string nomClasse = "Villes_SVC";

        /// <summary>
        /// Permet de rechercher une ville grâce à son id
        /// </summary>
        /// <param name="id_ville"></param>
        /// <returns></returns>
        public static LibMETIER.Geographie.Ville RechercherVilleParId(int id_ville)
        {
            return LibDAO.Geographie.Villes_DAO.RechercherVilleParId(id_ville);
        }

        /// <summary>
        /// Permet de rechercher toutes les villes d'un pays grâce a l'id du pays
        /// </summary>
        /// <param name="id_pays"></param>
        /// <returns></returns>
        public static List<LibMETIER.Geographie.Ville> RechercherToutesLesVillesDuPays(int id_pays)
        {
            return LibDAO.Geographie.Villes_DAO.RechercherToutesLesVillesDuPays(id_pays);
        }

        /// <summary>
        /// Permet de rechercher toutes les villes des pays demandés
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<Ville> RechercherToutesLesVillesDesPays(List<int> list)
        {
            return LibDAO.Geographie.Villes_DAO.RechercherToutesLesVillesDesPays(list);
        }

        /// <summary>
        /// Permet de rechercher toutes les villes existantes en BDD (hors récemment ajoutée non prise en compte pour le moment)
        /// </summary>
        /// <returns></returns>
        public static List<Ville> RechercherToutesLesVilles()
        {
            return LibDAO.Geographie.Villes_DAO.RechercherToutesLesVilles();
        }

        /// <summary>
        /// Permet d'obtenir sous forme de double la distance en kilometres entre deux villes grace à leur coordonnees latitude/longitude
        /// </summary>
        /// <param name="ville1"></param>
        /// <param name="ville2"></param>
        /// <returns></returns>
        public static double RechercherLaDistanceEntreDeuxVilles(Ville ville1, Ville ville2)
        {
            double latitude_ville1 = 0, latitude_ville2 = 0;
            double longitude_ville1 = 0, longitude_ville2 = 0;

            // A null city counts as coordinates (0, 0), so the distance is measured from that
            // point and not treated as an error.
            if (ville1 != null)
            {
                latitude_ville1 = ville1.Latitude;
                longitude_ville1 = ville1.Longitude;
            }
            if (ville2 != null)
            {
                latitude_ville2 = ville2.Latitude;
                longitude_ville2 = ville2.Longitude;
            }

            return RechercherLaDistanceEntreDeuxVilles(latitude_ville1, longitude_ville1, latitude_ville2, longitude_ville2);
        }

        /// <summary>
        /// Permet d'obtenir sous forme de double la distance en kilometres entre deux villes grace à leur coordonnees latitude/longitude
        /// </summary>
        /// <param name="latitude_1"></param>
        /// <param name="longitude_1"></param>
        /// <param name="latitude_2"></param>
        /// <param name="longitude_2"></param>
        /// <returns></returns>
        public static double RechercherLaDistanceEntreDeuxVilles(double latitude_1, double longitude_1, double latitude_2, double longitude_2)
        {
            // Spherical law of cosines: degrees are converted to radians before the trigonometry.
            var latitudeRadian_1 = Math.PI * latitude_1 / 180;
            var latitudeRadian_2 = Math.PI * latitude_2 / 180;

            var theta = longitude_1 - longitude_2;
            var thetaRadian = Math.PI * theta / 180;

            var cosinus = Math.Sin(latitudeRadian_1) * Math.Sin(latitudeRadian_2) + Math.Cos(latitudeRadian_1) * Math.Cos(latitudeRadian_2) * Math.Cos(thetaRadian);
            // Rounding can push the cosine just past ±1, where Math.Acos returns NaN; clamping
            // keeps identical cities at exactly 0.
            cosinus = Math.Max(-1, Math.Min(1, cosinus));

            var dist = Math.Acos(cosinus);
            // Central angle in degrees × 60 gives nautical-mile arcs, × 1.1515 gives statute
            // miles, × 1.609344 gives kilometres; one degree ≈ 111.2 km.
            dist = (dist * 180) / Math.PI;
            dist = dist * 60 * 1.1515 * 1.609344;
            return dist;
        }

        /// <summary>
        /// Permet de rechercher la région de la ville demandée
        /// </summary>
        /// <param name="villeNaissance"></param>
        /// <returns></returns>
        public static RegionDuPays RechercherLaRegionDeLaVille(Ville villeNaissance)
        {
            RegionDuPays region = null;
            // An id of 0 or below means unknown, so null is returned; a null city throws here.
            if(villeNaissance.IdPays > 0 && villeNaissance.IdRegion > 0)
            {
                Pays pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(villeNaissance.IdPays);
                if (pays != null)
                {
                    region = pays.RechercherRegionParId(villeNaissance.IdRegion);
                }
            }

            return region;
        }
    }
}
