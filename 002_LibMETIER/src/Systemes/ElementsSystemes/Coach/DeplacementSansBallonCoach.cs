/*
 * Walks the coach toward PositionAAtteindre. Each played tick takes one step from
 * GetPositionDeplacementCoach and records it with the target as where he looks. The walk ends,
 * with the end events, on the tick whose step lands acceptably close. No fatigue is charged. In a
 * fast match the inherited FaisTonBoulotRapidement runs one such tick and then marks the walk
 * reached.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach marche jusqu'à une position devant son banc.
    /// </summary>
    public class DeplacementSansBallonCoach : FondamentalCoach
    {
        /// <summary>
        /// Where the walk ends; also where the coach looks while walking.
        /// </summary>
        public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Code de vitesse de déplacement (Systemes_CONSTANTES.GetVitesseMs).
        /// </summary>
        public byte VitesseDeDeplacement { get; set; }

        public override bool EstCeQuIlYaUnDeplacementDansLAction => true;

        public override int ValeurInteger => 184;

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotCoach req = (ReqFaitTonBoulotCoach)requete;
            RepFaitTonBoulot rep = base.FaisTonBoulot(req);
            try
            {
                // A pending previous action repeats the coach's last state without moving him.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.CoachConcerne.AjouterPosition(req.CoachConcerne.GetLastEtat());
                }
                else
                {
                    Position prochainePosition = Position_Utils.GetPositionDeplacementCoach(req, PositionAAtteindre, VitesseDeDeplacement, true);
                    req.CoachConcerne.AjouterPosition(prochainePosition, new Position(PositionAAtteindre), this);
                    NombreIterations++;
                    // Arrival is checked after the step, so the last moving tick is also the
                    // ending one.
                    if (Position_Utils.IsPositionAcceptable(PositionAAtteindre, prochainePosition))
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // The estimated path and the duration both use the step length of the speed code in a
            // straight line.
            return PositionsEnLigneDroite(_positionInitiale, PositionAAtteindre, Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement));
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            return NombreDeTicksEnLigneDroite(_positionInitiale, PositionAAtteindre, Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Walking pose at a fixed playback rate, whatever the speed code.
            return new AnimationToDisplay(Representations_CONSTANTES.MarcheSansBallon, 1f, new Position(PositionAAtteindre));
        }

        public override string ToString()
        {
            return "coach walks";
        }
    }
}
