/*
 * Resolves a missed shot in a simulated basketball match and returns the action that follows it.
 * FaireFinAction first rolls whether a nearby defender fouled the shooter. GererPositions then
 * builds the ball's flight through CalculerTrajectoireTirs, sends players to the rebound, and
 * records on the ball timeline where the shot starts, where the ball reaches the rim and where the
 * foul happens. With a foul, a Faute is built, whistled, announced and resolved; without one,
 * FaireLeRebond picks a rebounder through RechercherLeJoueurQuiPrendLeRebond and returns an
 * offensive or defensive rebound. The private fields carry these rolls and indices between the
 * methods, so the order of calls in FaireFinAction matters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibMETIER.Systemes.ElementsSystemes.Rebonds;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using static LibMETIER.Matchs.Joue.Bruitage;



namespace LibMETIER.Matchs.ActionsPrecedentes
{
    /// <summary>
    /// A finished action for a missed shot. The shooter is always found from the pending statistic
    /// whose TirsTentes is above zero, and that same lookup is repeated in FaireFinAction,
    /// RechercherLeJoueurQuiPrendLeRebond, GererPositions and GetCommentaire.
    /// </summary>
    public class TirRate : ActionTerminee
    {

        #region Constructeur
        /// <summary>
        /// Only forwards to the base constructor; the foul flag and the ball indices keep their
        /// defaults until FaireFinAction fills them.
        /// </summary>
        public TirRate(bool isTermine, MatchJoue _parent) : base(isTermine, _parent)
        {
        }
        #endregion

        #region Attributs

        /// <summary>
        /// le tir rate est il accompagne d'une faute d'un defenseur
        /// </summary>
        private bool _tirRateAvecFaute;

        /// <summary>
        /// le numero en cours du ballon quand le tir commence à etre tente
        /// </summary>
        private int _enCoursDebut;

        /// <summary>
        /// position de la faute avant que le tir soit rate
        /// </summary>
        private int _enCoursFaute;

        /// <summary>
        /// position du ballon collisionant 
        /// </summary>
        private int _enCoursBallePanier;

        #endregion


        #region Methodes

        /// <summary>
        /// faire fin action
        /// </summary>
        /// <returns></returns>
        public override ActionFuture FaireFinAction()
        {
            // Stays null if any step below throws, because the catch only logs; callers then
            // receive null.
            ActionFuture actionSuivante = null;


            try
            {

                // Captured before GererPositions appends the flight positions, so it marks the
                // ball index where the shot begins and later serves as the lower bound of the foul
                // moment.
                _enCoursDebut = Parent.BallonDuMatch.GetEnCours();

                byte indexEquipe = Parent.GetRangEquipeQuiALaBalle();
                // Requires a pending statistic with at least one shot attempt; otherwise
                // statAvecTir is null, the next line throws, and the method logs and returns null.
                StatistiquesPendings statAvecTir = StatsPendings.Where(u => u.Stats.TirsTentes > 0).FirstOrDefault();
                int idJoueurQuiTire = statAvecTir.IdJoueur;
                int rangJoueurQuiTire = Parent.Equipes[indexEquipe].RechercherRangJoueurAPartirDeLId(idJoueurQuiTire);

                // The shooter's rank plus one: Faute takes ranks counted from 1, matching
                // joueurQuiFaitLaFaute = loop + 1 below.
                int rangJoueurQuiCourt = rangJoueurQuiTire + 1;



                byte indexEquipeDefense = Parent.GetRangEquipeQuiDefend();
                JoueurMatchJoue joueurSysTir = Parent.Equipes[indexEquipe].Joueurs[rangJoueurQuiTire];
                // The shooter's current action, tested below for Penetration, which raises the
                // foul chance; when present its NombreIterations is set to 100.
                IElementAction elementTir = joueurSysTir.GetLastEtat().ActionAssociee;
                if (elementTir != null)
                    elementTir.NombreIterations = 100;

                Position positionJoueurTire = joueurSysTir.GetLastPosition();

                // 1-based rank of the fouling defender; stays 0 when no foul is rolled, and the
                // foul branch only runs after it was set.
                int joueurQuiFaitLaFaute = 0;
                // Scans the five defenders in rank order and stops at the first whose roll gives a
                // foul, so at most one defender is charged even when several stand close.
                for (int loop = 0; loop < 5 && _tirRateAvecFaute == false; loop++)
                {
                    JoueurMatchJoue joueurSysDefense = Parent.Equipes[indexEquipeDefense].Joueurs[loop];
                    // The powers of Fatigue are computed once and reused in the fourth-degree
                    // polynomial below.
                    double fatigue4 = Math.Pow(joueurSysDefense.Fatigue, 4);
                    double fatigue3 = Math.Pow(joueurSysDefense.Fatigue, 3);
                    double fatigue2 = Math.Pow(joueurSysDefense.Fatigue, 2);
                    double impactSurLeTirDeLaFatigue = 0.0000000215418377 * fatigue4 - 0.00000339536842 * fatigue3 + 0.000178369437 * fatigue2 - 0.0236014374 * joueurSysDefense.Fatigue + 2.82279904;

                    double expMatch2 = Math.Pow(joueurSysDefense.ObjetJoueur.Attributs.ExperienceMatch, 2);
                    // A second-degree polynomial in the defender's ExperienceMatch, one factor of
                    // the foul product.
                    double impactSurLeTirDeL_experience_match = 0.000448564593 * expMatch2 - 0.033104067 * joueurSysDefense.ObjetJoueur.Attributs.ExperienceMatch + 1.33265550;

                    double aggressDef4 = Math.Pow(joueurSysDefense.AgressiviteDefensive, 4);
                    double aggressDef3 = Math.Pow(joueurSysDefense.AgressiviteDefensive, 3);
                    double aggressDef2 = Math.Pow(joueurSysDefense.AgressiviteDefensive, 2);
                    // A fourth-degree polynomial in AgressiviteDefensive; with the fatigue and
                    // experience factors and the shot adjustment it forms the product that lowers
                    // both foul thresholds.
                    double impactSurFauteParJoueur = 0.0000000607688743 * aggressDef4 - 0.0000141770486 * aggressDef3 + 0.00105849638 * aggressDef2 - 0.0112148587 * joueurSysDefense.AgressiviteDefensive + 0.11247502;

                    // Multiplies the foul product: 0.6 for any shot and 1.1 when the shooter's
                    // action is a Penetration, so drives roll fouls almost twice as often.
                    double ajustementEnFonctionDuTir = 0.6;
                    if (elementTir is Penetration)
                        ajustementEnFonctionDuTir = 1.1;

                    Position positionJoueurDefence = joueurSysDefense.GetLastPosition();

                    // Each threshold is 100 minus a factor times the product, and a foul is rolled
                    // when Next(0,100) exceeds it. With a product of 1, proba2Points is 97, so
                    // only rolls 98 and 99 foul (2%); proba3Points is 91.5, so rolls 92 to 99 foul
                    // (8%).
                    double proba2Points = 100 - 3 * impactSurLeTirDeL_experience_match * impactSurLeTirDeLaFatigue * impactSurFauteParJoueur * ajustementEnFonctionDuTir;
                    double proba3Points = 100 - 8.5 * impactSurLeTirDeL_experience_match * impactSurLeTirDeLaFatigue * impactSurFauteParJoueur * ajustementEnFonctionDuTir;
                    // Only defenders closer than 1.6 to the shooter's last position are rolled for
                    // a foul.
                    if (Position.RetourneDistanceEntreDeuxPositions(positionJoueurDefence, positionJoueurTire) < 1.6)
                    {
                        // When TroisPtsTente is 1 the roll is compared with proba2Points (factor
                        // 3), when it is 0 with proba3Points (factor 8.5); short-circuiting draws
                        // at most one number per defender, and other values never roll.
                        if ((statAvecTir.Stats.TroisPtsTente == 1 && Parent.Aleatoire.Next(0, 100) > proba2Points)
                            || (statAvecTir.Stats.TroisPtsTente == 0 && Parent.Aleatoire.Next(0, 100) > proba3Points))
                        {
                            _tirRateAvecFaute = true;
                            joueurQuiFaitLaFaute = loop + 1;
                        }
                    }
                }

                // Must run after the foul loop and before the whistle code:
                // CalculerTrajectoireTirs reads _tirRateAvecFaute to place _enCoursFaute and sets
                // _enCoursBallePanier, both used below.
                GererPositions();

                Parent.Score.ResetTempsRestant24Secondes();

                // Logs the shot with code 1 when a three-point attempt is pending and 3 otherwise,
                // together with the clock and both scores.
                Parent.AjouterLogAction(joueurSysTir.ObjetJoueur.EtatCivil.IdJoueur,
                         Parent.Equipes[indexEquipe].ObjetEquipe.IdEquipe,
                         (byte)(statAvecTir.Stats.TroisPtsTente > 0 ? 1 : 3),
                         Parent.Score.TempsEcoule,
                         Parent.Score.GetPointsHome(),
                         Parent.Score.GetPointsAway());



                if (_tirRateAvecFaute == true)
                {
                    // The last argument is 3 when TroisPtsTente is 1 and 2 otherwise.
                    Faute faute = new Faute(false, Parent, false, true, (byte)(2 + (statAvecTir.Stats.TroisPtsTente == 1 ? 1 : 0)));
                    faute.JoueurQuiFaitLaFaute = joueurQuiFaitLaFaute;
                    faute.JoueurQuiProvoqueLaFaute = rangJoueurQuiCourt;
                    faute.RangEquipeDuJoueurQuiFaitLaFaute = indexEquipeDefense;
                    
                    // The shooter is credited with a drawn foul and the defender below with a
                    // foul; both entries go into the Faute's own pending list, which is passed to
                    // AjouterLesStatistiques just after.
                    faute.StatsPendings.Add(new StatistiquesPendings()
                    {
                        IdJoueur = joueurSysTir.ObjetJoueur.EtatCivil.IdJoueur,
                        RangEquipe = indexEquipe,
                        Stats = new StatistiquesJoueur(0) { FautesProvoquees = 1 }
                    });

                    // joueurQuiFaitLaFaute - 1 turns the 1-based rank back into the 0-based index
                    // used by the team lookups, here and in the calls below.
                    faute.StatsPendings.Add(new StatistiquesPendings()
                    {
                        IdJoueur = Parent.Equipes[indexEquipeDefense].RechercherIdJoueurAPartirDuRang(joueurQuiFaitLaFaute - 1),
                        RangEquipe = indexEquipeDefense,
                        Stats = new StatistiquesJoueur(0) { Fautes = 1 }
                    });

                    faute.AjouterLesStatistiques();


                    ArbitreMatch arbitreQuiVaSiffler = Parent.RechercherLArbitreQuiVaSiffler(faute);
                    
                    // Orders the whistle and the miss sound on the ball timeline: if the ball
                    // reaches the rim after the foul index, the whistle is added first, otherwise
                    // the sound is. In simulated games CalculerTrajectoireTirs leaves
                    // _enCoursBallePanier unchanged and sets _enCoursFaute to _enCoursDebut.
                    if (_enCoursBallePanier > _enCoursFaute)
                    {
                        Parent.AjouterUnCoupDeSiffletFaute(arbitreQuiVaSiffler, _enCoursFaute, _enCoursDebut, Parent.Equipes[indexEquipeDefense].Joueurs[joueurQuiFaitLaFaute - 1]);
                        Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_RATE);
                    }
                    else
                    {
                        Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_RATE);
                        Parent.AjouterUnCoupDeSiffletFaute(arbitreQuiVaSiffler, _enCoursFaute,_enCoursDebut, Parent.Equipes[indexEquipeDefense].Joueurs[joueurQuiFaitLaFaute - 1]);
                    }

                    // NombreDeLancerFrancsATirer also reports through isShootingFoul whether the
                    // foul counts as a shooting foul; both values go into the two announcements.
                    bool isShootingFoul = false;
                    byte nombreDeLancerFrancs = faute.NombreDeLancerFrancsATirer(ref isShootingFoul);
                    byte situation = 1;
                    // situation is 0 for rolls 61 to 99 (39%), 2 for rolls 51 to 60 (10%) and 1
                    // for rolls 0 to 50 (51%); the same value is used in both announcements.
                    int proba = Parent.Aleatoire.Next(0, 100);
                    if (proba > 60)
                        situation = 0;
                    else if (proba > 50)
                        situation = 2;

                    // Two announcements for the same foul and referee, identical except for the
                    // fifth argument, false then true.
                    Parent.AjouterAnnonceArbitre(arbitreQuiVaSiffler, new AnnoncerFauteDefensiveArbitre(
                        Parent.Equipes[indexEquipeDefense].Joueurs[joueurQuiFaitLaFaute - 1], 
                        indexEquipeDefense, nombreDeLancerFrancs, isShootingFoul, false, situation));
                    Parent.AjouterAnnonceArbitre(arbitreQuiVaSiffler, new AnnoncerFauteDefensiveArbitre(
                        Parent.Equipes[indexEquipeDefense].Joueurs[joueurQuiFaitLaFaute - 1], 
                        indexEquipeDefense, nombreDeLancerFrancs, isShootingFoul, true, situation));
                    // Logs code 13 for the defender who fouled and code 15 for the shooter, with
                    // the same clock and scores.
                    Parent.AjouterLogAction(Parent.Equipes[indexEquipeDefense].RechercherIdJoueurAPartirDuRang(joueurQuiFaitLaFaute - 1),
                        Parent.Equipes[indexEquipeDefense].ObjetEquipe.IdEquipe, 13, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());

                    Parent.AjouterLogAction(joueurSysTir.ObjetJoueur.EtatCivil.IdJoueur, Parent.Equipes[indexEquipe].ObjetEquipe.IdEquipe,
                        15, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());
                    Parent.CoachAsksForAFoulToTheReferee(indexEquipe, false, false);
                    // The foul's own FaireFinAction decides what comes next, so no rebound is
                    // computed once a foul was rolled.
                    actionSuivante = faute.FaireFinAction();
                }
                else
                {
                    // Without a foul the miss sound is placed at the rim index and play continues
                    // with a rebound.
                    Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_RATE);

                    actionSuivante = FaireLeRebond();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireFinAction)));
            }
            return actionSuivante;
        }

        /// <summary>
        /// faire le rebond 
        /// lance les actions futures
        /// </summary>
        /// <returns></returns>
        private ActionFuture FaireLeRebond()
        {
            ActionFuture actionSuivante = null;

            try
            {

                // The search returns 0 if it throws; 0 then matches no team-1 player, so the
                // rebound is given to team 0.
                int idJoueurQuiVaPrendreLeRebond = RechercherLeJoueurQuiPrendLeRebond();

                int rangEquipeDuRebond = 0;
                // Only team 1 is scanned; a player not found there is taken to be on team 0, the
                // variable's starting value.
                for (int loop = 0; loop < 5 && rangEquipeDuRebond == 0; loop++)
                    if (Parent.Equipes[1].Joueurs[loop].ObjetJoueur.EtatCivil.IdJoueur == idJoueurQuiVaPrendreLeRebond)
                        rangEquipeDuRebond = 1;

                // A rebounder from the team not in possession yields a defensive rebound and flips
                // possession; otherwise the shooting team keeps the ball with an offensive
                // rebound.
                if (Parent.GetRangEquipeQuiALaBalle() != rangEquipeDuRebond)
                {
                    // In both branches the rebounder's rank is stored 1-based, like the ranks
                    // given to Faute.
                    actionSuivante = new RebondDefensif(Parent);
                    ((RebondDefensif)actionSuivante).JoueurQuiPrendLeRebond = Parent.Equipes[rangEquipeDuRebond].RechercherRangJoueurAPartirDeLId(idJoueurQuiVaPrendreLeRebond) + 1;
                    ((RebondDefensif)actionSuivante).RangEquipeDuJoueurQuiPrendLeRebond = rangEquipeDuRebond;
                    Parent.Score.InverserPossession();
                }
                else
                {
                    actionSuivante = new RebondOffensif(Parent);
                    ((RebondOffensif)actionSuivante).JoueurQuiPrendLeRebond = Parent.Equipes[rangEquipeDuRebond].RechercherRangJoueurAPartirDeLId(idJoueurQuiVaPrendreLeRebond) + 1;
                    ((RebondOffensif)actionSuivante).RangEquipeDuJoueurQuiPrendLeRebond = rangEquipeDuRebond;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLeRebond)));
            }
            return actionSuivante;
        }

        /// <summary>
        /// retourne id du joueur le + proche de la position cible
        /// </summary>
        /// <returns></returns>
        private int RechercherLeJoueurQuiPrendLeRebond()
        {
            // Stays 0 if an exception occurs before a player is chosen.
            int idJoueurQuiPrendLeRebond = 0;

            try
            {
                byte indexEquipe = Parent.GetRangEquipeQuiALaBalle();

                StatistiquesPendings statAvecTir = StatsPendings.Where(u => u.Stats.TirsTentes > 0).FirstOrDefault();
                int idJoueurQuiTire = statAvecTir.IdJoueur;

                int rangJoueurQuiTire = Parent.Equipes[indexEquipe].RechercherRangJoueurAPartirDeLId(idJoueurQuiTire);
                JoueurMatchJoue joueurSysTir = Parent.Equipes[indexEquipe].Joueurs[rangJoueurQuiTire];
                // Uses CurrentPosition here, while the fallback scoring further down reads
                // GetLastPosition.
                Position positionJoueurTire = joueurSysTir.CurrentPosition;

                Position positionCibleMilitu = Parent.GetPositionCible(Parent.Score.IsDroite);

                // The shooter's distance from the rebound target sets distanceReference, the
                // distance from the target at which a player is best placed; the longer the shot,
                // the wider and more random this distance.
                double distanceAvecPosition = Position.RetourneDistanceEntreDeuxPositions(positionJoueurTire, positionCibleMilitu);
                double distanceReference = 1;
                if (distanceAvecPosition <= 2)
                {
                    // Next(-5, 6) gives -5 to 5, so distanceReference is 1.0 to 2.0 for shots
                    // within 2.
                    distanceReference = 1.5 + Parent.Aleatoire.Next(-5, 6) / 10D;
                }
                else if (distanceAvecPosition <= 4)
                {
                    // A roll of 14 is a 1-in-15 chance of a reference of 1.2 to 2.8; otherwise it
                    // is 0.9 to 2.1.
                    if (Parent.Aleatoire.Next(0, 15) == 14)
                    {

                        distanceReference = 2 + Parent.Aleatoire.Next(-8, 9) / 10D;
                    }
                    else
                    {
                        distanceReference = 1.5 + Parent.Aleatoire.Next(-6, 7) / 10D;
                    }
                }
                else if (distanceAvecPosition <= 6)
                {
                    // Rolls 13 and 14 give a 2-in-15 chance of 2.2 to 3.8; otherwise the reference
                    // is 1.0 to 3.0.
                    if (Parent.Aleatoire.Next(0, 15) >= 13)
                    {
                        distanceReference = 3 + Parent.Aleatoire.Next(-8, 9) / 10D;

                    }
                    else
                    {
                        distanceReference = 2 + Parent.Aleatoire.Next(-10, 11) / 10D;
                    }
                }
                else if (distanceAvecPosition <= 10)
                {
                    // Rolls 12 to 14 give a 3-in-15 chance of 2.2 to 3.8; otherwise the reference
                    // is 1.0 to 3.0.
                    if (Parent.Aleatoire.Next(0, 15) >= 12)
                    {
                        distanceReference = 3 + Parent.Aleatoire.Next(-8, 9) / 10D;
                    }
                    else
                    {
                        distanceReference = 2 + Parent.Aleatoire.Next(-10, 11) / 10D;
                    }
                }
                else if (Parent.Aleatoire.Next(0, 15) >= 5)
                {
                    // Beyond 10, rolls 5 to 14 (10 in 15) give a reference of 3.2 to 5.8; the
                    // other rolls give 1.0 to 3.0.
                    distanceReference = 4.5 + Parent.Aleatoire.Next(-13, 14) / 10D;
                }
                else
                {
                    distanceReference = 2 + Parent.Aleatoire.Next(-10, 11) / 10D;
                }

                // Scores every player of both teams who stands within 7 of the target; players
                // farther away are not candidates.
                List<TupleProba> joueursProba = new List<TupleProba>();
                for (int indexEquipeLoop = 0; indexEquipeLoop < 2; indexEquipeLoop++)
                {
                    // Base bonus of 10 for the team with the ball and 17 for the other team, which
                    // tilts the scores toward defensive rebounds.
                    double avantageRebond = 10;
                    if (indexEquipeLoop != indexEquipe)
                        avantageRebond = 7 + 10;
                    for (int rangJoueurLoop = 0; rangJoueurLoop < 5; rangJoueurLoop++)
                    {
                        double distance = Position.RetourneDistanceEntreDeuxPositions(Parent.Equipes[indexEquipeLoop].Joueurs[rangJoueurLoop].CurrentPosition, positionCibleMilitu);
                        if (distance < 7)
                        {
                            // Players of the team with the ball are rated on RebondOffMatch, the
                            // others on RebondDefMatch.
                            double rebond = indexEquipeLoop == indexEquipe ? Parent.Equipes[indexEquipeLoop].Joueurs[rangJoueurLoop].ObjetJoueur.Attributs.RebondOffMatch : Parent.Equipes[indexEquipeLoop].Joueurs[rangJoueurLoop].ObjetJoueur.Attributs.RebondDefMatch;
                            // Linear in Taille: a Taille of 200 gives 0.2661 × 200 − 39.673 ≈
                            // 13.55, which counts three times in the score.
                            double detente = 0.2661 * Parent.Equipes[indexEquipeLoop].Joueurs[rangJoueurLoop].ObjetJoueur.EtatCivil.Taille - 39.673;

                            // For example, a distance of 3 against a reference of 1.5 gives 1.5,
                            // which costs 3 points before the division.
                            double differenceDeDistance = Math.Abs(distance - distanceReference);
                            // differenceDeDistance is subtracted, so a player further from the
                            // ideal distance scores lower. The random part adds 0..40 before the
                            // division by 13.
                            double proba = (3 * rebond + Parent.Equipes[indexEquipeLoop].Joueurs[rangJoueurLoop].ObjetJoueur.Attributs.DetenteMatch + 3 * detente + Parent.Equipes[indexEquipeLoop].Joueurs[rangJoueurLoop].ObjetJoueur.Attributs.PlacementMatch + avantageRebond + (Parent.Aleatoire.Next(0, 21) * 2) - differenceDeDistance * 2) / 13;
                            // After a short shot, taken within 3 of the target, players farther
                            // than 3 from it keep only half their score.
                            if (distanceAvecPosition <= 3 && distance > 3)
                                proba *= 0.5;

                            joueursProba.Add(new TupleProba(Parent.Equipes[indexEquipeLoop].Joueurs[rangJoueurLoop].ObjetJoueur.EtatCivil.IdJoueur, proba));
                        }
                    }
                }

                // Chooses how many top scorers to skip: 7 of the 13 entries are 0, 3 are 1, 2 are
                // 2 and 1 is 3, so the best scorer wins 7 times in 13, the second 3, the third 2
                // and the fourth 1.
                int[] listingRadonmess = new int[] { 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 2, 2, 3 };
                int indexRandomess = listingRadonmess[Parent.Aleatoire.Next(0, listingRadonmess.Length)];
                // With fewer candidates than the skip count, the best scorer is taken instead.
                if (indexRandomess >= joueursProba.Count)
                {
                    indexRandomess = 0;
                }

                if (joueursProba.Count > 0)
                {
                    // Sorts by score descending; OrderByDescending is stable, so ties keep list
                    // order, with team 0 before team 1.
                    idJoueurQuiPrendLeRebond = (joueursProba.OrderByDescending(u => u.Item2).Skip(indexRandomess)).FirstOrDefault().Item1;
                }
                else
                {
                    // Fallback when nobody is within 7: all ten players get a note, indices 0 to 4
                    // for the defending team and 5 to 9 for the team with the ball.
                    int loop = 0;
                    double[] tabNotes = new double[10];
                    byte indexEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();
                    byte indexEquipeDefendante = Match.GetEquipeAutre(indexEquipeQuiALaBalle);
                    while (loop <= 9)
                    {
                        int rebond = 0;
                        int placement = 0;
                        int taille = 0;
                        int detente = 0;
                        double multiplicateur = 1;
                        Position currentPosition = null;
                        if (loop <= 4)
                        {
                            JoueurMatchJoue j = Parent.Equipes[indexEquipeDefendante].Joueurs[loop];
                            rebond = j.ObjetJoueur.Attributs.RebondDefMatch;
                            placement = j.ObjetJoueur.Attributs.PlacementMatch;
                            taille = j.ObjetJoueur.EtatCivil.Taille;
                            detente = j.ObjetJoueur.Attributs.DetenteMatch;
                            currentPosition = j.GetLastPosition();
                        }
                        else
                        {
                            int indexJoueur = loop - 5;
                            JoueurMatchJoue j = Parent.Equipes[indexEquipeQuiALaBalle].Joueurs[indexJoueur];
                            rebond = j.ObjetJoueur.Attributs.RebondOffMatch;
                            placement = j.ObjetJoueur.Attributs.PlacementMatch;
                            taille = j.ObjetJoueur.EtatCivil.Taille;
                            detente = j.ObjetJoueur.Attributs.DetenteMatch;
                            currentPosition = j.GetLastPosition();
                            // Notes of the team with the ball are scaled by 0.92, and by 0.92 ×
                            // 0.85 = 0.782 in simulated games.
                            multiplicateur = 0.92;
                            if (Parent.IsGameSimulated)
                                multiplicateur *= 0.85;

                        }

                        double distance = Position.RetourneDistanceEntreDeuxPositions(positionCibleMilitu, currentPosition);
                        // Quadratic in distance, clamped to 0..20 and set to 0 beyond 8: distance
                        // 0 gives 21.191, clamped to 20, and distance 5 gives 4.072 − 19.148 +
                        // 21.191 ≈ 6.12.
                        double note1 = 0.16288 * distance * distance - 3.8295 * distance + 21.191;
                        if (note1 < 0 || distance > 8)
                            note1 = 0;
                        else if (note1 > 20)
                            note1 = 20;

                        // A cubic in Taille, clamped to 0..20 like note1.
                        double note2 = -0.000053030 * taille * taille * taille + 0.0306060 * taille * taille - 5.56290 * taille + 325.770;
                        if (note2 < 0)
                            note2 = 0;
                        else if (note2 > 20)
                            note2 = 20;

                        // Weighted mean of the rebound attribute (weight 5), DetenteMatch (2) and
                        // PlacementMatch (2).
                        double note3 = ((rebond * 5) + (detente * 2) + (placement * 2)) / 9D;
                        // Average of two rolls of 0 to 20, so it stays within 0..20 and clusters
                        // around 10.
                        double note4 = (double)(Parent.Aleatoire.Next(0, 21) + Parent.Aleatoire.Next(0, 21)) / 2;
                        // Weights 4, 2, 1 and 2 over 9 give a weighted mean in which chance counts
                        // most; note4 10, note3 15, note2 20 and note1 6 give (40 + 30 + 20 + 12)
                        // / 9 ≈ 11.33 before the multiplier.
                        tabNotes[loop] = multiplicateur * (((4 * note4) + (note3 * 2) + note2 + (note1 * 2)) / 9);

                        loop++;
                    }

                    // Indices 0 to 4 map to the defending team and 5 to 9 to the team with the
                    // ball, matching how tabNotes was filled.
                    int indexDuRebondeur = ChercherLaMeilleureNotePourLeRebond(tabNotes);

                    if (indexDuRebondeur < 5)
                        idJoueurQuiPrendLeRebond = Parent.Equipes[indexEquipeDefendante].Joueurs[indexDuRebondeur].ObjetJoueur.EtatCivil.IdJoueur;
                    else
                        idJoueurQuiPrendLeRebond = Parent.Equipes[indexEquipeQuiALaBalle].Joueurs[indexDuRebondeur - 5].ObjetJoueur.EtatCivil.IdJoueur;

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(RechercherLeJoueurQuiPrendLeRebond)));
            }

            return idJoueurQuiPrendLeRebond;

        }

        /// <summary>
        /// chercher le meilleur joueur pour l'action
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        private int ChercherLaMeilleureNotePourLeRebond(double[] tab)
        {

            // Returns the index of the highest note; only a strictly greater note replaces the
            // current one, so ties keep the earliest index, and 0 is returned when no note exceeds
            // 0.
            try
            {
                int index = 0;
                int rang = 0;
                double note = 0;

                while (index < tab.Length)
                {
                    if (tab[index] > note)
                    {
                        rang = index;
                        note = tab[index];
                    }
                    index++;
                }
                return rang;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ChercherLaMeilleureNotePourLeRebond)));
            }
            // Reached only after an exception; in the caller's mapping index 1 is the second
            // defender.
            return 1;
        }

        /// <summary>
        /// gerer les positions
        /// joueurs : aller au rebond
        /// balllon : parabole
        /// </summary>
        private void GererPositions()
        {
            try
            {
                // Filled by CalculerTrajectoireTirs with the number of positions that follow the
                // flight: 2 in live games and 0 in simulated ones, where cycles_total is also 0.
                int nb_cycles_apres_trajectoire = 0;
                //DATA TRAJECTOIRE DU BALLON
                int cycles_total = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite, out nb_cycles_apres_trajectoire);
                byte indexEquipe = Parent.GetRangEquipeQuiALaBalle();
                int rangJoueurQuiTire = -1;

                StatistiquesPendings statAvecTir = StatsPendings.Where(u => u.Stats.TirsTentes > 0).FirstOrDefault();
                int idJoueurQuiTire = statAvecTir.IdJoueur;

                rangJoueurQuiTire = Parent.Equipes[indexEquipe].RechercherRangJoueurAPartirDeLId(idJoueurQuiTire);

                // Takes the flight step count and the count of positions after it, so it has to
                // follow CalculerTrajectoireTirs.
                AllerAuRebond.EnvoyerLesJoueursAuRebond(Parent, indexEquipe, rangJoueurQuiTire, cycles_total, nb_cycles_apres_trajectoire);

                AjouterLesStatistiques();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GererPositions)));
            }
        }

        /// <summary>
        /// recuper le commentaire 
        /// </summary>
        /// <returns></returns>
        protected override Commentaire GetCommentaire()
        {
            // Default commentary key COMMENT_321 to COMMENT_350, since the upper bound of Next is
            // excluded; this text remains if anything below throws.
            string s = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(321, 351));
            try
            {
                byte indexEquipe = Parent.GetRangEquipeQuiALaBalle();
                StatistiquesPendings statAvecTir = StatsPendings.Where(u => u.Stats.TirsTentes > 0).FirstOrDefault();
                int idJoueurQuiTire = statAvecTir.IdJoueur;
                int rangJoueurQuiTire = Parent.Equipes[indexEquipe].RechercherRangJoueurAPartirDeLId(idJoueurQuiTire);

                IElementAction systemeEncours = Parent.Equipes[indexEquipe].Joueurs[rangJoueurQuiTire].GetLastEtat().ActionAssociee;
                if (systemeEncours is Penetration)
                {
                    // _typeLayup 1 selects keys 1701 to 1704; any other Penetration selects keys
                    // 1621 to 1629.
                    if (((Penetration)systemeEncours)._typeLayup == 1)
                    {
                        s = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1701, 1705));
                    }
                    else
                    {
                        s = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1621, 1630));
                    }
                }

                // A rolled foul overrides both earlier choices with keys 1751 to 1759.
                if (_tirRateAvecFaute)
                {
                    s = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1751, 1760));
                }

                // Every '#' in the text is replaced by the shooter's name.
                if (s.Contains("#"))
                    s = s.Replace("#", Parent.Equipes[indexEquipe].Joueurs[rangJoueurQuiTire].ObjetJoueur.EtatCivil.Joueur_nom);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GetCommentaire)));
            }
            // Stamped with the ball's current index, so the comment's place on the timeline
            // depends on when it is built; CalculerTrajectoireTirs builds it during the flight.
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, s);
        }

        /// <summary>
        /// mise en place de la trajectoire 
        /// </summary>
        /// <param name="BallonDuMatch"></param>
        /// <param name="droite"></param>
        /// <param name="nb_cycles_apres_trajectoire"></param>
        /// <returns></returns>
        public int CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite, out int nb_cycles_apres_trajectoire)
        {
            // Returns the number of flight steps; it stays 0 in simulated games or after an
            // exception.
            int total = 0;
            nb_cycles_apres_trajectoire = 0;
            try
            {
                // Only a live game draws the full flight; a simulated one adds a single rim
                // position.
                if (Parent.IsGameSimulated == false)
                {
                    #region CALCULATE INTERMEDIATES POSITIONS

                    Position departPosition = new Position(BallonDuMatch.GetLastPosition());
                    Position arriveePosition = new Position(Parent.GetPositionCibleFondCercle(droite));

                    // Rolls 0 and 1 of Next(0,5) give a 2-in-5 chance of aiming at the front of
                    // the rim instead of the back.
                    if (Parent.Aleatoire.Next(0, 5) < 2)
                    {
                        arriveePosition = new Position(Parent.GetPositionCibleDebutCercle(droite));
                    }

                    double factY = (double)arriveePosition.Y - departPosition.Y;
                    double factX = (double)arriveePosition.X - departPosition.X;
                    double x2 = ((double)arriveePosition.X - departPosition.X) * ((double)arriveePosition.X - departPosition.X);
                    double y2 = ((double)arriveePosition.Y - departPosition.Y) * ((double)arriveePosition.Y - departPosition.Y);
                    double distanceKickerPanier = Math.Sqrt(x2 + y2);

                    // The step length comes from the shot speed for this distance, and total is
                    // the distance divided by that step, rounded up: 6 over 0.5 gives 12 steps.
                    double nbMetresPardopter = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(distanceKickerPanier));

                    total = Convert.ToInt32(Math.Ceiling(distanceKickerPanier / nbMetresPardopter));

                    //ax+b=y

                    double a = 0;

                    // Horizontal and vertical shots get slope 0; vertical ones then move through
                    // the factX == 0 branch below instead of the line equation.
                    if (factX == 0 || factY == 0)
                        a = 0;
                    else
                        a = factY / factX;

                    double b = departPosition.Y - a * departPosition.X;

                    double height_max = 55;
                    // Target height grows with distance and is clamped to 3.5..6.5: a distance of
                    // 10 gives 0.2108 × 10 + 3.427 = 5.535.
                    double height_cible = 0.2108 * distanceKickerPanier + 3.427;
                    if (height_cible < 3.5)
                    {
                        height_cible = 3.5;
                    }
                    else if (height_cible > 6.5)
                    {
                        height_cible = 6.5;
                    }
                    int height_basket = 100;
                    double height_depart = departPosition.Z;

                    // The height parabola is in percent of flight (0..100), with height_max acting
                    // as the 0..100 scale point of the apex: 100*100/(55*55) = 3.31 and
                    // 10000/55 = 181.8.
                    double y_param_A = ((height_basket * height_basket / (height_max * height_max)) * (height_cible - height_depart) + (height_depart - arriveePosition.Z)) / ((height_basket * height_basket / height_max) - height_basket);
                    // The parabola h(p) = x_param_A·p² + y_param_A·p + height_depart, with p the
                    // flight percentage, is solved so that it equals arriveePosition.Z at p = 100.
                    double x_param_A = (arriveePosition.Z - y_param_A * height_basket - height_depart) / (height_basket * height_basket);
                    double x_value = 0;
                    double y_value = 0;
                    double anterieurX = 0;
                    double anterieurY = 0;
                    // Dividing the step by sqrt(1 + a²) gives the x increment whose move along y =
                    // ax + b covers exactly nbMetresPardopter; a slope of 1 scales it by about
                    // 0.707.
                    double nbMetresPardopterCouche = 1 + a * a;


                    nbMetresPardopterCouche = Math.Sqrt(nbMetresPardopterCouche);
                    nbMetresPardopterCouche = nbMetresPardopter / nbMetresPardopterCouche;
                    bool isOk = false;
                    // Adds total − 1 intermediate positions; the arrival point is added separately
                    // after the loop.
                    for (int loop = 1; loop < total; loop++)
                    {
                        if (loop == 1)
                        {
                            anterieurX = departPosition.X;
                            anterieurY = departPosition.Y;
                        }
                        else
                        {
                            anterieurX = x_value;
                            anterieurY = y_value;
                        }

                        // A leftward shot steps x down and a rightward one steps x up, both taking
                        // y from the line; a vertical shot (factX 0) keeps x and steps y toward
                        // the target.
                        if (arriveePosition.X < departPosition.X)
                        {
                            x_value = anterieurX - nbMetresPardopterCouche;
                            y_value = a * x_value + b;
                        }
                        else if (factX == 0)
                        {
                            x_value = anterieurX;
                            if (arriveePosition.Y > departPosition.Y)
                                y_value = anterieurY + nbMetresPardopterCouche;
                            else
                                y_value = anterieurY - nbMetresPardopterCouche;
                        }
                        else
                        {
                            x_value = anterieurX + nbMetresPardopterCouche;
                            y_value = a * x_value + b;
                        }

                        // Ball display size from Tir.Taille_Balle_Tir at the current flight
                        // percentage, scaled by 0.7 / 100 and rounded to an integer.
                        int taille_balle = Convert.ToInt32(Math.Round(0.7 * Tir.Taille_Balle_Tir(100.0D * loop / total, distanceKickerPanier) / 100, 0));
                        double currentPourcentage = 100.0D * loop / total;
                        double h_value = x_param_A * currentPourcentage * currentPourcentage + y_param_A * currentPourcentage + height_depart;

                        // In the last 4% of the flight the height is fixed at 3.05 instead of the
                        // parabola value.
                        if (currentPourcentage > 96)
                        {
                            h_value = 3.05;
                        }
                        BallonDuMatch.AjouterPosition(new Position(x_value, y_value, h_value), taille_balle, 2, true, null);
                        // The commentary is added two steps before the end; when total is 2 or
                        // less the loop never gets there, and isOk makes sure it is still added
                        // once after the loop.
                        if (total - 2 > 0 && loop == total - 2)
                        {
                            isOk = true;
                            Parent.Score.AjouterUnCommentaire(GetCommentaire());
                        }
                    }
                    if (isOk == false)
                        Parent.Score.AjouterUnCommentaire(GetCommentaire());
                    #endregion

                    // The arrival point is added twice; _enCoursBallePanier takes the index after
                    // the first copy, which FaireFinAction uses to order the miss sound and the
                    // whistle.
                    BallonDuMatch.AjouterPosition(new Position(arriveePosition), 0.7, 2, true, null);
                    _enCoursBallePanier = BallonDuMatch.GetEnCours();
                    BallonDuMatch.AjouterPosition(new Position(arriveePosition), 0.7, 2, true, null);
                    // Two positions follow the flight, matching the two arrival points added
                    // above.
                    nb_cycles_apres_trajectoire = 2;
                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirRate(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());

                    // The foul moment is a random index from _enCoursDebut up to two below the
                    // current index, since the upper bound of Next is excluded.
                    if (_tirRateAvecFaute == true)
                        _enCoursFaute = Parent.Aleatoire.Next(_enCoursDebut, BallonDuMatch.GetEnCours() - 1);


                }
                else
                {
                    // Simulated games skip the flight: only the back-of-rim point is added, total
                    // stays 0 and _enCoursBallePanier is left unchanged.
                    Position arriveePosition = new Position(Parent.GetPositionCibleFondCercle(droite));
                    BallonDuMatch.AjouterPosition(new Position(arriveePosition), 0.7, 2, true, null);
                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirRate(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());

                    // Without a flight, the foul is placed at the index where the shot started.
                    if (_tirRateAvecFaute == true)
                        _enCoursFaute = _enCoursDebut;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(CalculerTrajectoireTirs)));
            }

            return total;
        }
        #endregion

    }

    /// <summary>
    /// Pairs a player id (Item1) with that player's rebound score (Item2), so
    /// RechercherLeJoueurQuiPrendLeRebond can sort candidates by score and read back the id.
    /// </summary>
    public class TupleProba
    {
        public int Item1 { get; set; }
        public double Item2 { get; set; }

        public TupleProba(int idPlayer, double value)
        {
            Item1 = idPlayer;
            Item2 = value;
        }
    }


}
