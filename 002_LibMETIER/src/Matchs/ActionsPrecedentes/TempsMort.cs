/*
 * Handles a called timeout. It stops the clock, posts the fixed TEMPS_MORT comment, charges the
 * timeout to the requesting team and clears the request. It then puts everyone back in place and
 * restarts with a sideline inbound, setting the match state code to 2. Possession and the shot
 * clock are left unchanged.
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
    public class TempsMort : ActionTerminee
    {
        #region Constructeurs
        public TempsMort(bool isTermine, MatchJoue _parent) : base(isTermine, _parent) { }
        #endregion

        #region Methodes publiques

        public override ActionFuture FaireFinAction()
        {
            ActionFuture actionFuture = null;

            try
            {
                new StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);

                Parent.Score.AjouterUnCommentaire(GetCommentaire());

                // This bookkeeping comes before the restart action is built, so TempsMortDemande
                // is already cleared when GererPositions returns the next action.
                SOccuperDesActionsPendantLeTempsMort();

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

        private void SOccuperDesActionsPendantLeTempsMort()
        {
            try
            {
                // On enlève un temps mort à l'équipe qui l'a demandé
                Parent.Score.EnleverUnTempsMort(Parent.Score.TempsMortDemande);

                // On met à jour la valeur dans les équipes IA
                if (Parent.Score.TempsMortDemande != 15 && Parent.IsEquipeIA(Parent.Score.TempsMortDemande))
                {
                    // The team's DernierTempsMort gets the elapsed time. Only teams for which
                    // IsEquipeIA is true are updated, and the value 15 is kept out of this index
                    // lookup.
                    Parent.Equipes[Parent.Score.TempsMortDemande].DernierTempsMort = Parent.Score.TempsEcoule;
                }

                // Set whether or not the requesting team is AI; 15 is the same value the guard
                // above skips.
                Parent.Score.TempsMortDemande = 15;
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private ActionFuture GererPositions()
        {
            ActionFuture actionFuture = null;

            try
            {
                RemettreLesMemesPositions();
                // A timeout always restarts from the sideline, with no InverserPossession or
                // Reset24Secondes call as in Marcher.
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
            // A single fixed key with no random variant or player name, unlike the comments of the
            // other actions.
            string message = Localisation.GetStringFromResources("TEMPS_MORT");

            return new Commentaire(
                Parent.BallonDuMatch.GetEnCours(),
                Parent.GetRangEquipeQuiALaBalle(),
                Parent.Score.TempsEcoule,
                message);
        }

        #endregion
    }
}
