/*
 * Keeps the coach in place for DureeAttenteEnMs. JouerUnTickSurPlace records each tick, and only
 * the ticks it reports as played add one interval to AttenteEffectueeEnMs, until the wait is
 * reached and the end events fire.
 */
using System;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach attend assis sur son banc, pendant la durée donnée.
    /// </summary>
    public class AttendreSansBallonCoachAssis : FondamentalCoach
    {
        public double AttenteEffectueeEnMs { get; set; }

        public long DureeAttenteEnMs { get; set; }

        /// <summary>
        /// Une attente qui n'est pas stricte peut être écourtée quand le coach a un geste à faire.
        /// </summary>
        public bool IsAttenteStricte { get; set; }

        public override int ValeurInteger => 180;

        public AttendreSansBallonCoachAssis()
        {
            // The seated pose; the standing subclass swaps it for its own.
            _AnimationChoisie = Representations_CONSTANTES.Assis;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotCoach req = (ReqFaitTonBoulotCoach)requete;
            RepFaitTonBoulot rep = base.FaisTonBoulot(req);
            try
            {
                // This returns false while a previous action is pending, so those ticks don't
                // count toward the wait.
                if (JouerUnTickSurPlace(req))
                {
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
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

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Replaces the gesture length of the base with the wait itself. The cast keeps the
            // fraction before rounding up, so 250 ms with 100 ms ticks gives 3 ticks.
            return Convert.ToInt32(Math.Ceiling(DureeAttenteEnMs / (double)Systemes_CONSTANTES.INTERVAL_TICK));
        }

        public override string ToString()
        {
            return "coach waits seated";
        }
    }
}
