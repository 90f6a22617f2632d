/*
 * The coach sits down as a gesture. FaireUnGeste keeps him in place for the length of the
 * animation, then marks him seated and dates it with the ball's GetEnCours.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach se rassoit sur son banc.
    /// </summary>
    public class SAsseoirCoach : FondamentalCoach
    {
        public override int ValeurInteger => 183;

        public SAsseoirCoach()
        {
            _AnimationChoisie = Representations_CONSTANTES.CoachSAsseoir;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The effect runs once, on the tick the animation ends.
            return FaireUnGeste(requete, req =>
            {
                req.CoachConcerne.IsCoachSittingNow = true;
                req.CoachConcerne.LastEnCoursSitting = req.Parent.BallonDuMatch.GetEnCours();
            });
        }

        public override string ToString()
        {
            return "coach sits down";
        }
    }
}
