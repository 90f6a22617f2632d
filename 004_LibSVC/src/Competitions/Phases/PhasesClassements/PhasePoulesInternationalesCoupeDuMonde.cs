/*
 * A group-stage type built on PhasePoulesInternationales, adding nothing beyond its constructor.
 */
using System.Data.SQLite;
using LibMEMOIRE.Partie;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhasePoulesInternationalesCoupeDuMonde : PhasePoulesInternationales
    {
        public PhasePoulesInternationalesCoupeDuMonde(SQLiteDataReader r): base(r)
        {
            
        }
    }
}
