using System;
using LibCONSTANTES.Competitions.Clubs;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// L'exception Non-Bird : le club garde son joueur au-delà du plafond jusqu'à 120 % de son salaire, sans dépasser son maximum, sur 1 à 4 ans
    /// </summary>
    public class NonBird_Exception : ExceptionMELTANIA
    {
        public NonBird_Exception(int salaire_actuel, int salaire_min, int salaire_max)
            : base(LibCONSTANTES.Contrats.TypeException.NON_BIRD, salaire_min, Math.Min(Convert.ToInt32(salaire_actuel * 1.2), salaire_max), 1, 4, 0f, 5f, true)
        {
        }
    }
}
