using System.Collections;
using System.Collections.Generic;
using LibMETIER.Equipes.Nationales;

namespace LibMEMOIRE.Equipes
{
    /// <summary>
    /// Permet de stocker toutes les listes des quipes nationales prsents dans le jeu, ou tout du moins en mmoire
    /// </summary>
    public class EquipesNationales_Memoire
    {
        /// <summary>
        /// Liste des quipes nationales
        /// </summary>
        public static List<EquipeNationale> ListeEquipe;

        /// <summary>
        /// Table de correspondance entre les ID des quipes (qui peuvent donc tre >= 0)
        /// et les indices de la liste des quipes (qui sont forcment >= 0)
        /// </summary>
        public static Hashtable CorrespondanceIdEquipe;
    }
}
