/*
 * Clock event for after a foul. A Horloge24 below 14000 is raised to 14000, while a value of 14000
 * or more gets a full ResetTempsRestant24Secondes.
 */
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.Evenements
{
    class Reset24SecondesApresFaute : Event
    {
        public Reset24SecondesApresFaute()
        {
        }

        public override void AppliquerLEvenement(MatchJoue match)
        {
            base.AppliquerLEvenement(match);
            if (match.Score.Horloge24 < 14000)
            {
                match.Score.Horloge24 = 14000;
            }
            else
            {
                match.Score.ResetTempsRestant24Secondes();
            }
        }
    }
}
