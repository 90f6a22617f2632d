/*
 * After a shot, gives the loose ball to the player in JoueurQuiAttrappeLaBalle. The ball gets a
 * straight ground path up to that player, everyone's positions are re-synced over the same number
 * of cycles, and a system is chosen for the next possession. Objectives are then cleared. The ball
 * goes to player 1, through a linked pass and reception unless he is the catcher himself, and the
 * match then sets up bringing the ball up with the chosen system.
 */
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class SuiteTirContreDefensif : ActionFuture      
    {
        /// <summary>
        /// One-based number of the catcher in the team at index
        /// RangEquipeDuJoueurQuiAttrappeLaBalle of Parent.Equipes.
        /// </summary>
        public int JoueurQuiAttrappeLaBalle { get; set; }
        public int RangEquipeDuJoueurQuiAttrappeLaBalle { get; set; } 

        public SuiteTirContreDefensif(MatchJoue _parent) :base(_parent)
        {
        }

        /// <summary>
        /// The trajectory is built and positions re-synced before the system is searched for, and
        /// the search runs before objectives are cleared. MettreEnPlaceLaMonteeDeBalle then
        /// receives the system that was found.
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                GererPositions();
                Systeme SystemeCalcule = Parent.ChercherUnSystemeAAppliquer();

                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // Player 1 (index 0) ends up with the ball. Any other catcher waits a strict 500
                // ms, then makes a ground pass to number 1, who waits 2000 ms and receives the
                // pass matched by the shared guid.
                if (JoueurQuiAttrappeLaBalle != 1)
                {
                    string guid = Guid.NewGuid().ToString();

                    #region Attrapeur
                    Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[JoueurQuiAttrappeLaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon { UnCommentaireEstIlPossible = false, DureeAttenteEnMs = 500, AttenteEffectueeEnMs = 0, IsAttenteStricte = true }
                    });

                    Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[JoueurQuiAttrappeLaBalle - 1].AjouterObjectifARealiser(new ObjectifARealiser
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Passe { DestinatairePasse = 1, GuidPasse = guid, TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre}
                    });
                    #endregion

                    #region Destinataire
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
                    // The catcher is already player 1, so he only holds the ball for a strict 350
                    // ms.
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
                int nbCycles = CalculerTrajectoireSuiteContre(Parent.BallonDuMatch, Parent.Score.IsDroite);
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
        /// Appends ball positions from the ball's last position to the catcher and returns how many
        /// steps were added before the final point, or 0 if it fails before computing them. The
        /// target is the ball spot taken from the catcher's position, shifted by 0.35 on X and on
        /// Y. Each step is MetreParCycle long, so a distance of 5 at 0.5 per cycle gives ceil(10) =
        /// 10 steps. Because of the ceiling, the last step can overshoot, and the loop is followed
        /// by an exact point at p2. A zero distance gives 0 steps and only that final point.
        /// </summary>
        public int CalculerTrajectoireSuiteContre(Ballon BallonDuMatch, bool droite)
        {
            int nombreCycles = 0;

            try
            {
                Position p1 = BallonDuMatch.GetLastPosition();
                JoueurMatchJoue joueurMatchJoueur = Parent.Equipes[RangEquipeDuJoueurQuiAttrappeLaBalle].Joueurs[JoueurQuiAttrappeLaBalle - 1];
                Position p2 = Ballon.GetPositionBalleFromJoueur(joueurMatchJoueur.GetLastPosition(), droite);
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
                // A path with no X change would divide by zero, so the slope is forced to 0 and
                // the vertical branch below moves along Y instead. A path with no Y change has
                // slope 0 anyway.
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

                // X step that makes each step MetreParCycle long along the line: dx = m / sqrt(1 +
                // a²) and dy = a·dx. With a = 0.75 the root is 1.25, so dx = 0.8m and dy = 0.6m,
                // which gives a length of m.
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
                    // The leftward test comes first. A vertical path goes to the second branch,
                    // which moves Y by the full MetreParCycle towards p2, since valeurDeXLe equals
                    // MetreParCycle when a is 0.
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

                    // Ball size follows the rebound curve at the percentage of the path done,
                    // scaled by 0.7 and divided by 100.
                    double taille = 0.7 * Tir.Taille_Balle_Rebond(100.0 * i / nombreCycles, distanceEntreDeuxPositions) / 100;

                    // Intermediate points are on the ground, with true as the flag and no player
                    // attached. The final point below instead passes false and the catcher's
                    // Representation3D.
                    BallonDuMatch.AjouterPosition(new Position(xi, yi), taille, Ballon.BallonEtatUID.eAuSol, true, null);
                }

                //sur le dernier point, il a la possibilité d'être attrapé
                BallonDuMatch.AjouterPosition(new Position(p2.X, p2.Y), 0.7, Ballon.BallonEtatUID.eAuSol, false, joueurMatchJoueur.Representation3D);
               
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return nombreCycles;
        }
    }
}
