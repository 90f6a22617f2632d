using System;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Les calculs sur les nombres que les services partagent
    /// </summary>
    public static class Number_Utils
    {
        /// <summary>
        /// La plus petite puissance de 2 qui dépasse le nombre (1 pour 0) : 5 donne 8, 8 donne 16
        /// </summary>
        public static int ProchainePuissanceDe2(int nombre)
        {
            int puissance = 1;
            while (puissance <= nombre)
                puissance *= 2;
            return puissance;
        }

        /// <summary>
        /// La partie décimale d'un nombre, du signe du nombre (12,3 donne 0,3 ; -12,3 donne -0,3)
        /// </summary>
        public static double GetDecimalPart(double nombre)
        {
            return nombre - Math.Truncate(nombre);
        }
    }
}
