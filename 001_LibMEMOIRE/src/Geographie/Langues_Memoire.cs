using System.Collections.Generic;
using LibMETIER.Geographie;

namespace LibMEMOIRE.Geographie
{
    /// <summary>
    /// Null until assigned elsewhere; nothing in this class fills it.
    /// </summary>
    public class Langues_Memoire
    {
        /// <summary>
        /// Liste tous les objets Langues prsents dans le jeu, ou tout du moins en mmoire
        /// </summary>
        public static List<Langue> ListeLangues;
    }
}
