using System;

namespace LibCONSTANTES.Parties
{
    /// <summary>
    /// Les constantes d'une partie
    /// </summary>
    public class Partie_CONSTANTES
    {
        /// <summary>
        /// Le jour et le mois de la fin d'une saison (30 juin) ; l'année ne compte pas
        /// </summary>
        public static readonly DateTime DATE_FIN_SAISON = new DateTime(1, 6, 30);
    }
}
