/*
 * Pairs an elapsed time with a CoefficientLastActionType; the constructor takes the time first,
 * then the type, and both stay settable afterwards.
 */
using System;

namespace LibMETIER.Matchs.Joue
{
    public class CoefficientLastAction
    {
        public CoefficientLastAction(int temps, CoefficientLastActionType _type)
        {
            Type = _type;
            TempsEcoule = temps;
        }

        public CoefficientLastActionType Type { get; set; }
        public int TempsEcoule { get; set; }
    }
}
