/*
 * Announces a travelling with a referee gesture. During simulation, FaisTonBoulot passes the
 * offending player's last recorded position to FaireUnGeste. During display, the animation targets
 * where that player stands at the displayed tick, so the gaze follows him. The team rank is used
 * only for the text description.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// L'arbitre annonce un marcher (ou une balle perdue) par son geste, en regardant le fautif.
    /// </summary>
    public class AnnoncerMarcherArbitre : AnnonceArbitre
    {
        private readonly JoueurMatchJoue _joueurQuiMarche;
        /// <summary>
        /// Zero-based rank: ToString adds one, so rank 0 reads as team 1.
        /// </summary>
        private readonly byte _rangEquipeDuJoueur;

        public override bool DoitPossederLaBalle => false;

        public override int ValeurInteger => 175;

        public AnnoncerMarcherArbitre(JoueurMatchJoue joueur_qui_marche, byte rang_equipe_du_joueur)
        {
            _joueurQuiMarche = joueur_qui_marche;
            _rangEquipeDuJoueur = rang_equipe_du_joueur;
            // The gesture is fixed at construction; neither method changes it later.
            _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerMarcher;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // Targets the player's latest simulated position, not his position at a given tick.
            return FaireUnGeste(requete, _joueurQuiMarche.GetLastPosition());
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // The display instead reads the player's position at the tick being shown.
            return new AnimationToDisplay(_AnimationChoisie, 1f, _joueurQuiMarche.GetPositionFromTicks(match_en_cours));
        }

        public override string ToString()
        {
            return "announces a travelling of team " + (_rangEquipeDuJoueur + 1);
        }
    }
}
