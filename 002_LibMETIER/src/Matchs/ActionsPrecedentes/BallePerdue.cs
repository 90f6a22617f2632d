/*
 * Finished action for a lost ball: ending it only sets IsTerminee back to false and returns no
 * follow-up action.
 */
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class BallePerdue : ActionTerminee
    {
        public BallePerdue(bool isTermine, MatchJoue _parent) 
            : base(isTermine, _parent)
        { }

        public override ActionFuture FaireFinAction()
        {
            IsTerminee = false;
            return null;
        }
    }
}
