using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
	/// <summary>
	/// Élément systemes qui représente l'annonce de la fin des 24 secondes par l'arbitre
	/// </summary>
    [XmlRoot("END247456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerFin24SecondesArbitre : AnnonceArbitre
    {
        #region private attributes
        private Position _positionARegarder;
        #endregion private attributes

        #region public properties

        /// <summary>
        /// L'attente actuelle en ms
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// La durée d'attente en ms (non ticks)
        /// </summary>
        [XmlElement("dams754")]
        public double DureeAttenteEnMs { get; set; }

        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        }

        public override int ValeurInteger
        {
            get
            {
                return 165;
            }
        }
        #endregion public properties

        #region constructors

        /// <summary>
        /// Class constructor
        /// </summary>
        public AnnoncerFin24SecondesArbitre()
            : base()
        {
        }
        #endregion constructors

        #region herited methods

        #region new methods

		/// <summary>
        /// realiser le boulot de cette action et mettre le résultat dans la reponse
		/// </summary>
		/// <param name="requete">data source to select the resulting data</param>
		/// <returns>data filled with the boulot result</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = ((ReqFaitTonBoulotArbitre)requete);
            RepFaitTonBoulotArbitre response = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                if(req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    if (this.NombreIterations == 0)
                    {
                        this.ChoisirLesAnimations(req);
                        this.DureeAttenteEnMs = this.DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;
                        // Set after the duration is computed, from the ball position on the first
                        // iteration; it is used only for display, while the movement below targets
                        // GetPositionCible.
                        this._positionARegarder = new Position(req.Parent.BallonDuMatch.GetLastPosition());
                    }
                    this.NombreIterations++;
                    // Each tick adds one position towards the score-side target and one
                    // INTERVAL_TICK of waiting, until DureeAttenteEnMs is reached.
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                    {
                        response.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return response;
        }

        private void ChoisirLesAnimations(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFinDes24Secondes;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLesAnimations"));
            }
        }

        /// <summary>
        /// Réécriture de la méthode de représentation du bloc
        /// </summary>
        public override string ToString()
        {
            return "announces end of possession (24s violation)";
        }

        /// <summary>
        /// Calcule l'itinéraire que sera susceptible de prendre l'élément
        /// </summary>
        /// <param name="_positionInitiale">position d'initalité</param>
        /// <returns>The estimated positions list</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] resultat = new List<double>[2];
            resultat[0] = new List<double>();
            resultat[1] = new List<double>();
            try
            {
                int dureeElement = DureeElementEnTicks(_positionInitiale); // en tics
                for (int tics = 0; tics <= dureeElement; tics++)
                {
                    resultat[0].Add(_positionInitiale.X);
                    resultat[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return resultat;
        }

        /// <summary>
        /// Calcule la durée de vie de l'élément systemes en tics
        /// </summary>
        /// <param name="_positionInitiale">position d'initalité</param>
        /// <returns>Durée calculée en tics</returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // A single gesture with no phases; the fallback gives the same animation length before
            // the choice has been made.
            if (this._AnimationChoisie != null)
            {
                return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2);
            }
            else
            {
                return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFinDes24Secondes.Item2);
            }
        }

        /// <summary>
        /// Cree une copie de de lelement
        /// </summary>
        /// <returns>la copie</returns>
        public override FondamentalBasket Clone()
        {
            return (AnnoncerFin24SecondesArbitre)this.MemberwiseClone();
        }

        /// <summary>
        /// fourni une structure permettant d'afficher le joueur sur match et d'identifier l'animation associée à l'element
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {

            AnimationDetails animation = null;
            float vitesse = 1;

            try
            {
                animation = this._AnimationChoisie;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            // Only one animation, so match_en_cours plays no part here.
            return new AnimationToDisplay(animation, vitesse, this._positionARegarder);
        }

        #endregion new methods

        #endregion herited methods
    }
}
