/*
 * Ends a match: on the parent match, it sets the match state to the end-of-match menu value and
 * then marks the score as finished, logging any exception to monitoring instead of throwing it.
 */
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class FinDuMatch : ActionFuture
    {

        public FinDuMatch(MatchJoue _parent) : base(_parent) { }

        public override void MettreEnPlaceLAction()
        {
            try
            {
                Parent.EtatDuMatch = LibCONSTANTES.Systemes.MENU_MATCH.A_LA_FIN_DUN_MATCH;

                Parent.Score.IsMatchTermine = true;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
