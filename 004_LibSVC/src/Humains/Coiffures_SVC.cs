/*
 * Supplies appearance options: hairstyles from Coiffures_DAO filtered to one sex value, and fixed
 * lists of beard ids and hair-colour ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Humains
{
    public class Coiffures_SVC
    {
        const string nomClasse = "Coiffures_SVC";

        public static List<LibMETIER.Humains.Coiffure> RechercherToutesLesCoiffures(byte sexe)
        {
            return (from u in LibDAO.Humains.Coiffures_DAO.RechercherToutesLesCoiffures()
                    where u.Sexe == sexe
                    select u).ToList();
        }

        /// <summary>
        /// Ids come back in the listed order, not sorted. RechercherLaFaceDeLaPersonne draws no
        /// beard layer for 0.
        /// </summary>
        public static List<byte> RechercherToutesLesBarbes()
        {
            return new List<byte>()
                { 0,
                  1,
                  2,
                  4,
                  5,
                  3,
                  6
                };
        }

        public static List<byte> RechercherToutesLesCouleursDeCheveux()
        {
            return new List<byte>()
            { 0,
            1,
            2,
            3,
            4,
            5,
            6
            };
        }
    }
}
