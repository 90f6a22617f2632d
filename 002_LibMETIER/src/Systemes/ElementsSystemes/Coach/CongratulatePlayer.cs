using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Matchs.Reqs;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach félicite un de ses joueurs : le joueur gagne du moral et se calme un peu.
    /// </summary>
    public class CongratulatePlayer : FondamentalCoach
    {
        /// <summary>
        /// Moral gagné et énervement perdu par le joueur félicité, avant le coefficient.
        /// </summary>
        private const double MORAL_GAGNE = 2.0;
        private const double ENERVEMENT_PERDU = 3.0;

        private readonly int _rangJoueur;

        public override int ValeurInteger => 185;

        public CongratulatePlayer(int rang_joueur)
        {
            _rangJoueur = rang_joueur;
            _AnimationChoisie = Representations_CONSTANTES.CoachFeliciter;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            return FaireUnGeste(requete, req => CalculateCongratulatePlayer(req.Parent, req.Parent.Equipes[req.RangEquipeDuCoachConcerne].Joueurs[_rangJoueur], req.CoachConcerne, 1f));
        }

        /// <summary>
        /// L'effet des félicitations, multiplié par le coefficient ; il date la dernière
        /// félicitation du coach.
        /// </summary>
        public static void CalculateCongratulatePlayer(MatchJoue match, JoueurMatchJoue joueur, CoachMatchJoue coach, float coefficient)
        {
            joueur.Moral += MORAL_GAGNE * coefficient;
            joueur.Enervement -= ENERVEMENT_PERDU * coefficient;
            coach.LastEnCoursCongratulatingPlayer = match.BallonDuMatch.GetEnCours();
        }

        public override string ToString()
        {
            return "coach congratulates a player";
        }
    }
}
