/*
 * Holds a static set of team ids flagged for later analysis and checks whether the game's current
 * month lies in a recruitment window. InitAllList must run before AjouterAnalyseFuture adds ids to
 * the set.
 */
using System;
using System.Collections.Generic;

using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMEMOIRE.Partie;

namespace LibMEMOIRE.Contrats
{
    /// <summary>
    /// Class Contrats_Memoire - class optimise pour stocker lensemble des contrats des clubs et des comptitions
    /// </summary>
    public class Contrats_Memoire
    {
        public static HashSet<int> ListeDesEquipesQuiOntBesoinDUneAnalyse;

        public static void InitAllList()
        {
            ListeDesEquipesQuiOntBesoinDUneAnalyse = new HashSet<int>();
        }

        public static void AddDistinctMAJequipeJoueur(int id_equipe, bool analyse = false)
        {

        }

        static bool EstCeQueLeRecrutementEstEnCours(int id_equipe)
        {
            // Each window spans its start month inclusive to its end month exclusive; summer is
            // tested first, then winter, so with summer months 6 to 9, month 9 goes on to the
            // winter test.
            if (!(Partie_Memoire.DateActuelle.Month < LibCONSTANTES.Contrats.Contrats_CONSTANTES.DateFinRecrutementEstival.Month && Partie_Memoire.DateActuelle.Month >= LibCONSTANTES.Contrats.Contrats_CONSTANTES.DateDebutRecrutementEstival.Month))
            {
                return Partie_Memoire.DateActuelle.Month >= LibCONSTANTES.Contrats.Contrats_CONSTANTES.DateDebutRecrutementHivernal.Month && Partie_Memoire.DateActuelle.Month < LibCONSTANTES.Contrats.Contrats_CONSTANTES.DateFinRecrutementHivernal.Month;
            }

            return true;
        }

        public static void AjouterAnalyseFuture(int id_equipe)
        {
            // Repeated ids leave the set unchanged.
            if (!ListeDesEquipesQuiOntBesoinDUneAnalyse.Contains(id_equipe))
            {
                ListeDesEquipesQuiOntBesoinDUneAnalyse.Add(id_equipe);
            }
        }
    }
}
