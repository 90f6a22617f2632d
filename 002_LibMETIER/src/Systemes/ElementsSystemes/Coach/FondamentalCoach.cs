using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Base des éléments d'un coach au bord du terrain : attendre assis ou debout, se lever,
    /// s'asseoir, marcher devant son banc, et ses gestes vers ses joueurs ou l'arbitre.
    /// </summary>
    public class FondamentalCoach : FondamentalBasket
    {
        /// <summary>
        /// Vrai quand l'élément peut être retiré de la file du coach si tout doit être annulé.
        /// </summary>
        public bool CanBeDeleted { get; set; }

        public override bool DoitPossederLaBalle => false;

        public FondamentalCoach()
        {
            CanBeDeleted = true;
        }

        /// <summary>
        /// Un tick sur place, le coach suivant le ballon des yeux. Pendant une action en cours de
        /// traitement, il répète seulement son dernier état et le tick ne compte pas : faux.
        /// </summary>
        protected bool JouerUnTickSurPlace(ReqFaitTonBoulotCoach req)
        {
            if (req.Parent.ActionPrecedente != null)
            {
                req.CoachConcerne.AjouterPosition(req.CoachConcerne.GetLastEtat());
                return false;
            }
            req.CoachConcerne.AjouterPosition(req.CoachConcerne.GetLastPosition(), new Position(req.Parent.BallonDuMatch.GetLastPosition()), this);
            NombreIterations++;
            return true;
        }

        /// <summary>
        /// Un geste du coach : il le tient le temps de son animation, puis son effet s'applique.
        /// </summary>
        protected RepFaitTonBoulot FaireUnGeste(ReqFaitTonBoulot requete, Action<ReqFaitTonBoulotCoach> effet)
        {
            ReqFaitTonBoulotCoach req = (ReqFaitTonBoulotCoach)requete;
            RepFaitTonBoulot rep = base.FaisTonBoulot(req);
            try
            {
                if (JouerUnTickSurPlace(req) && NombreIterations >= DureeElementEnTicks(req.CoachConcerne.GetLastPosition()))
                {
                    effet(req);
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUnGeste"));
            }
            return rep;
        }

        /// <summary>
        /// Un geste dure le temps de son animation.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3);
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();
            for (int i = 0; i <= DureeElementEnTicks(_positionInitiale); i++)
            {
                positions[0].Add(_positionInitiale.X);
                positions[1].Add(_positionInitiale.Y);
            }
            return positions;
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(_AnimationChoisie, 1f, new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours)));
        }
    }
}
