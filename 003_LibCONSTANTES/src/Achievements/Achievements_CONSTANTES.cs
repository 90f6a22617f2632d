using System.IO;
using LibCONSTANTES.Options;

namespace LibCONSTANTES.Achievements
{
    /// <summary>
    /// Les clés des succès et le fichier local qui les décrit
    /// </summary>
    public class Achievements_CONSTANTES
    {
        /// <summary>
        /// Le nom du fichier des succès
        /// </summary>
        public const string FICHIER_ACHIEVEMENTS = "success.db";

        /// <summary>
        /// La clé du succès d'un nombre de saisons jouées
        /// </summary>
        public static string GetAchievementSaison(int saison)
        {
            return "SAISON_" + saison;
        }

        /// <summary>
        /// La clé du succès d'un nombre de titres de champion
        /// </summary>
        public static string GetAchievementRepeat(int nombre)
        {
            return "CHAMPIONNAT_VICTOIRES_" + nombre;
        }

        /// <summary>
        /// La clé du texte d'un succès : son nom, ou sa description
        /// </summary>
        public static string GetClePourLaLocalisation(string cle, bool nom)
        {
            return (nom ? "ACHIEVEMENT_NAME_" : "ACHIEVEMENT_") + cle;
        }

        /// <summary>
        /// Le dossier local des succès, dans les documents du joueur
        /// </summary>
        public static string GetDossierAchievements()
        {
            return Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Achievements");
        }

        /// <summary>
        /// Le fichier local des succès
        /// </summary>
        public static string GetLienAchievements()
        {
            return Path.Combine(GetDossierAchievements(), FICHIER_ACHIEVEMENTS);
        }
    }
}
