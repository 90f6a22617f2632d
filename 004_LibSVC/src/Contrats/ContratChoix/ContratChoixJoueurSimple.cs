/*
 * Scores how attractive a simple player contract offer is to the player. The score adds up points
 * for salary, raise, duration, role, status, nationality, clauses, bonus, release terms and the
 * team itself. The constructor looks up the team's championship and two average-level records,
 * then runs CalculPointContrat. Each Eval step in it adds to the shared calcul score and to two
 * value/total pairs, one for interest in the contract and one for interest in the team, and may
 * record refusal reasons in _raisonsRefus. The team step runs last and can overwrite calcul and
 * both values outright. After a salary change, ReCalculerPointsApresChangementSalaire takes back
 * only the salary and raise contributions and scores them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibMETIER.Competitions.Clubs;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Contrats.RaisonsRefus;
using LibSVC.Equipes.Clubs;
using LibSVC.Classements;
using LibMETIER.Equipes.Clubs;
using LibSVC.Competitions.Clubs;
using LibCONSTANTES.Contrats;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats.ContratChoix
{
    public class ContratChoixJoueurSimple : ContratChoixJoueur
    {
        /// <summary>
        /// The offer being scored, the same object handed to the base; every Eval step reads its
        /// terms from here.
        /// </summary>
        ContratJoueurSimple contrat;
        /// <summary>
        /// Championship of the team making the offer, found from ChampionnatId in the constructor.
        /// </summary>
        LibMETIER.Competitions.Clubs.CompetitionClub competitionEquipe;
        /// <summary>
        /// Average level of that championship; reputationChampionnat compares the player's average
        /// with its Min_Mauvais and Min_remplacant.
        /// </summary>
        public LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen niveauMoyenCompetitionDeLEquipe;
        /// <summary>
        /// Level the team recruits at: the championship level, or a pro level matched to the
        /// budget's recruitment reputation when that is higher than the championship reputation.
        /// evalStatut picks its band from this.
        /// </summary>
        protected LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen niveauMoyenEquipePourRecrutement;
        /// <summary>
        /// _valeurAugmentation and _totalAugmentation hold the raise points last added to the
        /// contract value and total by EvalAugmentation, so the salary recalculation can subtract
        /// exactly that amount.
        /// </summary>
        private double _valeurAugmentation;
        private double _totalAugmentation;

        /// <summary>
        /// Passing calculer_points as false builds the object without any lookup or scoring, so
        /// calcul, the interest values and the refusal reasons stay as the base left them.
        /// </summary>
        public ContratChoixJoueurSimple(ContratJoueurSimple mc, bool calculer_points = true) 
            :base(mc) 
        {
            contrat = mc;
            if (calculer_points)
            {
                // Without an EquipeClub that has a championship id above zero, none of the lookups
                // run and the three level fields stay null; evalStatut and EvalEquipe then skip
                // the parts that need them.
                if (Equipe is EquipeClub && ((EquipeClub)Equipe).ChampionnatId > 0)
                {
                    this.competitionEquipe = CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)Equipe).ChampionnatId);
                    niveauMoyenCompetitionDeLEquipe = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competitionEquipe);

                    // The team's initial budget is turned into a recruitment reputation, which is
                    // compared with the championship's own reputation below.
                    int reputationRecrutement = Contrats_CONSTANTES.RechercherReputationRecrutementFromBudget(Budgets_SVC.RechercherBudgetParEquipe(Equipe.IdEquipe).Budget_init);

                    // Example: championship reputation 40 against recruitment reputation 60 takes
                    // the pro level for 60 in the competition's sex; reputation 60 against 40
                    // keeps the championship level.
                    if (competitionEquipe.Reputation < reputationRecrutement)
                        niveauMoyenEquipePourRecrutement = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(reputationRecrutement, competitionEquipe.Sexe);
                    else
                        niveauMoyenEquipePourRecrutement = niveauMoyenCompetitionDeLEquipe;
                }

                // Scoring runs after the lookups, since evalStatut, niveauEquipe and
                // reputationChampionnat read the fields set above.
                CalculPointContrat();
            }
        }

        /// <summary>
        /// EvalEquipe runs last because its refusal paths set calcul to -500 and both interest
        /// values to -10000, wiping every earlier contribution; the InteretPourEquipe test after it
        /// then sees the outcome of all steps.
        /// </summary>
        protected override void CalculPointContrat()
        {
            EvalSalaire();
            EvalDuree();
            EvalRole();
            EvalPays();
            EvalClauses();
            EvalPrime();
            EvalLiberation();
            EvalEquipe();

            if (InteretPourEquipe < 50)
            {
                // For an interest of 49 this gives 53, and for 0 it gives 200. The result is
                // held within 0 to 255 for Convert.ToByte.
                Byte raison = Convert.ToByte(Math.Max(0, Math.Min(255, -3 * InteretPourEquipe + 200)));
                _raisonsRefus.Add(new LibMETIER.Contrats.RaisonsRefus.RaisonRefusPasInteresseParLEquipe(raison));
            }
        }

        /// <summary>
        /// Bonus for winning the championship: 0.0012 points per unit of Victoire_championnat,
        /// rounded and capped at 100. Example: 25000 gives 30; 100000 gives 120, capped to 100. The
        /// contract total grows by 50 even when no bonus is offered.
        /// </summary>
        void EvalPrime()
        {
            int point = 0;

            if (contrat.Victoire_championnat > 0)
                point += Convert.ToInt32(Math.Round(0.0012 * contrat.Victoire_championnat, 0));

            point = point > 100 ? 100 : point;

            calcul += point;
            _interetPourLeContratTotal += 50d;
            _interetPourLeContratValeur += point;
        }

        /// <summary>
        /// Release terms: a release clause above 1 000 000 gives 50, above 500 000 gives 25,
        /// release on relegation adds 50 and release on missing Europe adds 10. calcul gets the
        /// full sum, up to 110, while the contract value is capped at 60. Example: a clause of 2
        /// 000 000 with relegation release gives 100 to calcul and 60 to the value.
        /// </summary>
        void EvalLiberation()
        {
            int point = 0;

            if (contrat.Clause_liberatoire > 1000000)
                point += 50;
            else if (contrat.Clause_liberatoire > 500000)
                point += 25;

            if (contrat.Liberation_relegation)
                point += 50;

            if (contrat.Liberation_non_qualification_europe)
                point += 10;

            calcul += point;
            _interetPourLeContratTotal += 60;
            _interetPourLeContratValeur += point > 60 ? 60 : point;
        }

        /// <summary>
        /// A car gives 25 and housing 50, so both together reach the 75 cap exactly. An exception
        /// is logged and leaves the totals as far as they got.
        /// </summary>
        void EvalClauses()
        {
            try
            {
                int point = 0;

                if (contrat.Voiture)
                    point += 25;
                if (contrat.Logement)
                    point += 50;

                point = point > 75 ? 75 : point;

                calcul += point;
                _interetPourLeContratTotal += 75;
                _interetPourLeContratValeur += point;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The team's country scores when it matches the player's nationality, or his second
        /// nationality when that is above zero; the team total grows by 50 either way.
        /// </summary>
        void EvalPays()
        {
            // Apprecie sa nationalité
            if (joueur.EtatCivil.Nationalite == equipe.PaysId || (joueur.EtatCivil.Nationalite_bis > 0 && joueur.EtatCivil.Nationalite_bis == equipe.PaysId))
            {
                calcul += 50;
                _interetPourEquipeValeur += 50;
            }
            _interetPourEquipeTotal += 50;
        }

        /// <summary>
        /// Adds the promise and responsibility points, each at most 50, to calcul. evalStatut runs
        /// between them but feeds only the contract value, the contract total and the refusal
        /// reasons, never calcul.
        /// </summary>
        protected void EvalRole()
        {
            int point = 0;

            point += evalPromesse();
            evalStatut();
            point += evalResponsabilite();

            point = point > 100 ? 100 : point;
            calcul += point;
        }

        /// <summary>
        /// Responsibility offered: coach, manager or president give 50, RESPONSABILITE_CONSEILLER
        /// 40, RESPONSABILITE_JOUEUR 20; RESPONSABILITE_USAGER and any other value give 0. The
        /// contract total grows by 50 in every case.
        /// </summary>
        int evalResponsabilite()
        {
            int point = 0;
            if(contrat.Responsabilite == (int)ResponsabilitesClub.RESPONSABILITE_USAGER)
            {
                point = point;
            }
            else if (contrat.Responsabilite == (int)ResponsabilitesClub.RESPONSABILITE_COACH || contrat.Responsabilite == (int)ResponsabilitesClub.RESPONSABILITE_MANAGER || contrat.Responsabilite == (int)ResponsabilitesClub.RESPONSABILITE_PRESIDENT)
            {
                point += 50;
            }
            else if(contrat.Responsabilite == (int)ResponsabilitesClub.RESPONSABILITE_CONSEILLER)
            {
                point += 40;
            }
            else if (contrat.Responsabilite == (int)ResponsabilitesClub.RESPONSABILITE_JOUEUR)
            {
                point += 20;
            }

            point = point > 50 ? 50 : point;
            _interetPourLeContratTotal += 50;
            _interetPourLeContratValeur += point;

            return point;
        }

        /// <summary>
        /// Scores the yearly raise only when more than 400 days remain between the current game
        /// date and the contract end date; otherwise nothing is added and the two stored fields
        /// keep their previous values.
        /// </summary>
        protected void EvalAugmentation()
        {
            if ((contrat.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays > 400)
            {
                // Example: an Augmentation_annuelle of 10 gives 21 points; 40 would give 84 and is
                // capped at 70. The same amount goes to calcul and to the contract value, while
                // the total grows by 25.
                double augm = 2.1 * contrat.Augmentation_annuelle;
                augm = augm > 70 ? 70 : augm;
                this.calcul += augm;
                _interetPourLeContratTotal += 25;
                _interetPourLeContratValeur += augm;
                _valeurAugmentation = augm;
                _totalAugmentation = 25;
            }
        }

        /// <summary>
        /// Promise points: SELON_PERFORMANCE and TITULARISATION_ASSUREE 50, RECRUTEMENT_ASPIRANT
        /// 40, RECRUTEMENT_COUP 30, RECRUTEMENT_RENFORT 20, PROJET 40 up to age 23 and 10 after,
        /// RIEN or any unlisted value 0.
        /// </summary>
        int evalPromesse()
        {
            int point = 0;
            switch (contrat.Promesse)
            {
                case (int)LibMETIER.Contrats.Contrat.PROMESSES.SELON_PERFORMANCE:
                case (int)LibMETIER.Contrats.Contrat.PROMESSES.TITULARISATION_ASSUREE:
                    point += 50;
                    break;
                case (int)LibMETIER.Contrats.Contrat.PROMESSES.RECRUTEMENT_ASPIRANT:
                    point += 40;
                    break;
                case (int)LibMETIER.Contrats.Contrat.PROMESSES.RECRUTEMENT_COUP:
                    point += 30;
                    break;
                case (int)LibMETIER.Contrats.Contrat.PROMESSES.RECRUTEMENT_RENFORT:
                    point += 20;
                    break;
                case (int)LibMETIER.Contrats.Contrat.PROMESSES.PROJET:
                    if (joueur.EtatCivil.Age <= 23)
                        point += 40;
                    else
                        point += 10;
                    break;
                case (int)LibMETIER.Contrats.Contrat.PROMESSES.RIEN:
                    point = point;
                    break;
            }
            point = point > 50 ? 50 : point;
            _interetPourLeContratTotal += 50;
            _interetPourLeContratValeur += point;

            return point;
        }

        /// <summary>
        /// Status points come from a table chosen by the band the player's Moyenne falls in. In the
        /// two highest bands any status other than the four TITULAIRE ones costs 1000, so such an
        /// offer draws refusal reason 255. Lower bands give more for every status, and in the
        /// lowest band an unlisted status still gives 50.
        /// </summary>
        void evalStatut()
        {
            int point = 0;

            // Levels are tested from highest to lowest against the recruitment level, so the first
            // threshold the player's average reaches decides the table. When
            // niveauMoyenEquipePourRecrutement was not set in the constructor, the status is not scored.
            if (this.niveauMoyenEquipePourRecrutement == null)
                return;
            // Example: with Min_star at 6.0, an average of 7.2 or more uses this table and one
            // from 6.0 up to 7.2 uses the next.
            if(this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_star + 1.2)
            {
                switch (this.contrat.Statut)
                {
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PUR:
                        point += 80;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_CLASSIQUE:
                        point += 70;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_EN_SENIOR:
                        point += 55;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PAR_DEFAUT:
                        point += 10;
                        break;
                    default:
                        point -= 1000;
                        break;
                }
            }
            else if(this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_star)
            {
                switch (this.contrat.Statut)
                {
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PUR:
                        point += 80;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_CLASSIQUE:
                        point += 70;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_EN_SENIOR:
                        point += 60;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PAR_DEFAUT:
                        point += 25;
                        break;
                    default:
                        point -= 1000;
                        break;
                }
            }
            else if(this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_bon)
            {
                switch (this.contrat.Statut)
                {
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PUR:
                        point += 80;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_CLASSIQUE:
                        point += 70;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_EN_SENIOR:
                        point += 60;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PAR_DEFAUT:
                        point += 25;
                        break;
                    // Between Min_bon and the star level, TITULAIRE_ROLE costs 100 and REMPLACANT
                    // 1000; both end below zero, so the refusal reason is 255.
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_ROLE:
                        point -= 100;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.REMPLACANT:
                        point -= 1000;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRISATION_PAR_DEFAUT:
                        // Under 23 this status earns 10 in this band; from 23 on it earns nothing
                        // and so draws a refusal reason below.
                        if (this.joueur.EtatCivil.Age < 23)
                            point += 10;
                        else
                            point = point;
                        break;
                    default:
                        point = 0;
                        break;
                }
            }
            else if(this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_remplacant)
            {
                switch (this.contrat.Statut)
                {
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PUR:
                        // Below Min_bon every table gives more, up to 120 for TITULAIRE_PUR, and
                        // REMPLACANT turns positive.
                        point += 120;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_CLASSIQUE:
                        point += 100;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_EN_SENIOR:
                        point += 80;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PAR_DEFAUT:
                        point += 80;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_ROLE:
                        point += 50;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.REMPLACANT:
                        point += 15;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRISATION_PAR_DEFAUT:
                        if (this.joueur.EtatCivil.Age < 23)
                            point += 50;
                        else
                            point += 30;
                        break;
                    default:
                        point = 30;
                        break;

                }
            }
            else if(this.joueur.EtatCivil.Moyenne >= this.niveauMoyenEquipePourRecrutement.Min_Mauvais)
            {
                switch (this.contrat.Statut)
                {
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PUR:
                        point += 120;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_CLASSIQUE:
                        point += 120;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_EN_SENIOR:
                        point += 100;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PAR_DEFAUT:
                        point += 80;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_ROLE:
                        point += 60;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.REMPLACANT:
                        point += 35;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRISATION_PAR_DEFAUT:
                        if (this.joueur.EtatCivil.Age < 23)
                            point += 60;
                        else
                            point += 40;
                        break;
                    default:
                        point = 35;
                        break;

                }
            }
            else
            {
                switch (this.contrat.Statut)
                {
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PUR:
                        point += 120;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_CLASSIQUE:
                        point += 120;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_EN_SENIOR:
                        point += 100;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_PAR_DEFAUT:
                        point += 80;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRE_ROLE:
                        point += 60;
                        break;
                    case (int)LibMETIER.Contrats.Contrat.STATUTS.TITULAIRISATION_PAR_DEFAUT:
                        if (this.joueur.EtatCivil.Age < 23)
                            point += 70;
                        else
                            point += 50;
                        break;
                    default:
                        point = 50;
                        break;

                }
            }

            // Any total of 30 or less gives a status refusal: reason 50 from 0 to 30, and 255 when
            // negative. Example: REMPLACANT between Min_remplacant and Min_bon gives 15, so reason
            // 50.
            if(point<= 30)
            {
                Byte raison = 50;
                if (point < 0)
                    raison = 255;
                _raisonsRefus.Add(new RaisonRefusStatut(raison));
            }
            // The contract total grows by 80, but the value added can be -1000 or up to 120.
            _interetPourLeContratTotal += 80;
            _interetPourLeContratValeur += point;
        }

        /// <summary>
        /// Salary score, by one of two formulas. Both store their result in _valeurSalaire and
        /// _totalSalaire for later undoing, add a refusal reason when it is under 250, and end by
        /// scoring the raise.
        /// </summary>
        protected void EvalSalaire()
        {
            // This formula applies only when the player already has a contract with this team and
            // the offer is above his estimated salary; it compares the offer with his current
            // salary through a degree-five curve.
            if (contratEnCours != null && contratEnCours.Id_equipe == Equipe.IdEquipe && joueur.Aptitudes.SalaireAnnuelEstime < contrat.SalaireAnnuel)
            {
                double result = 0;

                // Example: an offer equal to the current salary gives a ratio of 1 and about
                // 233.84 points; a ratio of 1.2 gives about 303.41.
                double old_new = ((double)contrat.SalaireAnnuel / (double)contratEnCours.SalaireAnnuel);

                result = -46.47728 * Math.Pow(old_new,5) + 385.1274* Math.Pow((old_new), 4) - 1126.911* Math.Pow(old_new, 3) + 1337.266 * Math.Pow(old_new, 2) - 213.6378 * old_new - 101.5303;
              
                calcul += result;

                _interetPourLeContratValeur += result;
                // The contract total grows by at least 300, or by the result itself when higher,
                // so a high result fills its own share completely.
                _interetPourLeContratTotal += (result<300) ? 300 : result;
                _valeurSalaire = result;
                _totalSalaire = (result < 300) ? 300 : result;

                // on reprocuit le résultat
                if (result < 250)
                {
                    // Result 233.84 gives -202.66 + 209, rounded to reason 6; result 0 gives 209.
                    // A negative result sets 254, which the range check just after brings to 240,
                    // so 240 is the highest reason this produces.
                    int raison = Convert.ToInt32(-260 * result / 300 + (209));
                    if (result < 0)
                        raison = 254;
                    if (raison < 0)
                        raison = 0;
                    else if (raison > 240)
                        raison = 240;
                    _raisonsRefus.Add(new RaisonRefusSalaireTropBas((Byte)raison));
                }
            }
            else
            {
                double result = 0;

                // This branch covers every other case: no current contract, a contract with
                // another team, or an offer not above the estimated salary.
                double old_new = ((double)contrat.SalaireAnnuel / (double)joueur.Aptitudes.SalaireAnnuelEstime);

                // Example: offering exactly the estimated salary gives about 176.67 points and
                // refusal reason 56; half of it gives about 27.58 and reason 185; a ratio of about
                // 1.25 or more passes 250 and draws no reason.
                result = 298.1651376147 * (old_new) - 121.498470948;

                calcul += result;
                _interetPourLeContratValeur += result;
                _interetPourLeContratTotal += (result < 300) ? 300 : result;

                _valeurSalaire = result;
                _totalSalaire = (result < 300) ? 300 : result;

                // on reprocuit le résultat
                if (result < 250)
                {
                    int raison = Convert.ToInt32(-260 * result / 300 + (209));
                    if (result < 0)
                        raison = 254;
                    if (raison < 0)
                        raison = 0;
                    else if (raison > 240)
                        raison = 240;
                    _raisonsRefus.Add(new RaisonRefusSalaireTropBas((Byte)raison));
                }
            }

            // Called here so that re-running EvalSalaire after a salary change scores the raise
            // again as well.
            EvalAugmentation();
        }

        /// <summary>
        /// Takes back exactly what the last EvalSalaire and EvalAugmentation added to calcul and to
        /// the contract value and total, drops every salary refusal reason, and scores salary and
        /// raise again. Every other step, the team interest and the InteretPourEquipe refusal stay
        /// unchanged.
        /// </summary>
        public override void ReCalculerPointsApresChangementSalaire()
        {
            _interetPourLeContratTotal -= _totalSalaire;
            _interetPourLeContratValeur -= _valeurSalaire;
            calcul -= _valeurSalaire;
            calcul -= _valeurAugmentation;
            _interetPourLeContratTotal -= _totalAugmentation;
            _interetPourLeContratValeur -= _valeurAugmentation;
            _valeurAugmentation = 0;
            _totalAugmentation = 0;
            // Without this, each recalculation would leave the old salary reasons next to the new
            // one.
            _raisonsRefus.RemoveAll(r => r is RaisonRefusSalaireTropBas);
            this.EvalSalaire();
        }

        /// <summary>
        /// Duration: 30 or more gives 100, 20 or more 90, 10 or more 55, and below that 30. Signing
        /// with the player's current team adds 20 before the cap at 100. Example: a duration of 12
        /// with his own team gives 75.
        /// </summary>
        protected void EvalDuree()
        {
            int point = 0;

            if (contrat.Duree >= 30)
                point = 100;
            else if (contrat.Duree >= 20)
                point = 90;
            else if (contrat.Duree >= 10)
                point = 55;
            else
                point = 30;

            if (contrat.Id_equipe == this.joueur.EtatCivil.IdEquipe)
                point += 20;


            point = point > 100 ? 100 : point;
            this.calcul += point;

            _interetPourLeContratTotal += 100;
            _interetPourLeContratValeur += point;

        }

        /// <summary>
        /// Team score. The former-team points always count; the rest needs
        /// AccepteTIlDeSignerHorsMELTANIA to return true. Any exception is logged and the score
        /// stays as it stood at that moment.
        /// </summary>
        protected void EvalEquipe()
        {
            try
            {
                calcul += ancienneEquipe();

                if(AccepteTIlDeSignerHorsMELTANIA())
                {
                    if (competitionEquipe != null)
                    {
                        this.calcul += this.niveauEquipe();
                        calcul += reputationChampionnat();
                        // In a professional-age competition whose recruitment level has reputation
                        // below 75, a player clearly above its Max_star, by more than 0.5, or more
                        // than 0.1 from age 34, refuses: calcul becomes -500 and both values
                        // -10000.
                        if (this.competitionEquipe != null && this.competitionEquipe.CategorieAgeCalendrier == (short)CategoriesAge.AGE_PROFESSIONNEL && this.niveauMoyenEquipePourRecrutement.Reputation < 75)
                        {
                            if ( this.niveauMoyenEquipePourRecrutement.Max_star + 0.5 < this.joueur.EtatCivil.Moyenne ||
                                (this.joueur.EtatCivil.Age >= 34 && this.niveauMoyenEquipePourRecrutement.Max_star + 0.1 < this.joueur.EtatCivil.Moyenne))
                            {
                                this.calcul = -500;
                                _interetPourEquipeValeur = -10000;
                                _interetPourLeContratValeur = -10000;
                                _raisonsRefus.Add(new RefusDeJouerDansCetteCompetitionAucuneChance(this.competitionEquipe.Id));
                            }
                        }
                    }
                    // These three still add after a -500 reset, so the final calcul is -500 plus
                    // the team reputation, rival and friendship points.
                    this.calcul += reputationEquipe();
                    this.calcul += joueurPosteAPoste();
                    this.calcul += amities();
                }
                else
                {
                    // A refusal here discards everything added so far, since calcul and both
                    // values are overwritten, not reduced.
                    _raisonsRefus.Add(new RefusDeJouerDansCetteCompetitionAucuneChance(((EquipeClub)equipe).ChampionnatId));
                    this.calcul = -500;
                    _interetPourEquipeValeur = -10000;
                    _interetPourLeContratValeur = -10000;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Friendships: a liked coach gives 50, or 80 above affinity 70, or 150 above 90; each
        /// liked player in the squad gives 50, 80 or 130 on the same thresholds. Each amount goes
        /// to both the team value and the team total, with no cap. Example: a coach at affinity 95
        /// and two teammates at 60 give 150 + 50 + 50 = 250.
        /// </summary>
        double amities()
        {
            double result = 0;
            try
            {
                if (this.Equipe.CoachId > 0 && (this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(this.Equipe.CoachId) != null))
                {
                    double point = 50;
                    if(this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(this.Equipe.CoachId).ValeurAffinite > 90)
                        point = 150;
                    else if(this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(this.Equipe.CoachId).ValeurAffinite > 70)
                        point = 80;
                    result += point;
                    this._interetPourEquipeValeur += point;
                    this._interetPourEquipeTotal += point;
                }
                for(int i=0; i< this.Equipe.ListeJoueurs.Count; i++)
                {
                    if(this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur(this.Equipe.ListeJoueurs[i]) != null)
                    {
                        double point = 50;
                        if (this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur(this.Equipe.ListeJoueurs[i]).ValeurAffinite > 90)
                            point = 130;
                        else if (this.joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur(this.Equipe.ListeJoueurs[i]).ValeurAffinite > 70)
                            point = 80;
                        result += point;
                        this._interetPourEquipeValeur += point;
                        this._interetPourEquipeTotal += point;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }


        /// <summary>
        /// This returns true when the player agrees to sign outside the MELTANIA. Any exception returns
        /// false, so a failure counts as a refusal.
        /// </summary>
        private bool AccepteTIlDeSignerHorsMELTANIA()
        {
            // A player judged MELTANIA level whose last former contracts were all MELTANIA ones,
            // with one ending within two years, keeps false and refuses. Otherwise the answer is
            // rebuilt from scratch in the block below.
            try
            {
                int nb_annee = joueur.RechercherLeCursusDuJoueurDansLaCompetition((int)Categories.MELTANIA).AnneesEffectuees;
                bool temp = true;
                // on vérifie si l'usa qui veut signer si son niveau correspond à la MELTANIA
                LibMETIER.Competitions.Clubs.CompetitionNiveauMoyenPro compet = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(100, this.equipe.Sexe);

                // temp becomes false for a player seen as MELTANIA level. That needs more than one MELTANIA
                // season, and more seasons make up for age or a low average: 4 for age, 5 for the
                // good level, 10 for the substitute level.
                if (nb_annee > 1 && (joueur.EtatCivil.Age <= 29 || nb_annee >= 4) && (compet.Min_bon <= joueur.EtatCivil.Moyenne || nb_annee >= 5)
                     && (compet.Min_remplacant <= joueur.EtatCivil.Moyenne || nb_annee >= 10))
                    temp = false;

                bool b1 = false;

                List<ContratJoueur> anciensContrats = LibDAO.Contrats.Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(joueur.EtatCivil.IdJoueur, 2);
                // b2 is true when any of the last two former contracts was outside the MELTANIA. b3 is
                // true when there is none, or none ended within the last two years.
                bool b2 = anciensContrats.Count(u => EquipesClubs_SVC.EquipeAppartenantAuChampMELTANIA(u.Id_equipe) == false) > 0;
                bool b3 = anciensContrats.Count == 0 || anciensContrats.Count(u => u.DateFinContrat > Partie_Memoire.DateActuelle.AddYears(-2)) == 0;

                // Example: 3 MELTANIA seasons at age 27 with an average above Min_bon and
                // Min_remplacant makes temp false; if the last two former contracts were MELTANIA
                // ones and one ended within two years, this block is skipped and the result is
                // false.
                if (temp || b2 || b3)
                {
                    // From here temp starts again at false, and only the tests below can make it
                    // true.
                    temp = false;
                    // A player with no MELTANIA season, or at most one season and older than 25, or
                    // below the MELTANIA weak or substitute level, signs.
                    if (nb_annee == 0)
                        temp = true;
                    else if (nb_annee <= 1 && joueur.EtatCivil.Age > 25)
                        temp = true;
                    else if (joueur.EtatCivil.Moyenne < compet.Min_Mauvais || joueur.EtatCivil.Moyenne < compet.Min_remplacant)
                        temp = true;

                    // When still false and the team has a championship, a player below the
                    // MELTANIA Min_star may still sign. From age 32 he signs only if he is below
                    // Min_bon. Before that age he signs only for a team whose recruitment level
                    // has reputation 70 or more.
                    if (temp == false && ((EquipeClub)equipe).ChampionnatId > 0)
                    {
                        if ((joueur.EtatCivil.Moyenne < compet.Min_star || b1))
                        {
                            if (joueur.EtatCivil.Age > 31)
                            {
                                if (joueur.EtatCivil.Moyenne < compet.Min_bon)
                                    temp = true;
                            }
                            else if (this.niveauMoyenEquipePourRecrutement.Reputation >= 70)
                            {
                                if (joueur.EtatCivil.Moyenne < compet.Min_bon || b1)
                                    temp = true;
                                else if (Partie_Memoire.DateActuelle.Month >= 9)
                                {
                                    // From September on, a top-three finish last season or a
                                    // budget of at least 15 000 000 persuades a young MELTANIA-level
                                    // player to sign a team of reputation 70 or more.
                                    int i = Classements_SVC.RechercherClassementFinalDepuisEquipeId(equipe.IdEquipe, competitionEquipe.Id, (short)(Calculs.GetAnneeDebut() - 1));
                                    // The rank is for the previous season; a rank of 0 fails this
                                    // test and leaves only the budget check.
                                    if (i > 0 && i < 4)
                                        temp = true;
                                    else if (((EquipeClub)equipe).Budget >= 15000000)
                                        temp = true;

                                }
                            }
                        }
                    }
                    else if (nb_annee <= 1)
                    {
                        // Reached when temp is already true or the team has no championship id
                        // above zero; in the second case a player with at most one MELTANIA season
                        // signs.
                        if (temp == false)
                            temp = true;
                    }
                }

                return temp;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return false;
            }
        }

        /// <summary>
        /// Loyalty to this team: the durations of the player's former contracts with this team are
        /// summed, plus the current contract's duration and 15 points when it is with this team.
        /// Above 60 gives 300, above 48 200, above 36 150, above 24 100, above 11 50. Example:
        /// former contracts of 12 and 18 plus a current one of 24 make 54, so 200 + 15 = 215.
        /// </summary>
        int ancienneEquipe()
        {
            int point = 0;

            int annee = 0;

            List<ContratJoueur> listContrat = LibDAO.Contrats.Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(this.joueur.EtatCivil.IdJoueur, 50);
            for (int i = 0; i < listContrat.Count; i++)
            {
                if (listContrat[i].Id_equipe == this.Equipe.IdEquipe)
                    annee += listContrat[i].Duree;
            }
            if (contratEnCours != null && contratEnCours.Id_equipe == this.Equipe.IdEquipe)
            {
                annee += contratEnCours.Duree;
                point += 15;
            }

            if (annee > 60)
                point += 300;
            else if (annee > 48)
                point += 200;
            else if (annee > 36)
                point += 150;
            else if (annee > 24)
                point += 100;
            else if (annee > 11)
                point += 50;

            // The team total grows by at least 50, or by the points when higher.
            _interetPourEquipeTotal += (point > 50) ? point : 50;
            _interetPourEquipeValeur += point;

            return point;
        }


        /// <summary>
        /// Competition for the place: after etablirConcurence, it counts the players in
        /// listJoueurPoste1 and listJoueurPoste2 whose average plus 0.3 is above the player's.
        /// Players up to 23 or from 34 share the milder tables; between those ages, two rivals in
        /// the first list or three in the second already give nothing. Example: no rival in the
        /// first list and one in the second gives 105 + 65 = 170, capped to 130.
        /// </summary>
        int joueurPosteAPoste()
        {
            etablirConcurence();

            int point = 0;

            // A teammate whose average is 0.2 below the player's still counts as a rival, since
            // 0.3 is added to his average.
            int nb_meilleurPoste1 = listJoueurPoste1.Where(u => u.EtatCivil.Moyenne + 0.3 > joueur.EtatCivil.Moyenne).Count();
            int nb_memePoste1 = listJoueurPoste2.Where(u => u.EtatCivil.Moyenne + 0.3 > joueur.EtatCivil.Moyenne).Count();

            if (joueur.EtatCivil.Age <= 23)
            {
                if (nb_meilleurPoste1 < 1)
                    point += 105;
                else if (nb_meilleurPoste1 == 1)
                    point += 80;
                else if (nb_meilleurPoste1 == 2)
                    point += 40;
                else
                    point = point;

                if (nb_memePoste1 < 1)
                    point += 80;
                else if (nb_memePoste1 == 1)
                    point += 65;
                else if (nb_memePoste1 == 2)
                    point += 35;
                else if (nb_memePoste1 == 3)
                    point += 10;
                else
                    point = point;
            }
            else if (joueur.EtatCivil.Age >= 34)
            {
                if (nb_meilleurPoste1 < 1)
                    point += 105;
                else if (nb_meilleurPoste1 == 1)
                    point += 80;
                else if (nb_meilleurPoste1 == 2)
                    point += 40;
                else
                    point = point;

                if (nb_memePoste1 < 1)
                    point += 80;
                else if (nb_memePoste1 == 1)
                    point += 65;
                else if (nb_memePoste1 == 2)
                    point += 35;
                else if (nb_memePoste1 == 3)
                    point += 10;
                else
                    point = point;
            }
            else
            {
                if (nb_meilleurPoste1 < 1)
                    point += 105;
                else if (nb_meilleurPoste1 == 1)
                    point += 80;
                else
                    point = point;

                if (nb_memePoste1 < 1)
                    point += 80;
                else if (nb_memePoste1 == 1)
                    point += 65;
                else if (nb_memePoste1 == 2)
                    point += 35;
                else
                    point = point;
            }
            point = point > 130 ? 130 : point;
            _interetPourEquipeTotal += 130;
            _interetPourEquipeValeur += point;

            return point;
        }

        /// <summary>
        /// Team level from last season's final rank in its championship. A rank of 0 gives 22 and
        /// is replaced by half the team count for the age table. Top 2 gives 45, top 4 35, upper
        /// half 22, relegation zone 20, the rest 15; the age table then adds more, and the sum is
        /// capped at 95.
        /// </summary>
        int niveauEquipe()
        {
            int point = 0;
            int classementEquipe = Classements_SVC.RechercherClassementFinalDepuisEquipeId(this.Equipe.IdEquipe, ((EquipeClub)this.equipe).ChampionnatId, (short)(Calculs.GetAnneeDebut() - 1));
            if (classementEquipe == 0)
            {
                point += 22;
                classementEquipe = competitionEquipe.ListEquipes.Count / 2;
            }
            else if (classementEquipe <= 2)
                point += 45;
            else if (classementEquipe <= 4)
                point += 35;
            else if (classementEquipe <= competitionEquipe.ListEquipes.Count / 2)
                point += 22;
            else if (classementEquipe >= competitionEquipe.ListEquipes.Count - competitionEquipe.Regles.RelegueNb)
                point += 20;
            else
                point += 15;

            // Example: at age 28, rank 6 of 20 gives 22 + 45 = 67; at age 23, rank 1 gives 45 + 35
            // = 80.
            if (this.joueur.EtatCivil.Age >= 34)
            {
                if (classementEquipe <= 4)
                    point += 60;
                else if (classementEquipe <= 8)
                    point += 45;
                else if (classementEquipe <= 16)
                    point += 40;
                else if (classementEquipe <= 20)
                    point += 35;
                else
                    point += 20;
            }
            else if (this.joueur.EtatCivil.Age <= 23)
            {
                if (classementEquipe <= 2)
                    point += 35;
                else if (classementEquipe <= 16)
                    point += 50;
                else if (classementEquipe <= 20)
                    point += 40;
                else
                    point += 35;
            }
            else
            {
                if (classementEquipe <= 2)
                    point += 25;
                else if (classementEquipe <= 4)
                    point += 40;
                else if (classementEquipe <= 8)
                    point += 45;
                else if (classementEquipe <= 16)
                    point += 50;
                else if (classementEquipe <= 20)
                    point += 40;
                else
                    point += 35;
            }

            point = point > 95 ? 95 : point;
            _interetPourEquipeTotal += 95;
            _interetPourEquipeValeur += point;

            return point;
        }

        /// <summary>
        /// Competition reputation: the first expression gives back the reputation, capped at 100. A
        /// player far below the team's competition level gains 200 when his average plus 0.5 is
        /// still below its Min_Mauvais, or else 100 when below Min_remplacant. These bonuses raise
        /// the team total too and fall outside the 100 cap.
        /// </summary>
        int reputationChampionnat()
        {
            int point = (100 * CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)this.equipe).ChampionnatId).Reputation / 100);
            point = point > 100 ? 100 : point;
            _interetPourEquipeTotal += 100;
            _interetPourEquipeValeur += point;

            if (this.joueur.EtatCivil.Moyenne + 0.5 < this.niveauMoyenCompetitionDeLEquipe.Min_Mauvais)
            {
                _interetPourEquipeValeur += 200;
                _interetPourEquipeTotal += 200;
                point += 200;
            }
            else if (this.joueur.EtatCivil.Moyenne < this.niveauMoyenCompetitionDeLEquipe.Min_remplacant)
            {
                _interetPourEquipeValeur += 100;
                _interetPourEquipeTotal += 100;
                point += 100;
            }
            return point;
        }

        /// <summary>
        /// Team renown through a degree-five curve, rounded and capped at 50, while the team total
        /// grows by only 25. Example: renown 50 gives about 2.37, so 2; renown 100 gives about
        /// 69.1, capped to 50.
        /// </summary>
        int reputationEquipe()
        {
            double reputation = Equipe.Renomee;
            int point = Convert.ToInt32(-0.00000002 * Math.Pow(reputation, 5) + 0.000005 * Math.Pow(reputation, 4) - 0.0003 * Math.Pow(reputation, 3) + 0.0079 * Math.Pow(reputation, 2) - 0.1005 * reputation + 0.1486);

            point = point > 50 ? 50 : point;

            _interetPourEquipeTotal += 25;
            _interetPourEquipeValeur += point;

            return point;
        }
    }
}
