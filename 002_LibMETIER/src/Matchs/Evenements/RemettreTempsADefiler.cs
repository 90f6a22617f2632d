/*
 * Event that restarts the game clock by setting Score.IsTempsDefileActuellement to true; it is the
 * counterpart of StopperLeDefilementDuTemps.
 */
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.Evenements
{
    public class RemettreTempsADefiler : Event
    {
        public RemettreTempsADefiler()
        {
        }

        public override void AppliquerLEvenement(MatchJoue match)
        {
            base.AppliquerLEvenement(match);
            match.Score.IsTempsDefileActuellement = true;
        }
    }
}
