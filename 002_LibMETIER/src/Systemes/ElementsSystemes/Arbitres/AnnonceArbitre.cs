using System;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
	/// <summary>
	/// Élément systemes de base pour les annonces de l'arbitre
	/// </summary>
    public class AnnonceArbitre : FondamentalArbitre
	{	
        /// <summary>
        /// Stays false unless a subclass sets it; when true the announcement is aimed at the score
        /// table and adds the shirt-number and follow-up gestures.
        /// </summary>
        public bool IsAnnonceScoreTable;

        /// <summary>
        /// Class constructor
        /// </summary>
        public AnnonceArbitre()
            : base()
        {
            this.IsAnnonceScoreTable = false;
            // Referee announcements cannot be removed once queued.
            this.CanBeDeleted = false;
        }

        /// <summary>
        /// Un tick d'une annonce faite d'un seul geste : l'arbitre reste sur place en regardant la
        /// position donnée, jusqu'à la fin de l'animation choisie. L'élément est atteint sur le
        /// dernier tick.
        /// </summary>
        protected RepFaitTonBoulotArbitre FaireUnGeste(ReqFaitTonBoulot requete, Position positionARegarder)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            RepFaitTonBoulotArbitre rep = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), positionARegarder, this);
                    NombreIterations++;
                    if (NombreIterations >= DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()))
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUnGeste"));
            }
            return rep;
        }

        /// <summary>
        /// Une annonce d'un seul geste dure le temps de son animation.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3);
        }
    }
}
