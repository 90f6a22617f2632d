/*
 * Drives one tick of a played basketball match. Players (team with the ball first), referees and
 * coaches each run the objective at the head of their queue, and any action a job returns is
 * stored in ActionPrecedente for SimulerUnTickGererActionPrecedente to finish on a later call.
 * Pass synchronization rewrites those queues so the receiver of the current pass is ready and
 * receivers of other, unstarted passes are held by a wait objective. MettreEnPlaceLaMonteeDeBalle
 * queues a bring-up of the ball, with speeds taken from the clock and score, and stores the
 * system. Once every attacker has finished the bring-up, MettreEnPlaceLeSysteme clears the queues
 * and loads the attack, defence and bench objectives of that system. EgaliserLesEncours pads the
 * position histories of ball, players, referees, coaches and score so they line up.
 */
using LibMETIER.Competitions;
using LibTRANSVERSE.Classes;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LibMETIER.Matchs.Joue {
    public partial class MatchJoue : Match {
        /// <summary>
        /// Pads the recorded tracks by repeating each track's last state. The ball is first padded
        /// up to the count of team 0's first player, and then the other tracks are padded up to the
        /// ball. Example: player at 40 and ball at 37 gives the ball three copies of its last state
        /// and no player padding. Player at 37 and ball at 40 gives three passes of player padding.
        /// __dbgNumMethode records the stage reached, for the log if a step throws.
        /// </summary>
        private void EgaliserLesEncours() {
            int __dbgNumMethode = 0;
            try {
                // Only team 0's first player is read as the reference count for the players.
                int enCoursPresets = Equipes[0].Joueurs[0].GetEnCours();
                int enCoursBalle = BallonDuMatch.GetEnCours();
                // GetEnCours is re-read after each append, so the loop ends once the ball's count
                // reaches the reference.
                while (enCoursBalle < enCoursPresets) {
                    BallonDuMatch.AjouterPosition(BallonDuMatch.GetLastEtat());
                    enCoursBalle = BallonDuMatch.GetEnCours();
                }
                __dbgNumMethode = 1;
                int enCours;
                // Each pass moves enCoursPresets up by one, since enCours holds its value for the
                // step, so the number of passes is the gap between the reference player and the
                // ball. Within a pass, each player still short of the ball gets one copy of its
                // last state.
                for (; enCoursPresets < enCoursBalle; enCoursPresets = enCours + 1) {
                    for (int i = 0; i < 2; i++) {
                        for (int i2 = 0; i2 < Equipes[i].NbJoueur; i2++) {
                            if (Equipes[i].Joueurs[i2].GetEnCours() < enCoursBalle) {
                                Equipes[i].Joueurs[i2].AjouterPosition(Equipes[i].Joueurs[i2].GetLastEtat());
                            }
                        }
                    }
                    enCours = enCoursPresets;
                }
                __dbgNumMethode = 2;
                // The score track grows one current state at a time, and its count is re-read
                // after every append.
                for (int enCoursScore = Score.GetEnCoursEtats(); enCoursScore < enCoursBalle; enCoursScore = Score.GetEnCoursEtats()) {
                    Score.AjouterEtatScoreActuel();
                }
                __dbgNumMethode = 3;
                for (int a = 0; a < Arbitres.Count; a++) {
                    // Here a local counter, not a re-read, bounds the loop: a referee at 35 with
                    // the ball at 40 receives exactly five copies of its last state.
                    for (int enCoursArbitre = Arbitres[a].GetEnCours(); enCoursArbitre < enCoursBalle; enCoursArbitre++) {
                        Arbitres[a].AjouterPosition(Arbitres[a].GetLastEtat());
                    }
                }
                __dbgNumMethode = 4;
                for (int b = 0; b < Equipes.Length; b++) {
                    // Coaches, one per team, are padded the same way as referees.
                    for (int enCoursCoach = Equipes[b].Coach.GetEnCours(); enCoursCoach < enCoursBalle; enCoursCoach++) {
                        Equipes[b].Coach.AjouterPosition(Equipes[b].Coach.GetLastEtat());
                    }
                }
            } catch (Exception ex) {
                // Errors are logged rather than rethrown, so tracks padded before the failure stay
                // padded.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod() + "> debug " + __dbgNumMethode);
            }
        }
        /// <summary>
        /// Adds temps_passe to the minutes of slots 0 to 4 of both teams. The rest of this code
        /// treats those slots as the players on the court; bench slots from 5 up are not credited.
        /// </summary>
        private void TempsJoueurs(int temps_passe) {
            try {
                for (int i = 0; i < 2; i++) {
                    for (int i2 = 0; i2 < 5; i2++) {
                        Equipes[i].Joueurs[i2].AddMinutes(temps_passe);
                    }
                }
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        private int SimulerUnTickRetour(int retour) {
            try {
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }
        /// <summary>
        /// Finishes the action stored by SimulerUnTickGererLaFinDuBoulot in an earlier tick. The
        /// action is marked done and dropped, so later calls skip it. When one is pending,
        /// EtatDuMatch becomes 3 if VerifierExpulses returns false, 4 if only VerifierBlesses
        /// returns false, and 0 otherwise. With nothing pending, the current EtatDuMatch is
        /// returned untouched.
        /// </summary>
        private int SimulerUnTickGererActionPrecedente(bool IASOccupeDeTout) {
            try {
                if (ActionPrecedente != null && !ActionPrecedente.IsTerminee) {
                    // EtatDuMatch is zeroed first so that a state from an earlier action does not
                    // survive when both checks pass.
                    EtatDuMatch = 0;
                    _actionFuture = ActionPrecedente.FaireFinAction();
                    // Expulsions are checked before injuries, so 3 wins when both checks fail.
                    if (!VerifierExpulses()) {
                        EtatDuMatch = 3;
                    } else if (!VerifierBlesses()) {
                        EtatDuMatch = 4;
                    }
                    ActionPrecedente.IsTerminee = true;
                    ActionPrecedente = null;
                    // AI tactics, the morale reset and the stats flag are updated only on ticks
                    // where an action has just ended.
                    FaireLesTactiquesDeLIA(IASOccupeDeTout);
                    RetourMoralALEquilibre(1f);
                    NewStatsHaveBeenAdded = true;
                }
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return EtatDuMatch;
        }
        /// <summary>
        /// Runs the current objective of every player, the team with the ball first and then the
        /// other. One request object is reused, with its player and team fields overwritten before
        /// each call. Reached objectives are removed from the head of the queue. If a bring-up of
        /// the ball ended this tick and none of the five attackers is still on a bring-up
        /// objective, the system is installed.
        /// </summary>
        public void SimulerUnTickFaireTravaillerTousLesJoueurs() {
            try {
                bool isMonteedeballe = false;
                LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur reqFaitTonBoulot = new LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur() { Parent = this };
                byte RangEquipeQuiALaBalle = Score.EquipeQuiPossedeLaBalle;
                // The order in this array is the order the teams act in; GetEquipeAutre gives the
                // opposing rank.
                int[] _rangsEquipes = new int[] { RangEquipeQuiALaBalle, Match.GetEquipeAutre(RangEquipeQuiALaBalle) };
                foreach (int _equipeQuiDoitFaire in _rangsEquipes) {
                    reqFaitTonBoulot.RangEquipeDuJoueurConcerne = Equipes[_equipeQuiDoitFaire].RangEquipe;
                    reqFaitTonBoulot.RangEquipeAdverse = Match.GetEquipeAutre(reqFaitTonBoulot.RangEquipeDuJoueurConcerne);
                    JoueurMatchJoue _joueur_motif = null;
                    // The loop stops at the first null slot, so players after a gap in Joueurs are
                    // not run this tick.
                    for (int i = 0; i < Equipes[_equipeQuiDoitFaire].Joueurs.Count && Equipes[_equipeQuiDoitFaire].Joueurs[i] != null; i++) {
                        _joueur_motif = Equipes[_equipeQuiDoitFaire].Joueurs[i];
                        LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser objectif = _joueur_motif.GetObjectifARealiserEnCours();
                        if (objectif != null) {
                            reqFaitTonBoulot.JoueurConcerne = _joueur_motif;
                            // A later job that returns an action overwrites ActionPrecedente, so
                            // only the last one in calling order is kept for
                            // SimulerUnTickGererActionPrecedente.
                            SimulerUnTickGererLaFinDuBoulot(objectif.ElementDESystemeAAccomplir.FaisTonBoulot(reqFaitTonBoulot), objectif);
                            if (objectif.EstAtteint) {
                                // Only a reached bring-up sets the flag; a bring-up still in
                                // progress leaves the check below skipped.
                                if (objectif.ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.FondamentalOffensif && ((LibMETIER.Systemes.ElementsSystemes.FondamentalOffensif)objectif.ElementDESystemeAAccomplir).IsMonteeDeBalle) {
                                    isMonteedeballe = true;
                                }
                                _joueur_motif.TerminerLObjectifEnCours();
                            }
                        }
                    }
                }
                if (isMonteedeballe) {
                    bool isMonteeDeBalleTerminee = true;
                    byte rangEquipeQuiALaballe = GetRangEquipeQuiALaBalle();
                    // The bring-up is complete only when none of slots 0 to 4 of the team holding
                    // the ball still has a bring-up at the head of its queue. The loop stops at
                    // the first such player found.
                    for (int i = 0; i < 5 && isMonteeDeBalleTerminee; i++) {
                        // GetObjectifARealiserEnCours never returns null: an attacker with no
                        // objective left gets a fresh wait objective, which is not a bring-up and
                        // so does not hold the system back.
                        LibMETIER.Systemes.ElementsSystemes.FondamentalBasket _fondamental_offensif = Equipes[rangEquipeQuiALaballe].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                        if (_fondamental_offensif != null && _fondamental_offensif is LibMETIER.Systemes.ElementsSystemes.FondamentalOffensif && ((LibMETIER.Systemes.ElementsSystemes.FondamentalOffensif)_fondamental_offensif).IsMonteeDeBalle) {
                            isMonteeDeBalleTerminee = false;
                        }
                    }
                    if (isMonteeDeBalleTerminee) {
                        // Installs ProchainSysteme, as stored by MettreEnPlaceLaMonteeDeBalle,
                        // after clearing every queue.
                        MettreEnPlaceLeSysteme();
                    }
                }
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Runs each referee's current objective with a request that carries the ten on-court
        /// players, built once for the tick. Reached objectives are popped, and a returned action
        /// goes to ActionPrecedente as the players' do. The loop stops at the first null referee.
        /// </summary>
        public void SimulerUnTickFaireTravaillerLesArbitres() {
            try {
                Stopwatch s = new Stopwatch();
                s.Start();
                LibMETIER.Matchs.Reqs.ReqFaitTonBoulotArbitre reqFaitTonBoulot = new LibMETIER.Matchs.Reqs.ReqFaitTonBoulotArbitre() { Parent = this };
                reqFaitTonBoulot.JoueursSurLeTerrain = GetJoueursSurLeTerrain();
                for (int i = 0; i < Arbitres.Count && Arbitres[i] != null; i++) {
                    LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser objectif = Arbitres[i].GetObjectifARealiserEnCours();
                    if (objectif != null) {
                        reqFaitTonBoulot.ArbitreConcerne = Arbitres[i];
                        SimulerUnTickGererLaFinDuBoulot(objectif.ElementDESystemeAAccomplir.FaisTonBoulot(reqFaitTonBoulot), objectif);
                        if (objectif.EstAtteint) {
                            Arbitres[i].TerminerLObjectifEnCours();
                        }
                    }
                }
                s.Stop();
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Runs each coach's current objective, tagging the request with the coach and its team
        /// rank. A coach whose queue ends empty gets a new objective at once. BaisserEnervement
        /// runs every tick, whether or not an objective was handled. The loop ends at the first
        /// team without a coach.
        /// </summary>
        public void SimulerUnTickFaireTravaillerLesCoachs() {
            try {
                LibMETIER.Matchs.Joue.Reqs.ReqFaitTonBoulotCoach reqFaitTonBoulot = new LibMETIER.Matchs.Joue.Reqs.ReqFaitTonBoulotCoach() { Parent = this };
                for (int i = 0; i < Equipes.Length && Equipes[i].Coach != null; i++) {
                    LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser objectif = Equipes[i].Coach.GetObjectifARealiserEnCours();
                    if (objectif != null) {
                        reqFaitTonBoulot.CoachConcerne = Equipes[i].Coach;
                        reqFaitTonBoulot.RangEquipeDuCoachConcerne = Equipes[i].RangEquipe;
                        SimulerUnTickGererLaFinDuBoulot(objectif.ElementDESystemeAAccomplir.FaisTonBoulot(reqFaitTonBoulot), objectif);
                        if (objectif.EstAtteint) {
                            Equipes[i].Coach.TerminerLObjectifEnCours();
                        }
                    }
                    if (Equipes[i].Coach.RechercherCountObjectifs() == 0) {
                        AjouterObjectifAuCoach(Equipes[i].Coach);
                    }
                    Equipes[i].Coach.BaisserEnervement(reqFaitTonBoulot);
                }
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Keeps passes in step by rewriting the heads of objective queues. It finds the first
        /// attacker on a Passe or PasseAArbitre. While that pass is at iteration 0 or 1, it pops
        /// the receiver's objectives until a matching reception is at the head or the queue is
        /// empty. Attackers and referees waiting on a reception for another pass that has not
        /// started get a 10000 ms wait pushed to the front. Referee passes to players are handled
        /// the same way, and their GUID replaces the player pass's.
        /// </summary>
        private void SimulerUnTickSynchroniserLesPasses() {
            try {
                //Si un joueur a une passe en cours, les autres joueurs doivent rien faire jusqu'à ce que la passe soit finie ! 
                //  en particulier, si le receveur a encore pas finie sa passe, normal, il doit attendre le reception ! 
                int rangEquipeQuiALaBalle = GetRangEquipeQuiALaBalle();
                int joueurQuiDonneLaBalle = -1;
                string guidPasse = "";
                // Only the first passer found is handled; setting joueurQuiDonneLaBalle ends the
                // search.
                for (int i = 0; i < 5 && joueurQuiDonneLaBalle == -1; i++) {
                    LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser objectif = Equipes[rangEquipeQuiALaBalle].Joueurs[i].GetObjectifARealiserEnCours();
                    if (objectif != null && objectif.ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.Passe) {
                        joueurQuiDonneLaBalle = i;
                        LibMETIER.Systemes.ElementsSystemes.Attaque.Passe passe_en_cours = (LibMETIER.Systemes.ElementsSystemes.Attaque.Passe)objectif.ElementDESystemeAAccomplir;
                        guidPasse = passe_en_cours.GuidPasse;
                        //On termine l'objectif du receveur
                        if (passe_en_cours.NombreIterations == 0 || passe_en_cours.NombreIterations == 1) {
                            // DestinatairePasse is 1-based, hence the -1: receiver number 3 is
                            // slot 2 of the team with the ball. Popping stops at a ReceptionPasse
                            // or at an empty queue.
                            while (Equipes[rangEquipeQuiALaBalle].Joueurs[passe_en_cours.DestinatairePasse - 1].RechercherCountObjectifs() > 0 && !(Equipes[rangEquipeQuiALaBalle].Joueurs[passe_en_cours.DestinatairePasse - 1].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse)) {
                                Equipes[rangEquipeQuiALaBalle].Joueurs[passe_en_cours.DestinatairePasse - 1].TerminerLObjectifEnCours();
                            }
                        }
                    } else if (objectif != null && objectif.ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.PasseAArbitre) {
                        joueurQuiDonneLaBalle = i;
                        LibMETIER.Systemes.ElementsSystemes.Attaque.PasseAArbitre passe_en_cours = (LibMETIER.Systemes.ElementsSystemes.Attaque.PasseAArbitre)objectif.ElementDESystemeAAccomplir;
                        guidPasse = passe_en_cours.GuidPasse;
                        //On termine l'objectif du receveur
                        if (passe_en_cours.NombreIterations == 0 || passe_en_cours.NombreIterations == 1) {
                            // Unlike the player receiver, the referee number is used directly as
                            // an index into Arbitres, and popping stops at a ReceptionPasseJoueur.
                            while (Arbitres[passe_en_cours.DestinatairePasseNumeroArbitre].RechercherCountObjectifs() > 0 && !(Arbitres[passe_en_cours.DestinatairePasseNumeroArbitre].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Arbitres.ReceptionPasseJoueur)) {
                                Arbitres[passe_en_cours.DestinatairePasseNumeroArbitre].TerminerLObjectifEnCours();
                            }
                        }
                    }
                }
                //Si on a une passe, chercher un joueur qui a gardé sa passe, et on le met en attente !
                for (int i = 0; i < 5; i++) {
                    // The passer is skipped. With no pass found, joueurQuiDonneLaBalle stays -1,
                    // so no attacker is skipped.
                    if (i != joueurQuiDonneLaBalle && Equipes[rangEquipeQuiALaBalle].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse) {
                        LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse _reception_passe = (LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse)Equipes[rangEquipeQuiALaBalle].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                        // NombreIterations == 0 limits this to receptions not yet begun; a
                        // reception already running is left alone.
                        if (_reception_passe.GuidPasse != guidPasse && _reception_passe.NombreIterations == 0) {
                            // The wait is inserted at index 0, ahead of the reception, so the
                            // reception stays queued behind it.
                            LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser _objectif = new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() { ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon() { DureeAttenteEnMs = 10000 } };
                            Equipes[rangEquipeQuiALaBalle].Joueurs[i].InsererUnObjectif(_objectif, 0);
                        }
                    }
                }

                //Si un arbitre est en train d'effectuer une passe, il faut que ses receveurs soient prêt, sinon il doit les attendre !
                joueurQuiDonneLaBalle = -1;
                // The index was reset so the same variable now marks the first referee found
                // passing to a player; referees after that one are not examined.
                for (int i = 0; i < Arbitres.Count && joueurQuiDonneLaBalle == -1; i++) {
                    LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser objectif = Arbitres[i].GetObjectifARealiserEnCours();
                    if (objectif != null && objectif.ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Arbitres.PasseAUnJoueur) {
                        joueurQuiDonneLaBalle = i;
                        LibMETIER.Systemes.ElementsSystemes.Arbitres.PasseAUnJoueur passe_en_cours = (LibMETIER.Systemes.ElementsSystemes.Arbitres.PasseAUnJoueur)objectif.ElementDESystemeAAccomplir;
                        // A referee pass whose GUID differs from a player pass already found is
                        // only logged. The referee's GUID then governs the waits below.
                        if (guidPasse.Length > 0 && guidPasse != passe_en_cours.GuidPasse) {
                            LibTRANSVERSE.Helper.Monitoring.Exception(null, "Pass Synchronization issue");
                        }
                        guidPasse = passe_en_cours.GuidPasse;
                        //On termine l'objectif du receveur
                        if (passe_en_cours.NombreIterations == 0 || passe_en_cours.NombreIterations == 1) {
                            // The receiving player is found by team rank and 1-based number from
                            // the referee's pass, and its queue is popped down to a
                            // ReceptionPasseArbitre.
                            while (Equipes[passe_en_cours.RangEquipeDestinatairePasse].Joueurs[passe_en_cours.DestinatairePasse - 1].RechercherCountObjectifs() > 0 && !(Equipes[passe_en_cours.RangEquipeDestinatairePasse].Joueurs[passe_en_cours.DestinatairePasse - 1].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasseArbitre)) {
                                Equipes[passe_en_cours.RangEquipeDestinatairePasse].Joueurs[passe_en_cours.DestinatairePasse - 1].TerminerLObjectifEnCours();
                            }
                        }
                    } else if (objectif != null && objectif.ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Arbitres.ReceptionPasseJoueur) {
                        LibMETIER.Systemes.ElementsSystemes.Arbitres.ReceptionPasseJoueur _rJrecep = (LibMETIER.Systemes.ElementsSystemes.Arbitres.ReceptionPasseJoueur)objectif.ElementDESystemeAAccomplir;
                        // A referee on an unstarted ReceptionPasseJoueur for another pass is held
                        // by a referee-specific 10000 ms wait at the front of its queue.
                        if (_rJrecep.GuidPasse != guidPasse && _rJrecep.NombreIterations == 0) {
                            LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser _objectif = new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() { ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Arbitres.AttendreSansBallonArbitre() { DureeAttenteEnMs = 10000 } };
                            Arbitres[i].InsererUnObjectif(_objectif, 0);
                        }
                    }
                }
                // Unlike the earlier attacker loop, no passer is skipped here. Any attacker on an
                // unstarted ReceptionPasseArbitre for another pass is held.
                for (int i = 0; i < 5; i++) {
                    if (Equipes[rangEquipeQuiALaBalle].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasseArbitre) {
                        LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasseArbitre _reception_passe = (LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasseArbitre)Equipes[rangEquipeQuiALaBalle].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                        if (_reception_passe.GuidPasse != guidPasse && _reception_passe.NombreIterations == 0) {
                            LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser _objectif = new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() { ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon() { DureeAttenteEnMs = 10000 } };
                            Equipes[rangEquipeQuiALaBalle].Joueurs[i].InsererUnObjectif(_objectif, 0);
                        }
                    }
                }
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Copies a job's result back. IsAtteint can only mark the objective reached, never clear
        /// it. A returned action replaces ActionPrecedente, with this match as its parent, so
        /// SimulerUnTickGererActionPrecedente can finish it later.
        /// </summary>
        private void SimulerUnTickGererLaFinDuBoulot(RepFaitTonBoulot repFaitTonBoulot, LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser objectif) {
            try {
                if (repFaitTonBoulot.IsAtteint) {
                    objectif.EstAtteint = true;
                }
                if (repFaitTonBoulot.ActionPrecedente != null) {
                    ActionPrecedente = repFaitTonBoulot.ActionPrecedente;
                    ActionPrecedente.Parent = this;
                }
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod() + " <" + objectif.ElementDESystemeAAccomplir.ToString());
            }
        }
        /// <summary>
        /// Lists slots 0 to 4 of equ, leaving out any player whose IdJoueur matches
        /// _joueurAExclure; a null exclusion returns all five. Because the match is on the id, a
        /// different object for the same player is also excluded.
        /// </summary>
        public List<JoueurMatchJoue> GetJoueursSurLeTerrain(EquipeMatchJoue equ, JoueurMatchJoue _joueurAExclure) {
            List<JoueurMatchJoue> l = new List<JoueurMatchJoue>();
            for (int i = 0; i < 5; i++) {
                if (_joueurAExclure == null || _joueurAExclure.ObjetJoueur.EtatCivil.IdJoueur != equ.Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) {
                    l.Add(equ.Joueurs[i]);
                }
            }
            return l;
        }
        public List<JoueurMatchJoue> GetJoueursSurLeTerrain(int rang_equipe, JoueurMatchJoue _joueurAExclure) {
            return GetJoueursSurLeTerrain(Equipes[rang_equipe], _joueurAExclure);
        }
        /// <summary>
        /// Returns the ten on-court players: team 0's slots 0 to 4 first, then team 1's.
        /// </summary>
        public List<JoueurMatchJoue> GetJoueursSurLeTerrain() {
            byte[] rangEquipes = new byte[] { 0, 1 };
            List<JoueurMatchJoue> l = new List<JoueurMatchJoue>();
            for (int i = 0; i < rangEquipes.Length; i++) {
                for (int i2 = 0; i2 < 5; i2++) {
                    l.Add(Equipes[rangEquipes[i]].Joueurs[i2]);
                }
            }
            return l;
        }
        /// <summary>
        /// For EquipeQuiPossedeLaBalle 0, this returns team 0 and GetEquipeQuiDefend returns team
        /// 1; for 1, the roles swap.
        /// </summary>
        private EquipeMatchJoue GetEquipeQuiAttaque() {
            if (Score.EquipeQuiPossedeLaBalle == 0) {
                return Equipes[0];
            } else {
                return Equipes[1];
            }
        }
        private EquipeMatchJoue GetEquipeQuiDefend() {
            if (Score.EquipeQuiPossedeLaBalle == 1) {
                return Equipes[0];
            } else {
                return Equipes[1];
            }
        }
        /// <summary>
        /// Empties the queue of every player, bench included up to NbJoueur. Referees lose only the
        /// deletable objectives at the head of their queues.
        /// </summary>
        public void RemettreAZeroLesObjectifsDesJoueursEtDesArbitres() {
            for (int i = 0; i < 2; i++) {
                for (int i2 = 0; i2 < Equipes[i].NbJoueur; i2++) {
                    Equipes[i].Joueurs[i2].EnleverTousLesObjectifs();
                }
            }
            RemettreAZeroLesObjectifsDesArbitres();
        }
        /// <summary>
        /// Pops each referee's objectives from the head while they are marked CanBeDeleted and
        /// stops at the first one that is not, so that one and all behind it stay. Example: a queue
        /// of deletable, deletable, kept, deletable loses two. An element that is not a
        /// FondamentalArbitre throws on the cast; the exception is logged and the remaining
        /// referees are not processed.
        /// </summary>
        public void RemettreAZeroLesObjectifsDesArbitres() {
            try {
                for (int r = 0; r < Arbitres.Count; r++) {
                    LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser objectifARealiser = null;
                    while (Arbitres[r].RechercherCountObjectifs() > 0) {
                        LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser _o = Arbitres[r].GetObjectifARealiserEnCours();
                        objectifARealiser = _o;
                        if (_o != null && ((LibMETIER.Systemes.ElementsSystemes.Arbitres.FondamentalArbitre)objectifARealiser.ElementDESystemeAAccomplir).CanBeDeleted) {
                            Arbitres[r].TerminerLObjectifEnCours();
                        } else break;
                    }
                }
            } catch (Exception e) {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Applies the same head-popping rule to each team's coach, casting to FondamentalCoach,
        /// and stops for the same reasons.
        /// </summary>
        public void RemettreAZeroLesObjectifsDesCoachs() {
            try {
                for (int r = 0; r < Equipes.Length; r++) {
                    LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser objectifARealiser = null;
                    while (Equipes[r].Coach.RechercherCountObjectifs() > 0) {
                        LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser _o = Equipes[r].Coach.GetObjectifARealiserEnCours();
                        objectifARealiser = _o;
                        if (_o != null && ((LibMETIER.Systemes.ElementsSystemes.Coach.FondamentalCoach)objectifARealiser.ElementDESystemeAAccomplir).CanBeDeleted) {
                            Equipes[r].Coach.TerminerLObjectifEnCours();
                        } else break;
                    }
                }
            } catch (Exception e) {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Only when IsGameSimulated is false, appends to each bench player, from slot 5 up, a
        /// non-strict 24000 ms wait that starts at 0 ms elapsed.
        /// </summary>
        public void AjouterLesObjectifsAuxRemplacants() {
            try {
                if (!IsGameSimulated) {
                    for (int i = 0; i < 2; i++) {
                        for (int i2 = 5; i2 < Equipes[i].NbJoueur; i2++) {
                            Equipes[i].Joueurs[i2].AjouterObjectifARealiser(new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() {
                                ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Remplacant.AttendreRemplacant() {
                                    AttenteEffectueeEnMs = 0,
                                    DureeAttenteEnMs = 24000,
                                    IsAttenteStricte = false
                                },
                                EstAtteint = false
                            });
                        }
                    }
                }
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Installs the queued system, choosing one only if none is queued. The queues are cleared
        /// first, so the new attack, defence and bench objectives are not queued behind old ones.
        /// ProchainSysteme is left set.
        /// </summary>
        public void MettreEnPlaceLeSysteme() {
            try {
                if (ProchainSysteme == null) {
                    ProchainSysteme = ChercherUnSystemeAAppliquer();
                }
                RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
                MettreEnPlaceLesAttaquants(ProchainSysteme);
                MettreEnPlaceLesDefenseurs(ProchainSysteme);
                AjouterLesObjectifsAuxRemplacants();
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Starts a possession. Each of the five attackers gets a move to its first target in the
        /// system, followed by a strict wait. Slot 0 moves with the ball and PuisJeAllerDehors
        /// false; the others move without it and with PuisJeAllerDehors true. The waits last 10000
        /// ms, or 1050 and 800 ms when IsGameSimulated. Defenders and bench are then set up, and
        /// the hall state is taken at the ball's current position count.
        /// </summary>
        public void MettreEnPlaceLaMonteeDeBalle(LibMETIER.Systemes.Systeme _systemeAMettreEnPlace) {
            try {
                //Choisir la vitesse pour chaque joueur
                byte rang_equipe = GetRangEquipeQuiALaBalle();
                bool isDroite = Score.IsDroite;
                for (int i = 0; i < 5; i++) {
                    // Roles are numbered from 1, so slot i reads objective i + 1. When
                    // Score.IsDroite is set, the target is mirrored with InverserCoordonnees.
                    Position _pos = new Position(_systemeAMettreEnPlace.GetFirstObjectif(i + 1).PositionAAtteindre);
                    if (isDroite) {
                        _pos = Match.InverserCoordonnees(_pos, false);
                    }
                    byte _vitesse = 1;
                    if (CompetitionDuMatch.Id == Competition.Championnat_MELTANIA_ID)
                        _vitesse = 2;
                    //le premier joueur doit monter la balle
                    if (i == 0) {
                        // Slot 0 takes the ball-handler speed (isMeneur true), and its move
                        // carries IsMonteeDeBalle, which the player tick watches.
                        _vitesse = RechercherLaVitessePourLaMonteeDeBalle(rang_equipe, true);
                        Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() {
                            ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifAvecBallon() {
                                VitesseDeDeplacement = _vitesse,
                                PuisJeAllerDehors = false,
                                IsMonteeDeBalle = true,
                                PositionAAtteindre = _pos
                            },
                            EstAtteint = false
                        });
                        if (!IsGameSimulated) {
                            Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() {
                                ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreAvecBallon() {
                                    IsMonteeDeBalle = false,
                                    AttenteEffectueeEnMs = 0,
                                    DureeAttenteEnMs = 10000,
                                    IsAttenteStricte = true
                                },
                                EstAtteint = false
                            });
                        } else {
                            Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() {
                                ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreAvecBallon() {
                                    IsMonteeDeBalle = false,
                                    AttenteEffectueeEnMs = 0,
                                    DureeAttenteEnMs = 1050,
                                    IsAttenteStricte = true
                                },
                                EstAtteint = false
                            });
                        }

                    } else {//les autres mettent un peu moins d'efforts 
                        // The other four take the non-handler speed table.
                        _vitesse = RechercherLaVitessePourLaMonteeDeBalle(rang_equipe, false);
                        Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() {
                            ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifSansBallon() {
                                IsMonteeDeBalle = true,
                                VitesseDeDeplacement = _vitesse,
                                PuisJeAllerDehors = true,
                                PositionAAtteindre = _pos
                            },
                            EstAtteint = false
                        });
                        if (!IsGameSimulated) {
                            Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() {
                                ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon() {
                                    IsMonteeDeBalle = false,
                                    AttenteEffectueeEnMs = 0,
                                    DureeAttenteEnMs = 10000,
                                    IsAttenteStricte = true
                                },
                                EstAtteint = false
                            });
                        } else {
                            Equipes[rang_equipe].Joueurs[i].AjouterObjectifARealiser(new LibMETIER.Systemes.ElementsSystemes.ObjectifARealiser() {
                                ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon() {
                                    IsMonteeDeBalle = false,
                                    AttenteEffectueeEnMs = 0,
                                    DureeAttenteEnMs = 800,
                                    IsAttenteStricte = true
                                },
                                EstAtteint = false
                            });
                        }
                    }
                }
                MettreEnPlaceLesDefenseurs(_systemeAMettreEnPlace);
                AjouterLesObjectifsAuxRemplacants();
                // The ball's current position count is passed as the start of the possession.
                Salle.EtatSalleObjet.TrouverLEtatDelaSalleEnDebutDePossession(rang_equipe, this.BallonDuMatch.GetEnCours());
                // Storing the system here lets MettreEnPlaceLeSysteme skip
                // ChercherUnSystemeAAppliquer when the bring-up ends.
                ProchainSysteme = _systemeAMettreEnPlace;
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Picks a bring-up speed from the quarter clock. Up to 10000, every player gets 4; up to
        /// 15000, every player gets 3. Past that, DoitOnMonterLaBalleRapidement decides. With 1,
        /// the handler gets 2 and the others 3. With 2, the handler gets 0 or 1 and the others 2.
        /// With 0, random draws and possession length decide.
        /// </summary>
        private byte RechercherLaVitessePourLaMonteeDeBalle(byte rang_equipe, bool isMeneur) {
            byte _vitesse = 0;
            if (Score.QuartTempsTime <= 10000) {
                _vitesse = 4;
            } else if (Score.QuartTempsTime <= 15000) {
                _vitesse = 3;
            } else {
                byte _doitOnAccelerer = DoitOnMonterLaBalleRapidement(rang_equipe);
                switch (_doitOnAccelerer) {
                    case 1:
                        if (isMeneur) {
                            _vitesse = 2;
                        } else {
                            _vitesse = 3;
                        }
                        break;
                    case 2:
                        if (isMeneur) {
                            // Next(0, 3) yields 0, 1 or 2, so the handler gets 0 two times in
                            // three and 1 otherwise.
                            if (Aleatoire.Next(0, 3) <= 1) {
                                _vitesse = 0;
                            } else {
                                _vitesse = 1;
                            }
                        } else {
                            _vitesse = 2;
                        }
                        break;
                    case 0:
                        if (isMeneur) {
                            _vitesse = 1;
                            // The handler starts at 1. A first draw below 3 (three in five) makes
                            // it 0; otherwise a fresh draw equal to 3 (one in five) makes it 2.
                            // Then, unless Next(0, 3) returns 1 (one in three), DureePossession 0,
                            // 1 or 2 overrides the result; other values keep it.
                            if (Aleatoire.Next(0, 5) < 3) {
                                _vitesse = 0;
                            } else if (Aleatoire.Next(0, 5) == 3) {
                                _vitesse = 2;
                            }
                            //Va t'on mettre un peu d'energie pour remonter la balle ???
                            if (Aleatoire.Next(0, 3) == 1) {
                                //Non !! On préserve notre énergie
                            } else {
                                // DureePossession 0 gives 2. DureePossession 1 gives 1, or 0 when
                                // Next(0, 4) is 0, one time in four. DureePossession 2 gives 0, or
                                // 1 one time in four.
                                switch (Equipes[rang_equipe].DureePossession) {
                                    case 0:
                                        _vitesse = 2;
                                        break;
                                    case 1:
                                        _vitesse = 1;
                                        if (Aleatoire.Next(0, 4) == 0) {
                                            _vitesse = 0;
                                        }
                                        break;
                                    case 2:
                                        _vitesse = 0;
                                        if (Aleatoire.Next(0, 4) == 0) {
                                            _vitesse = 1;
                                        }
                                        break;
                                }
                            }
                        } else {
                            // Next(2, 4) excludes 4, so the other players get 2 or 3.
                            _vitesse = (byte)Aleatoire.Next(2, 4);
                        }
                        break;
                }
            }
            return _vitesse;
        }
        /// <summary>
        /// Returns 1 or 2 from the score gap and quarter clock, but only once QuartTempsActuel has
        /// reached NombreDeQuartsTemps; otherwise, or on error, it returns 0. Under 120000,
        /// trailing by 4 or more gives 1 and leading by 4 or more gives 2. Under 300000, trailing
        /// by 10 gives 1 and leading by 6 gives 2 half the time. Under 600000, leading by 10 gives
        /// 2. Example: 80 to 85 at 90000 is a gap of -5, so 1.
        /// </summary>
        private byte DoitOnMonterLaBalleRapidement(byte rang_equipe) {
            byte _retour = 0;
            try {
                if (Score.QuartTempsActuel >= Score.NombreDeQuartsTemps) {
                    int p1 = Score.GetPoints(rang_equipe);
                    // Any rank other than 0 takes team 0 as the opponent.
                    int p2 = 0;
                    if (rang_equipe == 0) {
                        p2 = 1;
                    }
                    p2 = Score.GetPoints(p2);
                    if (Score.QuartTempsTime < 120000) {
                        if (p1 - p2 <= -4) {//est-on en retard de 4 pendant les 2 premières minutes?
                            _retour = 1;
                        } else if (p1 - p2 >= 4) {//est-on en avance de 4 pendant les 2 premières minutes?
                            _retour = 2;
                        }
                    } else if (Score.QuartTempsTime < 300000) {
                        if (p1 - p2 <= -10) {
                            _retour = 1;
                        } else if (p1 - p2 >= 6) {
                            //il faut arrêter de toujours remonter la balle, pour pas tourner en rond
                            if (Aleatoire.Next(0, 2) == 1) {
                                // Next(0, 2) is 0 or 1, so this branch is taken one time in two.
                                _retour = 2;
                            }
                        }
                    } else if (Score.QuartTempsTime < 600000) {
                        if (p1 - p2 >= 10) {//est-on en avance de 10 après 5 minutes ? tu contrôles le jeu
                            _retour = 2;
                        }
                    }
                }
            } catch (Exception ex) {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return _retour;
        }
    }
}
