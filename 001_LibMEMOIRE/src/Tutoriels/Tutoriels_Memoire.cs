using System.Collections.Generic;
using LibMETIER.Tutoriels;
using LibTRANSVERSE.Helper;

namespace LibMEMOIRE.Tutoriels
{
    /// <summary>
    /// Permet de stocker tous les tutoriels
    /// </summary>
    public class Tutoriels_Memoire
    {
        /// <summary>
        /// Pour les tutoriels
        /// </summary>
        public static List<Tutoriel> _listeTutorielsMemoire;
    }
}
