/*
 * Initialises, changes and saves each team's three cohesion values: attack, individual defence and
 * zone defence. They are always written through Cohesion_DAO as a list in that fixed order.
 * Initialisation gives each team that has no values a starting 50 for all three. Events and
 * trainings then move a value by its current level divided by 40, times a coefficient, so high
 * cohesion moves faster than low cohesion. The event and training methods update the Equipe object
 * in memory first and then save, and each method logs its own exceptions to Monitoring rather than
 * throwing them.
 */
using System;
using System.Collections.Generic;

using LibMETIER.Equipes.Cohesion;
using LibMETIER.Equipes;
using LibTRANSVERSE.Helper;

namespace LibSVC.Equipes
{
    public class Cohesion_SVC
    {
        #region FIELD MEMBER
        /// <summary>
        /// Class name used as the prefix of the context string passed to Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "Cohesion_SVC";
        #endregion

        #region METHODS
        /// <summary>
        /// Initialise la cohesion.
        /// </summary>
        public static void InitialiserCohesionDeToutesLesEquipes()
        {
            // One try wraps the whole loop, so an exception for one team stops the remaining teams
            // from being initialised; teams already handled keep their values.
            try
            {
                List<Int32> tousLesIdEquipe = LibSVC.Equipes.Equipes_SVC.RecupererTousLesIdEquipes();

                // On ajoute des valeurs de cohesion aux équipes qui n'en ont pas encore
                foreach (Int32 id in tousLesIdEquipe)
                {
                    // This check makes a repeated call add nothing for teams that already have
                    // values.
                    if (!LibDAO.Equipes.Cohesion_DAO.VerifierSiEquipeADejaDesValeursDeCohesion(id))
                    {
                        // The list order is attack, individual defence, zone defence, the same
                        // order the two other methods save.
                        LibDAO.Equipes.Cohesion_DAO.AjouterValeursCohesion(id, new List<Single>() { 50, 50, 50 });
                    }
                }
            }
            catch (Exception e)
            {
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("InitialiserCohesionDeToutesLesEquipes"));
            }
        }

        /// <summary>
        /// Modifie la cohesion d'une équipe suite à un événement.
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="information"></param>
        public static void ModificationCohesionEquipeParUnEvenement(Equipe equipe, InformationCohesion information)
        {
            try
            {
                Single valeur = 0;
                // Any TypeAffection other than 1 counts as a decrease.
                Single posit_negativ = -1;

                if (information.TypeInformation.TypeAffection == 1) // Augmentation
                {
                    posit_negativ = 1;
                }

                // TypeCohesion 0 changes all three values, and 1, 2 and 3 change only attack,
                // individual defence or zone defence. Any other type changes nothing, but the
                // values are still saved.
                if (information.TypeInformation.TypeCohesion == 1 || information.TypeInformation.TypeCohesion == 0)
                {
                    // Example: attack 60 with coefficient 2 gives 60 + 60/40 × 2 = 63 on an
                    // increase and 57 on a decrease. Because the step is proportional, a value of
                    // 0 stays at 0.
                    valeur = equipe.CohesionAttaque + posit_negativ * Convert.ToSingle(equipe.CohesionAttaque / 40) * information.TypeInformation.CoefficientAffection;
                    // The result is clamped to 0–100 before it is stored on the team.
                    equipe.CohesionAttaque = valeur > 100 ? 100 : (valeur < 0 ? 0 : valeur);
                }

                if (information.TypeInformation.TypeCohesion == 2 || information.TypeInformation.TypeCohesion == 0)
                {
                    valeur = equipe.CohesionDefenseIndividuelle + posit_negativ * Convert.ToSingle(equipe.CohesionDefenseIndividuelle / 40) * information.TypeInformation.CoefficientAffection;
                    equipe.CohesionDefenseIndividuelle = valeur > 100 ? 100 : (valeur < 0 ? 0 : valeur);
                }

                if (information.TypeInformation.TypeCohesion == 3 || information.TypeInformation.TypeCohesion == 0)
                {
                    valeur = equipe.CohesionDefenseZone + posit_negativ * Convert.ToSingle(equipe.CohesionDefenseZone / 40) * information.TypeInformation.CoefficientAffection;
                    equipe.CohesionDefenseZone = valeur > 100 ? 100 : (valeur < 0 ? 0 : valeur); 
                }

                // The three clamped values are saved, whatever the type.
                LibDAO.Equipes.Cohesion_DAO.ModifierValeurCohesionEquipe(equipe.IdEquipe, new List<Single>() { equipe.CohesionAttaque, equipe.CohesionDefenseIndividuelle, equipe.CohesionDefenseZone });
            }
            catch(Exception e)
            {
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ModificationCohesionEquipeParUnEvenement"));
            }
        }

        /// <summary>
        /// Modification de la cohesion suite à un entrainement.
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="entrainement"></param>
        /// <param name="nbJour"></param>
        public static void ModificationCohesionEquipeParUnEntrainement(Equipe equipe, LibMETIER.Entrainements.Entrainement entrainement, int nbJour)
        {
            try
            {
                LibMETIER.Entrainements.InformationEntrainement informationEntrainement = LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainement(entrainement);

                Single valeur1 = 0, valeur2 = 0, valeur3 = 0;
                // The slots are attack, individual defence and zone defence. They start at 0 and
                // are filled by the loop, or from the team afterwards for unused components.
                List<Single> coeffsRetour = new List<Single> { 0, 0, 0 };

                if (informationEntrainement != null)
                {
                    // The three values are applied once per day, so the gains compound over nbJour
                    // days.
                    for (int index = 0; index < nbJour; index++)
                    {
                        // Example: attack 40, training value 3, intensity coefficient 1, over two
                        // days gives 40 → 43 → 43 + 1.075 × 3 = 46.225.
                        valeur1 = equipe.CohesionAttaque + Convert.ToSingle(equipe.CohesionAttaque / 40) * informationEntrainement.CohesionAttaque
                            * LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.Intensite);
                        // Only the upper bound of 100 is applied here, whereas the event method
                        // also floors at 0.
                        coeffsRetour[0] = valeur1 > 100 ? 100 : valeur1;
                        equipe.CohesionAttaque = coeffsRetour[0];

                    // Zero components are skipped; the attack step has no such test, but a zero
                    // attack value adds nothing.
                    if (informationEntrainement.CohesionDefenseIndividuelle != 0)
                    {
                        valeur2 = equipe.CohesionDefenseIndividuelle + Convert.ToSingle(equipe.CohesionDefenseIndividuelle / 40) * informationEntrainement.CohesionDefenseIndividuelle
                                  * LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.Intensite);
                        coeffsRetour[1] = valeur2 > 100 ? 100 : valeur2;
                        equipe.CohesionDefenseIndividuelle = coeffsRetour[1];
                    }

                    if (informationEntrainement.CohesionDefenseZone != 0)
                    {
                        valeur3 = equipe.CohesionDefenseZone + Convert.ToSingle(equipe.CohesionDefenseZone / 40) * informationEntrainement.CohesionDefenseZone
                                  * LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.Intensite);
                        coeffsRetour[2] = valeur3 > 100 ? 100 : valeur3;

                        equipe.CohesionDefenseZone = coeffsRetour[2];
                    }
                    }
                }

                // For each component the training leaves at 0, the saved slot takes the team's
                // current value instead of the initial 0.
                if (informationEntrainement.CohesionAttaque == 0)
                    coeffsRetour[0] = equipe.CohesionAttaque;

                if (informationEntrainement.CohesionDefenseIndividuelle == 0)
                    coeffsRetour[1] = equipe.CohesionDefenseIndividuelle;

                if (informationEntrainement.CohesionDefenseZone == 0)
                    coeffsRetour[2] = equipe.CohesionDefenseZone;

                // Values are saved once after all days, so the daily intermediate values are never
                // written.
                LibDAO.Equipes.Cohesion_DAO.ModifierValeurCohesionEquipe(equipe.IdEquipe, coeffsRetour);
            }
            catch (Exception e)
            {
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ModificationCohesionEquipeParUnEntrainement"));
            }
        }
        #endregion
    }
}
