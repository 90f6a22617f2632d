/*
 * Keeps a defender on his spot for DureeAttenteEnMs. Each played tick records his last position
 * facing the ball and adds one tick interval to AttenteEffectueeEnMs, and the element ends, with
 * its end events, once the wait is reached. No fatigue is charged and no move is made, so the
 * estimates are the starting spot repeated.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes
{
    /// <summary>
    /// Un défenseur surpris (par une contre-attaque) reste un instant sur place, les yeux sur le
    /// ballon, avant de se replacer.
    /// </summary>
    public class AttendreDefenseur : FondamentalDefensif
    {
        /// <summary>
        /// Wait already done, in ms. It grows only on ticks played outside a pending previous
        /// action.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        public int DureeAttenteEnMs { get; set; }

        public override int ValeurInteger => 14;

        public override bool EstCeQuIlYaUnDeplacementDansLAction => false;

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                // A pending previous action freezes the defender in his last state, and the wait
                // does not advance.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), new Position(req.Parent.BallonDuMatch.GetLastPosition()), this);
                    NombreIterations++;
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // A zero wait ends on the first played tick, since one interval has already
                    // been added.
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        /// <summary>
        /// Sans affichage, l'attente ne compte pas : elle est finie tout de suite.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            // This skips the base call, so the start and end events of this element are not
            // applied in a fast match.
            RepFaitTonBoulotJoueur rep = new RepFaitTonBoulotJoueur(((ReqFaitTonBoulotJoueur)reqFaitTonBoulot).JoueurConcerne);
            rep.IsAtteint = true;
            return rep;
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();
            // The bounds include both 0 and the duration, giving one more entry than
            // DureeElementEnTicks.
            for (int i = 0; i <= DureeElementEnTicks(_positionInitiale); i++)
            {
                positions[0].Add(_positionInitiale.X);
                positions[1].Add(_positionInitiale.Y);
            }
            return positions;
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // The wait in ms is turned into ticks, rounded up.
            return Convert.ToInt32(Math.Ceiling(DureeAttenteEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            // Defensive waiting pose facing where the ball is at that tick.
            return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallonDef, 1f, new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours)));
        }

        public override string ToString()
        {
            return "defender waits";
        }
    }
}
