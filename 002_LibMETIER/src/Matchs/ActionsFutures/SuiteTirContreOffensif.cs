/*
 * After a shot, gives the loose ball to the player in JoueurQuiAttrappeLaBalle, in the same way as
 * SuiteTirContreDefensif. A straight ground path is appended to the ball up to that player,
 * positions are re-synced over its cycle count, a system is chosen, objectives are cleared, and
 * the ball is routed to player 1 before it is brought up with that system. Unlike the defensive
 * version, the final trajectory point passes true as its flag and no player.
 */
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class SuiteTirContreOffensif : ActionFuture      
    {
        /// <summary>
        /// One-based number of the catcher; JoueurQuiAttrappeLaBalle - 1 indexes Joueurs.
        /// </summary>
        public int JoueurQuiAttrappeLaBalle { get; set; }
        /// <summary>
        /// Index into Parent.Equipes of the catcher's team; the pass and the bring-up both stay in
        /// this team.
        /// </summary>
        public int RangEquipeDuJoueurQuiAttrappeLaBalle { get; set; } 

        public SuiteTirContreOffensif(MatchJoue _parent) :base(_parent)
        {
        }

        /// <summary>
        /// The steps run in a fixed order: the ball path and the positions come first, then the
        /// system search, then clearing objectives, then queuing new ones, and finally bringing the
        /// ball up with the system found earlier.
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                GererPositions();
                Systeme SystemeCalcule = Parent.ChercherUnSystemeAAppliquer();

                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // Any catcher other than number 1 waits a strict 500 ms, then makes a ground pass
                // to number 1. Number 1 waits 2000 ms, then receives the pass carrying the same
                // guid.
                if (JoueurQuiAttrappeLaBalle != 1)
                {
                    string guid = Guid.NewGuid().ToString();
                    #region Joueur qui attrape le ballon
                    Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[JoueurQuiAttrappeLaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon { UnCommentaireEstIlPossible = false, DureeAttenteEnMs = 500, AttenteEffectueeEnMs = 0, IsAttenteStricte = true }
                    });

                    Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[JoueurQuiAttrappeLaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Passe { DestinatairePasse = 1, GuidPasse = guid, TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre }
                    });
                    #endregion

                    #region Attrapeur
                    Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreSansBallon { UnCommentaireEstIlPossible = false, DureeAttenteEnMs = 2000, AttenteEffectueeEnMs = 0, IsAttenteStricte = true }
                    });

                    Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new ReceptionPasse { ExpediteurPasse = JoueurQuiAttrappeLaBalle, GuidPasse = guid, TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre }
                    });
                    #endregion
                }
                else
                {
                    // Player 1 caught the ball himself, so he only holds it for a strict 350 ms
                    // before the bring-up.
                    Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon { UnCommentaireEstIlPossible = false, DureeAttenteEnMs = 350, AttenteEffectueeEnMs = 0, IsAttenteStricte = true }
                    });
                }
                Parent.MettreEnPlaceLaMonteeDeBalle(SystemeCalcule);
                Parent.EtatDuMatch = MatchJoue.CONSTANTE_AUCUN_EVT;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void GererPositions()
        {
            try
            {
                int nbCycles = CalculerTrajectoireAttrappageBalle(Parent.BallonDuMatch, Parent.Score.IsDroite);
                RemettreJoueursALaMemePosition(nbCycles);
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
                Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, false, Parent, true, true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Adds ball positions from the ball's last position to the catcher's ball spot, shifted by
        /// 0.35 on X and on Y, and returns the number of steps before the final point (0 if it
        /// fails early). Example: a distance of 3.2 at 0.4 per cycle gives ceil(8) = 8 steps. A
        /// zero distance gives no steps, only the final point.
        /// </summary>
        public int CalculerTrajectoireAttrappageBalle(Ballon BallonDuMatch, bool droite)
        {
            int nombreCycles = 0;

            try
            {
                Position p1 = BallonDuMatch.GetLastPosition();
                Position p2 = Ballon.GetPositionBalleFromJoueur(Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[JoueurQuiAttrappeLaBalle - 1].GetLastPosition(), droite);
                p2.X = p2.X + 0.35;
                p2.Y = p2.Y + 0.35;

                double MetreParCycle = Systemes_CONSTANTES.GetMetresParTicks(12);

                double differenceOrdonne = p2.Y - p1.Y;
                double differenceAbscisse = p2.X - p1.X;

                //on calcule d
                double abscissecarre = (p2.X - p1.X) * (p2.X - p1.X);
                double ordonnecarre = (p2.Y - p1.Y) * (p2.Y - p1.Y);

                double distanceEntreDeuxPositions = Math.Sqrt(abscissecarre + ordonnecarre);

                //on calcule nombre de cycle qu'on aura besoin
                nombreCycles = Convert.ToInt32(Math.Ceiling((double)distanceEntreDeuxPositions / MetreParCycle));

                //y = ax+b donc y1 = ax1 + b et y2 = ax2 + b
                //d'où y1-y2 = a (x1 - x2) d'où a = (y1-y2)/(x1-x2)

                double valeurDeA = 0;

                // A slope is computed only when both differences are non-zero. A vertical path
                // would divide by zero, so it gets slope 0 and is handled by the vertical branch
                // below.
                if (differenceAbscisse == 0 || differenceOrdonne == 0)
                {
                    valeurDeA = 0;
                }
                else
                {
                    valeurDeA = (double)differenceOrdonne / (double)differenceAbscisse;
                }

                double valeurDeB = p1.Y - valeurDeA * p1.X;

                double xi = 0;
                double yi = 0;

                double xi_1 = 0;
                double yi_1 = 0;

                // X step for one MetreParCycle along the line: m / sqrt(1 + a²). With a = 0 this
                // is m, so horizontal and vertical paths move a full m per step.
                double valeurDeXLe = 1 + valeurDeA * valeurDeA;
                valeurDeXLe = Math.Sqrt(valeurDeXLe);
                valeurDeXLe = MetreParCycle / valeurDeXLe;

                //Je parcours tous les points d'un bout à l'autre, en m'arrêtant à nombre de cycles
                for (int i = 1; i <= nombreCycles; i++)
                {
                    if (i == 1)
                    {
                        xi_1 = p1.X;
                        yi_1 = p1.Y;
                    }
                    else
                    {
                        xi_1 = xi;
                        yi_1 = yi;
                    }

                    // A path going towards smaller X is tested first. A vertical path moves only
                    // in Y, up or down towards p2, and any other path moves towards larger X, with
                    // Y taken from the line.
                    if (p2.X < p1.X)
                    {
                        xi = xi_1 - valeurDeXLe;
                        yi = valeurDeA * xi + valeurDeB;
                    }
                    else if (differenceAbscisse == 0)
                    {
                        xi = xi_1;
                        if (p2.Y > p1.Y)
                            yi = yi_1 + valeurDeXLe;
                        else
                            yi = yi_1 - valeurDeXLe;
                    }
                    else
                    {
                        xi = xi_1 + valeurDeXLe;
                        yi = valeurDeA * xi + valeurDeB;
                    }

                    // Apparent size from the rebound profile at progress i/nombreCycles percent,
                    // times 0.7, divided by 100.
                    double taille = 0.7 * Tir.Taille_Balle_Rebond(100.0 * i / nombreCycles, distanceEntreDeuxPositions) / 100;

                    BallonDuMatch.AjouterPosition(new Position(xi, yi), taille, Ballon.BallonEtatUID.eAuSol, true, null);
                }

                //sur le dernier point, il a la possibilité d'être attrapé
                BallonDuMatch.AjouterPosition(new Position(p2.X, p2.Y), 0.7, Ballon.BallonEtatUID.eAuSol, true, null);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return nombreCycles;
        }
    }
}
