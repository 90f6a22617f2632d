/*
 * Moves the referee while he carries the ball. It reuses the movement loop of
 * DeplacementSansBallonArbitre and overrides only the ball hook, so on each tick the ball is
 * placed from the referee's newly computed position. Only the animation changes on the display
 * side, with the same speed scaling as the base movement.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// L'arbitre se déplace en portant le ballon, par exemple jusqu'au point d'une remise en jeu :
    /// le ballon suit ses mains à chaque tick.
    /// </summary>
    public class DeplacementAvecBallonArbitre : DeplacementSansBallonArbitre
    {
        public override bool DoitPossederLaBalle => true;

        public override int ValeurInteger => 171;

        public DeplacementAvecBallonArbitre()
        {
        }

        /// <summary>
        /// Passes the flag through, so a referee carrying the ball can also cut across the court or
        /// be kept around it.
        /// </summary>
        public DeplacementAvecBallonArbitre(bool puis_je_aller_dans_le_terrain)
            : base(puis_je_aller_dans_le_terrain)
        {
        }

        /// <summary>
        /// Called by the base after the referee's new position is recorded, so the ball is placed
        /// from the position reached this tick, in the state eDeplacementAvecBallon.
        /// </summary>
        protected override void AjouterLaPositionDuBallon(ReqFaitTonBoulotArbitre req, Position positionArbitre)
        {
            req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(positionArbitre, req.Parent.Score.IsDroite), 0.7, Ballon.BallonEtatUID.eDeplacementAvecBallon, false, req.ArbitreConcerne.Representation3D);
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // The playback rate is the speed in m/s divided by 3.2: a code giving 3.2 m/s plays at
            // 1.0, and one giving 6.4 m/s plays at 2.0.
            return new AnimationToDisplay(Arbitres_CONSTANTES.CourirAvecBallon, (float)(Systemes_CONSTANTES.GetVitesseMs(VitesseDeDeplacement) / 3.2), new Position(PositionAAtteindre));
        }

        public override string ToString()
        {
            return "referee moves with the ball";
        }
    }
}
