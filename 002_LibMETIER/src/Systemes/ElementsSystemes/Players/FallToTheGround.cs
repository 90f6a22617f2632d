/*
 * Simulates a player falling to the ground: they stay in place for as many ticks as the fall
 * animation lasts, and then the action is marked as reached and its end events fire. The detailed
 * tick accumulates elapsed milliseconds against a duration fixed on the first iteration. The fast
 * tick finishes at once. Estimated positions repeat the starting point for every tick, and the
 * displayed animation is always the fall with full progress.
 */
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using System.Collections.Generic;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Systemes.ElementsSystemes.Players
{
    [XmlRoot("ASB7S4D5666", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class FallToTheGround : FondamentalOffensif
    {
        /* Propriétés hors XML */
        private int DureeAttenteEnMs { get; set; }

        /* Propriétés XML */
        public double AttenteEffectueeEnMs;
        
        /* Méthodes */

        public override bool DoitPossederLaBalle
        {
            get { return false; }
        }

        public override int ValeurInteger
        {
            get { return 72; }
        }

        public FallToTheGround()
            : base()
        {
        }

        public override RepFaitTonBoulot FaisTonBoulot(
            ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                if (req.Parent.ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(
                    req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // The duration is fixed once: the fall animation's tick count times
                    // INTERVAL_TICK. For example, 12 ticks at an interval of 50 gives 600.
                    if (NombreIterations == 0)
                    {
                        DureeAttenteEnMs = Convert.ToInt32(
                            DureeElementEnTicks(null) *
                            Systemes_CONSTANTES.INTERVAL_TICK);
                    }

                    NombreIterations++;

                    // The player repeats their last state every tick, so their position does not
                    // change during the fall.
                    req.JoueurConcerne.AjouterPosition(
                        req.JoueurConcerne.GetLastEtat());

                    AttenteEffectueeEnMs +=
                        Systemes_CONSTANTES.INTERVAL_TICK;

                    FatiguerLeJoueur(
                        req,
                        0);

                    // Each tick adds one interval, so with 12 ticks the 12th call reaches the
                    // duration and ends the action.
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
        /// Fast tick: when no previous action is pending, it finishes the fall in a single call and
        /// fires the end events.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(
            ReqFaitTonBoulot reqFaitTonBoulot,
            int duree_action_avant,
            ref int duree_de_l_action_en_ticks) 
        {
            ReqFaitTonBoulotJoueur reqFaitTonBoulotJoueur = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur repFaitTonBoulotJoueur = 
                (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulotJoueur);

            try
            {
                if (reqFaitTonBoulotJoueur.Parent.ActionPrecedente == null)
                {
                    FatiguerLeJoueur(reqFaitTonBoulotJoueur,
                        duree_de_l_action_en_ticks);

                    repFaitTonBoulotJoueur.IsAtteint = true;

                    AppliquerLesEvenementsDeFinDeBoulot(
                        reqFaitTonBoulotJoueur);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return repFaitTonBoulotJoueur;
        }

        public override String ToString()
        {
            return "Falling to the ground";
        }

        public override List<Double>[] PositionsEstimees(
            Position _positionInitiale)
        {
            List<Double>[] positions = new List<Double>[2];
            positions[0] = new List<Double>();
            positions[1] = new List<Double>();

            try
            {
                int ticksMaxPourCetteAction = DureeElementEnTicks(_positionInitiale);

                // The loop includes both bounds, so N ticks produce N+1 identical entries; a null
                // starting position throws on the first access, and the two empty lists are
                // returned.
                for (int i = 0; i <= ticksMaxPourCetteAction; i++)
                {
                    positions[0].Add(_positionInitiale.X);
                    positions[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return positions;
        }

        /// <summary>
        /// The starting position is ignored; the length comes only from the frame count of the fall
        /// animation.
        /// </summary>
        public override int DureeElementEnTicks(
            Position _positionInitiale)
        {
            return Representations_CONSTANTES
                   .GetNombreDeTicksFromNbImages(Representations_CONSTANTES.Tomber.Item2);
        }

        public override FondamentalBasket Clone()
        {
            return (FallToTheGround)this.MemberwiseClone();
        }

        /// <summary>
        /// The body is empty, so the calls in this class apply no fatigue whatever duration is
        /// passed.
        /// </summary>
        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, int duree = 0)
        {
        }

        /// <summary>
        /// Always shows the fall animation with progress 1, facing wherever the player's state at
        /// the given tick faces. On an exception it shows a null animation with a default facing
        /// position.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(
            LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent,
            int match_en_cours)
        {
            Position positionQueJeRegarde = new Position();
            AnimationDetails animationAssociee = null;
            float progressionDansLAction = 1f;

            try
            {
                EtatHumain etatHumainCourrant =
                    humain.GetEtatFromTicks(match_en_cours);

                bool isDroite = matchParent.Score.IsDroite;

                animationAssociee = Representations_CONSTANTES.Tomber;
                positionQueJeRegarde = etatHumainCourrant.PositionQueJeRegarde;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new AnimationToDisplay(animationAssociee, progressionDansLAction, positionQueJeRegarde);
        }
    }
}
