/*
 * Represents a free-throw shot whose animation and look-at target are fixed when it is built. The
 * constructor picks the right- or left-handed free-throw animation from the shooter's aptitudes
 * and asks the match for the target position on the given side. GetAnimationAssociee then returns
 * those two values at scale 1 on every call.
 */
using System;
using System.Xml.Serialization;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Matchs;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    public class TirLancerFranc: FondamentalOffensif
    {
        public override bool DoitPossederLaBalle
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Target from MatchJoue.GetPositionCible for the side passed in, returned with every
        /// animation.
        /// </summary>
        public Position PointRegarde { get; set; }

        /// <summary>
        /// The shooter and the match are read only here, so later changes to either do not affect
        /// this element.
        /// </summary>
        public TirLancerFranc(JoueurMatchJoue joueurQuiTire, MatchJoue parent, bool droite)
            : base()
        {
            ChoisirLAnimation(joueurQuiTire);
            PointRegarde = parent.GetPositionCible(droite);
        }

        /// <summary>
        /// Animation de lancer franc choisie à la construction
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(
            HumainMatch humain,
            MatchJoue matchParent,
            int match_en_cours)
        {
            AnimationDetails animation_a_retourner = null;

            float cofScale = 1f;

            try
            {
                // Reads the value chosen in the constructor; if that choice threw, whatever
                // _AnimationChoisie held before is returned.
                animation_a_retourner = this._AnimationChoisie;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new AnimationToDisplay(animation_a_retourner, cofScale,
                PointRegarde);
        }

        /// <summary>
        /// Choisit l'animation en fonction de la main du tireur
        /// </summary>
        /// <param name="joueurQuiTire"></param>
        private void ChoisirLAnimation(JoueurMatchJoue joueurQuiTire)
        {
            try
            {
                // Only exactly 100 selects the right-handed animation; 99, for example, gives the
                // left-handed one.
                if (joueurQuiTire.ObjetJoueur.Aptitudes.Main_droite == 100)
                    _AnimationChoisie = Representations_CONSTANTES.TirLancerFranc_R;
                else
                    _AnimationChoisie = Representations_CONSTANTES.TirLancerFranc_L;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }




}
