using System.Collections.Generic;
using LibMEMOIRE.Partie;

namespace LibSVC.Outils
{
    /// <summary>
    /// Les opérations sur les listes que les services partagent
    /// </summary>
    public static class Listes_SVC
    {
        /// <summary>
        /// Mélange la liste sur place (Fisher-Yates), avec le hasard de la partie
        /// </summary>
        public static void Shuffle<T>(this List<T> liste)
        {
            for (int i = liste.Count - 1; i > 0; i--)
            {
                int j = Partie_Memoire.random.Next(0, i + 1);
                T element = liste[i];
                liste[i] = liste[j];
                liste[j] = element;
            }
        }
    }
}
