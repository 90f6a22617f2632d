using System;
using LibCONSTANTES.Competitions.Clubs;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// L'exception Bird : le club garde son joueur au-delà du plafond, jusqu'au salaire maximum du joueur, sur 1 à 5 ans
    /// </summary>
    public class Bird_Exception : ExceptionMELTANIA
    {
        public Bird_Exception(int salaire_actuel, int salaire_min, int salaire_max, byte type_contrat)
            : base(LibCONSTANTES.Contrats.TypeException.BIRD, salaire_min, salaire_max, 1, 5, 0f, 8f, true)
        {
        }
    }
}
