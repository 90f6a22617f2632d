using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LibMETIER.Competitions.Nationales;
using LibMEMOIRE.Partie;

namespace LibMEMOIRE.Championnats
{
    public class CompetitionsNationales_Memoire
    {
        /// <summary>
        /// Permet de stocker toutes les comptitions de tous les pays
        /// </summary>
        public static List<CompetitionInternationale> ListeCompetitionsInternationales;

        /// <summary>
        /// Table de correspondance entre les ID des comptitions internationales (qui peuvent donc tre >= 0)
        /// et les indices de la liste des comptitions (qui sont forcment >= 0)
        /// </summary>
        public static Hashtable CorrespondanceIdCompetitionsInternationales;

        /// <summary>
        /// Permet de rechercher une comptition au hasard
        /// </summary>
        public static int RechercherCompetitionAuHasard()
        {
            // Starts at a random index and walks forward, wrapping to 0, over at most 30 entries
            // looking for an active competition. If none is found, or the active one has Id 0, the
            // first entry's Id is returned. An empty list throws, and random must already be set.
            int indice_comp = Partie_Memoire.random.Next(0, ListeCompetitionsInternationales.Count);
            int id_competition = 0;
            for (int i = 0; id_competition == 0 && i < 30; i++)
            {
                if (ListeCompetitionsInternationales[indice_comp].IsActive)
                {
                    id_competition = ListeCompetitionsInternationales[indice_comp].Id;
                }
                else
                {
                    indice_comp++;
                    if (indice_comp >= ListeCompetitionsInternationales.Count)
                    {
                        indice_comp = 0;
                    }
                }
            }

            if (id_competition == 0)
            {
                id_competition = ListeCompetitionsInternationales[0].Id;
            }

            return id_competition;
        }
    }
}
