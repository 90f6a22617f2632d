/*
 * Event that resets the possession clock through Score.ResetTempsRestant24Secondes; FauteOffensive
 * and Fin24Secondes apply it when possession changes.
 */
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.Evenements
{
    public class Reset24Secondes : Event
    {
        public Reset24Secondes()
        {
        }

        public override void AppliquerLEvenement(MatchJoue match)
        {
            base.AppliquerLEvenement(match);
            match.Score.ResetTempsRestant24Secondes();
        }
    }
}
