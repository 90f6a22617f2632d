/*
 * Handles the expiry of the possession clock. It records a commentary giving the rule's possession
 * length, resets positions and the venue state, and has the referee nearest the ball make the
 * announcement. It then gives possession to the other team, applies Reset24Secondes, returns a
 * side inbound and sets the match state to 6.
 */
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class Fin24Secondes : ActionTerminee
    {
        public Fin24Secondes(bool isTermine, MatchJoue _parent) : base(isTermine, _parent)
        {
        }
        public override ActionFuture FaireFinAction()
        {
            ActionFuture _action = null;
            try
            {
                Parent.Score.AjouterUnCommentaire(GetCommentaire());
                // Must run before InverserPossession, because GererPositions passes
                // EquipeQuiPossedeLaBalle, which at this point is still the team that ran out of
                // time.
                GererPositions();
                Parent.AjouterAnnonceArbitre(Parent.RechercherLArbitreLePlusProcheDeLaBalle(), new AnnoncerFin24SecondesArbitre());
                Parent.Score.InverserPossession();
                // The new clock belongs to the team receiving the ball, whose play is chosen on it.
                new Reset24Secondes().AppliquerLEvenement(Parent);
                _action = new RemiseEnJeuCote(Parent);
                // The other end-of-action classes here set state 2; this one sets 6.
                Parent.EtatDuMatch = 6;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }
            return _action;
        }

        private void GererPositions()
        {
            try
            {
                Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneBP(Parent.Score.EquipeQuiPossedeLaBalle, Parent.BallonDuMatch.GetEnCours());
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }
        protected override Commentaire GetCommentaire()
        {
            // The text is only the configured DureePossession followed by the localized word for
            // seconds; no player name is involved.
            string _texte = Parent.Score.ReglesDuMatch.DureePossession + " " + Localisation.GetStringFromResources("TEMPS_SECONDES");
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, _texte);
        }
    }
}
