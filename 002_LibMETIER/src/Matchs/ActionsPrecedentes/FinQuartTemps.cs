/*
 * Decides what follows the end of a period. FaireFinAction reads the current period number once
 * and picks the next action: a centre jump, a baseline inbound, the match end or another extra
 * period. It then sets the match state code and records the points scored in the period just
 * closed. Every branch works on the Parent match's Score. Any exception is logged and leaves the
 * returned action null.
 */
using System;
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class FinQuartTemps : ActionTerminee
    {
        #region Constructeurs
        public FinQuartTemps(bool isTermine, MatchJoue _parent) : base(isTermine, _parent) { }
        #endregion

        #region Methodes publiques

        public  override ActionFuture FaireFinAction()
        {
            ActionFuture relance = null;

            try
            {
                // Read once here, so the branch choice and the per-period score label below both
                // use this value, whatever the reset calls do to the score later.
                int quartTempsActuel = Parent.Score.QuartTempsActuel;

                // Zero means no period has been played yet, so no substitutions are handled and
                // nothing is added to ScoresParQT.
                if (quartTempsActuel == 0)
                {
                    #region Premier quart temps

                    Parent.Score.ResetLesInformationsDebutQuartTemps(false);

                    relance = new EntreDeuxMilieuDeTerrain(Parent);

                    Parent.EtatDuMatch = 0;

                    #endregion
                }
                else if (quartTempsActuel < Parent.Score.NombreDeQuartsTemps)
                {
                    #region Quart temps inférieur au nombre maximum de quart temps joués

                    Parent.GererChangements();

                    Parent.Score.ResetLesInformationsDebutQuartTemps(false);
                    
                    relance = new RemiseEnJeuFond(Parent);

                    Parent.EtatDuMatch = 1;

                    #endregion
                }
                else if (quartTempsActuel == Parent.Score.NombreDeQuartsTemps
                         && (Parent.Score.GetPointsHome() - Parent.Score.GetPointsAway()) != Parent.Score.EcartProlongation)
                {
                    #region Dernier quart temps terminé avec un vainqueur

                    Parent.GererChangements();

                    relance = new FinDuMatch(Parent);

                    Parent.EtatDuMatch = 5;

                    #endregion
                }
                else if ((Parent.Score.GetPointsHome() - Parent.Score.GetPointsAway()) != Parent.Score.EcartProlongation)
                {
                    #region Prolongation terminée avec un vainqueur

                    Parent.GererChangements();

                    relance = new FinDuMatch(Parent);

                    Parent.EtatDuMatch = 5;

                    #endregion
                }
                else
                {
                    #region Dernier quart temps (ou prolongation) sans vainqueur : nouvelle prolongation

                    // Unlike the regular next-period branch, GererChangements is not called here
                    // and the reset gets true instead of false.
                    Parent.Score.ResetLesInformationsDebutQuartTemps(true);

                    relance = new RemiseEnJeuFond(Parent);

                    Parent.EtatDuMatch = 1;

                    #endregion
                }

                if (quartTempsActuel > 0)
                {
                    int marquePointsHomePerdant = Parent.Score.GetPointsHome();
                    int marquePointsAwayPerdant = Parent.Score.GetPointsAway();

                    // On enlève les scores des quarts temps précédents pour obtenir la marque du quart temps actuel
                    for (int i = 0; i < Parent.ScoresParQT.Count; i++)
                    {
                        marquePointsHomePerdant -= Parent.ScoresParQT[i].ScoreHome;
                        marquePointsAwayPerdant -= Parent.ScoresParQT[i].ScoreAway;
                    }

                    // For example, totals of 50-44 with stored periods of 20-18 and 12-10 store
                    // 18-16 under quartTempsActuel.
                    Parent.AjouterScoreDuQuartTemps(quartTempsActuel, marquePointsHomePerdant, marquePointsAwayPerdant);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return relance;
        }

        #endregion
    }
}
