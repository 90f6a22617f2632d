using LibDAO.Images;
using System.Collections.Generic;
using LibMETIER.Images;

namespace LibSVC.Images
{
    /// <summary>
    /// Thin pass-through to the image resource DAO.
    /// </summary>
    public class RessourcesGenerationImages_SVC
    {
        /// <summary>
        /// Permet de rechercher toutes les ressources lié aux générations d'images d'un type précis
        /// </summary>
        /// <param name="typeRessource"></param>
        /// <returns></returns>
        public static List<RessourceGenerationImage> RechercherTouteLesRessourcesDunType(int typeRessource)
        {
            // typeRessource is the int value of
            // RessourceGenerationImage.TypeDeRessourceGenerationImage.
            return Ressources_Generation_Images_DAO.RechercherTouteLesRessourcesDunType(typeRessource);
        }

        /// <summary>
        /// Permet de rechercher toutes les ressources motifs liées à une forme
        /// </summary>
        /// <param name="idForme"></param>
        /// <returns></returns>
        public static List<RessourceGenerationImage> RechercherTouteLesMotifsLiesAUneForme(int idForme)
        {
            return Ressources_Generation_Images_DAO.RechercherTouteLesMotifsLiesAUneForme(idForme);
        }

        /// <summary>
        /// Permet la recherche de l'outline d'une forme
        /// </summary>
        /// <param name="idForme"></param>
        /// <returns></returns>
        public static RessourceGenerationImage RechercherOutlineLieAUneForme(int idForme)
        {
            // Callers use the result without a null check.
            return Ressources_Generation_Images_DAO.RechercherOutlineLieAUneForme(idForme);
        }
    }
}
