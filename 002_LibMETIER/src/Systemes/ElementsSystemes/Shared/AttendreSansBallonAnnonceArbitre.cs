/*
 * A waiting step without the ball, used while a referee's announcement plays: the player stays put
 * and looks at the position given to the constructor. The element never requires the ball. Its
 * animation is always the standard waiting-without-ball animation at scale 1, oriented on
 * PositionARegarder. Clone makes a shallow MemberwiseClone copy, so the clone shares the same
 * Position object.
 */
using System;

namespace LibMETIER.Systemes.ElementsSystemes.Shared
{
    /// <summary>
    /// Attend sans ballon, en regardant la position passée en paramètre
    /// </summary>
    public class AttendreSansBallonAnnonceArbitre : FondamentalBasket
    {
        #region Méthodes génériques permettant de rendre la classe utilisable en paramètre pour les équipes

        public override bool DoitPossederLaBalle { get { return false; } }

        public LibTRANSVERSE.Classes.Position PositionARegarder { get; set; }

        /// <summary>
        /// Fixed integer value of 100 reported for this element.
        /// </summary>
        public override int ValeurInteger { get { return 100; } }

        /// <summary>
        /// The position is stored as given; a null position would be passed on to every animation
        /// built later.
        /// </summary>
        public AttendreSansBallonAnnonceArbitre(LibTRANSVERSE.Classes.Position _posARegarder)
        {
            this.PositionARegarder = _posARegarder;
        }

        public override string ToString()
        {
            return "waiting for the end of the referee's announce";
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone copies fields shallowly, so a change made through one copy's
            // PositionARegarder is seen by the other.
            return (AttendreSansBallonAnnonceArbitre)this.MemberwiseClone();
        }

        /// <summary>
        /// Retourne l'interface graphique associée a l'élément du systeme, et l'animation à utiliser
        /// </summary>
        /// <param name="humain"></param>
        /// <param name="matchParent"></param>
        /// <param name="match_en_cours"></param>
        /// <returns></returns>
        public override LibTRANSVERSE.Classes.AnimationToDisplay GetAnimationAssociee(Matchs.HumainMatch humain, Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            LibTRANSVERSE.Classes.AnimationDetails AnimationDetails = null;
            float ScaleInteger = 1f;

            try
            {
                LibTRANSVERSE.Classes.Position PosCourante = humain.GetPositionFromTicks(match_en_cours);
                bool isdroite = matchParent.Score.IsDroite;

                AnimationDetails = LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallon;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }
            // If the try block failed, AnimationDetails is still null and the animation is
            // returned with null details at scale 1.
            return new LibTRANSVERSE.Classes.AnimationToDisplay(AnimationDetails, ScaleInteger, PositionARegarder);
        }
        #endregion
    }
}
