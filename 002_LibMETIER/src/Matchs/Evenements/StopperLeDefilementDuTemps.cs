/*
 * Event that stops the game clock by setting Score.IsTempsDefileActuellement to false; Blessure
 * and FauteOffensive apply it first.
 */
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.Evenements
{
    public class StopperLeDefilementDuTemps : Event
    {
        public StopperLeDefilementDuTemps()
        {
        }

        public override void AppliquerLEvenement(MatchJoue match)
        {
            base.AppliquerLEvenement(match);
            match.Score.IsTempsDefileActuellement = false;
        }
    }
}
