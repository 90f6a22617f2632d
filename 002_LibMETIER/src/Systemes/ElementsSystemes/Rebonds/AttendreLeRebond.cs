using System;
using CSTransverse = LibTRANSVERSE.Classes;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Rebonds
{
    /// <summary>
    /// Fondamental Attendre le rebond (qui est issu de Aider au rebond)
    /// </summary>
    public class AttendreLeRebond : FondamentalBasket
    {
        #region Attributs
        /// <summary>
        /// La position qui est regardée par le joueur
        /// </summary>
        private CSTransverse.Position _positionRegardee;

        /// <summary>
        /// Est-ce qu'il s'agit d'un attaquant ?
        /// </summary>
        private Boolean _isAttaquant;

        #endregion

        #region Constructeurs
        /// <summary>
        /// The flag only picks the waiting animation, attacker or defender.
        /// </summary>
        public AttendreLeRebond(Boolean isAttaquant)
        {
            this._isAttaquant = isAttaquant;
        }
        #endregion

        #region Méthodes
        #region Fondamental
        #region Méthodes

        /// <summary>
        /// Méthode qui permet de faire son boulot
        /// </summary>
        /// <param name="reqFaitTonBoulot">La requete transmise au fondamental</param>
        /// <returns>La reponse de l'execution du boulot</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            // On recupere le joueur qui est concerné par la requete
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

            // Cree la reponse
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulot);

            try
            {
                // On recupere la position du joueur
                CSTransverse.Position positionDuJoueur = req.JoueurConcerne.GetLastPosition();
               
                // The player stays where they are and only faces _positionRegardee. That value is
                // null until ChoisirLaPositionARegarder is called.
                req.JoueurConcerne.AjouterPosition(positionDuJoueur, this._positionRegardee, this); // on effectue le changement de position

                // Counts the waiting steps. The position is never changed.
                NombreIterations++;
            }
            catch (Exception E)
            {
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return rep;
        }

        /// <summary>
        /// Methode qui permet de faire son boulot rapidement
        /// </summary>
        /// <param name="reqFaitTonBoulot">La requete transmise au fondamental</param>
        /// <param name="duree_action_avant">la durée de l'action avant</param>
        /// <param name="duree_de_l_action_en_ticks">La dure de l'action en cele (reponse)</param>
        /// <returns>La reponse réspectant la demande</returns>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref Int32 duree_de_l_action_en_ticks)
        {
            // On recupere le joueur qui est concerné par la requete
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            // Cree la reponse
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulot);

            try
            {
                // On recupere la position du joueur
                CSTransverse.Position positionDuJoueur = req.JoueurConcerne.GetLastPosition();

                // on le met directement a sa cible
                req.JoueurConcerne.AjouterPosition(positionDuJoueur, this._positionRegardee, this);
            }
            catch (Exception E)
            {
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return rep;
        }

        /// <summary>
        /// Methode qui permet de d'obtenir la position à atteindre
        /// </summary>
        /// <param name="pointARegarder">Le point de regard désiré</param>
        public void ChoisirLaPositionARegarder(CSTransverse.Position pointARegarder)
        {
            this._positionRegardee = pointARegarder; // on enregistre la position
        }

        /// <summary>
        /// Méthode qui renvoie l'animation associée à l'action
        /// </summary>
        /// <param name="humain">L'humain concernée</param>
        /// <param name="matchParent">Le match en cours</param>
        /// <param name="match_en_cours">La valeur de l'iteration actuelle</param>
        /// <returns>L'animation associée</returns>
        public override CSTransverse.AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            CSTransverse.AnimationDetails animationChoisie = null;

            float vitesse = 1;

            try
            {
                // Always a standstill animation, played at rate 1.
                if (this._isAttaquant)
                {
                    animationChoisie = Representations_CONSTANTES.AttendreSansBallon;
                }
                else
                {
                    animationChoisie = Representations_CONSTANTES.AttendreSansBallonDef;
                }
            }
            catch (Exception E)
            {
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            return new CSTransverse.AnimationToDisplay(animationChoisie, vitesse, this._positionRegardee);
        }
        #endregion

        #endregion

        #endregion
    }
}
