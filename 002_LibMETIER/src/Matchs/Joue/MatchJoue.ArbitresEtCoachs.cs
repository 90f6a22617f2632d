/*
 * Works out where each referee should stand and how fast to get there, gives the bench coaches a
 * queue of sit, stand, wait and gesture objectives, sets each player's shot permissions from
 * bounded ratings, and makes automatic substitutions for the teams that need them. Referee
 * placement reads the ball position and the rules' referee count and mirrors stored spots when
 * Score.IsDroite is set. Every coach action goes through the two AjouterObjectifAuCoach overloads,
 * which chain moves before the requested gesture. Substitutions run as a fixed sequence of checks
 * that pass a running count of completed swaps from one to the next. Timing compares the ball's
 * tick counter with timestamps kept on the coach, converted with
 * Systemes_CONSTANTES.INTERVAL_TICK.
 */
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using System;    
using System.Linq;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using LibCONSTANTES.Competitions.Clubs;
using LibMETIER.Systemes;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue.Coachs;
using UnityEngine;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using System.Security.Cryptography;
using LibBDD;
using System.Text.RegularExpressions;

namespace LibMETIER.Matchs.Joue
{
    public partial class MatchJoue:Match
    {
        #region Méthodes

        #region Arbitres
        /// <summary>
        /// Returns the target position for a referee and writes the movement speed, from 0 to 3,
        /// into vitesse_pour_y_aller. With a referee count other than 2 or 3, or a NumeroArbitre
        /// that matches no branch, the referee's last position comes back and the speed keeps
        /// whatever value the caller passed in.
        /// </summary>
        public Position PositionALaquelleDoitEtreLArbitre(ArbitreMatch arbitre, ref byte vitesse_pour_y_aller)
        {
            // Starting value and fallback: if no case sets a target, or an exception is thrown
            // before one is set, the referee stays where it last was.
            Position pos_ref = arbitre.GetLastPosition();
            try
            {
                // Kept unchanged so each distance check measures how far the chosen target is from
                // where the referee stands now.
                Position pos_ref_origine = pos_ref;

                // When IsDroite is set, the stored spots are mirrored and the referee numbers swap
                // spots, so one table of constants serves both directions.
                bool IsDroite = this.Score.IsDroite;

                // Only the ball's Y is used, to pick the TOP or BOTTOM variant. A Y strictly
                // greater than half the pitch height picks BOTTOM, and a Y exactly on the halfway
                // line picks TOP.
                Position position_ballon = this.BallonDuMatch.GetLastPosition();

                switch (this.Score.ReglesDuMatch.NombreArbitres)
                {
                    // Two referees: with IsDroite, referee 0 takes the mirrored spot stored for
                    // referee 1 and referee 1 takes the mirrored spot stored for referee 0.
                    // Otherwise each takes its own spot.
                    case 2:
                        if (arbitre.NumeroArbitre == 0)
                        {
                            if (IsDroite)
                            {
                                // Mirrored through InverserCoordonnees here, while the
                                // three-referee case uses InverserCoordonneesX.
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_BOTTOM_1);
                                }
                                else
                                {
                                    pos_ref = InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_TOP_1);
                                }

                                // Reads the first player (index 0) of the team returned by
                                // GetRangEquipeQuiALaBalle. Only its X decides between speeds 2
                                // and 1 in this branch.
                                Position position_defenseur = this.Equipes[GetRangEquipeQuiALaBalle()].Joueurs[0].GetLastPosition();
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                // Speed 2 only when that player is past half the pitch width and
                                // the target is more than 5 units away. Otherwise speed 1, so this
                                // branch never returns 0 or 3.
                                if (position_defenseur.X > Terrain_CONSTANTES.DimensionTerrainLargeur / 2d && distance > 5)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_BOTTOM_0;
                                }
                                else
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_TOP_0;
                                }
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                // Distance bands: under 2 gives 0 (stay), under 4.5 gives 1, under
                                // 7 gives 2, and 7 or more gives 3. For example, 3.2 gives 1, 6.9
                                // gives 2, and exactly 7 gives 3.
                                if (distance < 2)
                                {
                                    vitesse_pour_y_aller = 0;
                                }
                                else if (distance < 4.5d)
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                                else if (distance < 7)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 3;
                                }
                            }
                        }
                        else if (arbitre.NumeroArbitre == 1)
                        {
                            // The mirror of referee 0's branch: with IsDroite this referee uses
                            // the distance bands, and without it it uses the player-X rule.
                            if (IsDroite)
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_BOTTOM_0);
                                }
                                else
                                {
                                    pos_ref = InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_TOP_0);
                                }
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                if (distance < 2)
                                {
                                    vitesse_pour_y_aller = 0;
                                }
                                else if (distance < 4.5d)
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                                else if (distance < 7)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 3;
                                }
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_BOTTOM_1;
                                }
                                else
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_2_ATTAQUE_GAUCHE_TOP_1;
                                }
                                Position position_defenseur = this.Equipes[GetRangEquipeQuiALaBalle()].Joueurs[0].GetLastPosition();
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                // The comparison runs the other way from referee 0's branch: the
                                // player's X must be below half the width, with the same 5-unit
                                // distance condition.
                                if (position_defenseur.X < Terrain_CONSTANTES.DimensionTerrainLargeur / 2d && distance > 5)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                            }
                        }
                        break;
                    // Three referees: referee 1 always keeps its own spot (mirrored on X only when
                    // IsDroite), while referees 0 and 2 trade spots when IsDroite is set. Every
                    // branch here uses the distance bands.
                    case 3:
                        if (arbitre.NumeroArbitre == 0)
                        {
                            if (IsDroite)
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    // InverserCoordonneesX flips only the X coordinate, unlike the
                                    // two-referee case.
                                    pos_ref = InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_2);
                                }
                                else
                                {
                                    pos_ref = InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_2);
                                }
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                if (distance < 2)
                                {
                                    vitesse_pour_y_aller = 0;
                                }
                                else if (distance < 4.5d)
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                                else if (distance < 7)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 3;
                                }
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_0;
                                }
                                else
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_0;
                                }
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                if (distance < 2)
                                {
                                    vitesse_pour_y_aller = 0;
                                }
                                else if (distance < 4.5d)
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                                else if (distance < 7)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 3;
                                }
                            }
                        }
                        else if (arbitre.NumeroArbitre == 1)
                        {
                            if (IsDroite)
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_1);
                                }
                                else
                                {
                                    pos_ref = InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_1);
                                }
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                if (distance < 2)
                                {
                                    vitesse_pour_y_aller = 0;
                                }
                                else if (distance < 4.5d)
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                                else if (distance < 7)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 3;
                                }
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_1;
                                }
                                else
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_1;
                                }
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                if (distance < 2)
                                {
                                    vitesse_pour_y_aller = 0;
                                }
                                else if (distance < 4.5d)
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                                else if (distance < 7)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 3;
                                }
                            }
                        }
                        else if (arbitre.NumeroArbitre == 2)
                        {
                            // Referee 2 with IsDroite takes the X-mirrored spot stored for referee
                            // 0.
                            if (IsDroite)
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_0);
                                }
                                else
                                {
                                    pos_ref = InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_0);
                                }
                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                if (distance < 2)
                                {
                                    vitesse_pour_y_aller = 0;
                                }
                                else if (distance < 4.5d)
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                                else if (distance < 7)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 3;
                                }
                            }
                            else
                            {
                                if (position_ballon.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_BOTTOM_2;
                                }
                                else
                                {
                                    pos_ref = Arbitres_CONSTANTES.POSITION_3_ATTAQUE_GAUCHE_TOP_2;
                                }

                                double distance = Position.RetourneDistanceEntreDeuxPositions(pos_ref, pos_ref_origine);
                                if (distance < 2)
                                {
                                    vitesse_pour_y_aller = 0;
                                }
                                else if (distance < 4.5d)
                                {
                                    vitesse_pour_y_aller = 1;
                                }
                                else if (distance < 7)
                                {
                                    vitesse_pour_y_aller = 2;
                                }
                                else
                                {
                                    vitesse_pour_y_aller = 3;
                                }
                            }
                        }
                        break;
                    // Any other referee count leaves both the position and the speed untouched.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the type and method name, and the method still returns,
                // so a failed lookup yields whichever position was set before the failure.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return pos_ref;
        }
        #endregion Arbitres

        #region Systeme

        #region GESTION DES COACHS

        /// <summary>
        /// Refills the coach's queue with an idle routine. It alternates between sitting and
        /// standing once more than 60000 ms have passed since the last change, and otherwise queues
        /// one more wait in the current posture.
        /// </summary>
        void AjouterObjectifAuCoach(CoachMatchJoue coach)
        {
            try
            {
                if (coach.IsCoachSittingNow)
                {
                    // The tick difference multiplied by INTERVAL_TICK is compared with 60000, so
                    // for example an interval of 50 would need more than 1200 ticks. On top of
                    // that, Next(0, 2) must return 1, so a stand-up is not guaranteed once the
                    // delay has passed.
                    if (((BallonDuMatch.GetEnCours() - coach.LastEnCoursStanding) * Systemes_CONSTANTES.INTERVAL_TICK) > 60000 && Aleatoire.Next(0, 2) == 1)
                    {
                        coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new SeLeverCoach(), EstAtteint = false });

                        // Standing spot near the seat: X shifts by Next(-20, 20)/10, about ±2
                        // units, and Y shifts by Next(5, 15)/10, 0.5 to about 1.5 units, so the
                        // coach never stands exactly on the seat.
                        Position pos = new Position(coach.SittingPosition.X + Aleatoire.Next(-20, 20) / 10d, coach.SittingPosition.Y + Aleatoire.Next(5, 15) / 10d);
                        // Queued after SeLeverCoach, so the coach stands before moving. The order
                        // in which objectives are added is the order in which they run.
                        coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new DeplacementSansBallonCoach() { VitesseDeDeplacement = 0, PositionAAtteindre = pos }, EstAtteint = false });

                        // The standing wait lasts Next(45000, 70000) ms and is non-strict
                        // (IsAttenteStricte = false). The second overload looks for exactly this
                        // kind of wait when it cuts one short.
                        coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new AttendreSansBallonCoachDebout() { DureeAttenteEnMs = Aleatoire.Next(45 * 1000, 70 * 1000), IsAttenteStricte = false }, EstAtteint = false });
                    }
                    else
                    {
                        // No change of posture: one more sitting wait of the same random length.
                        coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new AttendreSansBallonCoachAssis() { DureeAttenteEnMs = Aleatoire.Next(45 * 1000, 70 * 1000), IsAttenteStricte = false }, EstAtteint = false });
                    }
                }
                else
                {
                    // Same delay and draw as the sitting case, measured from LastEnCoursSitting
                    // instead.
                    if (((BallonDuMatch.GetEnCours() - coach.LastEnCoursSitting) * Systemes_CONSTANTES.INTERVAL_TICK) > 60000 && Aleatoire.Next(0, 2) == 1)
                    {
                        // The coach walks back to SittingPosition itself, with no random offset,
                        // before SAsseoirCoach runs.
                        Position pos = coach.SittingPosition;
                        coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new DeplacementSansBallonCoach() { VitesseDeDeplacement = 0, PositionAAtteindre = pos }, EstAtteint = false });

                        coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new SAsseoirCoach(), EstAtteint = false });

                        coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new AttendreSansBallonCoachAssis() { DureeAttenteEnMs = Aleatoire.Next(45 * 1000, 70 * 1000), IsAttenteStricte = false }, EstAtteint = false });
                    }
                    else
                    {
                        // The coach is already standing, so it just waits standing again.
                        coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new AttendreSansBallonCoachDebout() { DureeAttenteEnMs = Aleatoire.Next(45 * 1000, 70 * 1000), IsAttenteStricte = false }, EstAtteint = false });
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Queues a specific gesture. If the coach is seated, a stand-up and a move to a spot near
        /// the seat come first. Unless deleteCurrentWait is false, an idle wait already in progress
        /// is then ended so the gesture does not sit behind a 45 to 70 second wait.
        /// </summary>
        void AjouterObjectifAuCoach(CoachMatchJoue coach, FondamentalCoach element, bool deleteCurrentWait = true)
        {
            try
            {
                ObjectifARealiser objectifdelete = null;

                // The queue is inspected only when it holds at least one objective, so an empty
                // queue never has anything cut.
                if (deleteCurrentWait && coach.RechercherCountObjectifs() >= 1)
                {
                    ObjectifARealiser objectif = coach.GetObjectifARealiserEnCours();

                    if (objectif != null)
                    {
                        // Only the two idle wait types are eligible to be ended. A move, a gesture
                        // or any other objective in progress is left to finish.
                        if (objectif.ElementDESystemeAAccomplir is AttendreSansBallonCoachAssis || objectif.ElementDESystemeAAccomplir is AttendreSansBallonCoachDebout)
                        {
                            objectifdelete = objectif;
                        }
                    }
                }

                // Posture is read once, at the time of the call, to decide whether to add the
                // stand-up steps.
                if (coach.IsCoachSittingNow)
                {
                    coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new SeLeverCoach(), EstAtteint = false });

                    // Same random offset around the seat as the idle routine.
                    Position pos = new Position(coach.SittingPosition.X + Aleatoire.Next(-20, 20) / 10d, coach.SittingPosition.Y + Aleatoire.Next(5, 15) / 10d);
                    coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = new DeplacementSansBallonCoach() { VitesseDeDeplacement = 0, PositionAAtteindre = pos }, EstAtteint = false });

                    coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = element, EstAtteint = false });
                }
                else
                {
                    coach.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = element, EstAtteint = false });
                }

                // The current objective is ended only after the new objectives have been queued,
                // so the coach has the next steps waiting when the wait stops. objectifdelete
                // serves only as a flag and is not passed on.
                if (objectifdelete != null)
                {
                    coach.TerminerLObjectifEnCours();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Makes a coach congratulate a player, either computed on the spot or queued as a coach
        /// objective. rang_joueur is used directly as an index into Joueurs.
        /// </summary>
        public void CoachCongratulatesPlayer(Byte rang_equipe, int rang_joueur, bool onlyIACoach = true, bool force = false, bool immediateCongratulation = false, float coefficient = 1)
        {
            try
            {
                // Immediate mode skips every gate, including onlyIACoach, force, the cooldown and
                // the draw, and queues nothing. The effect is computed at once with the given
                // coefficient.
                if (immediateCongratulation)
                {
                    CongratulatePlayer.CalculateCongratulatePlayer(this, this.Equipes[rang_equipe].Joueurs[rang_joueur], this.Equipes[rang_equipe].Coach, coefficient);
                }
                else if (force || !onlyIACoach || UserId != rang_equipe)
                {
                    // Tick counter used with LastEnCoursCongratulatingPlayer to measure the
                    // cooldown.
                    int en_cours = BallonDuMatch.GetEnCours();
                    // Without force, three things must all hold: the coach has at most one queued
                    // objective, at least 45000 ms have passed since the last congratulation, and
                    // Next(0, 2) returns 1.
                    if (force || (this.Equipes[rang_equipe].Coach.RechercherCountObjectifs() <= 1 && (en_cours - this.Equipes[rang_equipe].Coach.LastEnCoursCongratulatingPlayer) * Systemes_CONSTANTES.INTERVAL_TICK >= 45000 && Aleatoire.Next(0, 2) == 1))
                    {
                        // Both calls use deleteCurrentWait = true, so an idle wait in progress is
                        // cut before the gesture is queued.
                        this.AjouterObjectifAuCoach(this.Equipes[rang_equipe].Coach, new CongratulatePlayer(rang_joueur));
                        // A 15000 ms standing wait keeps the coach on its feet after the gesture,
                        // instead of going straight back to the idle routine.
                        this.AjouterObjectifAuCoach(this.Equipes[rang_equipe].Coach, new AttendreSansBallonCoachDebout() { DureeAttenteEnMs = 15000 });
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Makes a coach appeal to the referee for a foul. The gates match those of the
        /// congratulation, with a longer cooldown of 75000 ms read from
        /// LastEnCoursAskForAFoulToTheReferee. There is no immediate mode.
        /// </summary>
        public void CoachAsksForAFoulToTheReferee(Byte rang_equipe, bool onlyIACoach = true, bool force = false)
        {
            try
            {
                // Without force, the action goes ahead if onlyIACoach is false or if UserId
                // differs from the team index.
                if (force || !onlyIACoach || UserId != rang_equipe)
                {
                    int en_cours = BallonDuMatch.GetEnCours();
                    // For example, with INTERVAL_TICK at 100, at least 750 ticks must separate two
                    // appeals, unless force is set.
                    if (force || (this.Equipes[rang_equipe].Coach.RechercherCountObjectifs() <= 1 && (en_cours - this.Equipes[rang_equipe].Coach.LastEnCoursAskForAFoulToTheReferee) * Systemes_CONSTANTES.INTERVAL_TICK >= 75000 && Aleatoire.Next(0, 2) == 1))
                    {
                        this.AjouterObjectifAuCoach(this.Equipes[rang_equipe].Coach, new AskForFoulToTheReferee());
                        this.AjouterObjectifAuCoach(this.Equipes[rang_equipe].Coach, new AttendreSansBallonCoachDebout() { DureeAttenteEnMs = 15000 });
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Calms a player down. Unlike the two methods above it has no cooldown, no draw and no
        /// user-team check. The player is given by id and turned into a rank with
        /// RechercherRangJoueurAPartirDeLId.
        /// </summary>
        public void CalmPlayerDownCoach(Byte index_equipe, int idJoueur, bool immediateCalmDown = false, float coefficient = 1)
        {
            try
            {
                if (immediateCalmDown)
                {
                    // Immediate mode computes the effect at once with the coefficient and queues
                    // no objective.
                    CalmPlayerDown.CalculateCalmPlayerDown(this, this.Equipes[index_equipe].Joueurs[this.Equipes[index_equipe].RechercherRangJoueurAPartirDeLId(idJoueur)], this.Equipes[index_equipe].Coach, coefficient);
                }
                else
                {
                    // Stamps the current tick before queuing, so the time of the most recent
                    // request is recorded on the coach.
                    this.Equipes[index_equipe].Coach.LastEnCoursCalmingDownPlayer = BallonDuMatch.GetEnCours();
                    // The id is looked up again here, and the resulting rank, not the id, is what
                    // CalmPlayerDown receives.
                    this.AjouterObjectifAuCoach(this.Equipes[index_equipe].Coach, new CalmPlayerDown(this.Equipes[index_equipe].RechercherRangJoueurAPartirDeLId(idJoueur)));
                    this.AjouterObjectifAuCoach(this.Equipes[index_equipe].Coach, new AttendreSansBallonCoachDebout() { DureeAttenteEnMs = 15000 });
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion GESTION DES COACHS

        /// <summary>
        /// Permet de fixer les autorisations des joueurs à tenter
        /// </summary>
        public void SetAutorisationsJoueurs()
        {
            // Recomputes four shot permissions for every player of both teams.
            try
            {
                for (Byte index_equipe = 0; index_equipe < 2; index_equipe++)
                {
                    for (int i = 0; i < this.Equipes[index_equipe].NbJoueur; i++)
                    {
                        // Each flag is true when the rating, bounded per team by
                        // CoefficientsPourBorner, is at least 9. For example, a bounded 8.9 turns
                        // three-point shots off and a bounded 9 turns them on. The two-point,
                        // penetration and inside-shot flags follow the same rule with their own
                        // ratings.
                        this.Equipes[index_equipe].Joueurs[i].TroisPtsAutorisation = this.CoefficientsPourBorner.RetournerLaNoteModifiee(index_equipe, this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Attributs.TroisPtsMatch) >= 9;
                        this.Equipes[index_equipe].Joueurs[i].DeuxptsAutorisation = this.CoefficientsPourBorner.RetournerLaNoteModifiee(index_equipe, this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Attributs.DeuxPtsMatch) >= 9;
                        this.Equipes[index_equipe].Joueurs[i].PenetrationAutorisation = this.CoefficientsPourBorner.RetournerLaNoteModifiee(index_equipe, this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Attributs.PenetrationMatch) >= 9;
                        this.Equipes[index_equipe].Joueurs[i].TirInterieurAutorisation = this.CoefficientsPourBorner.RetournerLaNoteModifiee(index_equipe, this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Attributs.TirInterieurMatch) >= 9;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet de choisir les changements possible pour l'équipe IA
        /// </summary>
        public void FaireLesChangementsDeLIA()
        {
            try
            {
                // A team is handled when IsEquipeIA says it is AI-controlled, or for both teams
                // when the match is a long simulation. Team 0 is always handled before team 1.
                if (IsEquipeIA(0) || this._estCeUneSimulationLongue)
                {
                    FaireLesChangementsDeLIA(0);
                }

                if (IsEquipeIA(1) || this._estCeUneSimulationLongue)
                {
                    FaireLesChangementsDeLIA(1);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Runs one team's substitution checks in a fixed order. Each counting check receives the
        /// number of swaps made so far, so later checks can hold back once that number is high.
        /// </summary>
        public void FaireLesChangementsDeLIA(byte index_equipe)
        {
            try
            {
                // Expelled or injured players are handled first, and that step does not feed the
                // swap count.
                ChangementExpulseBlesseIA(index_equipe);

                // The foul check always starts from zero and returns how many swaps it made.
                int nb_changement = ChangerTropFautes(index_equipe);
                // The count is threaded through the recent-actions, talent and fatigue checks in
                // turn, and each returns the updated total.
                nb_changement = ChangerDernieresActions(index_equipe, nb_changement);
                nb_changement = ChangerTalent(index_equipe, nb_changement);
                nb_changement = ChangerFatigue(index_equipe, nb_changement);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #region CHANGEMENT


        /// <summary>
        /// Permet de remplacer les joueurs qui ont trop de fautes
        /// Le seuil dépend du nombre de fautes maximum des règles du match
        /// </summary>
        int ChangerTropFautes(byte au)
        {
            // Number of swaps made in this call, returned to start the chain in
            // FaireLesChangementsDeLIA.
            int cpt = 0;
            try
            {
                // Only the players in slots 0 to 4 are considered.
                for (int i = 0; i < 5; i++)
                {
                    // A player is skipped if Score.Changement for this team already holds an entry
                    // with its IdJoueur as Item1 and an Item2 greater than 4.
                    if (this.Score.Changement[au].Where(u => u.Item2 > 4 && u.Item1 == this.Equipes[au].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0)
                    {
                        // Foul tiers are measured relative to the rules' maximum. With FauteMax 5
                        // the tiers are 1, 2, 3 and 4 fouls, and with FauteMax 6 they are 2, 3, 4
                        // and 5.
                        int nb_fautemax_moins5 = this.Score.FauteMax - 5;
                        int nb_faute = this.Equipes[au].Joueurs[i].Stats.Fautes;
                        // Equality is required, so a player above the top tier matches none of
                        // them. The time limit is in milliseconds with a random spread. For
                        // example, the first tier applies while TempsEcoule is at most 120000 ms
                        // plus a draw from Next(-30000, 90000), so roughly between 1.5 and 3.5
                        // minutes.
                        if (nb_faute == 1 + nb_fautemax_moins5 && ((this.Score.TempsEcoule <= 2 * 60 * 1000 + Aleatoire.Next(-30000, 90000))))
                        {
                            // The swap is attempted when Next(1, 6) returns 1 or 2.
                            if (Aleatoire.Next(1, 6) <= 2)
                            {
                                int reference = 0;
                                // Reference 0 is passed to ChercherRemplacant. A result of -1
                                // means no substitute, and no swap happens.
                                int moins_1 = ChercherRemplacant(au, i, reference);
                                if (moins_1 > -1)
                                {
                                    // The count rises only when ChangerDeuxJoueurs reports
                                    // success.
                                    if (ChangerDeuxJoueurs(au, i, moins_1))
                                    {
                                        cpt++;
                                    }
                                }
                            }

                        }
                        else if (nb_faute == 2 + nb_fautemax_moins5 && ((this.Score.TempsEcoule <= 10 * 60 * 1000 + Aleatoire.Next(-90000, 90000))))
                        {
                            // Second tier: same draw and reference as the first, with a time limit
                            // of 10 minutes give or take a Next(-90000, 90000) ms draw.
                            if (Aleatoire.Next(1, 6) <= 2)
                            {
                                int reference = 0;
                                int moins_1 = ChercherRemplacant(au, i, reference);
                                if (moins_1 > -1)
                                {
                                    if (ChangerDeuxJoueurs(au, i, moins_1))
                                    {
                                        cpt++;
                                    }
                                }
                            }

                        }
                        else if (nb_faute == 3 + nb_fautemax_moins5 && ((this.Score.TempsEcoule <= 20 * 60 * 1000 + Aleatoire.Next(-90000, 90000))))
                        {
                            // Third tier, up to about 20 minutes: the swap is attempted when the
                            // draw is 4 or less.
                            if (Aleatoire.Next(1, 6) <= 4)
                            {
                                int reference = 0;
                                // Reference 1 is used when Next(1, 8) returns 3 or less, otherwise
                                // reference 0.
                                if (Aleatoire.Next(1, 8) <= 3)
                                {
                                    reference = 1;
                                }
                                int moins_4 = ChercherRemplacant(au, i, reference);
                                if (moins_4 > -1)
                                {
                                    if (ChangerDeuxJoueurs(au, i, moins_4))
                                    {
                                        cpt++;
                                    }
                                }
                            }
                        }
                        else if (nb_faute == 4 + nb_fautemax_moins5 && ((this.Score.TempsEcoule <= 30 * 60 * 1000 + Aleatoire.Next(-90000, 90000))) && Aleatoire.Next(1, 6) <= 4)
                        {
                            // Fourth tier, up to about 30 minutes: the draw is part of the branch
                            // condition, and reference 1 is chosen when Next(1, 11) returns 5 or
                            // less.
                            int reference = 0;
                            if (Aleatoire.Next(1, 11) <= 5)
                            {
                                reference = 1;
                            }
                            int moins_5 = ChercherRemplacant(au, i, reference);
                            if (moins_5 > -1)
                            {
                                if (ChangerDeuxJoueurs(au, i, moins_5))
                                {
                                    cpt++;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // If an exception occurs, the swaps already counted are still returned.
            return cpt;
        }

        /// <summary>
        /// Permet de rechercher les actions négatives parmi les 8 dernières actions
        /// </summary>
        int ChangerDernieresActions(byte index_equipe, int nb)
        {
            try
            {
                // The whole check runs only when fewer than 2 swaps have been made so far.
                if (nb < 2)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // nb grows inside the loop, so this allows swaps until it passes 2.
                        // Entering with 1, for example, two successes bring it to 3 and the
                        // remaining players are skipped.
                        if (nb <= 2)
                        {
                            // Same exclusion as the foul check: a player whose IdJoueur appears in
                            // Score.Changement with Item2 above 4 is left alone.
                            if (this.Score.Changement[index_equipe].Where(u => u.Item2 > 4 && u.Item1 == this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0)
                            {
                                // A player needs more than 8 recorded actions, so a full window of
                                // eight always exists.
                                if (this.Equipes[index_equipe].Joueurs[i].DernieresAction.Count > 8)
                                {
                                    // The walk goes backwards from the newest entry and stops
                                    // after eight.
                                    int n = this.Equipes[index_equipe].Joueurs[i].DernieresAction.Count - 1;
                                    int j = 0;
                                    int temp = 0;
                                    try
                                    {
                                        // For example, values -2, 1, -1, -3, 0, -1, -2 and 1 add
                                        // up to -7.
                                        while (j < 8 && n >= 0)
                                        {
                                            // Each Valeur goes through Convert.ToInt32 before
                                            // being added. If it fails, the inner catch logs the
                                            // error and the partial sum is kept.
                                            temp += Convert.ToInt32(this.Equipes[index_equipe].Joueurs[i].DernieresAction[n].Valeur);
                                            j++;
                                            n--;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Monitoring.Exception(ex, "Isolation des dernières actions > " + MethodInfoHelper.GetCurrentMethod());
                                    }
                                    // Only a negative total counts as a poor run. A total of 0 or
                                    // more never leads to a swap.
                                    if (temp < 0)
                                    {
                                        // Even then, the swap is tried only when Next(0, 4)
                                        // returns 0.
                                        if (Aleatoire.Next(0, 4) == 0)
                                        {
                                            // Reference 0 is tried first.
                                            int moins_1 = ChercherRemplacant(index_equipe, i, 0);
                                            // Reference 1 is tried only when reference 0 finds
                                            // nobody and the total is below -5. With the -7
                                            // example above the fallback applies, and with -3 it
                                            // does not.
                                            if (moins_1 == -1 && temp < -5)
                                            {
                                                moins_1 = ChercherRemplacant(index_equipe, i, 1);
                                            }
                                            if (moins_1 > -1)
                                            {
                                                // A successful swap adds to the running total that
                                                // the later checks receive.
                                                if (ChangerDeuxJoueurs(index_equipe, i, moins_1))
                                                {
                                                    nb++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Returns the running total, including the swaps counted before this method was
            // called.
            return nb;
        }

        #endregion CHANGEMENT 





        #endregion Systeme

        #endregion Méthodes        
    }
}
