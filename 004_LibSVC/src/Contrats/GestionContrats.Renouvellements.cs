using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Contrats;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Partie;
using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibLOCA;
using LibSVC.Joueurs;
using LibSVC.Design;
using LibMETIER.Evenements;
using LibSVC.Equipes;
using LibMETIER.Competitions.Clubs;
using LibSVC.Messageries;
using LibSVC.Contrats;
using LibCONSTANTES.Competitions.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Equipes.Clubs;

using LibSVC.Comparaisons;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibCONSTANTES.Joueurs;
using LibSVC.Evenements;
using LibMETIER.Contrats.ExceptionMELTANIA;

namespace LibSVC.Contrats
{   
    public partial class GestionContrats
    {
        #region MELTANIA

        #region Designated

        /// <summary>
        /// Builds the renewal offer for a designated player. The base salary is 25% of the cap
        /// before the exception adjusts it. Returns null when a type-1 exception cannot fit under
        /// the cap.
        /// </summary>
        private static ContratJoueur cr_MELTANIA_contratDesigned(ContratJoueurMELTANIA ancien_contrat,int masseSalarialeEquipe)
        {
            Contrat_Designated_Player contrat = new Contrat_Designated_Player();
            try
            {
                Random dice = Partie_Memoire.random;

                #region Données Contrat

                contrat.Id_equipe = ancien_contrat.Id_equipe;
                contrat.Id_joueur = ancien_contrat.Id_joueur;

                contrat.Accepte = 2;
                contrat.SalaireAnnuel = Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP * 0.25);
                contrat.TypeContrat = 34;
                contrat.TypeException = ContratMELTANIA_SVC.ChoixExceptionPourRenouvellement(ancien_contrat);

                // The exception is looked up from the proposed salary, and VerifSalaire may then
                // change that salary. Keep this order, because the cap check below relies on the
                // adjusted value.
                ExceptionMELTANIA exception = ContratMELTANIA_SVC.RechercheExceptionByConstante(contrat.SalaireAnnuel, ancien_contrat);
                contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, dice);

                // Only exception type 1 is bound by the cap. For it, team payroll plus the salary
                // must stay strictly below SALARY_CAP.
                if(exception.TypeException == 1)
                {
                    if(masseSalarialeEquipe+contrat.SalaireAnnuel >= MELTANIA_CONSTANTES.SALARY_CAP)
                    {
                        // The salary is reduced to the room left under the cap, then re-validated
                        // by the exception. If no room is left, or the validated amount still
                        // reaches the cap, no contract is made and null is returned.
                        contrat.SalaireAnnuel = Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP-masseSalarialeEquipe);
                        contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, dice);

                        if(contrat.SalaireAnnuel <= 0 || masseSalarialeEquipe+contrat.SalaireAnnuel >= MELTANIA_CONSTANTES.SALARY_CAP)
                        {
                            return null;
                        }
                    }
                }

                contrat.DateDebutContrat = new DateTime(Partie_Memoire.DateActuelle.Year, 8, 2);
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;

                // The contract ends on 1 July, Duree_max years after the current year. For
                // example, a current year of 2020 with Duree_max 4 ends on 1 July 2024.
                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(exception.Duree_max).Year, 7, 1);

                contrat.Statut = ancien_contrat.Statut;
                contrat.Responsabilite = ancien_contrat.Responsabilite;

                contrat.Promesse = 5;
                // The bounds are scaled by 10 to draw an integer, and the draw is divided back by
                // 10 as a float, so the raise keeps its tenths. For example, bounds 0.5 and 2.5
                // draw 5..24, giving 0.5 to 2.4. The upper bound is exclusive.
                contrat.Augmentation_annuelle = (float)(dice.Next((int)(exception.Augmentation_min * 10), (int)(exception.Augmentation_max * 10)) / 10f);

                contrat.Prime = dice.Next(0, ancien_contrat.Prime);
                contrat.Victoire_championnat = ancien_contrat.Victoire_championnat;

                #endregion

                Contrats_SVC.PersistContratJoueur(contrat);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            // On an exception the partly filled contract is still returned, even though it was not
            // persisted. Callers only receive null from the cap check.
            return contrat;
        }

        #endregion Designated

        #region Rookie

        /// <summary>
        /// Builds the rookie-scale renewal offer. The base is 30% of the cap, with a fixed
        /// exception code of 20, status 0 and responsibility 1.
        /// </summary>
        private static ContratJoueur cr_MELTANIA_contratRoseRule(ContratJoueurMELTANIA ancien_contrat, int masseSalarialeEquipe)
        {
            Contrat_RoseRule contrat = new Contrat_RoseRule();

            try
            {
                Random dice = Partie_Memoire.random;
                #region Données Contrat

                contrat.Id_equipe = ancien_contrat.Id_equipe;
                contrat.Id_joueur = ancien_contrat.Id_joueur;

                contrat.Accepte = 2;
                contrat.SalaireAnnuel = Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP * 0.3);
                contrat.TypeContrat = 33;
                contrat.TypeException = 20;

                 ExceptionMELTANIA exception = ContratMELTANIA_SVC.RechercheExceptionByConstante(contrat.SalaireAnnuel, ancien_contrat);
                contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, dice);

                if(exception.TypeException == 1)
                {
                    if(masseSalarialeEquipe+contrat.SalaireAnnuel >= MELTANIA_CONSTANTES.SALARY_CAP)
                    {
                        contrat.SalaireAnnuel = Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP-masseSalarialeEquipe);
                        contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, dice);

                        if(contrat.SalaireAnnuel <= 0 || masseSalarialeEquipe+contrat.SalaireAnnuel >= MELTANIA_CONSTANTES.SALARY_CAP)
                        {
                            return null;
                        }
                    }
                }

                contrat.DateDebutContrat = new DateTime(Partie_Memoire.DateActuelle.Year, 8, 2);
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;

                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(exception.Duree_max).Year, 7, 1);

                contrat.Statut = 0;
                contrat.Responsabilite = 1;

                contrat.Promesse = 5;
                contrat.Augmentation_annuelle = (float)(dice.Next((int)(exception.Augmentation_min * 10), (int)(exception.Augmentation_max * 10)) / 10f);

                contrat.Prime = dice.Next(0, ancien_contrat.Prime);
                contrat.Victoire_championnat = ancien_contrat.Victoire_championnat;

                #endregion

                Contrats_SVC.PersistContratJoueur(contrat);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            return contrat;
        }
        #endregion Rookie

        #region Normal

        /// <summary>
        /// Builds a standard renewal whose salary tier comes from the player's average compared
        /// with the competition thresholds. The tiers go star+1, star, upper half of good, good,
        /// substitute, and weak. A better tier means a higher pay band and a longer term.
        /// </summary>
        private static ContratJoueur cr_MELTANIA_contratAncien(ContratJoueurMELTANIA ancien_contrat, Joueur joueur, CompetitionNiveauMoyenPro niveauCompetition,int salaireAnnuelMaxSelonCap,int masseSalarialeEquipe)
        {
            Contrat_Normal_AncienJoueur contrat = new Contrat_Normal_AncienJoueur();
            
            try
            {
                Random dice = Partie_Memoire.random;

                #region DONNEES CONTRAT

                contrat.Id_equipe = ancien_contrat.Id_equipe;
                contrat.Id_joueur = ancien_contrat.Id_joueur;

                contrat.Accepte = 2;

                int nbAnneesContrat = 0;
                // The maximum salary depends on the years completed in competition 44.
                int salaireMaxJoueur = ContratMELTANIA_SVC.RechercherSalaireMaximum(joueur.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID, true).AnneesEffectuees, ancien_contrat);

                if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1)
                {
                    // Random.Next excludes its upper bound, so the coefficient runs from 0.95 to
                    // 0.99.
                    double coef_salaire_star = (double)dice.Next(95, 100) / 100;
                    contrat.SalaireAnnuel = (int)(coef_salaire_star * salaireMaxJoueur);
                    nbAnneesContrat = 5;
                }
                else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                {
                    double coef_salaire_star = (double)dice.Next(87, 100) / 100;
                    contrat.SalaireAnnuel = (int)(coef_salaire_star * salaireMaxJoueur);
                    nbAnneesContrat = 5;
                }
                else if (joueur.EtatCivil.Moyenne >= (niveauCompetition.Min_bon + niveauCompetition.Max_bon) / 2)
                {
                    double coef_salaire_bon = (double)dice.Next(100, 120) / 100;
                    contrat.SalaireAnnuel = (int)(coef_salaire_bon * niveauCompetition.SalaireAnnuelBon);
                    nbAnneesContrat = 3;
                }
                else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_bon)
                {
                    double coef_salaire_bon = (double)dice.Next(80, 105) / 100;
                    contrat.SalaireAnnuel = (int)(coef_salaire_bon * niveauCompetition.SalaireAnnuelBon);
                    nbAnneesContrat = 3;
                }
                else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_remplacant)
                {
                    double coef_salaire_remplacant = (double)dice.Next(80, 120) / 100;
                    contrat.SalaireAnnuel = (int)(coef_salaire_remplacant * niveauCompetition.SalaireAnnuelRemplacant);
                    
                    nbAnneesContrat = 2;
                }
                else
                {
                    double coef_salaire_mauvais = (double)dice.Next(70, 130) / 100;
                    contrat.SalaireAnnuel = (int)(coef_salaire_mauvais * niveauCompetition.SalaireAnnuelMauvais);
                    nbAnneesContrat = 1;
                }

                // Clamping only applies when a positive cap limit was passed. A value of 0 or less
                // means no limit.
                if(salaireAnnuelMaxSelonCap > 0 && contrat.SalaireAnnuel > salaireAnnuelMaxSelonCap)
                {
                    contrat.SalaireAnnuel = salaireAnnuelMaxSelonCap;
                }

                contrat.TypeContrat = 30;
                contrat.TypeException = ContratMELTANIA_SVC.ChoixExceptionPourRenouvellement(ancien_contrat);

                ExceptionMELTANIA exception = ContratMELTANIA_SVC.RechercheExceptionByConstante(contrat.SalaireAnnuel, ancien_contrat);
                contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, dice);

                if(exception.TypeException == 1)
                {
                    if(masseSalarialeEquipe+contrat.SalaireAnnuel >= MELTANIA_CONSTANTES.SALARY_CAP)
                    {
                        contrat.SalaireAnnuel = Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP-masseSalarialeEquipe);
                        contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, dice);

                        if(contrat.SalaireAnnuel <= 0 || masseSalarialeEquipe+contrat.SalaireAnnuel >= MELTANIA_CONSTANTES.SALARY_CAP)
                        {
                            return null;
                        }
                    }
                }

                contrat.DateDebutContrat = new DateTime(Partie_Memoire.DateActuelle.Year, 7, 2);
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;

                // The term is the shorter of the tier length and the exception's Duree_max.
                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(Math.Min(exception.Duree_max, nbAnneesContrat)).Year, 7, 1);

                contrat.Statut = 4;
                contrat.Responsabilite = 5;

                contrat.Promesse = (byte)dice.Next(1, 4);
                // The upper bound uses Augmentation_max * 5 rather than * 10, so the range is
                // narrower than in the other MELTANIA builders. If max*5 falls below min*10,
                // Random.Next throws ArgumentOutOfRangeException, which is logged, and the unsaved
                // contract is still returned.
                contrat.Augmentation_annuelle = (float)(dice.Next((int)(exception.Augmentation_min * 10), (int)(exception.Augmentation_max * 5)) / 10f);

                contrat.Prime = dice.Next(0, ancien_contrat.Prime);
                contrat.Victoire_championnat = ancien_contrat.Victoire_championnat;

                #endregion

                Contrats_SVC.PersistContratJoueur(contrat);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            return contrat;
        }

        #endregion Normal

        #region Simple

        /// <summary>
        /// Renews a non-MELTANIA contract by copying the old terms. The length is 2 years when the old
        /// contract lasted 28 or more (months, by the thresholds), 1 to 2 years when it lasted 16
        /// or more, and otherwise 1 year.
        /// </summary>
        private static void contratRenouvellementSimple(ContratJoueurSimple ancien_contrat, EquipeClub equipe)
        {
            try
            {
                ContratJoueurSimple contrat_joueur = new ContratJoueurSimple();

                Random dice = Partie_Memoire.random;

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(ancien_contrat.Id_joueur);

                contrat_joueur.Id_joueur = ancien_contrat.Id_joueur;
                contrat_joueur.Id_equipe = ancien_contrat.Id_equipe;
                contrat_joueur.Accepte = 2;

                contrat_joueur.TypeContrat = 0;
                contrat_joueur.TypeException = 0;

                contrat_joueur.DateDebutContrat = new DateTime(Partie_Memoire.DateActuelle.Year, 7, 2);
                contrat_joueur.DateEmissionContrat = Partie_Memoire.DateActuelle;

                int nb_mois = 0;

                if (ancien_contrat.Duree >= 28)
                {
                    nb_mois = 24;
                }
                else if(ancien_contrat.Duree >= 16)
                {
                    nb_mois = dice.Next(1, 3) * 12;
                }
                else
                {
                    nb_mois = 12;
                }

                // nb_mois is always a multiple of 12 here, so the rounding is exact. The clamp
                // below guards the minimum of one year.
                int nbAnnees = Convert.ToInt32(Math.Round(nb_mois / 12.0,0));

                if (nbAnnees < 1)
                {
                    nbAnnees = 1;
                }

                contrat_joueur.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(nbAnnees).Year, 7, 1);

                // The salary moves by -4% to +4.9% (dice.Next(-40, 50) thousandths). The bonus,
                // title and raise lines below move by -8% to +9.9% the same way.
                contrat_joueur.SalaireAnnuel = Convert.ToInt32(ancien_contrat.SalaireAnnuel * (1 + (dice.Next(-40, 50) / 1000.0)));

                contrat_joueur.Liberation_non_qualification_europe = ancien_contrat.Liberation_non_qualification_europe;
                contrat_joueur.Liberation_relegation = ancien_contrat.Liberation_relegation;
                contrat_joueur.Logement = ancien_contrat.Logement;
                contrat_joueur.Victoire_championnat = Convert.ToInt32(ancien_contrat.Victoire_championnat * (1 + (dice.Next(-80, 100) / 1000.0)));
                contrat_joueur.Victoire_coupe = Convert.ToInt32(ancien_contrat.Victoire_coupe * (1 + (dice.Next(-80, 100) / 1000.0)));
                contrat_joueur.Voiture = ancien_contrat.Voiture;
                contrat_joueur.Logement = ancien_contrat.Logement;
                contrat_joueur.Prime = Convert.ToInt32(ancien_contrat.Prime * (1 + (dice.Next(-80, 100) / 1000.0)));

                contrat_joueur.Augmentation_annuelle = ancien_contrat.Augmentation_annuelle * (1 + (dice.Next(-80, 100) / 1000f));

                contrat_joueur.Promesse = ancien_contrat.Promesse;
                contrat_joueur.Responsabilite = ancien_contrat.Responsabilite;
                contrat_joueur.Statut = ancien_contrat.Statut;

                Contrats_SVC.PersistContratJoueur(contrat_joueur);
                
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion Simple

        #region Renouvellements des équipes

        /// <summary>
        /// Les contrats en cours de l'équipe qui finissent avant la saison prochaine (avant le 1er
        /// août de l'an prochain) et que rien ne prolonge encore, des joueurs qui valent au moins un
        /// remplaçant du niveau de l'équipe : ceux que l'équipe veut garder
        /// </summary>
        private static List<ContratJoueur> RechercherLesContratsARenouveler(List<ContratJoueur> contrats, CompetitionNiveauMoyen niveau_equipe)
        {
            DateTime limite = new DateTime(Calculs.GetAnneeDebut() + 1, 8, 1);
            return contrats.Where(u => u != null && u.Accepte == 0 && u.DateFinContrat < limite
                && Contrats_SVC.rechercherContratSigneJoueur(u.Id_joueur) == null
                && !Contrats_SVC.isContractSentBetweenPlayerTeam(u.Id_joueur, u.Id_equipe)
                && (niveau_equipe == null || Joueurs_SVC.RechercherJoueurParId(u.Id_joueur).EtatCivil.Moyenne >= niveau_equipe.Min_remplacant)).ToList();
        }

        /// <summary>
        /// Le joueur répondra à l'offre de prolongation : dans 2 à 4 jours dans un championnat
        /// jouable, le lendemain sinon (les événements du jour sont déjà pris)
        /// </summary>
        private static void PrevoirLaReponseDuJoueur(int id_joueur, bool est_jouable)
        {
            if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", id_joueur).Count == 0)
            {
                DateTime date = Partie_Memoire.DateActuelle.AddDays(est_jouable ? Partie_Memoire.random.Next(2, 5) : 1);
                Evenements_SVC.AjouterEvenement(0, date, new ChoisirContrat(), id_joueur, 0, 0, 0, 0, 0, 0, 0, 0, "");
            }
        }

        /// <summary>
        /// Une équipe de la ligue MELTANIA propose de prolonger les joueurs qu'elle veut garder : une
        /// star en fin de contrat de rookie devient joueur désigné (selon la règle Rose s'il y a
        /// droit) si l'équipe n'en a pas, les autres reçoivent un contrat normal de la ligue
        /// </summary>
        public static void RenouvelerEquipeMELTANIA(EquipeClub equipe, List<ContratJoueur> contrats, CompetitionNiveauMoyen niveau_equipe, CompetitionNiveauMoyen niveau_competition, Competition competition, bool est_jouable)
        {
            try
            {
                foreach (ContratJoueur ancien in RechercherLesContratsARenouveler(contrats, niveau_equipe).Where(u => u is ContratJoueurMELTANIA))
                {
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(ancien.Id_joueur);
                    int masse = Contrats_SVC.RechercherSommeSalaireParEquipe(equipe.IdEquipe) * 12;
                    ContratJoueur offre = null;
                    if (ancien is Contrat_Rookie_scale && niveau_competition != null && joueur.EtatCivil.Moyenne >= niveau_competition.Min_star
                        && ContratMELTANIA_SVC.PossibilitePromouvoirDesignedPlayer(equipe.IdEquipe))
                    {
                        offre = ContratMELTANIA_SVC.EligibleALaRoseRule(joueur.EtatCivil.IdJoueur)
                            ? cr_MELTANIA_contratRoseRule((ContratJoueurMELTANIA)ancien, masse)
                            : cr_MELTANIA_contratDesigned((ContratJoueurMELTANIA)ancien, masse);
                    }
                    if (offre == null && niveau_competition is CompetitionNiveauMoyenPro)
                        offre = cr_MELTANIA_contratAncien((ContratJoueurMELTANIA)ancien, joueur, (CompetitionNiveauMoyenPro)niveau_competition, MELTANIA_CONSTANTES.SALARY_CAP - masse, masse);
                    if (offre != null)
                        PrevoirLaReponseDuJoueur(joueur.EtatCivil.IdJoueur, est_jouable);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Une équipe hors de la ligue MELTANIA propose de prolonger les joueurs qu'elle veut garder,
        /// aux conditions de leur contrat
        /// </summary>
        public static void RenouvelerEquipeNonMELTANIA(EquipeClub equipe, List<ContratJoueur> contrats, CompetitionNiveauMoyen niveau_equipe, CompetitionNiveauMoyen niveau_competition, Competition competition, bool est_jouable)
        {
            try
            {
                foreach (ContratJoueur ancien in RechercherLesContratsARenouveler(contrats, niveau_equipe).Where(u => u is ContratJoueurSimple))
                {
                    contratRenouvellementSimple((ContratJoueurSimple)ancien, equipe);
                    PrevoirLaReponseDuJoueur(ancien.Id_joueur, est_jouable);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion Renouvellements des équipes

        #endregion MELTANIA

        #region Envoyer Contrat 5 Majeur

        /// <summary>
        /// Sends an offer to a starter, persists it, and schedules a "choisir_contrat" decision 2
        /// to 4 days out. The decision is always scheduled for a transfer, and otherwise only if
        /// none is pending for the player. It may also spread a rumour (1 in 4), notify followers,
        /// and count the offer on the open transfer.
        /// </summary>
        public static void EnvoyerContratJoueur5Majeur(int sal, int idj, int idt, int valmax, int id_transfert)
        {
            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
               
                #region DONNEES CONTRAT

                DateTime today_date = Partie_Memoire.DateActuelle;
                Random dice = Partie_Memoire.random;
                
                // The yearly salary is split into months and rounded. For example, 30000 / 12 =
                // 2500, then 500 to 1499 is added.
                int salaire = Convert.ToInt32(Math.Round(Convert.ToDouble(sal /12.0),0)) + dice.Next(500, 1500);

                bool droitimage = (dice.Next(0, 2) == 1 ? true : false);
                bool libcas = droitimage;
                int libelimine = 0;
                // The term is 1 or 2 years, because the upper bound is exclusive.
                int nbAnneesContrat = dice.Next(1, 3);
                DateTime DateFin = new DateTime(today_date.AddYears(nbAnneesContrat).Year,7,1);
                byte voiture = 0;

                if ( dice.Next(0, 3) == 1 )
                {
                    voiture = (byte)dice.Next(4, 6);
                }

                byte logement = 0;

                if (dice.Next(0, 2) == 1 )
                {
                    logement = (byte)dice.Next(0, 2);
                }

                byte augmentation = (byte)dice.Next(0, 6);

                int champion = dice.Next(0, 200000);
                int coupe = dice.Next(0, 200000);

                if (dice.Next(0, 3) == 1)
                {
                    libelimine = valmax;
                }

                // dice.Next(0, 1) always returns 0, so this flag is always false.
                bool libqualif = (dice.Next(0, 1) == 1 ? true : false);
                bool relegation = (dice.Next(0, 2) == 1 ? true : false);
                int prime = 0;

                if (dice.Next(0, 3) == 1)
                {
                    prime = dice.Next(0, 2);
                }

                #endregion

                ContratJoueurSimple cont = new ContratJoueurSimple(idj, idt, 0, today_date, DateFin, salaire, droitimage, libcas, logement, augmentation, voiture, 2, today_date, 0, champion, coupe, libelimine, libqualif, relegation, prime, 0);

                Contrats_SVC.PersistContratJoueur(cont);

                // A transfer offer always schedules its own decision event. Without a transfer, a
                // second event for the same player is avoided.
                if (id_transfert > 0 || Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", idj).Count == 0)
                {
                    DateTime date_evenement = Partie_Memoire.DateActuelle.AddDays(dice.Next(2, 5));
                    Evenements_SVC.AjouterEvenement(0, date_evenement, new ChoisirContrat(), idj, id_transfert, 0, 0, 0, 0, 0, 0, 0, "");
                }

                if (dice.Next(0, 4) == 1)
                {
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(idt);
                    Messagerie_SVC.EnvoyerRumeurDeSignature(joueur, (EquipeClub) equipe, cont, null);
                }

                if(JoueursSuivis_SVC.isJoueurSuivi(idj))
                {
                    string nom_expediteur =  Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    string prefixe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                    string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_11_0"+prefixe).Replace("#j1",joueur.EtatCivil.NomCourt).Replace("#t1",Equipes_SVC.RechercherEquipeParId(idt).NomCourtEquipe);

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,nom_expediteur,sujet,11,0,idj,idt,0,0,0,0,0,0);
                }

                if(id_transfert > 0)
                {
                    // This assumes a transfer in progress exists for this player and team. If it
                    // returns null, the exception is caught and logged after the contract has
                    // already been saved.
                    Transfert transfert = LibDAO.Contrats.Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(idj,idt);
                    transfert.Accepte += 1;
                    LibDAO.Contrats.Transfert_DAO.UpdateInsertObjetTransfert(transfert);
                }
            }
            catch(Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion Envoyer Contrat 5 Majeur

        #region Envoyer Contrats Espoirs

        /// <summary>
        /// Offers youth contracts to the top-potential players of the associated youth team. By
        /// default 0 to 2 recruits are chosen. A pro roster under 5 players forces 4 recruits, and
        /// under 8 forces 3. Nothing happens if there is no youth team.
        /// </summary>
        public static void Send_Espoir(EquipeClub equipe_pro, double salaire_par_recrue)
        {
            Random dice = Partie_Memoire.random;
            int nb_recrues = 1;

            nb_recrues += dice.Next(-1, 2);

            if (equipe_pro.ListeJoueurs.Count < 5)
            {
                nb_recrues = 4;
            }
            else if (equipe_pro.ListeJoueurs.Count < 8)
            {
                nb_recrues = 3;
            }

            EquipeClub equipe_espoir = EquipesClubs_SVC.RechercherEquipeEspoirAssociee(equipe_pro.IdEquipe);

            if (equipe_espoir != null)
            {
                List<Joueur> liste_candidats = new List<Joueur>();

                for (int i = 0; i < equipe_espoir.ListeJoueurs.Count; i++)
                {
                    liste_candidats.Add(Joueurs_SVC.RechercherJoueurParId(equipe_espoir.ListeJoueurs[i]));
                }

                // Sorting before the loop makes the first nb_recrues entries the recruits. Any
                // candidate beyond that index is skipped.
                liste_candidats.Sort(ComparaisonJoueurs.TrierJoueursParPotentiel);

                for (int i = 0; i < liste_candidats.Count; i++)
                {
                    if (i < nb_recrues)
                    {
                        // The try is inside the loop, so a failure on one recruit is logged and
                        // the remaining recruits are still processed.
                        try
                        {
                            
                            int id_joueur = liste_candidats[i].EtatCivil.IdJoueur;
                            DateTime today_date = Partie_Memoire.DateActuelle;

                            #region DONNEES CONTRAT

                            int salaire = 1200;

                            int nbAnneesContrat = dice.Next(1, 4);
                            DateTime DateFin = new DateTime(today_date.AddYears(nbAnneesContrat).Year, 7, 1);

                            int prime = 0;

                            if (dice.Next(0, 3) == 1)
                            {
                                prime = dice.Next(1, 4);
                            }

                            byte augmentation = 6;
                            byte voiture = (byte)dice.Next(0, 6);

                            byte primes = 0;

                            if (dice.Next(0, 6) == 1)
                            {
                                primes = (byte)dice.Next(0, 6);
                            }

                            #endregion

                            ContratJoueurSimple cont = new ContratJoueurSimple(id_joueur, equipe_pro.IdEquipe, 0, today_date, DateFin, salaire, false, false, (byte)augmentation, (byte)voiture, (byte)prime, 2, today_date, 0, 0, 0, 0, false, false, (float)primes, 0);

                            Contrats_SVC.PersistContratJoueur(cont);

                            // The decision event is scheduled 4 to 6 days out, and only when none
                            // is already pending for this player.
                            if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", id_joueur).Count == 0)
                            {
                                DateTime date_evenement = Partie_Memoire.DateActuelle;
                                date_evenement = date_evenement.AddDays(dice.Next(4, 7));
                               
                                Evenements_SVC.AjouterEvenement(0, date_evenement.Day, date_evenement.Month, date_evenement.Year, new ChoisirContrat(), id_joueur, 0, 0, 0, 0, 0, 0, 0, 0, "");

                            }
                        }
                        catch (Exception ex)
                        {
                            Monitoring.Exception(ex, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
                        }
                    }
                }
            }
        }

        #endregion Envoyer Contrats Espoirs

        #region Réception des contrats

        #region SEND Contrat

        /// <summary>
        /// Currently delegates to the simple-contract path for every competition.
        /// </summary>
        public static bool Send_Contrat(BesoinJoueurEquipe bje, EquipeClub equipe, int id_joueur, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau)
        {
            return Send_Contrat_Simple(bje, equipe, id_joueur, periode, competition, niveau);
        }
        #endregion SEND Contrat
        #endregion Réception des contrats
    }
}
