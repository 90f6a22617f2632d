using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Equipes;
using LibDAO.Equipes.Clubs;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibMETIER.Evenements;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;

namespace LibSVC.Equipes.Clubs
{
    /// <summary>
    /// Les salles des clubs : l'affluence de leurs matchs à domicile et ce qu'elle rapporte, leurs travaux, leur
    /// saison
    /// </summary>
    public class Salle_SVC
    {
        private const string nomClasse = "Salle_SVC";

        /// <summary>
        /// Les tribunes de chaque couronne
        /// </summary>
        private static readonly string[] directions = { "nord", "sud", "est", "ouest", "sudEst", "sudOuest", "nordEst", "nordOuest" };

        /// <summary>
        /// Le public d'un match à domicile : chaque tribune construite et hors travaux se remplit d'autant plus que les
        /// deux équipes sont renommées et que le match compte (une coupe attire plus), chaque spectateur paie le prix
        /// de sa tribune ; la recette va au club qui reçoit, à sa banque et à son budget, et la salle garde l'affluence
        /// du match et sa moyenne
        /// </summary>
        public static void simuAffluence(int id_salle, int id_equipe_domicile, int id_equipe_exterieur, byte type_competition, int id_competition, int id_match, DateTime date, CalendrierMatch match)
        {
            try
            {
                SalleXML salle = new SalleXML(id_equipe_domicile, id_salle);
                EquipeClub domicile = EquipesClubs_Memoire.ListeEquipe.FirstOrDefault(u => u.IdEquipe == id_equipe_domicile);
                EquipeClub exterieur = EquipesClubs_Memoire.ListeEquipe.FirstOrDefault(u => u.IdEquipe == id_equipe_exterieur);
                float renommees = (domicile != null ? domicile.Renomee : 50) + (exterieur != null ? exterieur.Renomee : 50);

                double remplissage = 0.35 + renommees / 400d + (type_competition == 50 ? 0.1 : 0) + (Partie_Memoire.random.NextDouble() - 0.5) / 10;
                remplissage = Math.Max(0.05, Math.Min(1, remplissage));

                double recettePlaces = 0;
                for (int couronne = 1; couronne <= salle.getTribuneNbCouronne(); couronne++)
                {
                    foreach (string direction in directions)
                    {
                        int affluence = 0;
                        if (salle.getEtatConstructionTribune(couronne, direction) && !salle.getEtatTravauxTribune(couronne, direction))
                        {
                            affluence = (int)Math.Round(salle.getTribuneCapacite(couronne, direction) * remplissage);
                            recettePlaces += affluence * salle.getTribunePrix(couronne, direction);
                        }
                        salle.setAffluenceTribune(couronne, direction, affluence);
                    }
                }
                salle.setAffluenceNomAdversaire(exterieur != null ? exterieur.NomCourtEquipe : string.Empty);
                salle.incrementAffluenceNbMatch();
                salle.updateMoyenne();
                salle.setRecettesPlaces(recettePlaces);
                salle.setRecettesTotaux();
                Salle_DAO.UpdateSalle(salle);

                int recette = (int)Math.Round(recettePlaces);
                if (recette > 0)
                {
                    Banque_DAO.addTransactionBancaire(new Banque(id_equipe_domicile, Banque_CONSTANTES.TYPE_TRANSAC_AFFLUENCE_SALLE, recette, (byte)date.Day, (byte)date.Month, (short)date.Year, true, id_match));
                    Budget budget = Budget_DAO.RechercheObjetBudgetByIdEquipe(id_equipe_domicile);
                    if (budget != null)
                    {
                        budget.Budget_actuel += recette;
                        Budget_DAO.UpdateUnObjectBudget(budget);
                        Budget_DAO.MiseAJourDYNEquipeETDYNBudget(id_equipe_domicile, budget.Budget_actuel, budget.Masse_salariale);
                        if (domicile != null)
                        {
                            domicile.Budget = budget.Budget_actuel;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("simuAffluence"));
            }
        }

        /// <summary>
        /// Met la salle d'une équipe en travaux, ou l'en sort
        /// </summary>
        public static void setEnTravaux(int id_equipe, int id_salle, bool en_travaux)
        {
            Salle_DAO.ModifierTravaux(id_salle, en_travaux);
        }

        /// <summary>
        /// Enregistre les propriétés d'une salle (ses tribunes après des travaux ...)
        /// </summary>
        public static void UpdateProprietes(SalleXML salle)
        {
            Salle_DAO.UpdateSalle(salle);
        }

        /// <summary>
        /// Des travaux de la durée donnée (en jours) sur une tribune de la salle du club : la tribune et la salle sont en
        /// travaux dès aujourd'hui, et à leur fin la tribune est construite, ou prend la capacité et le confort donnés
        /// </summary>
        public static void LancerDesTravaux(int id_equipe, int couronne, string direction, int capacite, int confort, int duree)
        {
            try
            {
                SalleXML salle = EquipesClubs_SVC.RechercherEquipeParId(id_equipe).Salle;
                salle.setEtatTravauxTribune(couronne, direction, true);
                salle.setTempsTravauxTribune(couronne, direction, duree);
                salle.setDateDebutTravauxTribune(couronne, direction, Partie_Memoire.DateActuelle);
                // Une tribune à construire a dès le début la capacité et le confort de ses travaux : à leur fin, elle est seulement construite
                if (!salle.getEtatConstructionTribune(couronne, direction))
                {
                    salle.setTribuneCapacite(couronne, direction, capacite);
                    salle.setTribuneConfort(couronne, direction, confort);
                }
                UpdateProprietes(salle);
                setEnTravaux(id_equipe, salle.IdSalle, true);
                Evenements_SVC.AjouterEvenement(0, salle.getDateFinTravauxTribune(couronne, direction), new FinDesTravaux(), id_equipe, couronne, 0, capacite, confort, 0, 0, 0, 0, direction);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LancerDesTravaux"));
            }
        }

        /// <summary>
        /// Le club demande à ses dirigeants d'agrandir sa salle, pour le coût donné ; ils répondent dans 4 à 6 jours, comme
        /// un joueur à une offre de contrat : faute de budget si celui du club ne couvre pas le coût, sinon ils acceptent
        /// deux fois sur trois et la salle passe en travaux
        /// </summary>
        public static void DemanderAgrandissementSalle(int id_equipe, int cout)
        {
            try
            {
                FonctionEvenement reponse;
                if (Budgets_SVC.GetBudgetActuelByIdEquipe(id_equipe) < cout)
                    reponse = new SimuAgrandissementSalleBudgetInsufisant();
                else if (Partie_Memoire.random.Next(0, 3) == 0)
                    reponse = new SimuAgrandissementSalleRefuse();
                else
                    reponse = new SimuAgrandissementSalleAccepte();
                Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(Partie_Memoire.random.Next(4, 7)), reponse, id_equipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DemanderAgrandissementSalle"));
            }
        }

        /// <summary>
        /// Une nouvelle saison : les recettes des salles repartent de zéro
        /// </summary>
        public static void initSallesNouvelleSaison()
        {
            try
            {
                foreach (SalleXML salle in Salle_DAO.RechercherToutesLesSalles())
                {
                    Salle_DAO.UpdateSalle(new SalleXML(salle.IdEquipe, salle.IdSalle, salle.NomSalle, salle.ProprietesStr, salle.AffluenceStr, SalleXML.initRecettesSalle(), salle.IdVille));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("initSallesNouvelleSaison"));
            }
        }

        /// <summary>
        /// L'archivage d'une saison : les affluences des salles repartent de zéro
        /// </summary>
        public static void SupprimerTableAffluence()
        {
            try
            {
                foreach (SalleXML salle in Salle_DAO.RechercherToutesLesSalles())
                {
                    salle.resetAffluenceMatch();
                    Salle_DAO.UpdateSalle(salle);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTableAffluence"));
            }
        }
    }
}
