using System.Collections.Generic;

namespace LibCONSTANTES.Joueurs
{
    /// <summary>
    /// Les constantes des joueurs
    /// </summary>
    public class Joueurs_CONSTANTES
    {
        /// <summary>
        /// Les index des 26 caractéristiques d'un joueur qui font sa moyenne (JoueurAttributs.GetAttribut) :
        /// 0 placement, 1 à 5 défense et rebonds, 6 à 13 attaque et contre, 14 à 16 mental,
        /// 17 à 22 physique, 23 influence, 24 expérience, 25 création
        /// </summary>
        public static readonly List<byte> ListeDesAttributs = new List<byte>()
        {
            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25
        };

        /// <summary>
        /// Les caractéristiques que l'entraînement fait progresser : toutes sauf l'expérience (24),
        /// que seuls les matchs donnent
        /// </summary>
        public static readonly List<byte> ListeDesAttributsAEntrainer = new List<byte>()
        {
            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 25
        };

        /// <summary>
        /// Les caractéristiques physiques : vitesse, endurance, détente, puissance, accélération,
        /// explosivité (17 à 22)
        /// </summary>
        public static readonly List<byte> ListeDesAttributsPhysiques = new List<byte>()
        {
            17, 18, 19, 20, 21, 22
        };

        /// <summary>
        /// Les caractéristiques que l'âge ne fait pas baisser, acquises une fois pour toutes :
        /// placement, sang-froid, collectif, expérience
        /// </summary>
        public static readonly List<byte> ListeDesAttributsQuiNeRegressentPas = new List<byte>()
        {
            0, 14, 16, 24
        };
    }
}
