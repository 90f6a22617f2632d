/*
 * Returns the starting year of a July-to-June period, taken either from the current in-memory date
 * or from a given date.
 */
using System;
using LibDAO;
using LibMEMOIRE.Partie;

namespace LibSVC
{
    public class Calculs
    {
        private const string nomClasse = "Calculs";


        public static short GetAnneeDebut()
        {
            var annee = Convert.ToInt16(Partie_Memoire.DateActuelle.Year);
            // Months 1 to 6 belong to the period begun the previous year, so month 3 of year Y
            // gives Y-1 and month 7 gives Y.
            if (Partie_Memoire.DateActuelle.Month < 7)
            {
                annee--;
            }
            return annee;
        }

        public static int GetAnneeDebut(DateTime d)
        {
            var annee = d.Year;
            if (d.Month < 7)
            {
                annee--;
            }
            return annee;
        }
    }
}
