/*
 * Sets up the play after an offensive rebound, along the same path as RebondDefensif: ball flight
 * and player animations first, then statistics and the log, then the next objectives. Unlike the
 * defensive case, a rebounder within 3.5 of the basket on the Score.IsDroite side has a
 * one-in-three chance to shoot again at once instead of starting a new bring-up. The flight is
 * flat: the ball goes straight to the rebounder's hands at a single speed tier, with no height
 * arc. The animation back-fill uses RebondDefensif.GererLesAnimationsPendantLeRebond.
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
    public class RebondOffensif : ActionFuture
    {
        #region Variables

        /// <summary>
        /// 1-based rank of the rebounder within his team; the player index is
        /// JoueurQuiPrendLeRebond - 1, so 1 means Joueurs[0].
        /// </summary>
        public int JoueurQuiPrendLeRebond { get; set; }

        /// <summary>
        /// Index into Parent.Equipes of the rebounder's team.
        /// </summary>
        public int RangEquipeDuJoueurQuiPrendLeRebond { get; set; }
         
        #endregion


        #region Constructeurs

        public RebondOffensif(MatchJoue _parent) : base(_parent)
        {
           
        }

        #endregion


        #region Methodes

        public override void MettreEnPlaceLAction()
        {
            try
            {
                // Runs first so that the flight starts from the ball's last recorded position,
                // before any objective changes.
                GererPositions();

                AjouterLesStatistiques();

                // Next(0, 3) yields 0, 1 or 2, so when the player is close enough the shot happens
                // in one case out of three.
                if (LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), Parent.GetPositionCible(Parent.Score.IsDroite)) < 3.5 && Parent.Aleatoire.Next(0, 3) == 1) //ON RECUPERE UN REBOND DANS LA RAQUETTE ADVERSE
                {
                    // In this branch no system is chosen, the hand-off is not queued and
                    // EtatDuMatch is left as it was.
                    RetirerApresLeRebond();
                }
                else
                {
                    Systeme systeme_choisi = Parent.ChercherUnSystemeAAppliquer();
                    Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                    // Same hand-off as after a defensive rebound: rank 1 receives a ground pass
                    // tied to it by GUID, or holds the ball for 350 ms if he took the rebound
                    // himself.
                    if (JoueurQuiPrendLeRebond != 1)
                    {
                        // One GUID links the Passe below to the matching ReceptionPasse on rank 1.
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

                        // Index 0 is rank 1, the target named by DestinatairePasse = 1.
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

                    // Reached only on the non-shooting branch, and skipped if an exception occurs
                    // earlier.
                    Parent.EtatDuMatch = MatchJoue.CONSTANTE_AUCUN_EVT;
                }
            }
            catch (Exception exp)
            {
                Monitoring.Exception(exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLAction"));
            }
        }

        /// <summary>
        /// Queued objectives are removed first, with the true flag, so the shot added below is not
        /// left behind them. The Tir is created with commentary allowed.
        /// </summary>
        void RetirerApresLeRebond()
        {
            try
            {
                Parent.SupprimerTousLesObjectifsSuivants(true);

                var _objectifTir = new Tir
                {
                    UnCommentaireEstIlPossible = true
                };

                var jr = Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1];

                ObjectifARealiser _objectif = new ObjectifARealiser
                {
                    ElementDESystemeAAccomplir = _objectifTir,
                    EstAtteint = false
                };

                jr.AjouterObjectifARealiser(_objectif);

             
            }
            catch (Exception exp)
            {
                Monitoring.Exception(exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetirerApresLeRebond"));
            }
        }

        void GererPositions()
        {
            try
            {
                PrendreLeRebond animation_prendre_le_rebond = null;

                int nb_cycles = CalculerTrajectoireRebond(Parent.BallonDuMatch, Parent.Score.IsDroite, ref animation_prendre_le_rebond);
                RemettreJoueursALaMemePosition(nb_cycles);

                // Uses the defensive class's static back-fill. The catch animation from
                // CalculerTrajectoireRebond is null in simulated games, where that method does
                // nothing.
                RebondDefensif.GererLesAnimationsPendantLeRebond(nb_cycles, animation_prendre_le_rebond, Parent, RangEquipeDuJoueurQuiPrendLeRebond, JoueurQuiPrendLeRebond);
            }
            catch (Exception exp)
            {
                Monitoring.Exception(exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }

        /// <summary>
        /// Keys COMMENT_121 to COMMENT_140, the range just after the defensive one; # is replaced
        /// by the rebounder's Joueur_nom.
        /// </summary>
        protected override Commentaire GetCommentaire()
        {
            string mot = Localisation
                        .GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(121, 141)).Replace("#",
                            Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].ObjetJoueur.EtatCivil.Joueur_nom);

            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), (int)Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, mot);
        }

        void RemettreJoueursALaMemePosition(int nb_cycles)
        {
            Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, false, Parent, true, true);
        }

        /// <summary>
        /// Returns flight ticks plus catch ticks, or 0 in simulated games. The end point is the
        /// rebounder's ball position, so position_finale_balle and position_balle_joueur are the
        /// same point.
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

                    // Created here for its chosen animation and handed back through the ref
                    // argument.
                    animation_Rebond = new PrendreLeRebond(Parent, !droite);

                    Position position_finale_balle = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);
                    Position position_balle_joueur = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);

                    // Fixed at tier 9, the lowest tier of the defensive flight, whatever the
                    // distance.
                    double metres_par_cycles = Systemes_CONSTANTES.GetMetresParTicks(9);

                    double ay = position_finale_balle.Y - position_depart_balle.Y;
                    double ax = position_finale_balle.X - position_depart_balle.X;

                    double axcarre = (position_finale_balle.X - position_depart_balle.X) * (position_finale_balle.X - position_depart_balle.X);
                    double aycarre = (position_finale_balle.Y - position_depart_balle.Y) * (position_finale_balle.Y - position_depart_balle.Y);

                    double distance_totale = Math.Sqrt(axcarre + aycarre);

                    // Rounded up: 3 m at 0.4 m per tick gives ceil(7.5) = 8 ticks.
                    nb_cycles = Convert.ToInt32(Math.Ceiling(distance_totale / metres_par_cycles));

                    double positionX = 0;
                    double positionY = 0;

                    double coefA = 0;

                    // Slope 0 covers both horizontal and vertical flights; vertical ones step Y
                    // below.
                    if (ax == 0 || ay == 0)
                    {
                        coefA = 0;
                    }
                    else
                    {
                        coefA = ay / ax;
                    }

                    double coefB = position_depart_balle.Y - coefA * position_depart_balle.X;

                    double oldpositionX = 0;
                    double oldpositionY = 0;

                    positionX = 0;
                    positionY = 0;

                    // X step that makes each move along the line metres_par_cycles long; slope
                    // 0.75 at 0.5 m per tick gives 0.4 m in X.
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

                        // Size comes from the share of the flight done; these positions carry no
                        // height.
                        int taille_balle = Convert.ToInt32(Math.Round(0.7d * (Tir.Taille_Balle_Rebond(100d * i / (nb_cycles), distance_totale)) / 100, 0));

                        BallonDuMatch.AjouterPosition(new Position(positionX, positionY), taille_balle, 3, true, null);

                        // As in the defensive version, flights of two ticks or fewer produce the
                        // commentary on their first tick.
                        if ((nb_cycles - 2 > 0 && i == nb_cycles - 2) || (nb_cycles - 2 <= 0 && i == 1))
                        {
                            Parent.Score.AjouterUnCommentaire(GetCommentaire());
                        }
                    }

                    // The end point is added once more at size 0.7.
                    BallonDuMatch.AjouterPosition(new Position(position_finale_balle.X, position_finale_balle.Y), 0.7d, 3, true, null);

                    // Catch ticks from the third tuple item only; the back-fill counts items two
                    // and three.
                    nb_cycles2 = LibCONSTANTES.Matchs.Representations_CONSTANTES.GetNombreDeTicksFromNbImages(animation_Rebond._AnimationChoisie.Item3);

                    for (int i = 1; i <= nb_cycles2; i++)
                    {
                        // On each catch tick the ball is held at the rebounder's hand position and
                        // attached to his Representation3D.
                        BallonDuMatch.AjouterPosition(new Position(position_balle_joueur.X, position_balle_joueur.Y), 0.7d, 0, false, Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].Representation3D);
                    }
                }
                else
                {
                    Position position_balle_joueur = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].Joueurs[JoueurQuiPrendLeRebond - 1].GetLastPosition(), droite);

                    // In simulated games the single position is added with the flight arguments
                    // and no player attached, unlike the defensive version, which attaches it to
                    // the rebounder.
                    BallonDuMatch.AjouterPosition(new Position(position_balle_joueur.X, position_balle_joueur.Y), 0.7d, 3, true, null);
                }
            }
            catch (Exception exp)
            {
                Monitoring.Exception(exp, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireRebond"));
            }

            return nb_cycles + nb_cycles2;
        }

        /// <summary>
        /// Same as the defensive statistics, but counts RebondsOff and logs a REBOND_OFFENSIF
        /// action with the elapsed time and both scores.
        /// </summary>
        void AjouterLesStatistiques()
        {
            try
            {
                StatistiquesJoueur statsJoueurLocal = new StatistiquesJoueur(0);

                statsJoueurLocal.RebondsOff = 1;
               
                Parent.AjouterStatistiques(statsJoueurLocal, RangEquipeDuJoueurQuiPrendLeRebond, Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].RechercherIdJoueurAPartirDuRang(JoueurQuiPrendLeRebond - 1), true);
                Parent.AjouterLogAction(
                    Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].RechercherIdJoueurAPartirDuRang(JoueurQuiPrendLeRebond - 1),
                    Parent.Equipes[RangEquipeDuJoueurQuiPrendLeRebond].ObjetEquipe.IdEquipe,
                    (int)LogType.REBOND_OFFENSIF,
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
