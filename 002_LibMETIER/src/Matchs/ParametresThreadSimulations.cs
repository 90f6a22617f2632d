/*
 * Carries the CalendrierMatch that a simulation thread receives as a single object.
 */
using LibMETIER.Calendrier;

namespace LibMETIER.Matchs
{
    public class ParametresThreadSimulations
    {
        public CalendrierMatch _cm;

        public ParametresThreadSimulations(CalendrierMatch cm)
        {
            _cm = cm;
        }
    }
}
