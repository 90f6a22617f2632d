/*
 * Scores, from the player's side, how attractive an offered MELTANIA championship contract is.
 * Weighted marks for team, salary, length, annual raise, role and interest are summed into calcul
 * and into the value/total pairs for contract interest and team interest. A refusal reason with a
 * weight is added whenever a part scores too low. The constructor first loads everything the marks
 * read: the salary exception matching the contract's exception type, the player's past contracts,
 * the team's recent trophies, the competition's level bands and the best reasonable offer. Only
 * then does it run CalculPointContrat, which does the renewal check and then each mark in turn.
 * Each mark adds its share once, so running one again requires taking its earlier share out first,
 * as ReCalculerPointsApresChangementSalaire does for the salary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Classements;
using LibDAO.Contrats;
using LibDAO.Objectifs;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibMETIER.Contrats.ExceptionMELTANIA;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibMETIER.Objectifs;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibSVC.Objectifs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats.ContratChoix
{
    /// <summary>
    /// Works on joueur, equipe, contratEnCours, calcul, the interest value/total pairs,
    /// _raisonsRefus and the two competitor lists, none of which are declared here, and overrides
    /// the point calculation and salary recalculation of ContratChoixJoueur.
    /// </summary>
    public class ContratChoixJoueurMELTANIA : ContratChoixJoueur
    {
        // attribut de contrat
        private ContratJoueurMELTANIA contrat; // c'est le contrat qui est proposé
        /// <summary>
        /// Salary and raise bounds of the exception picked by the contract's TypeException; built
        /// once in the constructor and read by every salary and raise mark.
        /// </summary>
        private ExceptionMELTANIA except;
        /// <summary>
        /// Yearly amount of the best reasonable offer the player could get in the championship,
        /// left at 0 when no offer is found; it is the divisor for rookie salaries and the cap for
        /// reference salaries.
        /// </summary>
        private double salaireAnnuelMaxTouteExceptionConfondue;
        /// <summary>
        /// Earlier contracts of the player, loaded once; ancienneEquipe and the renewal check add
        /// up the Duree of those signed with the offering team.
        /// </summary>
        private List<LibMETIER.Contrats.ContratJoueur> _anciensContratsDuJoueur;
        /// <summary>
        /// Trophies of the team, loaded from the season five years before the current year; only
        /// their count is used, for the palmarès points in EvalEquipe and in the renewal check.
        /// </summary>
        private List<LibMETIER.Competitions.Trophee> _trophesDeLEquipe;
        /// <summary>
        /// Level bands of the competition: the Moyenne thresholds Min_star, Min_bon, Max_bon,
        /// Min_remplacant and Min_Mauvais, plus the reference salaries of the lower bands, used to
        /// place the player in a band.
        /// </summary>
        public CompetitionNiveauMoyenPro niveauCompetition;

        public ContratChoixJoueurMELTANIA(ContratJoueurMELTANIA mc)
            : base(mc)
        {
            // Has to be set before RechercheExceptionByNum runs, because that method reads
            // this.contrat.TypeException and TypeContrat.
            this.contrat = mc;

            // The MELTANIA exception is built first. The salary and raise scores read its Salaire_min,
            // Salaire_max and Augmentation bounds.
            this.except = RechercheExceptionByNum();

            // Past contracts and trophies are loaded before any mark, since several marks and the
            // renewal check read them; joueur and equipe are read here without being assigned in
            // this class.
            _anciensContratsDuJoueur = Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(joueur.EtatCivil.IdJoueur, 50);
            _trophesDeLEquipe = LibSVC.Competitions.Trophee_SVC.RechercherTropheesParSaisonDesc(this.equipe.IdEquipe, Partie_Memoire.DateActuelle.Year - 5);
            this.niveauCompetition = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(100,joueur.EtatCivil.Sexe);
            // Runs after _anciensContratsDuJoueur is loaded, because that list is passed to the
            // offer search.
            this.RechercherLeSalaireMaxPossible();

            // Called last, once every field the marks read has been filled.
            this.CalculPointContrat();
        }

        private void RechercherLeSalaireMaxPossible()
        {
            try
            {
                // Each offer is an int array whose index 1 is multiplied by 12 below to give a
                // yearly figure; sorting on it descending and taking the first keeps the highest,
                // and FirstOrDefault yields null when there is no offer.
                int[] tab = Contrats_SVC.RechercherLesMeilleuresOffresRaisonablesQueLeJoueurPeutAvoirDansLaCompetition(Joueur,
                                Competition.Championnat_MELTANIA_ID,
                                _anciensContratsDuJoueur,
                                contratEnCours)
                                .OrderByDescending(u=>u[1])
                                .FirstOrDefault();

                // Reset before the check so an empty result leaves 0; if the search throws, the
                // catch only logs and the field keeps its default of 0 as well.
                this.salaireAnnuelMaxTouteExceptionConfondue = 0.0;

                if(tab != null)
                {
                    // Example: tab[1] = 5000 gives a yearly maximum of 60000.
                    this.salaireAnnuelMaxTouteExceptionConfondue = tab[1] * 12;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeSalaireMaxPossible"));
            }
        }


        /// <summary>
        /// méthode permettant de calculer les points du contrat par rapport a tous les paramètre du joueur et du manager
        /// </summary>
        protected override void CalculPointContrat()
        {
            // One try wraps every step, so an exception in any mark stops the marks after it and
            // is only logged; the totals then keep whatever was added before the failure.
            try
            {
                /***
                * renouvellement
                * /!\ attention il faut être en dernière année de contrat pour que le joueur puisse refuser un contrat 
                * à cause de son envie de renouveler avec l'équipe
                */
                this.GererLInteretDUnRenouvellement();

                /***
                 * EQUIPE /300
                 */
                this.EvalEquipe();

                /***
                 * Salaire /450
                 */
                this.EvalSalaire(); //notation sur le salaire

                /***
                 * Duree /100
                 */
                this.EvalDuree();//notation sur la durée

                /***
                 * Augmentation /50
                 */
                this.EvalAugmentation(); //notation sur l'augmentation annuelle


                /***
                 * Role /240
                 */
                this.EvalRole(); //notation sur le role du joueur dans l'équipe


                /***
                 * Interêt pour le contrat /25
                 */
                this.DesirMELTANIA();

                // Read only after the renewal check and EvalEquipe have built up team interest.
                // The refusal weight grows by 3 for each point below 50: 49 gives 53, 40 gives 80
                // and 0 gives 200.
                if(this.InteretPourEquipe < 50)
                {
                    byte pourcentageRefusLIeAuProblemeDEquipe = Convert.ToByte(-3 * this.InteretPourEquipe + 200);
                    _raisonsRefus.Add(new RaisonRefusPasInteresseParLEquipe(pourcentageRefusLIeAuProblemeDEquipe));
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculPointContrat"));
            }
        }

        private void DesirMELTANIA()
        {
            // Young players (22 or under) and those with more than five seasons in the
            // championship get the full 25; everyone else gets 0, while the 25 weight is booked in
            // every case.
            if(joueur.EtatCivil.Age <= 22
               || joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID,true).AnneesEffectuees > 5)
            {
                //c'est un jeune ou un vieux
                calcul += 25;
                _interetPourLeContratValeur += 25;
            }
            _interetPourLeContratTotal += 25;
        }

        private void EvalRole()
        {
            int notation = 0;

            // The three exception-type contracts get a flat 100 on top of the promise and
            // responsibility points.
            if (contrat is Contrat_Superstar ||
                contrat is Contrat_Designated_Player ||
                contrat is Contrat_RoseRule)
            {
                notation += 100;
            }

            notation += this.evalPromesse();

            // Its points are not added to notation: evalStatut books its own share, weighted 80,
            // into contract interest and may add a status refusal, so it changes the interest
            // ratio but not calcul.
            this.evalStatut();

            notation += this.evalResponsabilité();

            // The sum can reach 220 (100 + 80 + 40) and is cut to 160, while 240 is booked as
            // weight. Example: a Superstar contract with the STAR promise and the LEADER role
            // gives 100 + 80 + 30 = 210, stored as 160.
            notation = (notation > 160) ? 160 : notation;

            this.calcul += notation;

            _interetPourLeContratTotal += 240;
            _interetPourLeContratValeur += notation;
        }


        private int evalResponsabilité()
        {
            int result = 0;
            // TITULAIRE and any value not listed score 0, the three option roles and LEADER score
            // 30, and DECOUVERTE_DU_ROLE scores 10.
            if (this.contrat.Responsabilite == ResponsabiliteChoix_SVC.TITULAIRE)
            {
                result = 0;
            }
            else
            {
                if (this.contrat.Responsabilite == ResponsabiliteChoix_SVC.OPTION_OFFENSIVE
                    || this.contrat.Responsabilite == ResponsabiliteChoix_SVC.OPTION_DEFENSIVE
                    || this.contrat.Responsabilite == ResponsabiliteChoix_SVC.OPTION_GENERALE)
                {
                    result += 30;
                }
                else
                {
                    if (this.contrat.Responsabilite == ResponsabiliteChoix_SVC.LEADER)
                    {
                        result += 30;
                    }
                    else if (this.contrat.Responsabilite == ResponsabiliteChoix_SVC.DECOUVERTE_DU_ROLE)
                    {
                        result += 10;
                    }
                }
            }
            return (result <= 40) ? result : 40;
        }

        private int evalPromesse()
        {
            int result = 0;

            // Points fall as fewer minutes are promised, from 80 for STAR down to 40 for about 15
            // minutes; the about-10-minutes promise is worth more to players of 23 or under, and
            // AUCUNE or an unlisted value scores 0.
            switch (this.contrat.Promesse)
            {
                case PromesseChoix_SVC.STAR:
                    result += 80;
                    break;
                case PromesseChoix_SVC.DECOUVERTE:
                case PromesseChoix_SVC.ROTATION_environ_28_minutes:
                    result += 70;
                    break;
                case PromesseChoix_SVC.ROTATION_environ_24_minutes:
                    result += 55;
                    break;
                case PromesseChoix_SVC.ROTATION_environ_20_minutes:
                    result += 50;
                    break;
                case PromesseChoix_SVC.ROTATION_environ_15_minutes:
                    result += 40;
                    break;
                case PromesseChoix_SVC.environ_10_minutes:
                    if (joueur.EtatCivil.Age <= 23)
                    {
                        result += 45;
                    }
                    else
                    {
                        result += 30;
                    }
                    break;
                case PromesseChoix_SVC.AUCUNE:
                    result = result;
                    break;
            }

            return (result <= 80) ? result : 80;
        }


        private void evalStatut()
        {
            int result = 0;

            //evaluation: le joueur est bien classé
            if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star +1.2)
            {
                switch (this.contrat.Statut)
                {
                    case StatutChoix_SVC.TITULAIRE:
                        result += 80;
                        break;
                    case StatutChoix_SVC.cinquieme_joueur:
                        result += 70;
                        break;
                    case StatutChoix_SVC.sixieme_joueur:
                        result += 55;
                        break;
                    case StatutChoix_SVC.septieme_joueur:
                        result += 10;
                        break;
                    default:
                        result -= 1000;// le joueur refuse parce qu'il joue beaucoup moins
                        break;
                }
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
            {
                switch (this.contrat.Statut)
                {
                    case StatutChoix_SVC.TITULAIRE:
                        result += 80;
                        break;
                    case StatutChoix_SVC.cinquieme_joueur:
                        result += 70;
                        break;
                    case StatutChoix_SVC.sixieme_joueur:
                        result += 60;
                        break;
                    case StatutChoix_SVC.septieme_joueur:
                        result += 25;
                        break;
                    default:
                        result -= 1000;// le joueur refuse parce qu'il joue beaucoup moins
                        break;
                }
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_bon)
            {
                switch (this.contrat.Statut)
                {
                    case StatutChoix_SVC.TITULAIRE:
                        result += 80;
                        break;
                    case StatutChoix_SVC.cinquieme_joueur:
                        result += 70;
                        break;
                    case StatutChoix_SVC.sixieme_joueur:
                        result += 60;
                        break;
                    case StatutChoix_SVC.septieme_joueur:
                        result += 25;
                        break;
                    case StatutChoix_SVC.rotational:
                        result -= 100;
                        break;
                    case StatutChoix_SVC.camouflet:
                        result -= 1000;// le joueur refuse parce qu'il joue beaucoup moins
                        break;
                    case StatutChoix_SVC.potentiel_d_avenir:
                        if (joueur.EtatCivil.Age < 23)
                        {
                            result += 10;
                        }
                        else
                        {
                            result = result;
                        }
                        break;
                    default:
                        result = 0;
                        break;
                }
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_remplacant)
            {
                switch (this.contrat.Statut)
                {
                    case StatutChoix_SVC.TITULAIRE:
                        result += 120;
                        break;
                    case StatutChoix_SVC.cinquieme_joueur:
                        result += 100;
                        break;
                    case StatutChoix_SVC.sixieme_joueur:
                        result += 80;
                        break;
                    case StatutChoix_SVC.septieme_joueur:
                        result += 80;
                        break;
                    case StatutChoix_SVC.rotational:
                        result += 50;
                        break;
                    case StatutChoix_SVC.camouflet:
                        result += 15;
                        break;
                    case StatutChoix_SVC.potentiel_d_avenir:
                        if (joueur.EtatCivil.Age < 23)
                        {
                            result += 50;
                        }
                        else
                        {
                            result += 30;
                        }
                        break;
                    default:
                        result = 30;
                        break;
                }

            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_Mauvais)
            {
                switch (this.contrat.Statut)
                {
                    case StatutChoix_SVC.TITULAIRE:
                        result += 120;
                        break;
                    case StatutChoix_SVC.cinquieme_joueur:
                        result += 120;
                        break;
                    case StatutChoix_SVC.sixieme_joueur:
                        result += 100;
                        break;
                    case StatutChoix_SVC.septieme_joueur:
                        result += 80;
                        break;
                    case StatutChoix_SVC.rotational:
                        result += 60;
                        break;
                    case StatutChoix_SVC.camouflet:
                        result += 35;
                        break;
                    case StatutChoix_SVC.potentiel_d_avenir:
                        if (joueur.EtatCivil.Age < 23)
                        {
                            result += 60;
                        }
                        else
                        {
                            result += 40;
                        }
                        break;
                    default:
                        result = 35;
                        break;
                }

            }
            else
            {
                switch (this.contrat.Statut)
                {
                    case StatutChoix_SVC.TITULAIRE:
                        result += 120;
                        break;
                    case StatutChoix_SVC.cinquieme_joueur:
                        result += 120;
                        break;
                    case StatutChoix_SVC.sixieme_joueur:
                        result += 100;
                        break;
                    case StatutChoix_SVC.septieme_joueur:
                        result += 80;
                        break;
                    case StatutChoix_SVC.rotational:
                        result += 60;
                        break;
                    case StatutChoix_SVC.potentiel_d_avenir:
                        if (joueur.EtatCivil.Age < 23)
                        {
                            result += 70;
                        }
                        else
                        {
                            result += 50;
                        }
                        break;
                    default:
                        result = 50;
                        break;
                }
            }

            // A status worth 30 or less adds a refusal weighted 50, or 255 when the result is
            // negative. Example: a Min_bon player aged 25 offered potentiel_d_avenir scores 0,
            // which gives weight 50.
            if (result <= 30)
            {
                byte pourcentageRefusLIeAuProblemeDEquipe = 50;
                if (result < 0)
                {
                    pourcentageRefusLIeAuProblemeDEquipe = 255;
                }
                _raisonsRefus.Add(new RaisonRefusStatut(pourcentageRefusLIeAuProblemeDEquipe));
            }

            // The weight is 80 while the lower bands reach 120, so for weaker players this share
            // can exceed its weight.
            _interetPourLeContratTotal += 80;
            _interetPourLeContratValeur += result;
        }

        /// <summary>
        /// méthode d'évalution de l'augmentation
        /// </summary>
        protected void EvalAugmentation()
        {
            double notation = 0;

            // Only contracts ending more than 366 days after the current date are marked; shorter
            // ones add neither points nor the 50 weight, so the raise has no effect on their
            // interest ratio.
            if ((contrat.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays > 366)
            {
                // Linear in the raise between the exception's Augmentation_min and
                // Augmentation_max: with bounds 0 and 8, a raise of 4 gives 25. The result is
                // capped at 50 but has no lower limit, so a raise below the minimum takes points
                // away.
                notation = 50.0 * (contrat.Augmentation_annuelle - this.except.Augmentation_min) / (this.except.Augmentation_max - this.except.Augmentation_min);
                notation = (notation > 50) ? 50 : notation;

                this.calcul += notation;

                _interetPourLeContratTotal += 50;
                _interetPourLeContratValeur += notation;
            }
        }

        protected void ClauseLibératoire()
        {

        }

        /// <summary>
        /// methode d'évaluation du salaire
        /// </summary>
        protected void EvalSalaire()
        {
            try
            {
                int notation = 0;

                //si le joueur est en fin de formation le salaire le possédera
                if (joueur.EtatCivil.Age <= 24)
                {
                    // Players aged 24 or under with at most one season in the championship are
                    // graded only against the best reasonable offer. x is the salary as a
                    // percentage of that offer; at x = 100, y = (341.95 + 7.5216) / 2 ≈ 174.74,
                    // which rounds to 175 and gives a mark of 475.
                    if (joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID, true).AnneesEffectuees <= 1)
                    {
                        notation += 300;
                        // When no offer was found the divisor is 0 and the ratio is not a finite
                        // number, so Convert.ToInt32 throws; the catch logs it, and neither points
                        // nor weight are added for the salary.
                        double x = 100.0 * contrat.SalaireAnnuel / this.salaireAnnuelMaxTouteExceptionConfondue;
                        double y = (3.4195 * x + 7.5216) / 2;
                        notation += Convert.ToInt32(y);
                    }
                    //sinon c'est un joueur de grande valeur et on évalue son contrat en prennant en compte son niveau de jeu...
                    else if(contrat is Contrat_Designated_Player
                        || contrat is Contrat_RoseRule
                        || contrat is Contrat_Superstar)
                    {
                        double pourcent = 1;


                        // pourcent places the salary in the exception's range, 0 at Salaire_min
                        // and 1 at Salaire_max; when both bounds are equal, the best reasonable
                        // offer is used as the reference instead.
                        if(except.Salaire_min != except.Salaire_max)
                        {
                            pourcent = (double)(contrat.SalaireAnnuel - except.Salaire_min) / (double)(except.Salaire_max - except.Salaire_min);
                        }
                        else
                        {
                            pourcent = contrat.SalaireAnnuel / (double)this.salaireAnnuelMaxTouteExceptionConfondue;
                        }
                        

                        // Better players need a larger share of the range to get the same mark. At
                        // pourcent = 1 the top band gets 100 + 430 = 530, Min_star gets 250 + 290
                        // = 540 and the rest get 300 + 251 = 551; at pourcent = 0.5 the top band
                        // falls to 100 + 130 = 230.
                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star +1.2 )
                        {
                            notation += 100;
                            double x = 600 * pourcent - 170;
                            notation += Convert.ToInt32(x);
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            notation += 250;
                            double x = 406.54 * pourcent - 116.59;
                            notation += Convert.ToInt32(x);
                        }
                        else
                        {
                            notation += 300;
                            double x = 321.5 * pourcent - 70.935;
                            notation += Convert.ToInt32(x);
                        }
                    }
                    else
                    {
                        notation += this.EvalSalaireNonSuperstar();
                    }
                }
                else if (joueur.EtatCivil.Age >= 31)
                {
                    //si le joueur a été très performant dans sa carrière
                    if (contrat is Contrat_Superstar 
                        || contrat is Contrat_Designated_Player
                        || contrat is Contrat_RoseRule)
                    {
                        // Players of 31 or more: exception-type contracts use the same three
                        // formulas as the young branch, other contracts go to
                        // EvalSalaireNonSuperstar, and no rookie case applies.
                        double pourcent = 1;
                        if (except.Salaire_min != except.Salaire_max)
                        {
                            pourcent = (double)(contrat.SalaireAnnuel - except.Salaire_min) / (double)(except.Salaire_max - except.Salaire_min);
                        }
                        else
                        {
                            pourcent = contrat.SalaireAnnuel / (double)this.salaireAnnuelMaxTouteExceptionConfondue;
                        }


                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1.2)
                        {
                            notation += 100;
                            double x = 600 * pourcent - 170;
                            notation += Convert.ToInt32(x);
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            notation += 250;
                            double x = 406.54 * pourcent - 116.59;
                            notation += Convert.ToInt32(x);
                        }
                        else
                        {
                            notation += 300;
                            double x = 321.5 * pourcent - 70.935;
                            notation += Convert.ToInt32(x);
                        }
                    }
                    else
                    {
                        notation += this.EvalSalaireNonSuperstar();
                    }
                }
                else
                {
                    //si c'est un joueur qui fait parti de ses 10 rookies
                    if (joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID, true).AnneesEffectuees <= 1)
                    {
                        // Ages 25 to 30 with at most one championship season use the same
                        // percentage curve as the under-25 case on a base of 350, so a salary
                        // equal to the best offer gives 350 + 175 = 525.
                        notation += 350;
                        double x = 100.0 * contrat.SalaireAnnuel / (double)this.salaireAnnuelMaxTouteExceptionConfondue;
                        double y = (3.4195 * x + 7.5216) / 2;
                        notation += Convert.ToInt32(y);
                    }
                    //sinon c'est un joueur de grande valeur et on évalue son contrat en prennant en compte son niveau de jeu...
                    else if (contrat is Contrat_Designated_Player
                        || contrat is Contrat_RoseRule
                        || contrat is Contrat_Superstar)
                    {
                        double pourcent = 1;


                        if (except.Salaire_min != except.Salaire_max)
                        {
                            pourcent = (double)(contrat.SalaireAnnuel - except.Salaire_min) / (double)(except.Salaire_max - except.Salaire_min);
                        }
                        else
                        {
                            pourcent = contrat.SalaireAnnuel / (double)this.salaireAnnuelMaxTouteExceptionConfondue;
                        }


                        // Ages 25 to 30 get steeper curves. At pourcent = 1: 780.17 - 257.33 =
                        // 522.84, rounded to 523, in the top band; 100 + 411 = 511 at Min_star;
                        // and 250 + 298 = 548 below it.
                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1.2)
                        {
                            double x = 780.17 * pourcent - 257.33;
                            notation += Convert.ToInt32(x);
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
                        {
                            notation += 100;
                            double x = 645 * pourcent - 234;
                            notation += Convert.ToInt32(x);
                        }
                        else
                        {
                            notation += 250;
                            double x = 460 * pourcent - 162;
                            notation += Convert.ToInt32(x);
                        }
                    }
                    else
                    {
                        notation += this.EvalSalaireNonSuperstar();
                    }
                }

                // The mark is held within [-200, 800] while only 450 is booked as weight, so a
                // generous offer can push contract interest above its total.
                if(notation < -200)
                {
                    notation = -200;
                }

                notation = (notation > 800) ? 800 : notation;

                this.calcul += notation;

                _interetPourLeContratTotal += 450;
                _interetPourLeContratValeur += notation;

                // Kept so ReCalculerPointsApresChangementSalaire can remove exactly this share
                // before the salary is marked again.
                _valeurSalaire = notation;
                _totalSalaire = 450;
                if(notation < 400)
                {
                    // The refusal weight falls as the mark rises: 300 gives -173.3 + 209 = 35.7,
                    // rounded to 36; 0 gives 209; 360 gives 1; from 361 up it is clamped to 0. Any
                    // negative mark is first set to 254 and then lowered to 240 by the upper
                    // clamp.
                    int pourcentageRefusLIeAuSalaire = Convert.ToInt32(-260.0 * notation / 450.0 + 209);
                    if(notation < 0)
                    {
                        pourcentageRefusLIeAuSalaire = 254;
                    }
                    if (pourcentageRefusLIeAuSalaire < 0)
                    {
                        pourcentageRefusLIeAuSalaire = 0;
                    }
                    else if (pourcentageRefusLIeAuSalaire > 240)
                    {
                        pourcentageRefusLIeAuSalaire = 240;
                    }

                    _raisonsRefus.Add(new RaisonRefusSalaireTropBas((byte)pourcentageRefusLIeAuSalaire));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalSalaire"));
            }
        }

        private int EvalSalaireNonSuperstar()
        {
            int notation = 0;

            double pourcent = 1;


            // Only the two star bands use this range-based pourcent; the lower bands replace it
            // with a ratio against a reference salary.
            if (except.Salaire_min != except.Salaire_max)
            {
                pourcent = (double)(contrat.SalaireAnnuel - except.Salaire_min) / (double)(except.Salaire_max - except.Salaire_min);
            }
            else
            {
                pourcent = contrat.SalaireAnnuel / (double)this.salaireAnnuelMaxTouteExceptionConfondue;
            }


            // At pourcent = 1 the top band gets 821.43 - 372.86 = 448.57, rounded to 449, and the
            // Min_star band gets 861.02 - 387.29 = 473.73, rounded to 474; both become strongly
            // negative as pourcent nears 0.
            if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star + 1.2)
            {
                double x = 821.43 * pourcent - 372.86;
                notation += Convert.ToInt32(x);
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_star)
            {
                double x = 861.02 * pourcent - 387.29;
                notation += Convert.ToInt32(x);
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_bon)
            {
                double salaireDeRéférence = niveauCompetition.SalaireAnnuelBon;
                // The reference salary depends on which quarter of [Min_bon, Max_bon] the average
                // falls in. With Min_bon 10 and Max_bon 14: above 13 gives 1.25 times
                // SalaireAnnuelBon, above 12 gives 1.15, above 11 gives 0.9 and anything lower
                // gives 0.8.
                double valeurMoyenne = (niveauCompetition.Min_bon + niveauCompetition.Max_bon)/2;

                if (joueur.EtatCivil.Moyenne > (valeurMoyenne + niveauCompetition.Max_bon)/2)
                {
                    salaireDeRéférence = 1.25 * niveauCompetition.SalaireAnnuelBon;
                }
                else if(joueur.EtatCivil.Moyenne > valeurMoyenne)
                {
                    salaireDeRéférence = 1.15 * niveauCompetition.SalaireAnnuelBon;
                }
                else if(joueur.EtatCivil.Moyenne > (valeurMoyenne + niveauCompetition.Min_bon) / 2)
                {
                    salaireDeRéférence = 0.9 * niveauCompetition.SalaireAnnuelBon;
                }
                else
                {
                    salaireDeRéférence = 0.8 * niveauCompetition.SalaireAnnuelBon;
                }

                // A reference above the best reasonable offer is replaced by 90% of that offer, so
                // the band's reference salary never exceeds what the player could get elsewhere.
                if(salaireDeRéférence > this.salaireAnnuelMaxTouteExceptionConfondue)
                {
                    salaireDeRéférence = this.salaireAnnuelMaxTouteExceptionConfondue * 0.9; // fait pour ne pas que les contrats des bons joueurs sorte très haut;
                }

                pourcent = contrat.SalaireAnnuel / salaireDeRéférence;
                // A salary equal to the reference gives 710.53 - 244.74 = 465.79, rounded to 466;
                // half the reference gives 111.
                double x = 710.53 * pourcent - 244.74;
                notation += Convert.ToInt32(x);
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_remplacant)
            {
                double salaireDeRéférence = niveauCompetition.SalaireAnnuelRemplacant;

                if (salaireDeRéférence > this.salaireAnnuelMaxTouteExceptionConfondue)
                {
                    salaireDeRéférence = this.salaireAnnuelMaxTouteExceptionConfondue * 0.9; // fait pour ne pas que les contrats des bons joueurs sorte très haut;
                }

                // a = 350 / (ref / 2) = 700 / ref and b = 450 - 700 = -250, so the mark is 700 ×
                // salary / ref - 250: half the reference scores 100, the full reference 450, and
                // each extra 10% of the reference adds 70.
                double a = 350 / (salaireDeRéférence - ( salaireDeRéférence / 2));
                double b = 450 - a * salaireDeRéférence;
                double x = a * contrat.SalaireAnnuel + b;
                notation += Convert.ToInt32(x);
            }
            else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_Mauvais)
            {
                double salaireDeRéférence = niveauCompetition.SalaireAnnuelMauvais;

                if (salaireDeRéférence > this.salaireAnnuelMaxTouteExceptionConfondue)
                {
                    salaireDeRéférence = this.salaireAnnuelMaxTouteExceptionConfondue * 0.9; // fait pour ne pas que les contrats des bons joueurs sorte très haut;
                }

                // Same straight line as the Min_remplacant band, built on SalaireAnnuelMauvais
                // instead.
                double a = 350 / (salaireDeRéférence - (salaireDeRéférence / 2));
                double b = 450 - a * salaireDeRéférence;
                double x = a * contrat.SalaireAnnuel + b;
                notation += Convert.ToInt32(x);
            }
            else
            {
                // Below Min_Mauvais any salary gets a flat 600.
                notation += 600;
            }

            return notation;
        }

        public override void ReCalculerPointsApresChangementSalaire()
        {
            // The previous salary score and its 450 weight are taken out before EvalSalaire adds
            // them back. Without this, both totals would count the salary twice. The amount
            // already added to calcul and any earlier low-salary refusal are taken out as well.
            this._interetPourLeContratTotal -= this._totalSalaire;
            this._interetPourLeContratValeur -= this._valeurSalaire;
            this.calcul -= this._valeurSalaire;
            this._raisonsRefus.RemoveAll(u => u is RaisonRefusSalaireTropBas);


            // EvalSalaire overwrites _valeurSalaire and _totalSalaire, so a later call removes
            // this new share in turn; all other marks are left as they are.
            this.EvalSalaire();
        }

        /// <summary>
        /// méthode permettant de calculer le coefficient utilisé pour modéliser l'envie du joueur à partir pour le championa
        /// utilisé le nombre d'AnneeEffectuee du joueur
        /// </summary>
        /// <returns></returns>
        private Double Coeff_ContratMELTANIA()
        {
            Double mult = 0;
            // Three seasons or fewer give 150, which the cap below lowers to 50. After that the
            // mark is 150 times the salary's place in the exception's range (20% of the range
            // gives 30), or 0 when the two bounds are equal.
            if (joueur.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID,true).AnneesEffectuees <= 3)//si moins de 3 années jouées
            {
                mult = 150;
            }
            else
            {
                if (except.Salaire_max != except.Salaire_min)
                {
                    mult = 150.0 * (contrat.SalaireAnnuel - except.Salaire_min) / (except.Salaire_max - except.Salaire_min);
                }
            }

            if (mult > 50)
            {
                mult = 50;
            }

            return mult;
        }

        /// <summary>
        /// méthode qui retourne l'exception MELTANIA a partir du numéro de l'exception.
        /// </summary>
        /// <returns>retourne l'exception</returns>
        private ExceptionMELTANIA RechercheExceptionByNum()
        {
            //initialisation
            ExceptionMELTANIA exceptionMELTANIA = null;
            // The number of seasons already played in the championship sets both salary bounds
            // through ContratMELTANIA_SVC.
            Byte anneesEffectuee = this.joueur.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID,true).AnneesEffectuees;
            int salaire_min = ContratMELTANIA_SVC.RechercherSalaireMinimum(anneesEffectuee);
            int salaireActuel = 0;
            // The contract in progress is taken first; without one, the last effective contract
            // counts only if it ended no more than 65 days before the current date.
            LibMETIER.Contrats.ContratJoueur contratPrecedant = Contrats_SVC.RechercherContratJoueurEnCours(this.joueur.EtatCivil.IdJoueur);
            if(contratPrecedant == null)
            {
                //on va regarder si il est en fin de contrat proche
                contratPrecedant = Contrats_SVC.RechercherDernierContratEffectif(this.joueur.EtatCivil.IdJoueur);
                if(contratPrecedant != null)
                {
                    if ((Partie_Memoire.DateActuelle - contratPrecedant.DateFinContrat).TotalDays > 65)
                    {
                        contratPrecedant = null;
                    }
                }
            }
            // Looked up only after the previous contract is settled, because it takes that
            // contract, possibly null, as input.
            int salaire_max = ContratMELTANIA_SVC.RechercherSalaireMaximum(anneesEffectuee, contratPrecedant);

            // salaireActuel stays 0 when no previous contract qualifies, and that 0 is what the
            // exceptions receive.
            if(contratPrecedant != null)
            {
                salaireActuel = contratPrecedant.SalaireAnnuel;
            }

            // NULL and any unlisted type both give a Null_Exception. MID_LEVEL, MINI_MID_LEVEL and
            // ROOM_EXCEPTION get no argument, EARLY_BIRD gets only the current and minimum
            // salaries, and MINIMAL gets only the minimum.
            switch (this.contrat.TypeException)
            {
                case TypeExceptionMELTANIA_SVC.BIRD:
                    exceptionMELTANIA = new Bird_Exception(salaireActuel,
                                                      salaire_min,
                                                      salaire_max,
                                                      this.contrat.TypeContrat);
                    break;
                case TypeExceptionMELTANIA_SVC.EARLY_BIRD:
                    exceptionMELTANIA = new Early_Exception(salaireActuel,
                                                       salaire_min);
                    break;
                case TypeExceptionMELTANIA_SVC.MID_LEVEL:
                    exceptionMELTANIA = new Mid_Level_Exception();
                    break;
                case TypeExceptionMELTANIA_SVC.MINI_MID_LEVEL:
                    exceptionMELTANIA = new Mini_Level_Exception();
                    break;
                case TypeExceptionMELTANIA_SVC.MINIMAL:
                    exceptionMELTANIA = new Minimum_Exception(salaire_min);
                    break;
                case TypeExceptionMELTANIA_SVC.NON_BIRD:
                    exceptionMELTANIA = new NonBird_Exception(salaireActuel,
                                                         salaire_min,
                                                         salaire_max);
                    break;
                case TypeExceptionMELTANIA_SVC.NULL:
                    exceptionMELTANIA = new Null_Exception(salaireActuel,
                                                      salaire_min,
                                                      salaire_max,
                                                      this.contrat.TypeContrat);
                    break;

                case TypeExceptionMELTANIA_SVC.ROOM_EXCEPTION:
                    exceptionMELTANIA = new Room_Exception();
                    break;

                default:
                    exceptionMELTANIA = new Null_Exception(salaireActuel,
                                                      salaire_min,
                                                      salaire_max,
                                                      this.contrat.TypeContrat);
                    break;

            }

            return exceptionMELTANIA;
        }


        protected void EvalDuree()
        {
            int notation = 0;

            //s'il le joueur à fait son équipe on rajoute des points
            if (equipe.IdEquipe == joueur.EtatCivil.IdEquipe)
            {
                // Staying with the player's current team adds 40 on top of the age-based mark.
                notation += 40;
            }

            // Durations are compared in months (24, 36, 48). Players of 34 or more prefer deals
            // under two years, those of 23 or under prefer long deals, and the others gain with
            // each extra year.
            if(joueur.EtatCivil.Age >= 34)
            {
                if (contrat.Duree < 24)
                {
                    notation += 85;
                }
                else
                {
                    notation += 50;
                }
            }
            else if(joueur.EtatCivil.Age <= 23)
            {
                if (contrat.Duree >= 48)
                {
                    notation += 100;
                }
                else if(contrat.Duree >= 36)
                {
                    notation += 80;
                }
                else
                {
                    notation += 70;
                }
            }
            else
            {
                if (contrat.Duree >= 48)
                {
                    notation += 85;
                }
                else if (contrat.Duree >= 36)
                {
                    notation += 75;
                }
                else if (contrat.Duree >= 24)
                {
                    notation += 60;
                }
                else
                {
                    notation += 40;
                }
            }

            // Capped at 100: a 22-year-old re-signing for 48 months reaches 40 + 100 = 140, stored
            // as 100.
            notation = (notation > 100) ? 100 : notation;

            this.calcul += notation;

            _interetPourLeContratTotal += 100;
            _interetPourLeContratValeur += notation;

            // Every branch adds at least 40, so a refusal only comes with a mark of exactly 40: a
            // player aged 24 to 33 joining another team for under 24 months, with weight 50.
            if(notation <= 40)
            {
                byte pourcentageRefusLIeAuProblemeDEquipe = 50;
                if (notation < 20)
                {
                    pourcentageRefusLIeAuProblemeDEquipe = 100;
                }
                _raisonsRefus.Add(new RaisonRefusTropCourt(pourcentageRefusLIeAuProblemeDEquipe));
            }
        }

        /// <summary>
        /// fonction permettant d'évalué l'équipe avec qui le joueur veut signer son contrat
        /// </summary>
        protected void EvalEquipe()
        {
            //on commence par regarder si le joueur est rookie
            if(joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID,true ).AnneesEffectuees <= 2)
            {
                // Players with two seasons or fewer in the championship get a flat 300 and skip
                // the palmarès, level, competition, seniority and objective marks; their total
                // only gets the 300 added at the end, so they start at full marks.
                calcul += 300;

                _interetPourEquipeValeur += 300;
            }
            else
            {
                //on ajoute l'attrait proposé par le palmarès, c'est à l'origine pour gérer les jeunes mais ça peut juste servir de force suplémentaire pour évaluer l'équipe.
                if (this._trophesDeLEquipe.Count > 1)
                {
                    // Two or more trophies give 300 out of 300, one gives 150 out of 150 and none
                    // gives 0 out of 100; these points go into team interest only, not into
                    // calcul.
                    _interetPourEquipeValeur += 300;
                    _interetPourEquipeTotal += 300;
                }
                else if (_trophesDeLEquipe.Count > 0)
                {
                    _interetPourEquipeValeur += 150;
                    _interetPourEquipeTotal += 150;
                }
                else
                {
                    _interetPourEquipeValeur += 00;
                    _interetPourEquipeTotal += 100;
                }

                /***
                 * Niveau de l'équipe
                 * Classement du championnat à l'envers (18),
                 */

                //ancienné niveau de l'équipe
                double ancienneNiveau = niveauEquipe();
                // The level points (at most 95) and the fixed 75 below go into both the value and
                // calcul, but add nothing to the team total.
                _interetPourEquipeValeur += ancienneNiveau;
                calcul += ancienneNiveau;

                //niveau de l'équipe en cours
                ancienneNiveau = 75;
                // A fixed 75 stands for the team's level in the current season.
                _interetPourEquipeValeur += ancienneNiveau;
                calcul += ancienneNiveau;

                /***
                 * Concurence du poste par rapport à l'équipe /130
                 */
                double concurenceDuPoste = joueurPosteAPoste();
                // joueurPosteAPoste already books its own value and its 130 weight, so only calcul
                // is updated here.
                calcul += concurenceDuPoste;

                /***
                 * Ancienneté du joueur dans l'équipe
                 * fidélité de tout type /100
                 */
                double ancienneteEquipe = ancienneEquipe();
                // ancienneEquipe never returns less than 100, so every non-rookie gets at least
                // that much here.
                _interetPourEquipeValeur += ancienneteEquipe;
                calcul += ancienneteEquipe;


                /***
                 * Objectif de l'équipe
                 */
                this.InteretPourLObjectifDeLequipe();
            }
            /***
            * Amitié avec les partenaires /200
            */
            calcul += amities();
            // Added for every player, rookie or not; amities has already added its points with an
            // equal weight.
            _interetPourEquipeTotal += 300;
        }

        private void InteretPourLObjectifDeLequipe()
        {
            // Uses the team's first objective for the MELTANIA championship; with none, neither
            // points nor the 300 weight are added.
            Objectif objectif = LibSVC.Objectifs.Objectifs_SVC.RechercheTousLesObjectifsByEquipe(this.equipe.IdEquipe)
                .Where(u => u.IdCompetition == Competition.Championnat_MELTANIA_ID).FirstOrDefault();

            if(objectif != null)
            {
                switch (objectif.Objectif_coach)
                {
                    // For an upper-playoff target weaker players are more interested: 100 above
                    // Min_star + 1.0, 150 from Min_star, 225 from Min_bon and 300 below that.
                    case (int)ObjectifClubCoach_SVC.Qualif_Playoff_Haut:

                        if (this.joueur.EtatCivil.Moyenne >= this.niveauCompetition.Min_star + 1.0)
                        {
                            this._interetPourEquipeValeur += 100;
                        }
                        else if (this.joueur.EtatCivil.Moyenne >= this.niveauCompetition.Min_star)
                        {
                            this._interetPourEquipeValeur += 150;
                        }
                        else if(this.joueur.EtatCivil.Moyenne >= this.niveauCompetition.Min_bon)
                        {
 	                       this._interetPourEquipeValeur += 225;
                        }
                        else
                        {
                            this._interetPourEquipeValeur += 300;
                        }
                        break;

                    case (int)ObjectifClubCoach_SVC.Titre:
                        this._interetPourEquipeValeur += 300;
                        break;

                    // For a plain playoff target the same bands give 150, 225 or 300, with no
                    // separate Min_bon step.
                    case (int)ObjectifClubCoach_SVC.Qualif_Playoff:

                        if (this.joueur.EtatCivil.Moyenne >= this.niveauCompetition.Min_star + 1.0)
                        {
                            this._interetPourEquipeValeur += 150;
                        }
                        else if (this.joueur.EtatCivil.Moyenne >= this.niveauCompetition.Min_star)
                        {
                            this._interetPourEquipeValeur += 225;
                        }
                        else
                        {
                            this._interetPourEquipeValeur += 300;
                        }
                        break;

                    default:
                        // For any other objective stars get nothing and everyone else gets 100.
                        if (this.joueur.EtatCivil.Moyenne >= this.niveauCompetition.Min_star)
                        {
                            this._interetPourEquipeValeur += 0;
                        }
                        else
                        {
                            this._interetPourEquipeValeur += 100;
                        }
                        break;
                }
                // The weight is booked only when an objective was found, and calcul is not changed
                // by this method.
                this._interetPourEquipeTotal += 300;

            }
        }

        private void GererLInteretDUnRenouvellement()
        {
            // Applies only when the offering team is the player's current team, i.e. a renewal.
            if (this.equipe.IdEquipe == this.Joueur.EtatCivil.IdEquipe)
            {
                
                //on regarde si c'est un joueur malheureux
                double moral = EtatJoueurs_SVC.GetMoralJoueur(this.Joueur.EtatCivil.IdJoueur);

                List<LibMETIER.Joueurs.Morals.FacteurMoral> _derniersFacteurs = this.joueur.EtatDuJoueur.ListeFacteursMoral;
                // An unhappy player has a moral of 50 or less, or has any playing-time,
                // role-not-respected or integration mood factor with Iteration of 5 or more. The
                // penalties (-500 contract, -1000 team) add no weight, and the early return skips
                // the test below.
                if(moral <= 50
                    || _derniersFacteurs.Where(u => u.Iteration >= 5)
                        .Where(u => u is LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralNegatifTempsDeJeu
                      || u is LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralRoleNonRespecte
                      || u is LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralIntegration)
                        .Count() > 0)
                {
                    this._interetPourLeContratValeur -= 500;
                    this._interetPourEquipeValeur -= 1000;
                    _raisonsRefus.Add(new RenouvellementRefuseCarMalheureux());
                    return;
                }


                //on regarde si ça fait plusieurs fois qu'il joue dans cette équipe mais que c'est un tocard qui n'a rien de gagné
                //on regarde si les années dans cette équipe sont supérieur à 48 (4 ans) et qu'il n'a jamais rien gagné
                if(_anciensContratsDuJoueur.Where(u => u.Id_equipe == this.Equipe.IdEquipe).Sum(u => u.Duree) >= 48
                    && _trophesDeLEquipe.Count == 0
                    )
                {
                    // Triggered by at least 48 months of past contracts with this team and an
                    // empty trophy list: -500 on both interests and a refusal to test the market.
                    // Only _anciensContratsDuJoueur is summed, not the current contract.
                    this._interetPourLeContratValeur -= 500;
                    this._interetPourEquipeValeur -= 500;
                    //c'est un joueur qui veut tester les autres équipes car il est trop habitué à la sienne..
                    _raisonsRefus.Add(new RenouvellementRefusePourTesterLeMarche());
                }
                
            }
        }

        /// <summary>
        /// fonction retournant la note d'après les amitiés avec les joueurs et l'equipe
        /// </summary>
        /// <returns></returns>
        private Double amities()
        {
            Double notation = 0;
            try
            {

                //on regarde l'affinité de l'enfant avec le coach
                if (this.equipe.CoachId > 0)
                {
                    // A CoachId of 0 or less skips the coach. When an affinity is found it is
                    // worth 50, 80 if above 70, and 150 if above 90.
                    Affinite affinite = null;

                    if ((affinite = this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(this.equipe.CoachId)) != null)
                    {
                        int amitié1 = 50;
                        if (affinite.ValeurAffinite > 90)
                        {
                            amitié1 = 150;
                        }
                        else if (affinite.ValeurAffinite > 70)
                        {
                            amitié1 = 80;
                        }
                        notation += amitié1;
                        // Value and total grow by the same amount, so friendships always count as
                        // full marks in the team ratio.
                        this._interetPourEquipeValeur += amitié1;
                        this._interetPourEquipeTotal += amitié1;
                    }
                }

                //on regarde l'affinité de l'enfant pour tous les autres joueurs de l'équipe
                for (int i = 0; i < this.equipe.ListeJoueurs.Count; i++)
                {
                    Affinite affinite = null;

                    // Each teammate the player likes adds 50, 80 above 70 or 130 above 90.
                    // Example: a coach at 95 and teammates at 75 and 60 give 150 + 80 + 50 = 280.
                    if ((affinite = this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur(this.equipe.ListeJoueurs[i])) != null)
                    {
                        double amitié2 = 50;
                        if (affinite.ValeurAffinite > 90)
                        {
                            amitié2 = 130;
                        }
                        else if (affinite.ValeurAffinite > 70)
                        {
                            amitié2 = 80;
                        }

                        notation += amitié2;
                        this._interetPourEquipeValeur += amitié2;
                        this._interetPourEquipeTotal += amitié2;
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception the points added up so far are still returned.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("amities"));
            }

            return notation;
        }

        /// <summary>
        /// fonction permettant de calculer le bonus d'ancienneté donné par rapport au nombre d'années passées par le joueur dans cette équipe
        /// </summary>
        /// <returns></returns>
        private int ancienneEquipe()
        {
            int notation = 0;

            int duree = 0;
            
            // Months spent with this team across past contracts; the current contract's months are
            // added only when it is with this team, together with 15 points.
            for (int i = 0; i < this._anciensContratsDuJoueur.Count; i++)
            {
                if (this._anciensContratsDuJoueur[i].Id_equipe == this.Equipe.IdEquipe)
                {
                    duree += this._anciensContratsDuJoueur[i].Duree;
                }
            }

            //on regarde si il était dans un contrat en cours dans l'equipe actuelle
            if(this.contratEnCours != null && this.contratEnCours.Id_equipe == this.Equipe.IdEquipe)
            {
                duree += this.contratEnCours.Duree;
                notation += 15;
            }

            // Bands in months: over 60 gives 300, over 48 gives 200, over 36 gives 150, over 24
            // gives 100 and over 11 gives 50.
            if(duree > 60)
            {
                notation += 300;
            }
            else if(duree > 48)
            {
                notation += 200;
            }
            else if (duree > 36)
            {
                notation += 150;
            }
            else if (duree > 24)
            {
                notation += 100;
            }
            else if (duree > 11)
            {
                notation += 50;
            }

            // Any result up to 100 is raised to 100: 30 months alone gives 100, while 50 months
            // including a current contract with this team gives 15 + 200 = 215.
            return (notation <= 100) ? 100 : notation;
        }

        /// <summary>
        /// fonction pour la concurence du poste par rapport aux autres joueurs qui possèdent le même poste
        /// </summary>
        /// <returns></returns>
        private int joueurPosteAPoste()
        {
            etablirConcurence();

            int notation = 0;

            // A rival counts when his average plus 0.3 is above the player's, so better players
            // and those up to 0.3 below count. With the player at 12.0, a rival at 11.8 counts and
            // one at 11.6 does not.
            int nbPoste1 = this.listJoueurPoste1.Where(u => u.EtatCivil.Moyenne + 0.3 > this.joueur.EtatCivil.Moyenne).Count();
            int nbPoste2 = this.listJoueurPoste2.Where(u => u.EtatCivil.Moyenne + 0.3 > this.joueur.EtatCivil.Moyenne).Count();


            // Players of 23 or under and of 34 or more share one scale, which still gives 40 for
            // two rivals on the first list and 10 for three on the second; ages 24 to 33 get 0 in
            // both of those cases.
            if (this.joueur.EtatCivil.Age <= 23)
            {
                if(nbPoste1 < 1){
                    notation += 105;
                }else if(nbPoste1 == 1){
                    notation += 80;
                }else if(nbPoste1 == 2){
                    notation += 40;
                }else{
                    notation = notation;
                }
                
                if(nbPoste2 < 1){
                    notation += 80;
                }else if(nbPoste2 == 1){
                    notation += 65;
                }else if(nbPoste2 == 2){
                    notation += 35;
                }else if(nbPoste2 == 3){
                    notation += 10;
                }else{
                    notation = notation;
                }
            }
            else if (this.joueur.EtatCivil.Age >= 34)
            {
                if (nbPoste1 < 1)
                {
                    notation += 105;
                }
                else if (nbPoste1 == 1)
                {
                    notation += 80;
                }
                else if (nbPoste1 == 2)
                {
                    notation += 40;
                }
                else
                {
                    notation = notation;
                }

                if (nbPoste2 < 1)
                {
                    notation += 80;
                }
                else if (nbPoste2 == 1)
                {
                    notation += 65;
                }
                else if (nbPoste2 == 2)
                {
                    notation += 35;
                }
                else if (nbPoste2 == 3)
                {
                    notation += 10;
                }
                else
                {
                    notation = notation;
                }
            }
            else
            {
                if (nbPoste1 < 1)
                {
                    notation += 105;
                }
                else if (nbPoste1 == 1)
                {
                    notation += 80;
                }
                else 
                {
                    notation = notation;
                }

                if (nbPoste2 < 1)
                {
                    notation += 80;
                }
                else if (nbPoste2 == 1)
                {
                    notation += 65;
                }
                else if (nbPoste2 == 2)
                {
                    notation += 35;
                }
                else
                {
                    notation = notation;
                }
            }
            // Capped at 130: no rival on either list gives 105 + 80 = 185, stored as 130.
            notation = (notation > 130) ? 130 : notation;
             _interetPourEquipeTotal += 130;
            _interetPourEquipeValeur += notation;
            return notation;
        }

        /// <summary>
        /// fonction permettant de calculer le bonus de renomé du championa de l'équipe signataire du contrat
        /// utilisé le championa de l'équipe
        /// utilisé la reputation du championna de l'équipe
        /// </summary>
        /// <returns></returns>
        private int reputationChampionnat()
        {
            // equipe is cast to EquipeClub, so the team has to be a club. A reputation of 80 gives
            // 25 × 80 / 100 = 20, and the cap keeps the result at 25 or below.
            int notation = 25 * (LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)this.equipe).ChampionnatId).Reputation) / 100;
            return (notation <= 25) ? notation : 25;
        }

        /// <summary>
        /// fonction permettant d'analyser le niveau équipe durant la saison
        /// utilisé le classement de l'équipe à la fin de la saison précédente
        /// </summary>
        /// <returns></returns>
        private int niveauEquipe()
        {
            int result = 0;
            // Final ranking of the team in the championship for the season before
            // Calculs.GetAnneeDebut().
            int niveauEquipe = Classements_SVC.RechercherClassementFinalDepuisEquipeId(this.Equipe.IdEquipe,Competition.Championnat_MELTANIA_ID, (short)(Calculs.GetAnneeDebut() - 1));
            // Better ranks get more base points. A rank of 0 or below fails the first test and
            // falls into the top-4 band worth 31.
            if (niveauEquipe <= 2 && niveauEquipe > 0)
            {
                result += 35;
            }
            else if (niveauEquipe <= 4)
            {
                result += 31;
            }
            else if (niveauEquipe <= 8)
            {
                result += 27;
            }
            else if (niveauEquipe <= 16)
            {
                result += 25;
            }
            else if (niveauEquipe <= 20)
            {
                result += 20;
            }
            else
            {
                result += 15;
            }

            // The age bonus follows different preferences: players of 34 or more want a top-4
            // team, those of 23 or under prefer ranks 3 to 16 over ranks 1 and 2, and the others
            // prefer mid-table ranks 9 to 16.
            if (joueur.EtatCivil.Age >= 34)
            {
                if (niveauEquipe <= 4 && niveauEquipe > 0)
                {
                    result += 60;
                }
                else if (niveauEquipe <= 8)
                {
                    result += 45;
                }
                else if (niveauEquipe <= 16)
                {
                    result += 40;
                }
                else if (niveauEquipe <= 20)
                {
                    result += 35;
                }
                else
                {
                    result += 20;
                }
            }
            else if (joueur.EtatCivil.Age <= 23)
            {
                if (niveauEquipe <= 2 && niveauEquipe > 0)
                {
                    result += 35;
                }
                else if (niveauEquipe <= 16)
                {
                    result += 50;
                }
                else if (niveauEquipe <= 20)
                {
                    result += 40;
                }
                else
                {
                    result += 35;
                }
            }
            else
            {
                if (niveauEquipe <= 2 && niveauEquipe > 0)
                {
                    result += 25;
                }
                else if (niveauEquipe <= 4)
                {
                    result += 40;
                }
                else if (niveauEquipe <= 8)
                {
                    result += 45;
                }
                else if (niveauEquipe <= 16)
                {
                    result += 50;
                }
                else if (niveauEquipe <= 20)
                {
                    result += 40;
                }
                else
                {
                    result += 35;
                }
            }

            // Example: a 28-year-old at rank 6 gets 27 + 45 = 72; a 36-year-old at rank 1 gets 35
            // + 60 = 95, exactly the cap.
            return (result <= 95) ? result : 95;
        }
    }
}
