/*
 * Ends a made free throw. It animates the ball from its position to the shooter's release point,
 * along an arc to the basket and down under the rim, then replays player positions, flushes
 * pending stats and logs the action. Only the last throw of a series ends the sequence. Pending
 * substitutions for the shooter run first, then possession flips, the shot clock resets and a
 * baseline inbound RemiseEnJeuFond is returned; for other throws the result is null. In a
 * simulated game no trajectory or positions are built, but stats are still flushed.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class TirReussiLancerFranc : ActionTerminee
    {
        /// <summary>
        /// Set by the caller. It decides whether the series ends here and whether the ball path is
        /// padded to the animation length.
        /// </summary>
        public bool IsDernierTir { get; set; }
        private Int32 _joueurQuiTireLesLancers;
        /// <summary>
        /// 1-based number of the shooter within the team holding the ball.
        /// </summary>
        public Int32 JoueurQuiTireLesLancers { get { return _joueurQuiTireLesLancers; } set { _joueurQuiTireLesLancers = value; } }
        /// <summary>
        /// Player lists for the rebound line-up, passed unchanged to
        /// FaireLancersFrancs.RemettreToutLeMondeALaMemePosition.
        /// </summary>
        private List<Int32> _attaquantsQuiVontAuRebond;
        private List<Int32> _defenseursQuiVontAuRebond;

        public TirReussiLancerFranc(bool isTermine, MatchJoue _parent, Int32 joueurQuiTire, List<Int32> attaquantsQuiVontAuRebond, List<Int32> defenseursQuiVontAuRebond)
            : base(isTermine, _parent)
        {
            _joueurQuiTireLesLancers = joueurQuiTire;
            _defenseursQuiVontAuRebond = defenseursQuiVontAuRebond;
            _attaquantsQuiVontAuRebond = attaquantsQuiVontAuRebond;
        }

        public override ActionFuture FaireFinAction()
        {
            ActionFuture aF = null;
            try
            {

                GererPositions(_attaquantsQuiVontAuRebond, _defenseursQuiVontAuRebond);
                Byte rangEquipe = Parent.GetRangEquipeQuiALaBalle();
                // Runs after GererPositions has flushed pending stats into the score. It logs
                // action code 8 with the current home and away points and passes a 0-based rank to
                // get the player id.
                Parent.AjouterLogAction(Parent.Equipes[rangEquipe].RechercherIdJoueurAPartirDuRang(JoueurQuiTireLesLancers - 1), Parent.Equipes[rangEquipe].ObjetEquipe.IdEquipe, 8, Parent.Score.TempsEcoule, Parent.Score.GetPointsHome(), Parent.Score.GetPointsAway());

                if (IsDernierTir)
                {

                    // A queued substitution whose Item2 equals the shooter's 0-based index clears
                    // the pending ActionFuture and triggers GererChangements before the inbound.
                    if (Parent.Score.Changement[Parent.GetRangEquipeQuiALaBalle()].Where(u => u.Item2 == JoueurQuiTireLesLancers - 1).Count() > 0)
                    {
                        Parent.ActionFuture = null;
                        Parent.GererChangements();
                    }

                    // Possession flips only after substitutions, so GererChangements runs while
                    // the shooter's team still holds the ball.
                    Parent.Score.InverserPossession();

                    Parent.Score.ResetTempsRestant24Secondes();

                    aF = new RemiseEnJeuFond(Parent);

                    Parent.EtatDuMatch = LibCONSTANTES.Systemes.MENU_MATCH.REMISE_EN_JEU_APRES_TIR_REUSSI;

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return aF;
        }

        private void GererPositions(List<Int32> attaquantsQuiVontAuRebond, List<Int32> defenseursQuiVontAuRebond)
        {
            try
            {
                if (!Parent.IsGameSimulated)
                {

                    Int32 nbTicksPourLeTir = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite);

                    // Length of the free-throw animation in ticks, computed from two frame counts
                    // of TirLancerFranc_R, plus 5.
                    Int32 nbTicksPourLALf = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.TirLancerFranc_R.Item2 + Representations_CONSTANTES.TirLancerFranc_R.Item3) + 5;

                    // For a non-final throw, when the animation outlasts the ball path, the last
                    // ball state is repeated to fill the gap. For example, 40 animation ticks and
                    // 32 path ticks give 8 copies, and 40 is passed on so ball and players stay in
                    // step.
                    if (nbTicksPourLALf > nbTicksPourLeTir && !IsDernierTir)
                    {
                        for (int i = (nbTicksPourLALf - nbTicksPourLeTir); i > 0; i--)
                        {
                            Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastEtat());
                        }
                        nbTicksPourLeTir = nbTicksPourLALf;
                    }

                    FaireLancersFrancs.RemettreToutLeMondeALaMemePosition(nbTicksPourLeTir, false, Parent, _joueurQuiTireLesLancers, IsDernierTir, attaquantsQuiVontAuRebond, defenseursQuiVontAuRebond);
                    //Le panier a bien été marqué
                    Parent.AjouterAnnonceArbitre(Parent.RechercherLArbitreLePlusProcheDeLaBalle(), new AnnoncerPanierReussi(1));
                }
                // Outside the simulation check, so stats are flushed in both modes.
                AjouterLesStatistiques();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        protected override Commentaire GetCommentaire()
        {
            // The text needs a pending stat with Points > 0 whenever it contains #, because
            // FirstOrDefault gives no entry otherwise. It is called from inside the arc loop of
            // CalculerTrajectoireTirs.
            string texte = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(261, 290));
            if (texte.Contains("#"))
            {
                Byte rangEquipe = Parent.GetRangEquipeQuiALaBalle();
                Int32 idJoueurQuiSaisitLaRebo = StatsPendings.Where(u => u.Stats.Points > 0).FirstOrDefault().IdJoueur;
                texte = texte.Replace("#", Parent.Equipes[rangEquipe].Joueurs[Parent.Equipes[rangEquipe].RechercherRangJoueurAPartirDeLId(idJoueurQuiSaisitLaRebo)].ObjetJoueur.EtatCivil.Joueur_nom);
            }

            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), (Int32)Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, texte);
        }

        /// <summary>
        /// Builds the ball path in three stages and returns the sum of their tick counts: release,
        /// arc and drop under the rim.
        /// </summary>
        public Int32 CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite)
        {
            Int32 nbTicksAjoutees = 0;
            Int32 nbTicksPourTirLF = 0;
            Int32 nbTicksPourCloche = 0;
            try
            {
                Position position = BallonDuMatch.GetLastPosition();
                IElementAction eA = null;
                var rangEquipeJoueurQuiTire = Parent.GetRangEquipeQuiALaBalle();
                if (eA == null)
                {
                    eA = new TirLancerFranc(Parent.Equipes[rangEquipeJoueurQuiTire].Joueurs[_joueurQuiTireLesLancers - 1], Parent, droite);
                }

                var joueurQuiTire = Parent.Equipes[rangEquipeJoueurQuiTire].Joueurs[_joueurQuiTireLesLancers - 1];
                // The release point depends on the chosen animation, the shooter's last position,
                // the target basket and the shooter's scale.
                var positionHanche = Representations_CONSTANTES.GetPositionBalleFromTirLF(eA._AnimationChoisie, joueurQuiTire.GetLastPosition(), Parent.GetPositionCible(droite), joueurQuiTire.CoefficientScale);

                // The ball reaches the release point in as many ticks as the animation's frame
                // count converts to.
                nbTicksAjoutees = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(eA._AnimationChoisie.Item2);

                double X2 = positionHanche.X;
                double Y2 = positionHanche.Y;
                double Z2 = positionHanche.Z;

                double X1 = position.X;
                double Y1 = position.Y;
                double Z1 = position.Z;


                // Line through the start and release points: the slope is diffY/diffX, forced to 0
                // when either difference is 0, and Offset1 is the intercept.
                double diffY = Y2 - Y1;
                double diffX = X2 - X1;
                double pente = 0.00;
                if ((diffX == 0) || (diffY == 0))
                {
                    pente = 0;
                }
                else
                {
                    pente = diffY / diffX;
                }
                double Offset1 = Y1 - pente * X1;

                double distance1 = 0.00;
                double X = 0.00;
                double Y = 0.00;
                double Z = Z2;

                double tempsEnMillisecondes = 0.00;

                double XSuivant = 0.00;
                double YSuivant = 0.00;
                double ZSuivant = 0.00;
                double dif1 = (X2 - X1) * (X2 - X1);
                double dif2 = (Y2 - Y1) * (Y2 - Y1);
                double distance = Math.Sqrt(dif1 + dif2);

                // distance1 is the step per tick. SinPente1 = step / sqrt(1 + slope²) is the X
                // advance that moves one step along the line. For example, a step of 0.3 with
                // slope 0.75 gives 0.3/1.25 = 0.24 in X and 0.18 in Y.
                distance1 = distance / nbTicksAjoutees;

                double pente1 = 1 + pente * pente;
                pente1 = Math.Sqrt(pente1);
                double SinPente1 = distance1 / pente1;

                for (int i = 1; i <= nbTicksAjoutees; i++)
                {
                    // The first tick starts from the ball's position. Z is set to the release
                    // height on every tick.
                    if (i == 1)
                    {
                        XSuivant = X1;
                        YSuivant = Y1;
                        ZSuivant = Z1;
                    }
                    else
                    {
                        XSuivant = X;
                        YSuivant = Y;
                        ZSuivant = Z;
                    }
                    Z = Z2;

                    if (X2 < X1)
                    {
                        X = XSuivant - SinPente1;
                        Y = (pente * X + Offset1);
                    }
                    else
                    {
                        // A vertical line (diffX 0) moves only along Y, in the direction of the
                        // release point. When only diffY is 0, the slope is 0 and Y stays
                        // constant.
                        if (diffX == 0)
                        {
                            X = XSuivant;
                            if (Y2 > Y1)
                            {
                                Y = YSuivant + SinPente1;
                            }
                            else
                            {
                                Y = YSuivant - SinPente1;
                            }
                        }
                        else
                        {
                            X = XSuivant + SinPente1;
                            Y = (pente * X + Offset1);
                        }
                    }

                    // The last tick snaps exactly to the release point so rounding drift does not
                    // carry into the arc.
                    if (i == nbTicksAjoutees)
                    {
                        X = positionHanche.X;
                        Y = positionHanche.Y;
                        Z = positionHanche.Z;
                    }

                    BallonDuMatch.AjouterPosition(new Position(X, Y, Z), 0.7, (byte)2, false, joueurQuiTire.Representation3D);
                }

                position = new Position(BallonDuMatch.GetLastPosition());
                Position positionCible = new Position(Parent.GetPositionCible(droite));
                diffY = (positionCible.Y - position.Y);
                diffX = (positionCible.X - position.X);
                dif1 = (positionCible.X - position.X) * (positionCible.X - position.X);
                dif2 = (positionCible.Y - position.Y) * (positionCible.Y - position.Y);
                distance = Math.Sqrt(dif1 + dif2);

                // The step comes from the shot speed for the horizontal distance, and the tick
                // count is rounded up. For example, 4.5 m at 0.3 m per tick gives 15 ticks.
                distance1 = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(distance));

                nbTicksPourCloche = Convert.ToInt32(Math.Ceiling(distance / distance1));
                pente = 0.00;
                if ((diffX == 0) || (diffY == 0))
                {
                    pente = 0;
                }
                else
                {
                    pente = diffY / diffX;
                }

                Offset1 = position.Y - pente * position.X;


                double hauteurMaximum = 55;
                // The arc height grows with distance and is clamped to [3.5, 6.5]. For example,
                // 4.5 m gives 0.2108×4.5+3.427 ≈ 4.38.
                double hauteurCloche = 0.2108 * distance + 3.427;
                if (hauteurCloche < 3.5)
                    hauteurCloche = 3.5;
                else if (hauteurCloche > 6.5)
                    hauteurCloche = 6.5;
                // POint 0
                int T = 100;
                double y0 = position.Z;

                // Calcul de la cloche
                double c = ((((T * T) / (hauteurMaximum * hauteurMaximum)) * (hauteurCloche - y0)) + (y0 - positionCible.Z)) / ((T * T) / hauteurMaximum - T);
                double a = ((positionCible.Z) - (c * T) - (y0)) / (T * T);


                X = 0.00; Y = 0.00;
                double XPrecedent = 0.00;
                double YPrecedent = 0.00;

                pente1 = 1 + pente * pente;
                pente1 = Math.Sqrt(pente1);
                SinPente1 = distance1 / pente1;

                // Tir vers le panier
                for (int i = 1; i < nbTicksPourCloche; i++)
                {
                    if (i == 1)
                    {
                        XPrecedent = position.X;
                        YPrecedent = position.Y;
                    }
                    else
                    {
                        XPrecedent = X;
                        YPrecedent = Y;
                    }

                    if (positionCible.X < position.X)
                    {
                        X = XPrecedent - SinPente1;
                        Y = (pente * X + Offset1);
                    }
                    else
                    {
                        if (diffX == 0)
                        {
                            X = XPrecedent;
                            if (positionCible.Y > position.Y)
                            {
                                Y = YPrecedent + SinPente1;
                            }
                            else
                            {
                                Y = YPrecedent - SinPente1;
                            }
                        }
                        else
                        {
                            X = XPrecedent + SinPente1;
                            Y = (pente * X + Offset1);
                        }
                    }

                    // Si sa position depasse sa position (en négatif sur l'axe des X), on le replace à sa position
                    if (droite)
                    {
                        if (X > positionCible.X)
                        {
                            X = positionCible.X;
                        }
                    }
                    else
                    {
                        if (X < positionCible.X)
                        {
                            X = positionCible.X;
                        }
                    }

                    tempsEnMillisecondes = 1;

                    // p = 100·i/n; beyond 96 % of the flight, Z is forced to 3.05.
                    double pourcentageCloche = ((100.0 * i) / (nbTicksPourCloche));

                    Z = (a * pourcentageCloche * pourcentageCloche) + (c * pourcentageCloche) + y0;

                    if (pourcentageCloche > 96)
                    {
                        Z = 3.05;
                    }

                    BallonDuMatch.AjouterPosition(new Position(X, Y, Z), tempsEnMillisecondes, (byte)2, true, null);
                    // The commentary is added once: at tick n-2 when n > 2, otherwise at tick 1.
                    // For example, n = 15 gives tick 13; with n = 1 the loop does not run, so no
                    // commentary is added.
                    if (nbTicksPourCloche - 2 > 0 && i == nbTicksPourCloche - 2 || nbTicksPourCloche - 2 <= 0 && i == 1)
                    {
                        Parent.Score.AjouterUnCommentaire(GetCommentaire());
                    }
                }

                // Tir réussi
                BallonDuMatch.AjouterPosition(new Position(positionCible), 0.7, (byte)2, true, null);
                // Made-basket sound at the ball's current frame, followed by the hall-state update
                // for the team holding the ball.
                Parent.AjouterUnBruitage(BallonDuMatch.GetEnCours(), Bruitage.TypeDeBruitage.PANIER_REUSSI, null);


                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnLFReussi(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());


                // The drop under the rim uses the shot speed for a distance of 8, falls to a
                // height of 0.35 in equal steps and ends with one extra point at 0.35. For
                // example, a 2.7 drop at 0.5 per tick gives 6 steps of 0.45.
                distance1 = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitesseTirFromDistance(8));


                Position positionCourte = new Position(positionCible.X, positionCible.Y, 0.35);

                distance = Position.RetourneDistanceEntreDeuxPositionsZ(positionCible, positionCourte);
                nbTicksPourTirLF = Convert.ToInt32(Math.Ceiling(distance / distance1));
                double SinPenteMoyen = distance / nbTicksPourTirLF;

                Z1 = positionCible.Z;
                for (int i = 1; i <= nbTicksPourTirLF; i++)
                {
                    double ZSuivant1 = Z1 - SinPenteMoyen;
                    BallonDuMatch.AjouterPosition(new Position(positionCible.X, positionCible.Y, ZSuivant1), 0.7, (byte)2, true, null);
                    Z1 = ZSuivant1;
                }
                BallonDuMatch.AjouterPosition(new Position(positionCible.X, positionCible.Y, positionCourte.Z), 0.7, (byte)2, true, null);


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }
            // The sum of the release, arc and drop tick counts; GererPositions uses it to time the
            // player repositioning.
            return (nbTicksAjoutees + nbTicksPourTirLF + nbTicksPourCloche);
        }
    }
}
