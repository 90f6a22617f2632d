/*
 * Sets up a counter-attack for the team that has the ball. MettreEnPlaceLAction re-syncs
 * positions, clears all player and referee objectives, then chooses who runs to the basket. If a
 * teammate is far enough ahead, the carrier holds the ball briefly and passes to him, and that
 * runner waits, receives and penetrates; otherwise the carrier penetrates himself.
 * FaireMonterLesAutresJoueurs then moves some attackers up and queues waits and placements for the
 * defending team, a random commentary is added, and the match state is reset. Each method logs its
 * own exceptions instead of letting them escape.
 */
using LibCONSTANTES.Matchs;
using LibLOCA;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class ContreAttaque : ActionFuture
    {
        #region Propriétés
        /// <summary>
        /// One-based number of the ball carrier in his team: the code indexes Joueurs with
        /// JoueurQuiALaBalle - 1 and compares it with loop numbers 1 to 5.
        /// </summary>
        public int JoueurQuiALaBalle { get; set; }
        /// <summary>
        /// Index into Parent.Equipes of the team that has the ball; Match.GetEquipeAutre on it
        /// gives the defending team.
        /// </summary>
        public byte RangEquipeDuJoueurQuiALaBalle { get; set; }
        #endregion

        #region Constructeurs
        public ContreAttaque(MatchJoue _parent) : base(_parent)
        {

        }
        #endregion

        #region Override
        /// <summary>
        /// Positions are re-synced and every objective is reset before any new one is queued, so
        /// the objectives below are not mixed with what the previous action left.
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                // When IsDroite is true the code treats a larger X as further ahead; otherwise a
                // smaller X is further ahead.
                bool droite = Parent.Score.IsDroite;
                GererPositions();
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                int numJoueurQuipenetre = JoueurQuiALaBalle;

                JoueurMatchJoue joueurQuiALaBalle = Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[JoueurQuiALaBalle - 1];

                Position laPositionDuJoueurqUiALaBalle = joueurQuiALaBalle.GetLastPosition();

                // Largest lead found so far; starting at 0 means a teammate is chosen only if he
                // is strictly ahead of the carrier.
                double distanceEntreCeluiQuiALaBalleEtLePLusAvance = 0;

                #region On regarde le joueur qui devrait pénétrer
                // Scans team numbers 1 to 5 and skips the carrier. A teammate qualifies if he is
                // more than 3 ahead, or more than 1.5 ahead when the carrier's VitesseMatch is
                // below 10 and his own is above 12. Among those who qualify, the one with the
                // biggest lead wins, and a tie keeps the lower number. Example with droite and the
                // carrier at X = 20: a teammate at 23.5 qualifies with lead 3.5; one at 22
                // qualifies only through the speed rule; one at 24 would replace the 23.5 player.
                for (int j = 1; j < 6; j++)
                {
                    if (j != JoueurQuiALaBalle)
                    {
                        JoueurMatchJoue joueurAControler = Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[j - 1];
                        Position laposition = joueurAControler.GetLastPosition();

                        if (droite)
                        {
                            if (laposition.X > laPositionDuJoueurqUiALaBalle.X + 3.0 || (laposition.X > laPositionDuJoueurqUiALaBalle.X + 1.5 && joueurQuiALaBalle.ObjetJoueur.Attributs.VitesseMatch < 10 && joueurAControler.ObjetJoueur.Attributs.VitesseMatch > 12))
                            {
                                if (distanceEntreCeluiQuiALaBalleEtLePLusAvance < laposition.X - laPositionDuJoueurqUiALaBalle.X)
                                {
                                    distanceEntreCeluiQuiALaBalleEtLePLusAvance = laposition.X - laPositionDuJoueurqUiALaBalle.X;
                                    numJoueurQuipenetre = j;//Le premier arrivé part en contre attaque
                                }
                            }
                        }
                        else
                        {
                            if (laposition.X < laPositionDuJoueurqUiALaBalle.X - 3.0 || (laposition.X < laPositionDuJoueurqUiALaBalle.X - 1.5 && joueurQuiALaBalle.ObjetJoueur.Attributs.VitesseMatch < 10 && joueurAControler.ObjetJoueur.Attributs.VitesseMatch > 12))
                            {
                                if (distanceEntreCeluiQuiALaBalleEtLePLusAvance < laPositionDuJoueurqUiALaBalle.X - laposition.X)
                                {
                                    distanceEntreCeluiQuiALaBalleEtLePLusAvance = laPositionDuJoueurqUiALaBalle.X - laposition.X;
                                    numJoueurQuipenetre = j;//Le premier arrivé part en contre attaque
                                }
                            }
                        }
                    }
                }
                #endregion

                // A different runner means a pass comes first. The same guid is given to the
                // carrier's Passe and to the receiver's ReceptionPasse, so the two objectives
                // refer to the same pass.
                if (numJoueurQuipenetre != JoueurQuiALaBalle)//Passe à ce joueur qui part en contre attaque
                {
                    string guid = Guid.NewGuid().ToString();

                    #region Attrape

                    // The carrier first holds the ball for a strict 500 ms, then makes a ground
                    // pass to the chosen runner's number.
                    Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[JoueurQuiALaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon { UnCommentaireEstIlPossible = false, DureeAttenteEnMs = 500, AttenteEffectueeEnMs = 0, IsAttenteStricte = true }
                    });

                    Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[JoueurQuiALaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Passe { DestinatairePasse = numJoueurQuipenetre, GuidPasse = guid, TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre }
                    });
                    #endregion

                    #region Receveur
                    laPositionDuJoueurqUiALaBalle = new Position(Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[numJoueurQuipenetre - 1].GetLastPosition());

                    // The receiver gets three objectives, in this order: a strict 2000 ms wait
                    // without the ball, reception of the pass from JoueurQuiALaBalle, then a
                    // counter-attack penetration.
                    Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[numJoueurQuipenetre - 1].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreSansBallon { UnCommentaireEstIlPossible = false, DureeAttenteEnMs = 2000, AttenteEffectueeEnMs = 0, IsAttenteStricte = true }
                    });

                    Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[numJoueurQuipenetre - 1].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new ReceptionPasse { ExpediteurPasse = JoueurQuiALaBalle, GuidPasse = guid, TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre }
                    });

                    Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[numJoueurQuipenetre - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Penetration { IsContreAttaque = true, UnCommentaireEstIlPossible = false }
                    });
                    #endregion
                }
                else//Continue l'action
                {
                    // No teammate qualified, so the carrier keeps the ball and penetrates straight
                    // away, with his current position as PositionAAtteindre.
                    Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[numJoueurQuipenetre - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        PositionAAtteindre = laPositionDuJoueurqUiALaBalle,
                        ElementDESystemeAAccomplir = new Penetration { IsContreAttaque = true, UnCommentaireEstIlPossible = false }
                    });
                }

                // Runs after the runner's objectives are queued so that the runner can be left out
                // of the push-up. The commentary names the original carrier, not the runner.
                FaireMonterLesAutresJoueurs(numJoueurQuipenetre);
                AjouterLeCommentaire();

                // Reset only at the end; if an exception is thrown earlier, it is logged and this
                // reset does not happen.
                Parent.EtatDuMatch = MatchJoue.CONSTANTE_AUCUN_EVT;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Only attacker indices 0 to 2 (numbers 1 to 3) get objectives here, and the
        /// counter-attacking runner among them is skipped. Each one moves 10 forward if he is still
        /// on the back side of the half-width mark, then waits a strict 10000 ms. Example with
        /// droite and a width of 28: a player at X = 8 is sent to 18, while one at X = 16 keeps his
        /// X.
        /// </summary>
        private void FaireMonterLesAutresJoueurs(int joueur_qui_fait_la_contre_attaque)
        {
            try
            {
                byte rang_equipe = RangEquipeDuJoueurQuiALaBalle;

                bool droite = Parent.Score.IsDroite;

                #region L'équipe en défense monte
                for (int j = 0; j < 5; j++)
                {
                    if (j == 0 || j == 1 || j == 2)
                    {
                        if (j + 1 != joueur_qui_fait_la_contre_attaque)
                        {
                            Position positionEnAttaque = new Position(Parent.Equipes[rang_equipe].Joueurs[j].GetLastPosition());

                            if (droite)
                            {
                                if (positionEnAttaque.X < Terrain_CONSTANTES.DimensionTerrainLargeur / 2)
                                {
                                    positionEnAttaque.X = positionEnAttaque.X + 10;
                                }
                            }
                            else
                            {
                                if (positionEnAttaque.X > Terrain_CONSTANTES.DimensionTerrainLargeur / 2)
                                {
                                    positionEnAttaque.X = positionEnAttaque.X - 10;
                                }
                            }

                            // X is floored at 0.
                            if (positionEnAttaque.X < 0)
                                positionEnAttaque.X = 0;

                            // Next(0, 3) returns 0, 1 or 2, so about one mover in three sprints
                            // and the others run.
                            byte vitesseDeplacement = Parent.Aleatoire.Next(0, 3) == 1 ? (byte)VitessesDeDeplacement.Sprinter : (byte)VitessesDeDeplacement.Courrir;

                            Parent.Equipes[rang_equipe].Joueurs[j].AjouterObjectifARealiser(new ObjectifARealiser()
                            {
                                ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon
                                {
                                    IsMonteeDeBalle = false,
                                    VitesseDeDeplacement = vitesseDeplacement,
                                    PuisJeAllerDehors = true,
                                    PositionAAtteindre = positionEnAttaque
                                },
                                EstAtteint = false
                            });

                            Parent.Equipes[rang_equipe].Joueurs[j].AjouterObjectifARealiser(new ObjectifARealiser()
                            {
                                ElementDESystemeAAccomplir = new AttendreSansBallon
                                {
                                    IsMonteeDeBalle = false,
                                    AttenteEffectueeEnMs = 0,
                                    DureeAttenteEnMs = 10000,
                                    IsAttenteStricte = true
                                },
                                EstAtteint = false
                            });
                        }
                    }
                }
                #endregion

                // The defending team first gets random AttendreDefenseur waits, then the match's
                // usual defender placement, then objectives for the substitutes.
                byte equipeDefend = Match.GetEquipeAutre(RangEquipeDuJoueurQuiALaBalle);
                FaireAttendreLesDefenseurs(equipeDefend);

                Parent.MettreEnPlaceLesDefenseurs(null);

                Parent.AjouterLesObjectifsAuxRemplacants();

                // Some defenders then lose every objective that was just queued. Index 2 is
                // cleared when the runner is not number 2 and either the runner is number 1 or
                // Next(0, 4) returns 0 or 1 (half the time); otherwise index 1 is cleared. Indices
                // 3 and 4 are cleared in every case. Examples: runner 3 with a draw of 3 clears
                // index 1; runner 1 clears index 2.
                if (joueur_qui_fait_la_contre_attaque != 2 && (Parent.Aleatoire.Next(0, 4) <= 1 || joueur_qui_fait_la_contre_attaque == 1))//si défend le 2 est au milieu sinon il reviens en défense
                {
                    Parent.Equipes[equipeDefend].Joueurs[2].EnleverTousLesObjectifs();//le joueur 3 revient en défense
                }
                else
                {
                    Parent.Equipes[equipeDefend].Joueurs[1].EnleverTousLesObjectifs();//le joueur 2 revient en défense
                }
                Parent.Equipes[equipeDefend].Joueurs[3].EnleverTousLesObjectifs();
                Parent.Equipes[equipeDefend].Joueurs[4].EnleverTousLesObjectifs();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Gives each of the five players at indices 0 to 4 an AttendreDefenseur whose duration is
        /// drawn separately for each player, from 100 to 599 ms, since the upper bound of Next is
        /// exclusive.
        /// </summary>
        private void FaireAttendreLesDefenseurs(byte rang_equipe)
        {
            try
            {
                for (int j = 0; j < 5; j++)
                {
                    ObjectifARealiser objectifPourlesDefs = new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreDefenseur
                        {
                            DureeAttenteEnMs = Parent.Aleatoire.Next(100, 600)
                        }
                    };
                    Parent.Equipes[rang_equipe].Joueurs[j].AjouterObjectifARealiser(objectifPourlesDefs);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Picks one of the keys COMMENT_1505 to COMMENT_1508 and replaces every '#' with the
        /// carrier's name. It stores the text with the ball's current state, the team rank and the
        /// elapsed time from Score.
        /// </summary>
        private void AjouterLeCommentaire()
        {
            try
            {
                string comment = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(1505, 1509)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiALaBalle].Joueurs[JoueurQuiALaBalle - 1].ObjetJoueur.EtatCivil.Joueur_nom);
                Commentaire commentaireTemp = new Commentaire(Parent.BallonDuMatch.GetEnCours(), RangEquipeDuJoueurQuiALaBalle, Parent.Score.TempsEcoule, comment);
                Parent.Score.AjouterUnCommentaire(commentaireTemp);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Re-syncs every position over a single cycle. Unlike the rebound actions, no ball
        /// trajectory is built first, and the second argument passed is true.
        /// </summary>
        private void GererPositions()
        {
            try
            {
                int nb_cycle = 1;
                RemettreJoueursALaMemePosition(nb_cycle);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void RemettreJoueursALaMemePosition(int nb_cycles)
        {
            try
            {
                Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, true, Parent, true, true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
    }
}
