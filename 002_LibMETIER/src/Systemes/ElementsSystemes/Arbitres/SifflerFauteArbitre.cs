using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// Coup de sifflet pour une faute : l'arbitre siffle en regardant le joueur fautif, où qu'il
    /// soit au tick affiché.
    /// </summary>
    public class SifflerFauteArbitre : SifflerArbitre
    {
        private readonly JoueurMatchJoue _joueurConcerne;

        public override int ValeurInteger => 174;

        public SifflerFauteArbitre(JoueurMatchJoue joueur_concerne)
            : base(joueur_concerne.GetLastPosition())
        {
            _joueurConcerne = joueur_concerne;
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(Arbitres_CONSTANTES.Siffler, 1f, _joueurConcerne.GetPositionFromTicks(match_en_cours));
        }

        public override string ToString()
        {
            return "Referee Whistle a foul";
        }
    }
}
