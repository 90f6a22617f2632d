/*
 * Has the referee blow the whistle. It stands in place for as many ticks as the whistle animation
 * lasts, then ends. On its first counted call, FaisTonBoulot converts that tick count into
 * milliseconds. Each counted call then adds one tick interval until the total is reached, storing
 * a state that faces the position req.Parent.GetPositionCible gives for the current attack side.
 * Calls made while a previous action is pending only repeat the referee's state.
 * GetAnimationAssociee shows the whistle animation facing the position given to the constructor.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Reqs;

#endregion

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    [XmlRoot("REFWHISTLE7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class SifflerArbitre : FondamentalArbitre
    {
        #region attributs

        /// <summary>
        /// Only used as the facing point of the displayed animation. FaisTonBoulot orients the
        /// stored referee state with GetPositionCible instead.
        /// </summary>
        private Position _positionARegarder;

        #endregion

        #region constructeurs

        /// <summary>
        ///     Il faut savoir dans quelle direction regarde l'arbitre
        /// </summary>
        /// <param name="positionARegarder">la position est la position du tireur principal (en fonction de l'équipe attaquante)</param>
        public SifflerArbitre(Position positionARegarder)
        {
            _AnimationChoisie = Arbitres_CONSTANTES.Siffler;
            _positionARegarder = positionARegarder;
        }

        #endregion

        #region proprietes

        public override bool DoitPossederLaBalle => false;

        public override int ValeurInteger => 158;

        /// <summary>
        /// Accumulates one INTERVAL_TICK per counted call and is compared with DureeAttenteEnMs to
        /// end the element.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        [XmlElement("dams754")] public double DureeAttenteEnMs { get; set; }

        #endregion

        #region méthodes

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            var req = (ReqFaitTonBoulotArbitre) requete;
            var retour = (RepFaitTonBoulotArbitre) base.FaisTonBoulot(req);
            try
            {
                // A pending previous action freezes the whistle: nothing is counted and the
                // referee repeats its state.
                if (req.Parent.ActionPrecedente != null)
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                else
                {
                    if (NombreIterations == 0)
                    {
                        // Reset on the first counted call, so the duration comes from the whistle
                        // animation. Example: an animation worth 4 ticks with INTERVAL_TICK at 40
                        // gives 160 ms, which is reached on the fourth counted call.
                        _AnimationChoisie = Arbitres_CONSTANTES.Siffler;
                        DureeAttenteEnMs = DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) *
                                           Systemes_CONSTANTES.INTERVAL_TICK;
                    }

                    NombreIterations++;
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(),
                        req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // A zero-tick animation gives 0 ms, so the first counted call already ends the
                    // element.
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        retour.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return retour;
        }

        public override string ToString()
        {
            return "Referee Whistle";
        }


        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Slot 0 holds X values and slot 1 holds Y values: duree + 1 copies of the start
            // point. A failure is logged and the partly filled lists are returned.
            var retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();
            try
            {
                var duree =
                    DureeElementEnTicks(
                        _positionInitiale);
                // Pour le moment on considère que le joueur restera sur place
                for (var i = 0; i <= duree; i++)
                {
                    retour[0].Add(_positionInitiale.X);
                    retour[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }

            return retour;
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Depends only on the animation: the tick count for Item2 of the chosen animation, or
            // of Siffler when none is set.
            return _AnimationChoisie != null
                ? Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2)
                : Representations_CONSTANTES.GetNombreDeTicksFromNbImages(
                    Arbitres_CONSTANTES.Siffler.Item2);
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow, so reference-type members such as the facing position
            // are shared with the copy.
            return (SifflerArbitre) MemberwiseClone();
        }

        /// <summary>
        ///     Accès à l'animation associée au boulot de l'arbitre
        /// </summary>
        /// <param name="humain"></param>
        /// <param name="matchParent"></param>
        /// <param name="match_en_cours"></param>
        /// <returns></returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent,
            int match_en_cours)
        {
            AnimationDetails Animation = null;
            float scale = 1f;

            try
            {
                Animation = _AnimationChoisie;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            // Scale is always 1, and the animation faces the position given to the constructor.
            return new AnimationToDisplay(Animation, scale, _positionARegarder);
        }

        #endregion
    }
}
