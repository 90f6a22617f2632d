using System;
using CSTransverse = LibTRANSVERSE.Classes;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;

namespace LibMETIER.Systemes.ElementsSystemes.Rebonds
{
    /// <summary>
    /// Fondamental prendre le rebond
    /// </summary>
    public class PrendreLeRebond : FondamentalBasket
    {
        #region Attributs
        /// <summary>
        /// La position qui est regardée par le joueur
        /// </summary>
        private CSTransverse.Position _positionRegardee;


        #endregion

        #region Constructeurs
        /// <summary>
        /// The animation is fixed at construction, and the player faces the target basket for the
        /// given side.
        /// </summary>
        public PrendreLeRebond(MatchJoue Parent, Boolean droite)
        {
            this._AnimationChoisie = Representations_CONSTANTES.PrendreUnRebond;

            this.ChoisirLaPositionARegarder(Parent.GetPositionCible(droite));
        }
        #endregion

        #region Méthodes

        #region Methodes d'outils

        /// <summary>
        /// Methode qui permet de d'obtenir la position à atteindre
        /// </summary>
        /// <param name="pointARegarder">Le point de regard désiré</param>
        public void ChoisirLaPositionARegarder(CSTransverse.Position pointARegarder)
        {
            this._positionRegardee = pointARegarder; // on enregistre la position
        }

        #endregion

        #region Fondamental
        #region Méthodes

        /// <summary>
        /// Méthode qui renvoie l'animation associée à l'action
        /// </summary>
        /// <param name="humain">L'humain concernée</param>
        /// <param name="matchParent">Le match en cours</param>
        /// <param name="match_en_cours">La valeur de l'iteration actuelle</param>
        /// <returns>L'animation associée</returns>
        public override CSTransverse.AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // No movement logic here. The animation set in the constructor is played at rate 1.
            CSTransverse.AnimationDetails animationChoisie = this._AnimationChoisie;

            float vitesse = 1;

            return new CSTransverse.AnimationToDisplay(animationChoisie, vitesse, this._positionRegardee);
        }
        #endregion

        #endregion

        #endregion
    }
}
