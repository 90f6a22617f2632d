using System;
using LibCONSTANTES.Competitions.Clubs;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// L'exception Early Bird : le club garde un joueur arrivé depuis peu au-delà du plafond, jusqu'à 175 % de son salaire, sur 2 à 4 ans
    /// </summary>
    public class Early_Exception : ExceptionMELTANIA
    {
        public Early_Exception(int salaire_actuel, int salaire_min)
            : base(LibCONSTANTES.Contrats.TypeException.EARLY_BIRD, salaire_min, Convert.ToInt32(salaire_actuel * 1.75), 2, 4, 0f, 8f, true)
        {
        }
    }
}
