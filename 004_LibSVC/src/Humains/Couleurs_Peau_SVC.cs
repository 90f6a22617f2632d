/*
 * Supplies skin colour data: a per-country distribution read through Couleurs_Peau_DAO for the
 * given country id, and a fixed list of skin colour ids.
 */
using System.Collections.Generic;

namespace LibSVC.Humains
{
    public class Couleurs_Peau_SVC
    {
        const string nomClasse = "Couleurs_Peau_SVC";

        public static LibMETIER.Humains.RepartitionCouleurPeau RechercherLaRepartitionDesCouleursDePeauDuPays(int id_pays)
        {
            return LibDAO.Humains.Couleurs_Peau_DAO.RechercherToutesLesCouleursDePeauPossiblesPourLaNationalite(id_pays);
        }

        public static List< byte> RecherchertToutesLesCouleursDePeau()
        {
            // Returned in the listed order, not sorted.
            return new List<byte>()
                { 0,
                  10,
                  60,
                  20,
                  30,
                  40,
                  50
                };
        }
    }
}
