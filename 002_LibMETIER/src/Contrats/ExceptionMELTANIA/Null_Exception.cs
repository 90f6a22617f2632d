using System;
using LibCONSTANTES.Competitions.Clubs;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// Aucune exception : le contrat tient sous le plafond salarial, entre le salaire minimum et le maximum du joueur, sur 1 à 5 ans
    /// </summary>
    public class Null_Exception : ExceptionMELTANIA
    {
        public Null_Exception(int salaire_actuel, int salaire_min, int salaire_max, byte type_contrat)
            : base(LibCONSTANTES.Contrats.TypeException.PERSONNE, salaire_min, salaire_max, 1, 5, 0f, 5f, false)
        {
        }
    }
}
