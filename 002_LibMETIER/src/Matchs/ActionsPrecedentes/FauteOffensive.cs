/*
 * Ends play on an offensive foul. The clock is stopped and a commentary naming the fouling player
 * is recorded. Players are reset, possession passes to the other team, the Reset24Secondes event
 * is applied and a side inbound is returned. The commentary is built before GererPositions inverts
 * possession, so its team rank is the possession as it stood when the foul was called.
 */
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class FauteOffensive : ActionTerminee
    {
        #region Getters / Setters
        /// <summary>
        /// 1-based player index within the team at rank RangEquipeDuJoueurQuiFaitLaFaute, as the -
        /// 1 in GetCommentaire shows.
        /// </summary>
        public int JoueurQuiFaitLaFaute { get; set; }
        public int RangEquipeDuJoueurQuiFaitLaFaute { get; set; }
        public int JoueurQuiProvoqueLaFaute { get; set; }
        #endregion

        public FauteOffensive(bool isTermine, MatchJoue _parent) : base(isTermine, _parent)
        {
        }
        public override ActionFuture FaireFinAction()
        {
            ActionFuture _action = null;
            try
            {
                new StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);
                Parent.Score.AjouterUnCommentaire(GetCommentaire());
                _action = GererPositions();
                // Runs after the possession switch and receives the fouling team's rank, not the
                // rank of the team now holding the ball.
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneBP(RangEquipeDuJoueurQuiFaitLaFaute, Parent.BallonDuMatch.GetEnCours());
                Parent.EtatDuMatch = 2;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }
            return _action;
        }

        /// <summary>
        /// Unlike Blessure, this path also switches possession and applies Reset24Secondes before
        /// the side inbound is created.
        /// </summary>
        private ActionFuture GererPositions()
        {
            ActionFuture _action = null;
            try
            {
                RemettreLesMemesPositions();
                Parent.Score.InverserPossession();
                new Reset24Secondes().AppliquerLEvenement(Parent);
                _action = new RemiseEnJeuCote(Parent);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
            return _action;
        }
        /// <summary>
        /// Remet la même position à tous les Joueurs (sauf aux remplaçants bien évidemment).
        /// </summary>
        private void RemettreLesMemesPositions()
        {
            try
            {
                Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemettreLesMemesPositions"));
            }
        }
        protected override Commentaire GetCommentaire()
        {
            // Picks one of the keys COMMENT_500 to COMMENT_510 (Next excludes 511) and puts the
            // fouling player's name in place of '#'.
            string _texte = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(500, 511)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiFaitLaFaute].Joueurs[JoueurQuiFaitLaFaute - 1].ObjetJoueur.EtatCivil.Joueur_nom);
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, _texte);
        }
    }
}
