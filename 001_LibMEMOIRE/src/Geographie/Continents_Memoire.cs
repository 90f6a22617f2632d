using System.Collections.Generic;
using LibMETIER.Geographie;

namespace LibMEMOIRE.Geographie
{
    /// <summary>
    /// Null until assigned elsewhere; nothing in this class fills it.
    /// </summary>
    public class Continents_Memoire
    {
        /// <summary>
        /// Liste tous les objets Continents prsents dans le jeu, ou tout du moins en mmoire
        /// </summary>
        public static List<Continent> ListeContinents;
    }
}
