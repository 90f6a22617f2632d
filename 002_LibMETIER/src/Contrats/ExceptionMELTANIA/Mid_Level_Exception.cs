using System;
using LibCONSTANTES.Competitions.Clubs;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// L'exception Mid-Level : un contrat jusqu'à 9 % du plafond salarial, au-delà du plafond, sur 1 à 4 ans
    /// </summary>
    public class Mid_Level_Exception : ExceptionMELTANIA
    {
        public Mid_Level_Exception()
            : base(LibCONSTANTES.Contrats.TypeException.MID_LEVEL, 0, Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP * 0.09), 1, 4, 0f, 5f, true)
        {
        }
    }
}
