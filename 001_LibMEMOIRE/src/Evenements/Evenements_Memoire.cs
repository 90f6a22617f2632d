using System.Collections.Generic;
using LibMETIER.Evenements;

namespace LibMEMOIRE.Evenements
{
    public class Evenements_Memoire
    {
        /// <summary>
        /// Liste tous les objets Evenements prsents dans le jeu, ou tout du moins en mmoire
        /// </summary>
        public static List<IEvenement> ListeEvenements;

        /// <summary>
        /// Permet de mettre  jour un vnement spcifique donn en param.
        /// Sachant que la comparaison est pralablement faite sur l'id en intra
        /// du vnement envoy en param.
        /// </summary>
        /// <param name="evt">Vnement  mettre  jour.</param>
        public static void UpdateEvenement(IEvenement evt)
        {
            // Replaces every event with a matching Id, not just the first; an unknown Id changes
            // nothing. ListeEvenements must not be null.
            for (int i = 0; i < ListeEvenements.Count; i++)
            {
                if (ListeEvenements[i].Id == evt.Id)
                {
                    ListeEvenements[i] = evt;
                }
            }
        }
    }
}
