/*
 * Announces a double dribble by gesturing towards the ball. The simulation aims at the ball's last
 * recorded position. The display aims at the ball's position at the shown tick, so the referee
 * tracks the ball wherever it moves.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// L'arbitre annonce une reprise de dribble par son geste, en suivant le ballon.
    /// </summary>
    public class AnnoncerRepriseDeDribblesArbitre : AnnonceArbitre
    {
        public override bool DoitPossederLaBalle => false;

        public override int ValeurInteger => 178;

        public AnnoncerRepriseDeDribblesArbitre()
        {
            _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerRepriseDeDribbles;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // Wraps the ball's latest simulated position in a new Position for the gesture target.
            return FaireUnGeste(requete, new Position(requete.Parent.BallonDuMatch.GetLastPosition()));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Reads the ball at the displayed tick rather than its last position, so replays match
            // each frame.
            return new AnimationToDisplay(_AnimationChoisie, 1f, new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours)));
        }

        public override string ToString()
        {
            return "announces a double dribble";
        }
    }
}
