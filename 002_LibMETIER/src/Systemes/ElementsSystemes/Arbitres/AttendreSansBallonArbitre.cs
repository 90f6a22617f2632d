/*
 * Keeps the referee on the spot without the ball for a fixed time. On each tick with no previous
 * action, his position is re-added facing the ball's last position and one tick interval is added
 * to the elapsed time. He finishes once the elapsed time reaches DureeAttenteEnMs. Estimates
 * repeat the starting point for each tick of that duration.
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
    /// L'arbitre attend sur place en suivant le ballon des yeux, pendant la durée donnée.
    /// </summary>
    public class AttendreSansBallonArbitre : FondamentalArbitre
    {
        /// <summary>
        /// Accumulates INTERVAL_TICK per processed tick; it is not reset by this class, so a reused
        /// instance resumes from the earlier total.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// A zero or negative duration ends the wait on the first processed tick.
        /// </summary>
        public double DureeAttenteEnMs { get; set; }

        /// <summary>
        /// Une attente stricte ne doit pas être écourtée par celui qui donne les objectifs.
        /// </summary>
        public bool IsAttenteStricte { get; set; }

        public override bool DoitPossederLaBalle => false;

        public override int ValeurInteger => 172;

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            // The base builds the response; only IsAtteint is changed below.
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                // With a pending previous action the last state is repeated unchanged and no time
                // is counted, so the wait is suspended rather than shortened.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    // Same position as the previous tick, with the gaze set on the ball's latest
                    // position so the head follows play.
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), new Position(req.Parent.BallonDuMatch.GetLastPosition()), this);
                    NombreIterations++;
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // The check runs after the increment. With a 100 ms tick, a 300 ms wait
                    // completes on the third tick.
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged, and the response goes back without IsAtteint, so the wait
                // continues on later ticks.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();
            // The loop is inclusive: a 3-tick duration yields 4 samples of the starting point.
            for (int i = 0; i <= DureeElementEnTicks(_positionInitiale); i++)
            {
                positions[0].Add(_positionInitiale.X);
                positions[1].Add(_positionInitiale.Y);
            }
            return positions;
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Math.Ceiling counts a partial tick as a full one, for example 250 ms / 100 ms gives
            // 3.
            return Convert.ToInt32(Math.Ceiling(DureeAttenteEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Faces the ball at the displayed tick, matching the gaze given during simulation.
            return new AnimationToDisplay(Arbitres_CONSTANTES.AttendreSansBallon, 1f, new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours)));
        }

        public override string ToString()
        {
            return "referee waits";
        }
    }
}
