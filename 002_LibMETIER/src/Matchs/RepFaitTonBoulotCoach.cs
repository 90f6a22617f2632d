/*
 * Carries the coach that a RepFaitTonBoulot result concerns; the constructor sets it and
 * CoachTraite stays writable.
 */
using LibMETIER.Matchs.Joue.Coachs;

namespace LibMETIER.Matchs
{
    public class RepFaitTonBoulotCoach : RepFaitTonBoulot
    {
        public CoachMatchJoue CoachTraite
        {
            get; set;
        }

        public RepFaitTonBoulotCoach(CoachMatchJoue coach)
        {
            CoachTraite = coach;
        }
    }
}
