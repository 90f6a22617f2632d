/*
 * Declares an empty class with no state and no members.
 */
using LibMETIER.Evenements;

namespace LibMEMOIRE.Calendriers
{
    public class Calendriers_MEMOIRE
    {
    }
}
