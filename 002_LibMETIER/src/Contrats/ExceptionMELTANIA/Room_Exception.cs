using System;
using LibCONSTANTES.Competitions.Clubs;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// L'exception Room : un club repassé sous le plafond signe encore un contrat jusqu'à 5 % du plafond, sur 1 ou 2 ans
    /// </summary>
    public class Room_Exception : ExceptionMELTANIA
    {
        public Room_Exception()
            : base(LibCONSTANTES.Contrats.TypeException.ROOM_EXCEPTION, 0, Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP * 0.05), 1, 2, 0f, 5f, false)
        {
        }
    }
}
