using System;
using LibCONSTANTES.Competitions.Clubs;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// L'exception du salaire minimum : toujours possible, au salaire minimum du joueur, sur 1 ou 2 ans sans augmentation
    /// </summary>
    public class Minimum_Exception : ExceptionMELTANIA
    {
        public Minimum_Exception(int salaire_min)
            : base(LibCONSTANTES.Contrats.TypeException.MINIMAL, salaire_min, salaire_min, 1, 2, 0f, 0f, true)
        {
        }
    }
}
