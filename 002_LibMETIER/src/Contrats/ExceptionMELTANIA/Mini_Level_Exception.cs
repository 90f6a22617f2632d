using System;
using LibCONSTANTES.Competitions.Clubs;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// L'exception Mini Mid-Level : un contrat jusqu'à 5,5 % du plafond salarial, au-delà du plafond, sur 1 à 3 ans
    /// </summary>
    public class Mini_Level_Exception : ExceptionMELTANIA
    {
        public Mini_Level_Exception()
            : base(LibCONSTANTES.Contrats.TypeException.MINI_MID_LEVEL, 0, Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP * 0.055), 1, 3, 0f, 5f, true)
        {
        }
    }
}
