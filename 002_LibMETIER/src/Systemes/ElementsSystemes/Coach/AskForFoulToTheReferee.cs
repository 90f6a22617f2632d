using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach réclame une faute à l'arbitre, et s'énerve un peu.
    /// </summary>
    public class AskForFoulToTheReferee : FondamentalCoach
    {
        /// <summary>
        /// Enervement que la réclamation coûte au coach.
        /// </summary>
        private const double ENERVEMENT_GAGNE = 2.0;

        public override int ValeurInteger => 187;

        public AskForFoulToTheReferee()
        {
            _AnimationChoisie = Representations_CONSTANTES.CoachDemanderFaute;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            return FaireUnGeste(requete, req =>
            {
                req.CoachConcerne.Enervement += ENERVEMENT_GAGNE;
                req.CoachConcerne.LastEnCoursAskForAFoulToTheReferee = req.Parent.BallonDuMatch.GetEnCours();
            });
        }

        public override string ToString()
        {
            return "coach asks the referee for a foul";
        }
    }
}
