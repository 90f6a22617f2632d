/*
 * Another group-stage type built on PhasePoulesInternationales, also adding nothing beyond its
 * constructor.
 */
using System.Data.SQLite;
using LibMEMOIRE.Partie;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhasePoulesInternationalesJeuxOlympiques : PhasePoulesInternationales
    {
        public PhasePoulesInternationalesJeuxOlympiques(SQLiteDataReader r): base(r)
        {
            
        }
    }
}
