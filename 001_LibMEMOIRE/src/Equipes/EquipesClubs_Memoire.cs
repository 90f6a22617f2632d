using System.Collections;
using System.Collections.Generic;
using LibMETIER.Equipes.Clubs;

namespace LibMEMOIRE.Equipes
{
    /// <summary>
    /// ListeEquipe and CorrespondanceIdEquipe must stay in step: each team id maps to that team's
    /// index in the list.
    /// </summary>
    public class EquipesClubs_Memoire
    {
        /// <summary>
        /// Liste tous les objets Equipes prsents dans le jeu, ou tout du moins en mmoire
        /// </summary>
        public static List<EquipeClub> ListeEquipe;

        /// <summary>
        /// Table de correspondance entre les ID des quipes (qui peuvent donc tre >= 0)
        /// et les indices de la liste des quipes (qui sont forcment >= 0)
        /// </summary>
        public static Hashtable CorrespondanceIdEquipe;
    }
}
