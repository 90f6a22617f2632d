using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Contrats;
using LibDAO.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs.Jeunes;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Objectifs;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace LibSVC.Equipes.Clubs
{
    public class Budgets_SVC
    {
        #region Declaration

        private const string nomClasse = "Budget_SVC";
        private const int idChampionnatMeltania = 44;

        #endregion

        #region Methode public
        /// <summary>
        /// Sert a calculer le budget des equipes professionnelle en fin de saison
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="bud"></param>
        /// <param name="satis"></param>
        /// <returns>int</returns>
        public static int EvolutionBudgetFinSaisonByEquipePro(EquipeClub equipe, Budget bud, Satisfaction satis)
        {
            double result = 0;
            try
            {
                double reputation = 0;
                double comptour = 0;

                Random random = Partie_Memoire.random;

                List<Objectif> ListeObj = LibDAO.Objectifs.Objectif_DAO.RechercheTousLesObjectifsByEquipe(satis.Id_equipe);
                byte noteSatis = 0;
                // Each objective contributes a multiplier near 1.0 scaled by its weight: weight 1
                // uses the first-competition curve, weight 2 counts fully, 3, 4 and 5 count for
                // 0.85, 0.6 and 0.5, any other weight is ignored.
                for (int i = 0; i < ListeObj.Count; i++)
                {
                    noteSatis = ListeObj[i].Note_satisfaction;
                    switch (ListeObj[i].Poid_competition)
                    {
                        case 1:
                            reputation = reputation + EvolutionCompetititionPremiere(noteSatis, bud.Budget_init);
                            comptour = comptour + 1;
                            break;
                        case 2:
                            reputation = reputation + EvolutionCompetititionAutre(noteSatis, bud.Budget_init);
                            comptour = comptour + 1;
                            break;
                        case 3:
                            reputation = reputation + 0.85 * EvolutionCompetititionAutre(noteSatis, bud.Budget_init);
                            comptour = comptour + 0.85;
                            break;
                        case 4:
                            reputation = reputation + 0.6 * EvolutionCompetititionAutre(noteSatis, bud.Budget_init);
                            comptour = comptour + 0.6;
                            break;
                        case 5:
                            reputation = reputation + 0.5 * EvolutionCompetititionAutre(noteSatis, bud.Budget_init);
                            comptour = comptour + 0.5;
                            break;
                        default:
                            break;
                    }

                }

                // Weights of cases 3 to 5 are added to comptour so the sum becomes a weighted
                // average factor; with no weighted objective, reputation stays 0 and the new
                // budget is 0 before adjustments.
                if (comptour != 0)
                {
                    reputation = reputation / comptour;
                }

                // Example: two objectives of weight 1 and 4 with factors 1.0 and 0.95 give (1.0 +
                // 0.57) / 1.6 = 0.98125, so a 10,000,000 initial budget becomes 9,812,500 before
                // tax and carry-over.
                result = reputation * bud.Budget_init;

                // Luxury tax is computed on twelve times the monthly player payroll (coach
                // excluded), then subtracted from next season's budget; luxEuros of zero leaves
                // the result unchanged and sends no message.
                int luxEuros = ContratMELTANIA_SVC.LuxuryTaxeAPayer((RechercherSalaireParEquipe(bud.Id_equipe, false) * 12));
                result = result - luxEuros;

                //Envoi du message de luxury tax a l'equipe du joueur
                if (bud.Id_equipe == Partie_Memoire.Equipe_id && luxEuros > 0)
                {
                    int luxeDepassement = ContratMELTANIA_SVC.DeCombienOnDepasseLaLuxuryTaxe(RechercherSalaireParEquipe(bud.Id_equipe, false));
                    string expediteur = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    const byte sujetId = 112;

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, Localisation.GetStringFromResources("SUJET_MESSAGE_112"), sujetId, "", luxEuros, luxeDepassement, 0, 0, 0, 0, 0, 0);
                }

                // The MELTANIA branch uses a narrower carry-over (3%) than other leagues and then
                // clamps the result between 95% of BUDGET_TEAM_SOUS_SALARY and 105% of
                // BUDGET_TEAM_SOUS_TAX, so satisfaction and luxury tax can only move an MELTANIA budget
                // inside that band.
                if (equipe.ChampionnatId == idChampionnatMeltania)
                {
                    if (bud.Budget_actuel > 0.03 * bud.Budget_init)
                    {
                        result = result + bud.Budget_init * 0.03;
                    }
                    else if (bud.Budget_actuel < -0.03 * bud.Budget_init)
                    {
                        result = result - bud.Budget_init * 0.03;
                    }

                    if (result < (MELTANIA_CONSTANTES.BUDGET_TEAM_SOUS_SALARY * 0.95))
                        result = (MELTANIA_CONSTANTES.BUDGET_TEAM_SOUS_SALARY * 0.95);
                    else if (result > (MELTANIA_CONSTANTES.BUDGET_TEAM_SOUS_TAX * 1.05))
                        result = (MELTANIA_CONSTANTES.BUDGET_TEAM_SOUS_TAX * 1.05);
                }
                else if (bud.Budget_init < 15000000)
                {
                    if (bud.Budget_actuel > (0.08 * bud.Budget_init))
                    {
                        result = result + bud.Budget_init * 0.08;
                    }
                    else if (bud.Budget_actuel < -(0.07 * bud.Budget_init))
                    {
                        result = result - bud.Budget_init * 0.07;
                    }
                }
                else
                {
                    if (bud.Budget_actuel > (0.05 * bud.Budget_init))
                    {
                        result = result + bud.Budget_init * 0.05;
                    }
                    else if (bud.Budget_actuel < -(0.05 * bud.Budget_init))
                    {
                        result = result - bud.Budget_init * 0.05;
                    }
                }

                //Licencier le coach si le club est en deficit
                if (bud.Budget_actuel < -(0.07 * bud.Budget_init) && bud.Id_equipe > 0 && bud.Id_equipe == Partie_Memoire.Equipe_id)
                {
                    Coach coach = Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id);
                    Contrat contratCoach = Contrats_SVC.RechercherContratCoachEnCours(coach.IdCoach, 0);
                    if (contratCoach != null)
                    {
                        if (Partie_Memoire.DateActuelle - contratCoach.DateDebutContrat > TimeSpan.FromDays(210))//il doit etre engage depuis plusieurs mois avant de le licencier 
                        {
                            Contrats_SVC.LicencierCoach(coach, bud.Id_equipe, 2);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and the method returns whatever result held when it was
                // thrown, possibly 0 or a partial figure.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Budget_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(EvolutionBudgetFinSaisonByEquipePro)));
            }
            return (int)Math.Round(result, 0);
        }
        /// <summary>
        /// Sert à calculer le budget d'une équipe jeune en fin de saison
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="bud"></param>
        /// <param name="satis"></param>
        /// <returns></returns>
        public static int EvolutionBudgetFinSaisonByEquipeJeunes(EquipeClub equipe, Budget bud, Satisfaction satis, Competition competition, List<RepartitionBudgetJeunes> _repartitionsCompetition)
        {
            double result = 0;
            try
            {
                Random random = Partie_Memoire.random;
                result = RechercherLeBudgetJeunePourLaSaisonProchaine(equipe, competition, bud, _repartitionsCompetition);

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Budget_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(EvolutionBudgetFinSaisonByEquipeJeunes)));
            }
            return (int)Math.Round(result, 0);
        }

        /// <summary>
        /// Creer le budget d'une equipe de professionnel au debut d'une nouvelle saison
        /// </summary>
        /// <param name="equ"></param>
        /// <param name="budget"></param>
        public static void GererBudgetNextSaisonPro(EquipeClub equ, Budget budget)
        {
            try
            {
                Random random = Partie_Memoire.random;

                double budgetMoyen = RechercherBudgetMoyenParChampionnat(equ.ChampionnatId);
                // Budgets at or below 75% of the league average are lifted to 92% of it (MELTANIA clubs
                // to the minimum team salary) before the split, so weak clubs do not fall further
                // behind.
                if (budget.Budget_init <= (0.75 * budgetMoyen))
                {
                    if (equ.ChampionnatId == idChampionnatMeltania)
                        budget.Budget_init = MELTANIA_CONSTANTES.MINIMUM_TEAM_SALARY;
                    else
                        budget.Budget_init = Convert.ToInt32(Math.Round(0.92 * budgetMoyen, 0));
                }

                // The integer division drops the last two digits; each line is a percentage of the
                // initial budget, e.g. 10,000,000 gives centaine 100,000 and a sponsor of 42 to 48
                // times that.
                int centaine = budget.Budget_init / 100;
                // Random.Next excludes its upper bound: the sponsor share ranges 42 to 48, local
                // sponsor 9 to 12 and subsidy 43 to 46 percent.
                budget.Sponsor = (45 + random.Next(-3, 4)) * centaine;
                budget.Sponsor_collectivite = (11 + random.Next(-2, 2)) * centaine;
                budget.Subvention = (45 + random.Next(-2, 2)) * centaine;
                budget.Droit_tv = 0;
                // The initial budget is recomputed as the sum of its parts, so it drifts roughly
                // between 94% and 106% of the value used for centaine.
                budget.Budget_init = budget.Sponsor + budget.Sponsor_collectivite + budget.Subvention + budget.Droit_tv;
                // MELTANIA clubs keep their previous training centre and payroll figures; only other
                // leagues get new random values.
                if (equ.ChampionnatId != idChampionnatMeltania)
                {
                    budget.Centre_formation = (24 + random.Next(-5, 5)) * centaine;
                    budget.Masse_salariale = (43 + random.Next(-3, 4)) * centaine;
                }
                // The current budget restarts at the new initial budget, discarding last season's
                // surplus or deficit, which was already carried via the end-of-season result.
                budget.Budget_actuel = budget.Budget_init;

                MiseAJourDYNEquipeETDYNBudget(equ, budget);

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Budget_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(GererBudgetNextSaisonPro)));
            }
        }
        /// <summary>
        /// Creer les budgets d'une equipe de jeunes au debut d'une nouvelle saison 
        /// </summary>
        /// <param name="equ"></param>
        /// <param name="budget"></param>
        public static void GererBudgetNextSaisonJeunes(EquipeClub equ, Budget budget, List<RepartitionBudgetJeunes> _repartitionsCompetition)
        {
        }
        /// <summary>
        ///Creer les budgets d'une equipe a du debut d'une partie 
        /// </summary>
        /// <param name="equipeClub"></param>
        public static void CreerLeBudgetAuDebutDeLaPartie(EquipeClub equipeClub)
        {
            switch (equipeClub.TypeRecrutement)
            {
                case 0:
                case 1:
                    GererBugdetNouvellePartiePro(equipeClub);
                    break;
                case 2:
                    GererBugdetNouvellePartieJeunes(equipeClub);
                    break;
            }
        }

        /// <summary>
        /// Sert à gerer les budgets du debut de partie d'une equipe de jeunes
        /// </summary>
        /// <param name="equipeClub"></param>
        private static void GererBugdetNouvellePartieJeunes(EquipeClub equipeClub)
        {
            try
            {
                var bud = new Budget(equipeClub.IdEquipe);
                // A championship id of 0 or less means no competition is loaded and null is passed
                // on.
                Competition competition = equipeClub.ChampionnatId > 0 ? Competitions_SVC.RechercherCompetitionParId(equipeClub.ChampionnatId) : null;
                bud.Budget_init = RechercherLeBudgetJeunePourLaSaisonProchaine(equipeClub, competition, bud);

                bud.Budget_actuel = bud.Budget_init;
                Budget_DAO.MiseAJourDYNEquipeETDYNBudget(bud.Id_equipe, bud.Budget_init, bud.Masse_salariale);
                equipeClub.Budget = bud.Budget_init;
                equipeClub.MasseSalariale = bud.Masse_salariale;

                Budget_DAO.InsererUnObjectBudget(bud);
                InsertionBudgetMensuel(bud.Id_equipe, Partie_Memoire.DateActuelle, bud.Budget_actuel);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Budget_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(GererBugdetNouvellePartieJeunes)));
            }
        }

        /// <summary>
        /// Sert a gerer les budgets du debut de partie d'une equipe de professionnel
        /// </summary>
        /// <param name="equ"></param>
        public static void GererBugdetNouvellePartiePro(EquipeClub equ)
        {
            try
            {
                var bud = new Budget(equ.IdEquipe);
                int[] values = Budget_DAO.RechercheBugdetFromDYNEquipe(equ.IdEquipe);

                bud.Budget_init = values[0];
                Random random = Partie_Memoire.random;
                double budgetMoyen = 0;
                if (equ.ChampionnatId != 0)
                {
                    budgetMoyen = RechercherBudgetMoyenParChampionnat(equ.ChampionnatId);
                    // Same catch-up rule as at season change, but here only when the team has a
                    // championship; without one the stored budget is used as is.
                    if (bud.Budget_init <= (0.75 * budgetMoyen))
                    {
                        bud.Budget_init = Convert.ToInt32(Math.Round(0.92 * budgetMoyen, 0));
                    }
                }
                int centaine = bud.Budget_init / 100;
                bud.Sponsor = (45 + random.Next(-3, 4)) * centaine;
                bud.Sponsor_collectivite = (10 + random.Next(-2, 2)) * centaine;
                bud.Subvention = (45 + random.Next(-2, 2)) * centaine;
                bud.Droit_tv = 0;
                bud.Budget_init = bud.Sponsor + bud.Sponsor_collectivite + bud.Subvention + bud.Droit_tv;
                if (equ.ChampionnatId != idChampionnatMeltania)
                {
                    // Training centre range here is 20 to 27 percent, narrower by one than at
                    // season change.
                    bud.Centre_formation = (24 + random.Next(-4, 4)) * centaine;
                    bud.Masse_salariale = (43 + random.Next(-3, 4)) * centaine;
                }

                bud.Budget_actuel = bud.Budget_init;

                LibDAO.Equipes.Clubs.Budget_DAO.MiseAJourDYNEquipeETDYNBudget(bud.Id_equipe, bud.Budget_init, bud.Masse_salariale);
                equ.Budget = bud.Budget_init;
                equ.MasseSalariale = bud.Masse_salariale;

                Budget_DAO.InsererUnObjectBudget(bud);
                InsertionBudgetMensuel(bud.Id_equipe, Partie_Memoire.DateActuelle, bud.Budget_actuel);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Budget_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(GererBugdetNouvellePartiePro)));
            }
        }

        /// <summary>
        /// Sert à mettre une jour le budget actuel d'une equipe 
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="prix"></param>
        public static void MiseAJourBudgetActuelEquipe(int idt, int prix)
        {
            MiseAJourBudgetActuelEquipe(EquipesClubs_SVC.RechercherEquipeParId(idt), prix);
        }
        /// <summary>
        /// Sert à mettre une jour le budget actuel d'une equipe 
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="prix"></param>
        public static void MiseAJourBudgetActuelEquipe(EquipeClub equipe, int prix)
        {
            try
            {
                var bud = Budget_DAO.RechercheObjetBudgetByIdEquipe(equipe.IdEquipe);
                // prix is signed: positive values add to the current budget, negative values spend
                // from it.
                bud.Budget_actuel = bud.Budget_actuel + prix;
                equipe.Budget = bud.Budget_actuel;

                Budget_DAO.UpdateUnObjectBudget(bud);
                // The in-memory team, the budget row and the team summary are all written so they
                // stay consistent; the summary receives the current budget, not the initial one.
                LibDAO.Equipes.Clubs.Budget_DAO.MiseAJourDYNEquipeETDYNBudget(equipe.IdEquipe, equipe.Budget, equipe.MasseSalariale);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Budget_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(MiseAJourBudgetActuelEquipe)));
            }
        }

        /// <summary>
        /// Sert a recueprer le budget d'un equipe en fonciton de son identifiant
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns>Budget</returns>
        public static Budget RechercherBudgetParEquipe(int id_equipe)
        {
            return Budget_DAO.RechercheObjetBudgetByIdEquipe(id_equipe);
        }
        /// <summary>
        /// Sert à recuperer le budget actuel d'une equipe en jeu
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static int GetBudgetActuelByIdEquipe(int id_eq)
        {
            return LibDAO.Equipes.Clubs.Budget_DAO.RechercheBudgetActuelByEquipe(id_eq);
        }
        /// <summary>
        /// Sert a calculer le budget moyen d'un championnat
        /// </summary>
        /// <param name="ChampionnatId"></param>
        /// <returns>double</returns>
        public static double RechercherBudgetMoyenParChampionnat(int ChampionnatId)
        {
            double result = 0;
            List<EquipeClub> ListeEquipeChampionnat = EquipesClubs_SVC.RechercherEquipeParChampionnat(ChampionnatId);

            for (int i = 0; i < ListeEquipeChampionnat.Count; i++)
            {
                result = result + ListeEquipeChampionnat[i].Budget;
            }
            // An empty championship yields an average of 0, which makes the 75% threshold check
            // true only for non-positive budgets.
            if (ListeEquipeChampionnat.Count > 0)
            {
                result = result / ListeEquipeChampionnat.Count;
            }
            return result;
        }

        /// <summary>
        /// Sert a calculer le montant de la masse salariale d'une equipe 
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="salaire_coach"></param>
        /// <param name="ajouter_banque"></param>
        /// <returns></returns>
        public static int RechercherSalaireParEquipe(int idt, bool salaire_coach, bool ajouter_banque = false)
        {
            int result = 0;
            try
            {
                EquipeClub equ = EquipesClubs_SVC.RechercherEquipeParId(idt);
                List<ContratJoueurPigisteMedical> contratsPigistes = Contrats_DAO.RechercherLaListeDesPigistesMedicauxDeLEquipe(idt);
                for (int j = 0; j < equ.ListeJoueurs.Count; j++)
                {
                    // Players covered by a medical replacement contract are skipped, so their
                    // salary is neither counted nor charged.
                    var pigisteMedical = contratsPigistes.Where(u => u.IdJoueurBlesse == equ.ListeJoueurs[j]).FirstOrDefault();
                    if (pigisteMedical == null)
                    {
                        var contratJ = Contrats_SVC.RechercherContratJoueurEnCours(equ.ListeJoueurs[j]);
                        if (contratJ != null)
                        {
                            int sall = contratJ.Salaire;
                            result += sall;
                            // With ajouter_banque the salary is also recorded as a negative bank
                            // transaction, so calling it twice in a month charges twice.
                            if (ajouter_banque && sall > 0)
                            {
                                Banque_SVC.addTransaction(equ.IdEquipe, 3, Partie_Memoire.DateActuelle, -sall, true, equ.ListeJoueurs[j]);
                            }
                        }
                    }
                }
                if (salaire_coach && equ.CoachId > 0)
                {
                    // The coach is added only when requested and when the team has a coach; a
                    // coach without a club contract adds 0.
                    ContratCoachClub contratCoach = Coachs_SVC.RechercherCoachParId(equ.CoachId).ContratClub;
                    result += contratCoach != null ? contratCoach.Salaire : 0;
                    if (ajouter_banque && contratCoach != null)
                    {
                        Banque_SVC.addTransaction(equ.IdEquipe, 18, Partie_Memoire.DateActuelle, -contratCoach.Salaire, true, equ.CoachId);
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Budget_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(RechercherSalaireParEquipe)));
            }
            return result;
        }
        /// <summary>
        /// Sert à recuperer le prix d'une place pour access a un match en fonction du championnat
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <param name="playoff"></param>
        /// <returns></returns>
        public static int[] GetPrixPlaceByChampionnat(int id_championnat, bool playoff)
        {
            // Returns five zero prices regardless of championship or playoff.
            return new int[5];
        }
        /// <summary>
        /// Sert a calculer une prt des droits tv pour un match
        /// </summary>
        /// <param name="cm"></param>
        /// <param name="dom"></param>
        /// <param name="ext"></param>
        /// <param name="playoff"></param>
        /// <returns></returns>
        public static int DroitTVParMatch(CalendrierMatch cm, int dom, int ext, bool playoff)
        {
            //Par défaut, on laisse ce droits tv à zéro puisque c'est la fédération qui les touche...
            return 0;
        }

        public static void MiseAJourDYNEquipeETDYNBudget(EquipeClub equipeClub, Budget bud)
        {
            // The team's budget field takes the current budget, while the stored budget row keeps
            // its separate initial value.
            equipeClub.Budget = bud.Budget_actuel;
            equipeClub.MasseSalariale = bud.Masse_salariale;
            Budget_DAO.MiseAJourDYNEquipeETDYNBudget(equipeClub.IdEquipe, bud.Budget_actuel, bud.Masse_salariale);
            Budget_DAO.UpdateUnObjectBudget(bud);
        }

        /// <summary>
        /// Sert a retourner la liste des budgets mensuels d'une equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns>List<BudgetMois></returns>
        public static List<BudgetMois> RechercherTousLesBudgetsMensuelsDUneEquipe(int id_equipe)
        {
            return Budget_DAO.RechercherTousLesBudgetsMensuelsDUneEquipe(id_equipe);
        }
        /// <summary>
        /// Sert a recuperer le budget mensuel d'une equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="mois"></param>
        /// <param name="annee"></param>
        /// <returns>BudgetMois</returns>
        public static BudgetMois RechercherBudgetMensuel(int id_equipe, int mois, int annee)
        {
            return Budget_DAO.RechercherBudgetMensuel(id_equipe, mois, annee);
        }

        #endregion

        #region Methode private    

        /// <summary>
        /// Sert à calculer l'évolution du budget d'une équipe en fonction de sa satisfaction de saison
        /// </summary>
        /// <param name="noteSatis"></param>
        /// <param name="budget"></param>
        /// <returns>double</returns>
        private static double EvolutionCompetititionPremiere(byte noteSatis, long budget)
        {
            if (budget > 20000000)
            {
                // For budgets over 20,000,000 the factor is linear: a note of 10 gives 1.0, a note
                // of 0 gives 0.96.
                return 0.004 * noteSatis + 0.96;
            }

            // Smaller clubs get a quadratic curve: a note of 10 gives 0.06 + 0.06 + 0.8888 =
            // 1.0088, a note of 0 gives 0.8888, so results swing more.
            return 0.0006 * noteSatis * noteSatis + 0.006 * noteSatis + 0.8888;
        }
        /// <summary>
        /// Sert à calculer l'évolution du budget d'une équipe en fonction de sa satisfaction de saison
        /// </summary>
        /// <param name="noteSatis"></param>
        /// <param name="budget"></param>
        /// <returns></returns>
        private static double EvolutionCompetititionAutre(byte noteSatis, long budget)
        {
            if (budget > 20000000)
            {
                // A note of 10 gives 1.0 for large clubs; a note of 0 gives 0.97.
                return 0.003 * noteSatis + 0.97;
            }

            // A note of 10 gives 1.0037 for smaller clubs; a note of 0 gives 0.9037.
            return 0.01 * noteSatis + 0.9037;
        }
        /// <summary>
        /// Sert a calculer un droits tv pour la MELTANIA
        /// </summary>
        /// <param name="id_dom"></param>
        /// <param name="id_ext"></param>
        /// <returns></returns>
        private static int DroitTV_MELTANIA(int id_dom, int id_ext)
        {
            if (Equipes_SVC.RivaliteEntreEquipe(id_dom, id_ext))
            {
                //C'est un match entre rivaux
                return 0;
            }

            return 0;
        }
        /// <summary>
        /// Sert a calculer le droit tv pour l'europe 
        /// </summary>
        /// <param name="id_dom"></param>
        /// <param name="id_ext"></param>
        /// <returns></returns>
        private static int DroitTV_Europe(int id_dom, int id_ext)
        {
            return 0;
        }
        /// <summary>
        /// Sert a calculer les droits tv pour un championnat
        /// </summary>
        /// <param name="id_dom"></param>
        /// <param name="id_ext"></param>
        /// <returns></returns>
        private static int DroitTV_Championnat(int id_dom, int id_ext)
        {
            return 0;
        }

        public static List<RepartitionBudgetJeunes> RechercherLesRepartitionBudgetJeuneParCompetition(int id_competition)
        {
            var result = Budget_DAO.RechercherLesRepartitionBudgetJeuneParCompetition(id_competition);
            // Without any distribution for this competition, the rows stored under id 0 are used
            // as the default.
            if (result.Count == 0)
                result = Budget_DAO.RechercherLesRepartitionBudgetJeuneParCompetition(0);

            return result;
        }

        private static int RechercherLeBudgetJeunePourLaSaisonProchaine(EquipeClub equipe, Competition competition, Budget bud, List<RepartitionBudgetJeunes> _repartitions = null)
        {
            int result = 0;
            try
            {
                if (_repartitions == null)
                    _repartitions = RechercherLesRepartitionBudgetJeuneParCompetition(equipe.ChampionnatId);

                // The first row whose reputation does not exceed the team's national renown is
                // taken, so the order returned by the lookup decides the bracket; no match leaves
                // obj null and the method returns 0 through the catch.
                var obj = _repartitions.Where(u => u.Reputation <= equipe.RenomeeNationale).FirstOrDefault();
                int nombreDeBoursier = EquipesClubs_SVC.RechercherLesJoueursQuiQuittentLEquipeEnFinDeSaison(equipe, competition, 0).Count;
                // Players leaving at season end are excluded; only remaining players count against
                // the required squad size.
                int nombreDavenir = equipe.ListeJoueurs.Count - nombreDeBoursier;
                var ecart = obj.NombreDeJoueursParEquipe - nombreDavenir;
                int budgetCalcule = ecart * obj.BudgetParBourse;

                // A squad already full or over-full gets no bursary money, never a negative
                // amount, but always the staff budget, which also becomes the payroll.
                result = ((budgetCalcule > 0) ? budgetCalcule : 0) + obj.BudgetStaff;
                bud.Masse_salariale = obj.BudgetStaff;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Budget_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(RechercherLeBudgetJeunePourLaSaisonProchaine)));
            }
            return result;
        }

        #endregion

        #region Budget_mois

        /// <summary>
        /// Sert a inserer une nouvelle valeur du budget d'une equipe sur le mois courant
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="date"></param>
        /// <param name="budget"></param>
        public static void InsertionBudgetMensuel(int id_equipe, DateTime date, int budget)
        {
            // One row per month and year; the date supplies the month as a byte and the year as a
            // short.
            LibDAO.Equipes.Clubs.Budget_DAO.InsertionBudgetMensuel(new BudgetMois(id_equipe, budget, (byte)date.Month, (short)date.Year));
        }

        public static void CreerLeLogDesBudgets()
        {
        }
        #endregion
    }
}
