/*
 * Moves the referee towards PositionAAtteindre while he watches the ball. On each tick with no
 * previous action, Position_Utils computes the next step from the speed code and from whether he
 * may cross the court. That step is recorded facing the ball, then passed to a virtual hook that
 * subclasses use to move the ball. The movement ends once Position_Utils accepts the step as close
 * enough to the target. Duration and position estimates assume a straight line at the chosen
 * speed.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// L'arbitre court jusqu'à une position en suivant le jeu des yeux : par le plus court chemin
    /// quand il peut traverser le terrain, sinon en le contournant.
    /// </summary>
    public class DeplacementSansBallonArbitre : FondamentalArbitre
    {
        /// <summary>
        /// Must be set before the first tick: FaisTonBoulot, the estimates and the animation all
        /// read it.
        /// </summary>
        public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Code de vitesse de déplacement (Systemes_CONSTANTES.GetVitesseMs).
        /// </summary>
        public byte VitesseDeDeplacement { get; set; }

        /// <summary>
        /// Vrai quand l'arbitre peut couper par le terrain.
        /// </summary>
        public bool PuisJeAllerDansLeTerrain { get; set; }

        public override bool DoitPossederLaBalle => false;

        public override bool EstCeQuIlYaUnDeplacementDansLAction => true;

        public override int ValeurInteger => 170;

        /// <summary>
        /// Leaves PuisJeAllerDansLeTerrain false and VitesseDeDeplacement at 0 unless they are set
        /// afterwards.
        /// </summary>
        public DeplacementSansBallonArbitre()
        {
        }

        public DeplacementSansBallonArbitre(bool puis_je_aller_dans_le_terrain)
        {
            this.PuisJeAllerDansLeTerrain = puis_je_aller_dans_le_terrain;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            // The base creates the response; IsAtteint is set on it only when the target is
            // reached.
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                // While a previous action is pending, the last state is replayed, and neither the
                // step nor NombreIterations advances.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    // The next step comes from Position_Utils, using the target, the speed code
                    // and the crossing flag, rather than from a straight-line step here.
                    Position prochainePosition = Position_Utils.GetPositionDeplacementArbitre(req, PositionAAtteindre, VitesseDeDeplacement, PuisJeAllerDansLeTerrain);
                    req.ArbitreConcerne.AjouterPosition(prochainePosition, new Position(req.Parent.BallonDuMatch.GetLastPosition()), this);
                    // Runs after the referee's own position is added, so an overriding hook sees
                    // this tick's position; here the hook does nothing.
                    AjouterLaPositionDuBallon(req, prochainePosition);
                    NombreIterations++;
                    // Arrival is judged by Position_Utils.IsPositionAcceptable on the new step,
                    // and the end events fire on that same tick.
                    if (Position_Utils.IsPositionAcceptable(PositionAAtteindre, prochainePosition))
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                // A failing step is logged and skipped, and the response returns without
                // IsAtteint, so movement is retried on the next tick.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        /// <summary>
        /// Sans ballon, l'arbitre ne le déplace pas.
        /// </summary>
        protected virtual void AjouterLaPositionDuBallon(ReqFaitTonBoulotArbitre req, Position positionArbitre)
        {
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Estimates use a straight line at the norm for the speed code, even when the real
            // path goes around the court, so the real route can be longer.
            return PositionsEnLigneDroite(_positionInitiale, PositionAAtteindre, Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement));
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Tick count for that same straight line, so it can differ from the ticks the detour
            // actually takes.
            return NombreDeTicksEnLigneDroite(_positionInitiale, PositionAAtteindre, Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // The playback rate is GetVitesseMs divided by 3.2, for example 3.2 m/s gives 1.0, and
            // the referee faces the target.
            return new AnimationToDisplay(Arbitres_CONSTANTES.Courir, (float)(Systemes_CONSTANTES.GetVitesseMs(VitesseDeDeplacement) / 3.2), new Position(PositionAAtteindre));
        }

        public override string ToString()
        {
            return "referee moves";
        }
    }
}
