/*
 * Resolves a made shot. FaireFinAction identifies the scorer from the first pending stat with
 * points and draws whether a nearby defender fouled. GererPositions then has
 * CalculerTrajectoireTirs write the ball's flight and drop into the ball's position list, and
 * sends players to the rebound. The method then records stats, resets the shot clock and logs. It
 * either builds a foul that hands off to free throws or flips possession for a baseline inbound.
 * Three ball indices kept in fields tie the whistle and the basket sound to points along that
 * flight.
 */
using System;
using System.Linq;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using static LibMETIER.Matchs.Joue.Bruitage;
using LibMETIER.Statistiques;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Rebonds;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    /// <summary>
    /// Runs after a made shot. FaireFinAction returns the next action, which is either the foul's
    /// follow-up or a baseline inbound; the catch path also returns an inbound.
    /// </summary>
    public class TirReussi : ActionTerminee
    {
        /// <summary>
        /// Set while the defenders are scanned. CalculerTrajectoireTirs and GetCommentaire read it,
        /// so the foul draw has to run before either of them.
        /// </summary>
        bool _tirReussiAvecFaute;

        /// <summary>
        /// Index of the ball's current position when the action is resolved; it is the lowest index
        /// the foul whistle can take.
        /// </summary>
        int _enCoursDebut;
        /// <summary>
        /// Ball index at which the foul whistle is placed; it is chosen inside
        /// CalculerTrajectoireTirs.
        /// </summary>
        int _enCoursFaute;

        /// <summary>
        /// Ball index at which the ball reaches the target; the basket sound is placed there.
        /// </summary>
        int _enCoursBallePanier;
        public TirReussi(bool isTermine, MatchJoue _parent) : base(isTermine, _parent) { }

        public override ActionFuture FaireFinAction()
        {
            ActionFuture ActionFutureRetour = null;

            try
            {
                // Read before any flight positions are appended, so it marks the start of the
                // shot's ball path.
                _enCoursDebut = Parent.BallonDuMatch.GetEnCours();

                byte RangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();
                byte RangEquipeQuiDefend = Parent.GetRangEquipeQuiDefend();

                int RangJoueurQuiAPasse = -1;

                // The scorer is the player of the first pending stat with positive points. With no
                // such stat, FirstOrDefault yields null and reading IdJoueur throws, which sends
                // control to the catch block.
                int IdJoueurDeLaStatPoints = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;

                RangJoueurQuiAPasse = Parent.Equipes[RangEquipeQuiALaBalle].RechercherRangJoueurAPartirDeLId(IdJoueurDeLaStatPoints);
                // Foul data uses 1-based player numbers, so the rank is shifted by one; rank 0
                // becomes player 1.
                int JoueurQuiProvoqueLaFaute = RangJoueurQuiAPasse + 1;

                JoueurMatchJoue JoueurQuiTire = Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[RangJoueurQuiAPasse];

                IElementAction action = JoueurQuiTire.GetLastEtat().ActionAssociee;

                if (action != null)
                {
                    action.NombreIterations = 100;
                }

                // Each defender's distance is measured from this position to decide who was close
                // enough to foul.
                Position pos_provoque_faute = JoueurQuiTire.GetLastPosition();

                StatistiquesPendings StatsQuiAnnoncent = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault();

                int JoueurQuiFaitLaFaute = 0;

                // Scans the five defenders in rank order and stops at the first foul drawn, so a
                // lower rank wins when several defenders are in range.
                for (int i = 0; i < 5 && _tirReussiAvecFaute == false; i++)
                {
                    JoueurMatchJoue joueurx = Parent.Equipes[RangEquipeQuiDefend].Joueurs[i];

                    // Fourth-degree polynomial in the defender's fatigue; at fatigue 0 it equals
                    // 2.82279904.
                    double ponderationfatigue = 0.0000000215418377 * joueurx.Fatigue * joueurx.Fatigue * joueurx.Fatigue * joueurx.Fatigue - 0.00000339536842 * joueurx.Fatigue * joueurx.Fatigue * joueurx.Fatigue + 0.000178369437 * joueurx.Fatigue * joueurx.Fatigue - 0.0236014374 * joueurx.Fatigue + 2.82279904;

                    // Quadratic in the defender's match experience; at 0 it equals 1.3326555.
                    double expmatch = 0.000448564593 * joueurx.ObjetJoueur.Attributs.ExperienceMatch * joueurx.ObjetJoueur.Attributs.ExperienceMatch - 0.033104067 * joueurx.ObjetJoueur.Attributs.ExperienceMatch + 1.3326555;

                    // Fourth-degree polynomial in defensive aggressiveness; at 0 it equals
                    // 0.11247502.
                    double pondcontreattaque = 0.0000000607688743 * joueurx.AgressiviteDefensive * joueurx.AgressiviteDefensive * joueurx.AgressiviteDefensive * joueurx.AgressiviteDefensive - 0.0000141770486 * joueurx.AgressiviteDefensive * joueurx.AgressiviteDefensive * joueurx.AgressiviteDefensive + 0.00105849638 * joueurx.AgressiviteDefensive * joueurx.AgressiviteDefensive - 0.0112148587 * joueurx.AgressiviteDefensive + 0.11247502;

                    double pond_penetration = 0.6;

                    // A shot whose last action is a Penetration uses 1.1 instead of 0.6, which
                    // makes the product below about 1.83 times larger.
                    if (action is Penetration)
                    {
                        pond_penetration = 1.1;
                    }

                    // Let P be the product of the four weightings. If P is 1, the 3-point
                    // threshold is 97 and the 2-point threshold is 93. Next(0,100) returns 0 to
                    // 99, so a foul needs 98 or 99 (2%) on a three and 94 to 99 (6%) on a two.
                    // With all inputs at 0 and no penetration, P is about 0.254 and the thresholds
                    // are about 99.24 and 98.22, so a three cannot draw a foul and a two needs a
                    // 99.
                    double seuilpourpointde3 = 100 - (3 * expmatch * ponderationfatigue * pondcontreattaque * pond_penetration);
                    double seuilpourpointde2 = 100 - (7 * expmatch * ponderationfatigue * pondcontreattaque * pond_penetration);

                    // Only defenders within 1.6 of the shooter's last position can foul, and only
                    // shots worth exactly 2 or 3 points are checked.
                    if (Position.RetourneDistanceEntreDeuxPositions(joueurx.GetLastPosition(), pos_provoque_faute) < 1.6)
                    {
                        if (StatsQuiAnnoncent.Stats.Points == 3)
                        {
                            if (Parent.Aleatoire.Next(0, 100) > seuilpourpointde3)
                            {
                                _tirReussiAvecFaute = true;
                                JoueurQuiFaitLaFaute = i + 1;
                            }
                        }
                        else if (StatsQuiAnnoncent.Stats.Points == 2)
                        {
                            if (Parent.Aleatoire.Next(0, 100) > seuilpourpointde2)
                            {
                                _tirReussiAvecFaute = true;
                                JoueurQuiFaitLaFaute = i + 1;
                            }
                        }
                    }
                }

                // Must come after the foul draw, because the trajectory only picks the foul's ball
                // index when _tirReussiAvecFaute is already true.
                GererPositions();
                AjouterLesStatistiques();
                Parent.Score.ResetTempsRestant24Secondes();

                // Logs action code 0 when the shot was worth 3 and 2 for any other value.
                Parent.AjouterLogAction(JoueurQuiTire.ObjetJoueur.EtatCivil.IdJoueur, Parent.Equipes[RangEquipeQuiALaBalle].ObjetEquipe.IdEquipe, StatsQuiAnnoncent.Stats.Points == 3 ? (byte)0 : (byte)2, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());

                Parent.CoachCongratulatesPlayer(RangEquipeQuiALaBalle, RangJoueurQuiAPasse, true, false, false, 1);

                // Builds a defensive foul with the defender as the 1-based fouler and the shooter
                // as the fouled player. The shooter is credited with one drawn foul and the
                // defender with one foul through the foul's own pending stats.
                if (_tirReussiAvecFaute == true)
                {
                    Faute f = new Faute(false, Parent, true, false)
                    {
                        JoueurQuiFaitLaFaute = JoueurQuiFaitLaFaute,
                        JoueurQuiProvoqueLaFaute = JoueurQuiProvoqueLaFaute,
                        RangEquipeDuJoueurQuiFaitLaFaute = RangEquipeQuiDefend
                    };

                    f.StatsPendings.Add(new StatistiquesPendings() { IdJoueur = JoueurQuiTire.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = RangEquipeQuiALaBalle, Stats = new StatistiquesJoueur(0) { FautesProvoquees = 1 } });
                    f.StatsPendings.Add(new StatistiquesPendings() { IdJoueur = Parent.Equipes[RangEquipeQuiDefend].RechercherIdJoueurAPartirDuRang(JoueurQuiFaitLaFaute - 1), RangEquipe = RangEquipeQuiDefend, Stats = new StatistiquesJoueur(0) { Fautes = 1 } });
                    f.AjouterLesStatistiques();

                    LibMETIER.Matchs.Joue.Arbitres.ArbitreMatch arbitrequifait = Parent.RechercherLArbitreQuiVaSiffler(f);

                    // Both events go at their own ball indices, and the call for the earlier index
                    // is made first. For example, a foul at 40 and the ball in at 55 puts the
                    // whistle call first.
                    if (_enCoursBallePanier > _enCoursFaute)
                    {
                        Parent.AjouterUnCoupDeSiffletFaute(arbitrequifait, _enCoursFaute, _enCoursDebut, Parent.Equipes[RangEquipeQuiDefend].Joueurs[JoueurQuiFaitLaFaute - 1]);
                        Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_REUSSI, null);
                    }
                    else
                    {
                        Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_REUSSI, null);
                        Parent.AjouterUnCoupDeSiffletFaute(arbitrequifait, _enCoursFaute, _enCoursDebut, Parent.Equipes[RangEquipeQuiDefend].Joueurs[JoueurQuiFaitLaFaute - 1]);
                    }

                    bool valider_presence_joueur = false;

                    // The foul gives the free-throw count and, through the ref parameter, sets
                    // valider_presence_joueur; both feed the two foul announcements.
                    byte nb_lancers_frncs = f.NombreDeLancerFrancsATirer(ref valider_presence_joueur);

                    Parent.AjouterAnnonceArbitre(arbitrequifait, new AnnoncerPanierReussi(Convert.ToByte(StatsQuiAnnoncent.Stats.Points)));

                    byte beneficiaire_bonus = 1;

                    // The roll covers 0 to 99. Values 61 to 99 (39 of them) give 0, 51 to 60 (10)
                    // give 2, and 0 to 50 (51) keep 1.
                    int randomint = Parent.Aleatoire.Next(0, 100);

                    if (randomint > 60)
                    {
                        beneficiaire_bonus = 0;
                    }
                    else if (randomint > 50)
                    {
                        beneficiaire_bonus = 2;
                    }

                    // Two defensive-foul announcements are made with the same arguments except the
                    // fifth, which is false and then true.
                    Parent.AjouterAnnonceArbitre(arbitrequifait, new AnnoncerFauteDefensiveArbitre(Parent.Equipes[RangEquipeQuiDefend].Joueurs[JoueurQuiFaitLaFaute - 1], RangEquipeQuiDefend, nb_lancers_frncs, valider_presence_joueur, false, beneficiaire_bonus));

                    Parent.AjouterAnnonceArbitre(arbitrequifait, new AnnoncerFauteDefensiveArbitre(Parent.Equipes[RangEquipeQuiDefend].Joueurs[JoueurQuiFaitLaFaute - 1], RangEquipeQuiDefend, nb_lancers_frncs, valider_presence_joueur,true, beneficiaire_bonus));


                    // Logs code 13 for the defender and then code 15 for the shooter, both with
                    // the current time and score.
                    Parent.AjouterLogAction(Parent.Equipes[RangEquipeQuiDefend].RechercherIdJoueurAPartirDuRang(JoueurQuiFaitLaFaute - 1), Parent.Equipes[RangEquipeQuiDefend].ObjetEquipe.IdEquipe, 13, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());

                    Parent.AjouterLogAction(JoueurQuiTire.ObjetJoueur.EtatCivil.IdJoueur, Parent.Equipes[RangEquipeQuiALaBalle].ObjetEquipe.IdEquipe, 15, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());

                    // The foul's follow-up becomes the return value. The state is set after that
                    // call, so APRES_UN_LANCER_FRANC is what the match holds when this method
                    // returns.
                    ActionFutureRetour = f.FaireFinAction();

                    Parent.EtatDuMatch = MENU_MATCH.APRES_UN_LANCER_FRANC;
                }
                else
                {
                    // Without a foul, possession passes to the other team for a baseline inbound.
                    // The basket sound sits at the arrival index, and the referee nearest the ball
                    // announces the points.
                    Parent.Score.InverserPossession();

                    ActionFutureRetour = new RemiseEnJeuFond(Parent);
                    Parent.EtatDuMatch = MENU_MATCH.REMISE_EN_JEU_APRES_TIR_REUSSI;

                    Parent.AjouterUnBruitage(_enCoursBallePanier, TypeDeBruitage.PANIER_REUSSI, null);

                    Parent.AjouterAnnonceArbitre(Parent.RechercherLArbitreLePlusProcheDeLaBalle(),new AnnoncerPanierReussi(Convert.ToByte(StatsQuiAnnoncent.Stats.Points)));
                }
            }
            catch (Exception e)
            {
                // Fallback. The lookups repeated here are skipped if the scorer is missing. Then
                // play goes on with an inbound to the other team.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

                byte RangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();

                StatistiquesPendings StatPoints = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault();

                if (StatPoints != null)
                {
                    int IdJoueurDeLaStatPoints = StatPoints.IdJoueur;

                    Parent.Equipes[RangEquipeQuiALaBalle].RechercherRangJoueurAPartirDeLId(IdJoueurDeLaStatPoints);
                }

                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[0].GetObjectifARealiserEnCours();
                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[1].GetObjectifARealiserEnCours();
                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[2].GetObjectifARealiserEnCours();
                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[3].GetObjectifARealiserEnCours();
                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[4].GetObjectifARealiserEnCours();

                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[0].GetDerniereActionRealisee();
                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[1].GetDerniereActionRealisee();
                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[2].GetDerniereActionRealisee();
                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[3].GetDerniereActionRealisee();
                Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[4].GetDerniereActionRealisee();

                Parent.Score.InverserPossession();

                ActionFutureRetour = new RemiseEnJeuFond(Parent);
            }

            return ActionFutureRetour;
        }

        /// <summary>
        /// The trajectory is built first so the ball positions and cycle counts exist. The scorer's
        /// rank is then looked up again and players are sent to the rebound. Exceptions are logged
        /// here, so FaireFinAction carries on with stats even if this fails.
        /// </summary>
        private void GererPositions()
        {
            try
            {
                int NbCyclesApresTrajectoire = 0;

                // NbCycles is the returned flight-plus-drop count. The out value is the drop count
                // plus one for the final resting position.
                int NbCycles = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite, out NbCyclesApresTrajectoire);

                byte RangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();

                int RangJoueurQuiAlaBalle = -1;

                int IdJoueurDeLaStatPoints = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;

                RangJoueurQuiAlaBalle = Parent.Equipes[RangEquipeQuiALaBalle].RechercherRangJoueurAPartirDeLId(IdJoueurDeLaStatPoints);

                AllerAuRebond.EnvoyerLesJoueursAuRebond(Parent, RangEquipeQuiALaBalle, RangJoueurQuiAlaBalle, NbCycles, NbCyclesApresTrajectoire);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Starts from a random general key, which Penetration shots replace with a range chosen by
        /// _typeLayup; a foul overrides both. Because Next excludes its upper bound, the keys come
        /// from 261–289, 181–187, 1601–1609 or 1511–1514.
        /// </summary>
        protected override Commentaire GetCommentaire()
        {

            string commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(261, 290));

            byte RangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();

            int IdJoueurQui = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;

            IElementAction currentaction=Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[Parent.Equipes[RangEquipeQuiALaBalle].RechercherRangJoueurAPartirDeLId(IdJoueurQui)].GetLastEtat().ActionAssociee;

            if(currentaction is Penetration)
            {
                if(((Penetration)currentaction)._typeLayup==1)
                {
                    commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(181, 188));
                }
                else
                {
                    commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1601, 1610));
                }
            }


            if (_tirReussiAvecFaute)
            {
                commentaire = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1511, 1515));
            }

            // Any '#' in the text is replaced with the scorer's name.
            if (commentaire.Contains("#"))
            {
                commentaire = commentaire.Replace("#", Parent.Equipes[RangEquipeQuiALaBalle].Joueurs[Parent.Equipes[RangEquipeQuiALaBalle].RechercherRangJoueurAPartirDeLId(IdJoueurQui)].ObjetJoueur.EtatCivil.Joueur_nom);
            }

            // Stamped at the ball's current index, so the point in the trajectory loop where this
            // is called decides where the commentary lands.
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, commentaire);
        }

        /// <summary>
        /// Appends the shot's ball positions and returns how many cycles they cover. The out
        /// parameter gives the length of the drop under the basket.
        /// </summary>
        public int CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite, out int nb_cycles_apres_trajectoire)
        {
            int NbCyclesTrajectoire = 0;
            int NbCyclesApresTrajectoire = 0;

            // Assigned up front so every exit, including the catch, leaves the out parameter set.
            nb_cycles_apres_trajectoire = 0;

            try
            {

                // Simulated games skip the flight animation and use the branch at the end.
                if (!Parent.IsGameSimulated)
                {
                    Position PosActuelleBallon = new Position(BallonDuMatch.GetLastPosition());

                    Position PosArrivee = new Position(Parent.GetPositionCible(droite));

                    // Distance and direction are computed in the X/Y plane only; height comes from
                    // the parabola below.
                    double diffy = PosArrivee.Y - PosActuelleBallon.Y;
                    double diffx = PosArrivee.X - PosActuelleBallon.X;

                    double diffxcarre = (PosArrivee.X - PosActuelleBallon.X) * (PosArrivee.X - PosActuelleBallon.X);
                    double diffycarre = (PosArrivee.Y - PosActuelleBallon.Y) * (PosArrivee.Y - PosActuelleBallon.Y);

                    double distance = Math.Sqrt(diffxcarre + diffycarre);

                    // Step length per tick comes from a shot speed that depends on distance. For
                    // example, distance 7 with a step of 0.5 gives ceil(14) = 14 cycles.
                    double aStepPourChaqueDixiemesDeSeconde = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(distance));

                    NbCyclesTrajectoire = Convert.ToInt32(Math.Ceiling(distance / aStepPourChaqueDixiemesDeSeconde));

                    double aDroiteX = 0;

                    // Slope of the ground line, set to 0 when either difference is 0. For a zero X
                    // difference the vertical branch below moves along Y instead of using the
                    // line.
                    if (diffx == 0 || diffy == 0)
                    {
                        aDroiteX = 0;
                    }
                    else
                    {
                        aDroiteX = diffy / diffx;
                    }

                    double bDroiteX = PosActuelleBallon.Y - aDroiteX * PosActuelleBallon.X;

                    double milieubervin = 55;

                    // Arc height grows with distance and is clamped to between 3.5 and 6.5.
                    // Distance 10 gives 5.535; the lower clamp applies below about 0.35 and the
                    // upper one above about 14.58.
                    double hauteurdunrebord = 0.2108 * distance + 3.427;

                    if (hauteurdunrebord < 3.5)
                    {
                        hauteurdunrebord = 3.5;
                    }
                    else if (hauteurdunrebord > 6.5)
                    {
                        hauteurdunrebord = 6.5;
                    }

                    int brisemilieu = 100;
                    double y0 = PosActuelleBallon.Z;

                    // 100²/55² is 10000/3025, about 3.31, and 10000/55 about 181.8.
                    double C = (((brisemilieu * brisemilieu) / (milieubervin * milieubervin)) * (hauteurdunrebord - y0) + (y0 - PosArrivee.Z)) / ((brisemilieu * brisemilieu) / milieubervin - brisemilieu);

                    // Follows from requiring z(100) to equal the target height.
                    double A = (PosArrivee.Z - C * brisemilieu - y0) / (brisemilieu * brisemilieu);

                    double x = 0;

                    double y = 0;

                    double currentx = 0;
                    double currenty = 0;

                    // Dividing the step by sqrt(1 + a²) makes each move along the line about one
                    // step long; with a slope of 1, x grows by step/1.414.
                    double stephypothenus = 1 + aDroiteX * aDroiteX;
                    stephypothenus = Math.Sqrt(stephypothenus);

                    stephypothenus = aStepPourChaqueDixiemesDeSeconde / stephypothenus;

                    bool valide = false;

                    // Writes intermediate positions for i = 1 to N−1; the exact target position is
                    // appended after the loop.
                    for (int i = 1; i < NbCyclesTrajectoire; i++)
                    {
                        if (i == 1)
                        {
                            currentx = PosActuelleBallon.X;
                            currenty = PosActuelleBallon.Y;
                        }
                        else
                        {
                            currentx = x;
                            currenty = y;
                        }

                        // The X direction follows the sign of the X difference. A zero X
                        // difference moves only along Y, toward the target.
                        if (PosArrivee.X < PosActuelleBallon.X)
                        {
                            x = currentx - stephypothenus;
                            y = aDroiteX * x + bDroiteX;
                        }
                        else if (diffx == 0)
                        {
                            x = currentx;

                            if (PosArrivee.Y > PosActuelleBallon.Y)
                            {
                                y = currenty + stephypothenus;
                            }
                            else
                            {
                                y = currenty - stephypothenus;
                            }
                        }
                        else
                        {
                            x = currentx + stephypothenus;
                            y = aDroiteX * x + bDroiteX;
                        }

                        // Percentage of the flight completed; for example, N = 14 and i = 7 give
                        // 50.
                        double echelle = (100.0 * i) / NbCyclesTrajectoire;

                        double z = (A * echelle * echelle) + (C * echelle) + y0;

                        // The last 4% of the flight is pinned at 3.05 instead of following the
                        // parabola.
                        if (echelle > 96)
                        {
                            z = 3.05;
                        }

                        BallonDuMatch.AjouterPosition(new Position(x, y, z), 1, LibCONSTANTES.Matchs.Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);

                        // Commentary is queued two positions before arrival when N > 2. Otherwise
                        // the check after the loop queues it, so each non-simulated shot gets
                        // exactly one comment.
                        if (NbCyclesTrajectoire - 2 > 0 && i == NbCyclesTrajectoire - 2)
                        {
                            valide = true;
                            Parent.Score.AjouterUnCommentaire(GetCommentaire());
                        }
                    }

                    if(valide==false)
                    {
                        Parent.Score.AjouterUnCommentaire(GetCommentaire());
                    }

                    BallonDuMatch.AjouterPosition(new Position(PosArrivee), 0.7, LibCONSTANTES.Matchs.Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);

                    // Captured right after the target position is added, so the basket sound lines
                    // up with the ball's arrival.
                    _enCoursBallePanier = BallonDuMatch.GetEnCours();

                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirReussi(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());


                    // The drop uses the speed 8 for its step and moves straight down from the
                    // target to a height of 0.35.
                    aStepPourChaqueDixiemesDeSeconde = Systemes_CONSTANTES.GetMetresParTicks(8);
                    Position PosAuFinalCentre = new Position(PosArrivee);
                    PosAuFinalCentre.Z = 0.35;

                    distance = Position.RetourneDistanceEntreDeuxPositionsZ(PosArrivee, PosAuFinalCentre);

                    NbCyclesApresTrajectoire = Convert.ToInt32(Math.Ceiling(distance / aStepPourChaqueDixiemesDeSeconde));

                    // The drop is cut into equal slices, so the last loop position lands at 0.35
                    // before the final resting position is added.
                    double step = distance / NbCyclesApresTrajectoire;
                    double zcurrent = PosArrivee.Z;

                    for (int i = 1; i <= NbCyclesApresTrajectoire; i++)
                    {
                        double newz = zcurrent - step;

                        BallonDuMatch.AjouterPosition(new Position(PosArrivee.X, PosArrivee.Y, newz), 0.7, LibCONSTANTES.Matchs.Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);

                        zcurrent = newz;
                    }

                    if (_tirReussiAvecFaute)
                    {
                        // Random index from _enCoursDebut (inclusive) to the current index
                        // (exclusive), so the whistle falls between the start of the action and
                        // the end of the drop.
                        _enCoursFaute = Parent.Aleatoire.Next(_enCoursDebut, BallonDuMatch.GetEnCours());
                    }

                    BallonDuMatch.AjouterPosition(new Position(PosArrivee.X, PosArrivee.Y, PosAuFinalCentre.Z), 0.7, LibCONSTANTES.Matchs.Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);
                    // The +1 counts the resting position appended just above.
                    nb_cycles_apres_trajectoire = NbCyclesApresTrajectoire + 1;

                }
                else
                {
                    // Simulated path: a single position at the target with height 0.35, the foul
                    // index equal to the start index, and no commentary. Both counts stay 0.
                    Position PosArriveeReelle = new Position(Parent.GetPositionCible(droite));

                    if (_tirReussiAvecFaute)
                    {
                        _enCoursFaute = _enCoursDebut;
                    }

                    Position pos_finale = new Position(PosArriveeReelle);
                    pos_finale.Z = 0.35;

                    BallonDuMatch.AjouterPosition(new Position(PosArriveeReelle.X, PosArriveeReelle.Y, pos_finale.Z), 0.7, LibCONSTANTES.Matchs.Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);

                    Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirReussi(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Returns flight plus drop cycles; the result is 0 for simulated games or when an
            // exception occurs before the counts are set.
            return NbCyclesTrajectoire + NbCyclesApresTrajectoire;
        }

    }
}
