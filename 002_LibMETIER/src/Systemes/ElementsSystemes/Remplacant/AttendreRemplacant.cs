using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Remplacant
{
    /// <summary>
    /// Attend sans ballon
    /// </summary>
    public class AttendreRemplacant : FondamentalBasket
    {
        #region Attributs

        /// <summary>
        /// Durée d'attente déjà effectuée en ms
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// True si le remplaçant regarde la position cible pendant l'attente, sinon il garde son dernier état
        /// </summary>
        public bool IsAttenteStricte { get; set; }

        /// <summary>
        /// Durée d'attente en ms
        /// </summary>
        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        #endregion

        #region Méthodes génériques permettant de rendre la classe utilisable en paramètre pour les équipes

        public override bool DoitPossederLaBalle { get { return false; } }

        /// <summary>
        /// Fixed value of 40 for this element.
        /// </summary>
        public override int ValeurInteger { get { return 40; } }

        #endregion

        #region Constructeur

        public AttendreRemplacant()
        {
            // Each new waiting element starts counting from zero; a clone keeps the count of its
            // source.
            AttenteEffectueeEnMs = 0;
        }

        #endregion

        #region Méthodes d'action sur HumainMATCH

        /// <summary>
        /// Effectue les changements temporaires, et confirme les changements dans les étatsHumain (utiliser AjouterPosition au lieu de AJouterEtatHumain)
        /// </summary>
        /// <param name="requete"></param>
        public override LibMETIER.Matchs.RepFaitTonBoulot FaisTonBoulot(LibMETIER.Matchs.Reqs.ReqFaitTonBoulot requete)
        {
            LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur _requete = (LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur)requete;
            LibMETIER.Matchs.RepFaitTonBoulotJoueur _rep = (LibMETIER.Matchs.RepFaitTonBoulotJoueur)base.FaisTonBoulot(_requete);
            try
            {
                //Si action précédente, on copie [la position] puis on finit le process
                if (_requete.Parent.ActionPrecedente != null)
                {
                    _requete.JoueurConcerne.AjouterPosition(_requete.JoueurConcerne.GetLastEtat());
                    return _rep;
                }

                #region Copie suivant IsAttenteStricte
                if (IsAttenteStricte)
                {
                    // In strict mode the substitute faces the current target basket; otherwise
                    // both position and look are copied from the last state.
                    _requete.JoueurConcerne.AjouterPosition(_requete.JoueurConcerne.GetLastPosition(), _requete.Parent.GetPositionCible(_requete.Parent.Score.IsDroite), this);
                }
                else
                {
                    Matchs.EtatHumain _lastEtat = _requete.JoueurConcerne.GetLastEtat();
                    _requete.JoueurConcerne.AjouterPosition(_lastEtat.PositionOuJeSuis, _lastEtat.PositionQueJeRegarde, this);
                }

                // One tick of waiting is added per call.
                AttenteEffectueeEnMs += LibCONSTANTES.Systemes.Systemes_CONSTANTES.INTERVAL_TICK;
                                
                this.FatiguerLeJoueur(_requete);
                #endregion
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return _rep;
        }

        /// <summary>
        /// Retourne un tableau contenant TOUTES les positions estimées à partir de la position initiale passée en paramètre
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] _positionsEstimes = new List<double>[2];
            _positionsEstimes[0] = new List<double>();
            _positionsEstimes[1] = new List<double>();
            try
            {
                int nbMinimalTicks = DureeElementEnTicks(_positionInitiale);
                // The bound is inclusive, so the lists hold one more entry than the tick count,
                // always at the starting position.
                for (int i = 0; i <= nbMinimalTicks; i++)
                {
                    _positionsEstimes[0].Add(_positionInitiale.X);
                    _positionsEstimes[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return _positionsEstimes;
        }

        /// <summary>
        /// Retourne la durée de l'action en supposant qu'on n'attend pas de changements sur la position avant 
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Rounded up so a partial tick still counts; for example 250 ms with 100 ms ticks
            // gives 3 ticks, and 0 ms gives 0.
            return Convert.ToInt32(Math.Ceiling(DureeAttenteEnMs / (double)LibCONSTANTES.Systemes.Systemes_CONSTANTES.INTERVAL_TICK));
        }

        #endregion

        #region Méthodes overridées de FondamentalBasket

        public override FondamentalBasket Clone()
        {
            // A shallow copy, so the count of waiting already done is carried into the clone.
            return (AttendreRemplacant)this.MemberwiseClone();
        }
        #endregion

        #region Fatigue

        public void FatiguerLeJoueur(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            // Positive, unlike the negative loss on court, so a waiting substitute gains Fatigue
            // each tick.
            req.JoueurConcerne.Fatigue += 0.002555555000;
            this.MoralRemplacant(req.JoueurConcerne);
        }

        #endregion

        /// <summary>
        /// Retourne l'interface graphique associée a l'élément du systeme, et l'animation à utiliser
        /// </summary>
        /// <param name="humain"></param>
        /// <param name="matchParent"></param>
        /// <param name="match_en_cours"></param>
        /// <returns></returns>
        public override AnimationToDisplay GetAnimationAssociee(Matchs.HumainMatch humain, Matchs.Joue.MatchJoue matchParent, int match_en_cours)
        {
            Position PosCourante = humain.GetPositionFromTicks(match_en_cours);
            // The sitting animation faces a point 40 further along Y from the current position.
            return new AnimationToDisplay(LibCONSTANTES.Matchs.Representations_CONSTANTES.Assis, 1f, new LibTRANSVERSE.Classes.Position(PosCourante.X, PosCourante.Y + 40, PosCourante.Z));
        }
    }
}
