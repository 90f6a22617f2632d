/*
 * Ends an interception. FaireFinAction records the comment first, then sets the match state code
 * to 0. Before that, GererPositions credits the statistics, flips possession and resets the shot
 * clock. It also repositions players and ball for a non-simulated game, updates the hall state and
 * draws the follow-up action. JoueurQuiIntercepte is a one-based index into the Joueurs list of
 * the team picked by RangEquipeDuJoueurQuiIntercepte.
 */
using System;
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class Interception : ActionTerminee
    {
        #region Attributs
        #endregion

        #region Proprietes

        public int JoueurQuiIntercepte { get; set; }
        public byte RangEquipeDuJoueurQuiIntercepte { get; set; }
        public int JoueurQuiPerdLaBalle { get; set; }

        #endregion

        #region Constructeurs
        public Interception(bool isTermine, MatchJoue _parent) : base(isTermine, _parent) { }
        #endregion

        #region Methodes publiques

        public override ActionFuture FaireFinAction()
        {
            ActionFuture actionFuture = null;

            try
            {
                // This is called before GererPositions, so the comment's ball and team-with-ball
                // values are read before possession is inverted.
                Parent.Score.AjouterUnCommentaire(GetCommentaire());
                actionFuture = GererPositions();

                Parent.EtatDuMatch = 0;
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return actionFuture;
        }

        #endregion

        #region Methodes privées
        
        private ActionFuture GererPositions()
        {
            ActionFuture actionFuture = null;

            try
            {
                // Runs before InverserPossession, so it sees possession as it stood when the ball
                // was won.
                AjouterLesStatistiques();

                Parent.Score.InverserPossession();
                new Reset24Secondes().AppliquerLEvenement(Parent);

                // Simulated games skip only the repositioning of players and ball; the hall state
                // and the next action are still computed.
                if (!Parent.IsGameSimulated)
                {
                    RemettreLesMemesPositions();
                }

                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneInterception(RangEquipeDuJoueurQuiIntercepte, Parent.BallonDuMatch.GetEnCours());

                // Next(0, 10) returns 0 to 9. Values 0 to 6 (7 chances in 10) give a ContreAttaque
                // led by the intercepting player, and 7 to 9 give a SuiteInterception.
                if (Parent.Aleatoire.Next(0, 10) < 7)
                {
                    actionFuture = new ContreAttaque(Parent)
                    {
                        JoueurQuiALaBalle = JoueurQuiIntercepte,
                        RangEquipeDuJoueurQuiALaBalle = RangEquipeDuJoueurQuiIntercepte
                    };
                }
                else
                {
                    actionFuture = new SuiteInterception(Parent)
                    {
                        JoueurQuiFaitLInterception = JoueurQuiIntercepte,
                        RangEquipeDuJoueurQuiFaitLInterception = RangEquipeDuJoueurQuiIntercepte
                    };
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return actionFuture;
        }

        private void RemettreLesMemesPositions()
        {
            // On remet tout le monde au même endroit que le porteur de balle
            try
            {
                Position_Utils.RemettreToutLeMondeALaMemePosition(1, false, Parent, true, true);
                
                // Subtracting one turns the one-based player number into the list index.
                JoueurMatchJoue joueurQuiALaBalle = Parent.Equipes[RangEquipeDuJoueurQuiIntercepte].Joueurs[JoueurQuiIntercepte-1];

                LibTRANSVERSE.Classes.Position positionAjoutee = joueurQuiALaBalle.GetLastPosition();

                // The loop runs twice (i = 0 and 1), so the same ball position derived from the
                // carrier is added two times.
                for (int i = 0; i <= 1; i++)
                {
                    Parent.BallonDuMatch.AjouterPosition(
                        Ballon.GetPositionBalleFromJoueur(positionAjoutee, Parent.Score.IsDroite),
                        0.7,
                        0,
                        false,
                        joueurQuiALaBalle.Representation3D);

                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        protected override Commentaire GetCommentaire()
        {
            // Next(141, 161) yields 141 to 160, so one of 20 resource keys is used. Each # in the
            // text becomes the intercepting player's Joueur_nom.
            string message = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(141, 161))
                                         .Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiIntercepte].Joueurs[JoueurQuiIntercepte - 1].ObjetJoueur.EtatCivil.Joueur_nom);
            return new Commentaire(
                Parent.BallonDuMatch.GetEnCours(),
                Parent.GetRangEquipeQuiALaBalle(),
                Parent.Score.TempsEcoule,
                message);
        }

        #endregion
    }
}
