using LibMETIER.IHM.Pages;
using LibMETIER.Evenements;
using LibCONSTANTES.TablesStatiques.Pages;

namespace LibMEMOIRE.Calendriers
{
    /// <summary>
    /// Holds no state.
    /// </summary>
    public class Calendriers_MEMOIRE
    {
    }
}
