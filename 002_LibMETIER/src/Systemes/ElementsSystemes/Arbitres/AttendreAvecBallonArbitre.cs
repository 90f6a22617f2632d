/*
 * Keeps the referee standing still, holding the ball. On each tick with no previous action, it
 * re-adds his current position, facing either the given position or the target basket of the side
 * in possession. It puts the ball in his hands and adds one tick interval to the elapsed time. It
 * finishes when the awaited objective is reached or, without an objective, once the elapsed time
 * meets the duration. Estimates assume the referee never moves, for the duration alone.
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
    /// L'arbitre attend sur place avec le ballon, en regardant la position donnée : jusqu'à ce
    /// qu'un autre objectif soit atteint (un joueur ou un arbitre en place), sinon pendant la durée
    /// donnée.
    /// </summary>
    public class AttendreAvecBallonArbitre : FondamentalArbitre
    {
        /// <summary>
        /// Null when built with the parameterless constructor; both FaisTonBoulot and the animation
        /// then fall back to GetPositionCible for the side in possession.
        /// </summary>
        private Position _positionARegarder;

        /// <summary>
        /// Grows by INTERVAL_TICK on each processed tick and is never reset here, so reusing an
        /// instance carries the earlier wait over.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// Only ends the wait when ObjectifAAttendre is null, but always drives
        /// DureeElementEnTicks.
        /// </summary>
        public double DureeAttenteEnMs { get; set; }

        public bool IsAttenteStricte { get; set; }

        /// <summary>
        /// L'objectif dont l'arbitre attend la fin ; null pour une attente à durée.
        /// </summary>
        public ObjectifARealiser ObjectifAAttendre { get; set; }

        public override bool DoitPossederLaBalle => true;

        public override int ValeurInteger => 173;

        public AttendreAvecBallonArbitre()
        {
        }

        public AttendreAvecBallonArbitre(Position position_a_regarder)
        {
            _positionARegarder = position_a_regarder;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            // The base call builds the response; this method only sets IsAtteint on it.
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                // While a previous action is pending, the referee repeats his last state and the
                // counters stay still, which pauses the wait.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    Position position = req.ArbitreConcerne.GetLastPosition();
                    // Stays on the same spot; only the facing direction is set, with the given
                    // position taking priority over the target basket.
                    req.ArbitreConcerne.AjouterPosition(position, _positionARegarder ?? req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    // The ball is derived from the referee's position in the state eSansAction, so
                    // it stays in his hands for every tick of the wait.
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(position, req.Parent.Score.IsDroite), 0.7, Ballon.BallonEtatUID.eSansAction, false, req.ArbitreConcerne.Representation3D);
                    NombreIterations++;
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // An objective takes priority over the duration. For example, with a 100 ms
                    // tick and a 250 ms duration, the wait ends on the third tick (300 ≥ 250).
                    bool attenteFinie = ObjectifAAttendre != null ? ObjectifAAttendre.EstAtteint : AttenteEffectueeEnMs >= DureeAttenteEnMs;
                    if (attenteFinie)
                    {
                        rep.IsAtteint = true;
                        // End-of-task events run only on the tick that completes the wait.
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed; the response is still returned, with
                // IsAtteint left unset unless it was already set.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();
            // The bound is inclusive, so N ticks give N + 1 identical samples, including the
            // starting point.
            for (int i = 0; i <= DureeElementEnTicks(_positionInitiale); i++)
            {
                positions[0].Add(_positionInitiale.X);
                positions[1].Add(_positionInitiale.Y);
            }
            return positions;
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Rounds up, so 250 ms with a 100 ms tick gives 3 ticks; any awaited objective is
            // ignored here.
            return Convert.ToInt32(Math.Ceiling(DureeAttenteEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(Arbitres_CONSTANTES.AttendreAvecBallon, 1f, _positionARegarder ?? matchParent.GetPositionCible(matchParent.Score.IsDroite));
        }

        public override string ToString()
        {
            return "referee waits with the ball";
        }
    }
}
