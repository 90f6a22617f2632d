using System;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Calculs sur les nombres
    /// </summary>
    public class Number_Utils
    {
        /// <summary>
        /// La partie décimale d'un nombre, du signe du nombre (12,3 donne 0,3 ; -12,3 donne -0,3)
        /// </summary>
        public static double GetDecimalPart(double nombre)
        {
            return nombre - Math.Truncate(nombre);
        }
    }
}
