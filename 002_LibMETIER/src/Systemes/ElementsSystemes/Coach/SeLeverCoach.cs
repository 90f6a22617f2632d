/*
 * The coach stands up as a gesture. FaireUnGeste holds him for the length of the animation, then
 * clears the seated flag and dates the standing with the ball's GetEnCours.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach se lève de son banc.
    /// </summary>
    public class SeLeverCoach : FondamentalCoach
    {
        public override int ValeurInteger => 182;

        public SeLeverCoach()
        {
            _AnimationChoisie = Representations_CONSTANTES.CoachSeLever;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // Ticks during a pending previous action don't advance the gesture, so the effect can
            // come later than the animation length.
            return FaireUnGeste(requete, req =>
            {
                req.CoachConcerne.IsCoachSittingNow = false;
                req.CoachConcerne.LastEnCoursStanding = req.Parent.BallonDuMatch.GetEnCours();
            });
        }

        public override string ToString()
        {
            return "coach stands up";
        }
    }
}
