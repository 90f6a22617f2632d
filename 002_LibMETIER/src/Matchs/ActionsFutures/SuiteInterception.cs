/*
 * Sets up play after a ball interception. MettreEnPlaceLAction first puts every player back at
 * their current position for one cycle and asks the parent match for a system. It then clears
 * every player's and referee's objectives and queues new objectives so the ball ends up with
 * player 1 of the intercepting team. Finally it starts the bring-up with that system and moves the
 * match to BALLON_GARDE. Both properties must be set before the call, because they select the team
 * and the player who holds the ball. Every step logs its exceptions instead of throwing, so a
 * failure in repositioning does not stop the rest.
 */
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <summary>
    /// <para>Cette classe gère la suite d'une interception d'un ballon.</para>
    /// </summary>
    public class SuiteInterception : ActionFuture
    {

        /// <summary>
        /// 1-based number of the intercepting player; Joueurs is indexed with this value minus one,
        /// so 3 selects Joueurs[2].
        /// </summary>
        public int JoueurQuiFaitLInterception
        {
            get;
            set;
        }

        /// <summary>
        /// Index into Parent.Equipes of the team that won the ball; it is used as given, with no
        /// offset.
        /// </summary>
        public int RangEquipeDuJoueurQuiFaitLInterception
        {
            get;
            set;
        }

        public SuiteInterception(MatchJoue _parent) : base(_parent) { }

        /// <summary>
        /// Cette méthode replace les joueurs à leur place et va chercher le système à appliquer.
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                GererPositions();

                Systeme systemeAMettreEnPlace = Parent.ChercherUnSystemeAAppliquer();

                // The hand-off objectives below are queued after this reset, so the reset does not
                // wipe them.
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();

                // When the interceptor is not player 1, the ball is routed to player 1. The
                // interceptor waits 500 ms and passes along the ground, and player 1 waits up to
                // 2000 ms without the ball and then receives. For example, with interceptor 4,
                // Joueurs[3] gets the wait and the pass, and Joueurs[0] gets the wait and the
                // reception. When player 1 made the interception, that player only holds the ball
                // for 350 ms.
                if (JoueurQuiFaitLInterception != 1)
                {
                    // One guid is shared by the Passe and the ReceptionPasse objectives, so the
                    // reception is tied to this particular pass.
                    string GuidPasse = Guid.NewGuid().ToString();

                    //Le joueur orienté attend avec le ballon

                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[JoueurQuiFaitLInterception - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon()
                        {
                            AttenteEffectueeEnMs = 0,
                            DureeAttenteEnMs = 500,
                            IsAttenteStricte = true,
                            UnCommentaireEstIlPossible = false
                        }

                    });

                    //Le joueur orienté passe au joueur 1 avec le type de passe LATERALE_PLONGEANTE

                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[JoueurQuiFaitLInterception - 1].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new Passe()
                        {
                            DestinatairePasse = 1,
                            GuidPasse = GuidPasse,
                            TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre
                        }

                    });

                    //Le joueur 1 attend que son partenaire lui fasse la passe.

                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreSansBallon()
                        {
                            AttenteEffectueeEnMs = 0,
                            DureeAttenteEnMs = 2000,
                            IsAttenteStricte = true,
                            UnCommentaireEstIlPossible = false
                        }

                    });

                    //Le joueur 1 reçoit la passe.

                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new ReceptionPasse()
                        {
                            ExpediteurPasse = JoueurQuiFaitLInterception,
                            GuidPasse = GuidPasse,
                            TypePasse = (byte)Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre
                        }

                    });

                }
                else
                {
                    //Le joueur 1 attend avec le ballon.

                    Parent.Equipes[RangEquipeDuJoueurQuiFaitLInterception].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        EstAtteint = false,
                        ElementDESystemeAAccomplir = new AttendreAvecBallon()
                        {
                            AttenteEffectueeEnMs = 0,
                            DureeAttenteEnMs = 350,
                            IsAttenteStricte = true,
                            UnCommentaireEstIlPossible = false
                        }

                    });
                }

                // The bring-up uses the system chosen before the reset, and it starts only once
                // the hand-off objectives are queued.
                Parent.MettreEnPlaceLaMonteeDeBalle(systemeAMettreEnPlace);

                Parent.EtatDuMatch = MENU_MATCH.BALLON_GARDE;
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Cette méthode repositionne les joueurs à leurs position en cours
        /// </summary>
        private void GererPositions()
        {
            try
            {
                // Repositioning covers a single cycle.
                RemettreJoueursALaMemePosition(1);
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Cette méthode repositionne les joueurs à leur position en cours.
        /// </summary>
        /// <param name="nb_cycles"></param>
        private void RemettreJoueursALaMemePosition(int nb_cycles)
        {
            try
            {
                // Delegates to Position_Utils with the cycle count and the parent match, passing
                // all three boolean flags as true.
                Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles, true, Parent, true, true);
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

    }
}
