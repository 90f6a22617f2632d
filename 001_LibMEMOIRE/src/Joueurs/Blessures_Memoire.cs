using LibCONSTANTES.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMEMOIRE.Joueurs
{
    public class Blessures_Memoire
    {
        private const string nomClasse = "Blessures_Memoire";
        /// <summary>
        /// Liste toutes les blessures prsentes dans le jeu, ou tout du moins en mmoire
        /// </summary>
        public static List<Blessure> Blessures;

        /// <summary>
        /// Keeps the given list by reference; null is accepted and leaves Blessures null. Any
        /// exception is logged, not rethrown.
        /// </summary>
        public static void InitialiserListeBlessures(List<Blessure> blessures)
        {
            const string nomMethode = "InitialiserListeBlessures";
            try
            {
                Blessures = blessures;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nomMethode));
            }
        }
    }
}
