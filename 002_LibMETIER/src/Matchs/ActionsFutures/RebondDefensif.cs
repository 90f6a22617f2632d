/*
 * Sets up the play after a defensive rebound. MettreEnPlaceLAction first runs GererPositions,
 * which builds the ball's flight to the rebounder and back-fills player animations over those
 * ticks. It then records the rebound in the statistics and the action log. Next it picks a system,
 * resets the objectives and queues a short hand-off so that the ball reaches the player at rank 1
 * before the bring-up starts. CalculerTrajectoireRebond writes the ball positions, adds one
 * commentary during the flight and returns the tick count that the repositioning and the static
 * GererLesAnimationsPendantLeRebond use; RebondOffensif calls that static method too.
 */
using LibCONSTANTES.Constantes;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Rebonds;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;
using UnityEngine;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class RebondDefensif : ActionFuture
    {
        #region Variables

        const string nomClasse = "RebondDefensif";

        /// <summary>
        /// 1-based rank of the rebounder within his team: the code always reads
        /// Joueurs[JoueurQuiPrendLeRebond - 1], so a value of 1 means Joueurs[0], the player who is
        /// the target of the hand-off pass below.
        /// </summary>
        public int JoueurQuiPrendLeRebond { get; set; }

        /// <summary>
        /// Index into Parent.Equipes of the rebounder's team; the animation loop walks indexes 0
        /// and 1, so only those values match a team there.
        /// </summary>
        public int RangEquipeDuJoueurQuiPrendLeRebond { get; set; }

        #endregion


        #region Constructeurs

        public RebondDefensif(MatchJoue _parent) :base ( _parent)
        {

        }

        #endregion


        #region Methodes

        /// <summary>
        /// The order of steps matters: GererPositions starts the flight from the ball's last
        /// recorded position, so it runs before anything else adds positions. The objectives are
        /// reset and rebuilt only after the statistics are recorded.
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                GererPositions();
                AjouterLesStatistiques();

                // The system is chosen before the reset and is applied only after the hand-off
                // objectives below have been added.
                Systeme systeme_choisi = Parent.ChercherUnSystemeAAppliquer();
                // The reset comes before the hand-off objectives are added, so those objectives
                // are not cleared by it.
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
               
                // A rebounder other than rank 1 holds the ball for 500 ms and then makes a ground
                // pass to rank 1, who waits 2000 ms without the ball and then receives it. If rank
                // 1 took the rebound himself, he only holds the ball for 350 ms.
                if (JoueurQuiPrendLeRebond != 1)
                {
                    // The Passe and its ReceptionPasse carry the same GUID, which ties the
                    // receiver's objective to this exact pass.
                    string guid_passe = Guid.NewGuid().ToString();

                    Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon
                        {
                            AttenteEffectueeEnMs = 0,
                            DureeAttenteEnMs = 500,
                            IsAttenteStricte = true,
                            UnCommentaireEstIlPossible = false
                        }
                    });

                    Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Passe()
                        {
                            DestinatairePasse = 1,
                            GuidPasse = guid_passe,
                            TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre
                        }
                    });

                    // Index 0 is rank 1, the same player named by DestinatairePasse = 1 in the
                    // pass above.
                    Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreSansBallon
                        {
                            AttenteEffectueeEnMs = 0,
                            DureeAttenteEnMs = 2000,
                            IsAttenteStricte = true,
                            UnCommentaireEstIlPossible = false
                        }
                    });

                    Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new ReceptionPasse
                        {
                            ExpediteurPasse = JoueurQuiPrendLeRebond,
                            GuidPasse = guid_passe,
                            TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre
                        }
                    });
                }
                else
                {
                    Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon
                        {
                            AttenteEffectueeEnMs = 0,
                            DureeAttenteEnMs = 350,
                            IsAttenteStricte = true,
                            UnCommentaireEstIlPossible = false
                        }
                    });
                }

                Parent.MettreEnPlaceLaMonteeDeBalle(systeme_choisi);

                // The match state goes back to CONSTANTE_AUCUN_EVT only after the whole set-up is
                // done. An exception earlier skips this line, because the catch only logs.
                Parent.EtatDuMatch = MatchJoue.CONSTANTE_AUCUN_EVT;
            }
            catch (Exception exp)
            {
                // Exceptions are logged with the type and method name and then swallowed, so a
                // failure part-way leaves the action half applied.
                Monitoring.Exception(exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLAction"));
            }
        }

        /// <summary>
        /// The tick count from CalculerTrajectoireRebond drives both the repositioning and the
        /// animation window. The PrendreLeRebond created through the ref argument is passed on; in
        /// simulated games it stays null, and the animation method does nothing there.
        /// </summary>
        void GererPositions()
        {
            try
            {
                PrendreLeRebond animation_prendre_le_rebond = null;

                int nb_cycles = CalculerTrajectoireRebond(Parent.BallonDuMatch, Parent.Score.IsDroite, ref animation_prendre_le_rebond);
                RemettreJoueursALaMemePosition(nb_cycles);

                RebondDefensif.GererLesAnimationsPendantLeRebond(nb_cycles, animation_prendre_le_rebond, Parent, RangEquipeDuJoueurQuiPrendLeRebond, JoueurQuiPrendLeRebond);
            }
            catch (Exception exp)
            {
                Monitoring.Exception(exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }

        /// <summary>
        /// Back-fills ActionAssociee on player states already generated, for two teams of five
        /// players. Example: a player at tick 100, with nb_cycles 20 and a catch of 8 ticks, gets
        /// states 79 to 99 set. The rebounder gets the catch on 92 to 99 and the wait on 79 to 91;
        /// every other player gets the wait throughout.
        /// </summary>
        public static void GererLesAnimationsPendantLeRebond(int nb_cycles, PrendreLeRebond animation_prendre_le_rebond,
            MatchJoue Parent, int RangEquipeDuJoueurQuiPrendLeRebond, int JoueurQuiPrendLeRebond
            )
        {
            

            try
            {
                // Skipped in simulated games, where animation_prendre_le_rebond is never created.
                if (!Parent.IsGameSimulated)
                {
                    // Catch length in ticks, taken from the second and third items of the chosen
                    // animation's tuple.
                    int NbTicksPourPrendrelEBallon = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(animation_prendre_le_rebond._AnimationChoisie.Item2 + animation_prendre_le_rebond._AnimationChoisie.Item3);

                    for (int i = 0; i < 2; i++)
                        for (int j = 0; j < 5; j++)
                        {
                            int ticks = Parent.Equipes[i].Joueurs[j].GetEnCours();

                            // The window starts one tick before the flight start, counted back
                            // from this player's current tick.
                            int nb_cycles_debut = ticks - nb_cycles - 1;

                            JoueurMatchJoue joueur = Parent.Equipes[i].Joueurs[j];
                            // A new wait animation is built for each player. It is flagged true
                            // for the rebounder's team and faces the basket on the !IsDroite side.
                            AttendreLeRebond animation = new AttendreLeRebond(RangEquipeDuJoueurQuiPrendLeRebond == i);

                            animation.ChoisirLaPositionARegarder(Parent.GetPositionCible(!Parent.Score.IsDroite));

                            // When the catch is longer than the flight, the rebounder gets only
                            // the catch animation, counted back NbTicksPourPrendrelEBallon ticks
                            // from his current tick and stopping at tick 0. Example: at tick 100
                            // with a catch of 25 and a flight of 20, ticks 99 down to 75 are set.
                            if (i == RangEquipeDuJoueurQuiPrendLeRebond && j == JoueurQuiPrendLeRebond - 1 && NbTicksPourPrendrelEBallon > nb_cycles)
                            {
                                for (int x = ticks - 1; x >= ticks - NbTicksPourPrendrelEBallon && x >= 0; x--)
                                {
                                    joueur.GetEtatFromTicks(x).ActionAssociee = animation_prendre_le_rebond;
                                }
                            }
                            else
                            {
                                for (int x = nb_cycles_debut; x < ticks; x++)
                                {
                                    // Within the normal window, only the rebounder's last
                                    // NbTicksPourPrendrelEBallon ticks get the catch.
                                    if (i == RangEquipeDuJoueurQuiPrendLeRebond && j == JoueurQuiPrendLeRebond - 1 && x >= ticks - NbTicksPourPrendrelEBallon)
                                    {
                                        joueur.GetEtatFromTicks(x).ActionAssociee = animation_prendre_le_rebond;
                                    }
                                    else
                                    {
                                        joueur.GetEtatFromTicks(x).ActionAssociee = animation;
                                    }
                                }
                            }
                        }
                }
            }
            catch (Exception exp)
            {
                Monitoring.Exception(exp, "RebondDefensif > " + MethodInfoHelper.GetCurrentMethod("GererLesAnimationsPendantLeRebond"));
            }
        }

        /// <summary>
        /// Picks a random key from COMMENT_101 to COMMENT_120, since Next excludes its upper bound,
        /// and replaces each # with the rebounder's Joueur_nom. The commentary is stamped with the
        /// ball's current tick, the rank of the team holding the ball and the elapsed time.
        /// </summary>
        protected override Commentaire GetCommentaire()
        {
            string mot = Localisation
                        .GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(101, 121)).Replace("#",
                            Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].ObjetJoueur.EtatCivil.Joueur_nom);

            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), (int)Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, mot);
        }

        void RemettreJoueursALaMemePosition(int nb_cycles)
        {
            Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, false, Parent, true, true);
        }

        /// <summary>
        /// Returns flight ticks plus catch ticks. In a simulated game both stay 0 and only one ball
        /// position, in the rebounder's hands, is added. Otherwise the ball moves in a straight
        /// line on the floor plane from its last position to a point set by the rebound animation,
        /// rising on a parabola, and then stays in the player's hands for the catch ticks. On an
        /// exception, the counts reached so far are returned.
        /// </summary>
        public int CalculerTrajectoireRebond(Ballon BallonDuMatch, bool droite, ref PrendreLeRebond animation_Rebond)
        {
            int nb_cycles = 0;
            int nb_cycles2 = 0;

            try
            {
                if (!Parent.IsGameSimulated)
                {
                    Position position_depart_balle = new Position(BallonDuMatch.GetLastPosition());

                    // Created here and handed back through the ref argument for the animation
                    // back-fill.
                    animation_Rebond = new PrendreLeRebond(Parent, !droite);

                    Position position_finale_balle = Representations_CONSTANTES.GetPositionBalleFromTypeRebond(animation_Rebond._AnimationChoisie, Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), Parent.GetPositionCible(!droite), Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].CoefficientScale);
                    Position position_balle_joueur = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);

                    double metres_par_cycles = 0;

                    // Speed tier by flight length: over 5 uses tier 11, over 2 uses tier 10, and
                    // anything else uses tier 9.
                    if (Position.RetourneDistanceEntreDeuxPositions(position_depart_balle, position_finale_balle) > 5)
                    {
                        metres_par_cycles = Systemes_CONSTANTES.GetMetresParTicks(11);
                    }
                    else if (Position.RetourneDistanceEntreDeuxPositions(position_depart_balle, position_finale_balle) > 2)
                    {
                        metres_par_cycles = Systemes_CONSTANTES.GetMetresParTicks(10);
                    }
                    else
                    {
                        metres_par_cycles = Systemes_CONSTANTES.GetMetresParTicks(9);
                    }

                    double ay = position_finale_balle.Y - position_depart_balle.Y;
                    double ax = position_finale_balle.X - position_depart_balle.X;

                    double axcarre = (position_finale_balle.X - position_depart_balle.X) * (position_finale_balle.X - position_depart_balle.X);
                    double aycarre = (position_finale_balle.Y - position_depart_balle.Y) * (position_finale_balle.Y - position_depart_balle.Y);

                    double distance_totale = Math.Sqrt(axcarre + aycarre);

                    // Rounded up, so the last step reaches or passes the end point. For example,
                    // 4.2 m at 0.5 m per tick gives 9 ticks.
                    nb_cycles = Convert.ToInt32(Math.Ceiling(distance_totale / metres_par_cycles));

                    double positionX = 0;
                    double positionY = 0;

                    double coefA = 0;

                    // The slope is 0 for horizontal and vertical flights alike. The vertical case
                    // is handled below by stepping Y instead of X.
                    if (ax == 0 || ay == 0)
                    {
                        coefA = 0;
                    }
                    else
                    {
                        coefA = ay / ax;
                    }

                    double coefB = position_depart_balle.Y - coefA * position_depart_balle.X;

                    double temps_montee_max_en_pourcent_trajectoire = 55;

                    // Peak height grows with distance and is clamped to 3.5–6.5. A 10 m flight
                    // gives 5.535, 0 m gives 3.427 raised to 3.5, and 15 m gives 6.589 cut to 6.5.
                    double hauteur_max = 0.2108 * distance_totale + 3.427;

                    if (hauteur_max < 3.5)
                    {
                        hauteur_max = 3.5;
                    }
                    else if (hauteur_max > 6.5)
                    {
                        hauteur_max = 6.5;
                    }

                    int cent = 100;

                    double difZ1 = position_depart_balle.Z;

                    // This fits a parabola z(t) = b·t² + a·t + z0 over t in 0 to 100 that peaks
                    // near 55% at hauteur_max.
                    double aBalle = (((cent * cent) / (temps_montee_max_en_pourcent_trajectoire * temps_montee_max_en_pourcent_trajectoire)) * (hauteur_max - difZ1) + (difZ1 - position_finale_balle.Z))
                         /
                                (((cent * cent) / (temps_montee_max_en_pourcent_trajectoire)) - cent);

                    // bBalle makes z(100) equal the landing height, and with aBalle this puts
                    // z(55) exactly at hauteur_max. Example: with start and end at 3 and a peak of
                    // 5, aBalle ≈ 0.0808, bBalle ≈ -0.000808, and z(55) = 5.
                    double bBalle = ((position_finale_balle.Z) - (aBalle * cent) - difZ1) / (cent * cent);

                    positionX = 0;
                    positionY = 0;

                    double oldpositionX = 0;
                    double oldpositionY = 0;

                    // val is the X step that makes each move along the line metres_par_cycles
                    // long. With slope 0.75 and 0.5 m per tick, that is 0.4 m in X and 0.3 m in Y.
                    double val = 1 + (coefA * coefA);
                    val = Math.Sqrt(val);
                    val = (metres_par_cycles) / val;

                    for (int i = 1; i <= nb_cycles; i++)
                    {
                        if (i == 1)
                        {
                            oldpositionX = position_depart_balle.X;
                            oldpositionY = position_depart_balle.Y;
                        }
                        else
                        {
                            oldpositionX = positionX;
                            oldpositionY = positionY;
                        }

                        // Y follows from the line equation, except on a vertical flight, where X
                        // is held and Y moves by val toward the end.
                        if (position_finale_balle.X < position_depart_balle.X)
                        {
                            positionX = oldpositionX - val;
                            positionY = coefA * positionX + coefB;
                        }
                        else
                        {
                            if (ax == 0)
                            {
                                positionX = oldpositionX;

                                if (position_finale_balle.Y > position_depart_balle.Y)
                                {
                                    positionY = oldpositionY + val;
                                }
                                else
                                {
                                    positionY = oldpositionY - val;
                                }

                            }
                            else
                            {
                                positionX = oldpositionX + val;
                                positionY = coefA * positionX + coefB;
                            }
                        }


                        // Share of the flight done, as a percentage: 5, 10, and so on up to 100
                        // for a 20-tick flight.
                        double middleDistance = 100d * i / (nb_cycles);

                        int taille_balle = Convert.ToInt32(Math.Round(0.7d * (Tir.Taille_Balle_Rebond(middleDistance, distance_totale)) / 100, 0));

                        double middleDistanceBall = 100d * i / (nb_cycles);

                        double positionZBall = bBalle * middleDistanceBall * middleDistanceBall + aBalle * middleDistanceBall + difZ1;

                        // Over the last 4% of the flight the height is held at 3.05. With 20 ticks
                        // this applies only to tick 20; with 30 ticks it applies to ticks 29 and
                        // 30.
                        if (middleDistanceBall > (100 - 4))
                        {
                            positionZBall = 3.05;
                        }

                        BallonDuMatch.AjouterPosition(new Position(positionX, positionY, positionZBall), taille_balle, 3, true, null);

                        // The commentary is added two ticks before the flight ends, or on the first
                        // tick of a flight of two ticks or fewer.
                        if ((nb_cycles - 2 > 0 && i == nb_cycles - 2) || (nb_cycles - 2 <= 0 && i == 1))
                        {
                            Parent.Score.AjouterUnCommentaire(GetCommentaire());
                        }
                    }

                    // The end point is added once more at size 0.7, with no height given.
                    BallonDuMatch.AjouterPosition(new Position(position_finale_balle.X, position_finale_balle.Y), 0.7d, 3, true, null);

                    // Catch ticks here come from the third tuple item only, while the animation
                    // back-fill counts the second and third items.
                    nb_cycles2 = LibCONSTANTES.Matchs.Representations_CONSTANTES.GetNombreDeTicksFromNbImages(animation_Rebond._AnimationChoisie.Item3);

                    for (int i = 1; i <= nb_cycles2; i++)
                    {
                        // On each catch tick the ball sits at the rebounder's hand position and is
                        // attached to his Representation3D.
                        BallonDuMatch.AjouterPosition(new Position(position_balle_joueur.X, position_balle_joueur.Y), 0.7d, 0, false, Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].Representation3D);
                    }
                }
                else
                {
                    Position position_balle_joueur = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);

                    BallonDuMatch.AjouterPosition(new Position(position_balle_joueur.X, position_balle_joueur.Y), 0.7d, 0, false, Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].Representation3D);
                }
            }
            catch (Exception exp)
            {
                Monitoring.Exception(exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireRebond"));
            }

            return nb_cycles + nb_cycles2;
        }

        /// <summary>
        /// Adds one defensive rebound to a fresh StatistiquesJoueur for the rebounder, whose rank
        /// is turned into an id. It also logs a REBOND_DEFENSIF action with the elapsed time and
        /// both scores.
        /// </summary>
        void AjouterLesStatistiques()
        {
            try
            {
                StatistiquesJoueur statsJoueurLocal = new StatistiquesJoueur(0);

                statsJoueurLocal.RebondsDef = 1;
              
                Parent.AjouterStatistiques(statsJoueurLocal, RangEquipeDuJoueurQuiPrendLeRebond, Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].RechercherIdJoueurAPartirDuRang(JoueurQuiPrendLeRebond - 1), true);
                Parent.AjouterLogAction(
                     Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].RechercherIdJoueurAPartirDuRang(JoueurQuiPrendLeRebond - 1),
                     Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].ObjetEquipe.IdEquipe,
                     (int)LogType.REBOND_DEFENSIF,
                     Parent.Score.TempsEcoule,
                     Parent.Score.GetPointsHome(),
                     Parent.Score.GetPointsAway());
            }
            catch (Exception exp)
            {
                Monitoring.Exception(exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesStatistiques"));
            }
        }

        #endregion
    }
}
