using System.Collections.Generic;

namespace LibMEMOIRE.Achievements
{
    public class Achievements_MEMOIRE
    {
        /// <summary>
        /// Liste de l'ensemble des achievements en mmoire en mode RTS
        /// </summary>
        protected static List<string> _listeDesAchievementsEnMemoire = new List<string>();

        #region ACCESSEURS
        /// <summary>
        /// Retourne la liste des achievements en mmoire
        /// </summary>
        /// <returns></returns>
        public static List<string> RechercherTousLesAchievementsEnMemoire()
        {
            // Returns the stored list itself; changes made by callers alter the stored
            // achievements.
            return _listeDesAchievementsEnMemoire;
        }

        /// <summary>
        /// Nettoyer la liste des achievements en mmoire
        /// </summary>
        public static void NettoyerLesAchievementsEnMemoire()
        {
            // Empties the list in place, so references already handed out see it empty too.
            _listeDesAchievementsEnMemoire.Clear();
        }

        /// <summary>
        /// Ajoute un achievement en mmoire afin de le traiter par la suite lors du delget d'vnements
        /// </summary>
        /// <param name="cle">cle  ajouter</param>
        public static void AjouterUnAchievementEnMemoire(string cle)
        {
            // No duplicate check; each key is kept as given and in call order.
            _listeDesAchievementsEnMemoire.Add(cle);
        }
        #endregion
    }
}
