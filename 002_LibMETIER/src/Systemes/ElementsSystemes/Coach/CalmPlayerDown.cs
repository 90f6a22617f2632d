using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Matchs.Reqs;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach calme un joueur énervé.
    /// </summary>
    public class CalmPlayerDown : FondamentalCoach
    {
        /// <summary>
        /// Enervement perdu par le joueur, avant le coefficient.
        /// </summary>
        private const double ENERVEMENT_PERDU = 10.0;

        private readonly int _rangJoueur;

        public override int ValeurInteger => 186;

        public CalmPlayerDown(int rang_joueur)
        {
            _rangJoueur = rang_joueur;
            _AnimationChoisie = Representations_CONSTANTES.CoachCalmer;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            return FaireUnGeste(requete, req => CalculateCalmPlayerDown(req.Parent, req.Parent.Equipes[req.RangEquipeDuCoachConcerne].Joueurs[_rangJoueur], req.CoachConcerne, 1f));
        }

        /// <summary>
        /// L'effet du coach qui calme son joueur, multiplié par le coefficient ; il date la
        /// dernière intervention du coach.
        /// </summary>
        public static void CalculateCalmPlayerDown(MatchJoue match, JoueurMatchJoue joueur, CoachMatchJoue coach, float coefficient)
        {
            joueur.Enervement -= ENERVEMENT_PERDU * coefficient;
            coach.LastEnCoursCalmingDownPlayer = match.BallonDuMatch.GetEnCours();
        }

        public override string ToString()
        {
            return "coach calms a player down";
        }
    }
}
