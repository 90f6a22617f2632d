using System.Collections;
using System.Collections.Generic;
using LibMETIER.Coachs;

namespace LibMEMOIRE.Coachs
{
    /// <summary>
    /// ListeCoachs and CorrespondanceIdCoachs must stay in step; CoachsLibres is not cleared by
    /// LibererMemoire.
    /// </summary>
    public class Coachs_Memoire
    {
        /// <summary>
        /// Liste tous les objets Coachs prsents dans le jeu, ou tout du moins en mmoire
        /// </summary>
        public static List<Coach> ListeCoachs;

        /// <summary>
        /// Table de correspondance entre les ID des coachs (qui peuvent donc tre >= 0)
        /// et les indices de la liste des coachs (qui sont forcment >= 0)
        /// </summary>
        public static Hashtable CorrespondanceIdCoachs;
        public static List<int> CoachsLibres = null;
    }
}
