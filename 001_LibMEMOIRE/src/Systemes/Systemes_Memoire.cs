using System.Collections.Generic;
using LibMEMOIRE.Joueurs;
using LibTRANSVERSE.Helper;
using LibMETIER.Systemes;
using LibMETIER.IHM;

namespace LibMEMOIRE.Systemes
{
    /// <summary>
    /// Permet de stocker tous les objets appels des autres mthodes et autres
    /// </summary>
    public class Systemes_MEMOIRE
    {
        /// <summary>
        /// Liste de tous les systmes en mmoire
        /// </summary>
        public static List<Systeme> SystemesEnMemoire;
    }
}
