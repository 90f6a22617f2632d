/*
 * Ends a ball loss by the player given by JoueurQuiPerdLaBalle, a one-based index into the team
 * picked by RangEquipeDuJoueurQuiPerdLaBalle. The clock is stopped and a comment naming that
 * player is recorded. Possession then goes to the other team with a fresh shot clock. Play
 * restarts with a sideline inbound, and the match state code is left at 2.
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
    public class Marcher : ActionTerminee
    {
        #region Attributs
        #endregion

        #region Proprietes

        public int JoueurQuiPerdLaBalle { get; set; }
        public int RangEquipeDuJoueurQuiPerdLaBalle { get; set; }

        #endregion

        #region Constructeurs
        public Marcher(bool isTermine, MatchJoue _parent) : base(isTermine, _parent) { }
        #endregion

        #region Methodes publiques

        public override ActionFuture FaireFinAction()
        {
            ActionFuture actionFuture = null;

            try
            {
                // The clock is stopped before anything else; Interception makes no such call.
                new StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);

                Parent.Score.AjouterUnCommentaire(GetCommentaire());

                actionFuture = GererPositions();

                Parent.EtatDuMatch = 2;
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
                // Players are regrouped before the hall state is computed. This happens in every
                // game, with no IsGameSimulated check as in Interception.
                RemettreLesMemesPositions();

                // Uses the rank of the team losing the ball, read before InverserPossession
                // changes who has it.
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneBP(RangEquipeDuJoueurQuiPerdLaBalle, Parent.BallonDuMatch.GetEnCours());
                Parent.Score.InverserPossession();

                new Reset24Secondes().AppliquerLEvenement(Parent);

                actionFuture = new RemiseEnJeuCote(Parent);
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
                Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        protected override Commentaire GetCommentaire()
        {
            // Next(361, 371) gives 361 to 370, so there are ten possible messages. The # is
            // replaced with the offending player's Joueur_nom, found with the one-based index
            // minus one.
            string message = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(361, 371))
                                         .Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiPerdLaBalle].Joueurs[JoueurQuiPerdLaBalle - 1].ObjetJoueur.EtatCivil.Joueur_nom);
            return new Commentaire(
                Parent.BallonDuMatch.GetEnCours(),
                Parent.GetRangEquipeQuiALaBalle(),
                Parent.Score.TempsEcoule,
                message);
        }

        #endregion
    }
}
