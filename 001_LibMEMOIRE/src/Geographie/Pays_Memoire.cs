using System.Collections.Generic;
using LibMETIER.Geographie;

namespace LibMEMOIRE.Geographie
{
    /// <summary>
    /// Null until assigned elsewhere; nothing here fills it.
    /// </summary>
    public class Pays_Memoire
    {
        /// <summary>
        /// Liste tous les objets Pays prsents dans le jeu, ou tout du moins en mmoire
        /// </summary>
        public static List<Pays> ListePays;
    }
}
