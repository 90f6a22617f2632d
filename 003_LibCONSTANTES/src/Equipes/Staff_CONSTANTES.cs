using System;

namespace LibCONSTANTES.Equipes
{
    /// <summary>
    /// Les niveaux des membres du staff : un club recrute à un niveau de 1 à 5, qui vise une renommée
    /// </summary>
    public class Staff_CONSTANTES
    {
        public const byte NIVEAU_MAXIMUM = 5;

        /// <summary>
        /// La renommée visée à un niveau : 10 au niveau 1, puis 20 de plus par niveau (90 au niveau 5)
        /// </summary>
        public static byte RechercherRenomeeEnFonctionNiveau(int niveau)
        {
            return (byte)(niveau * 20 - 10);
        }

        /// <summary>
        /// Le niveau, de 1 à NIVEAU_MAXIMUM, d'un membre du staff de cette renommée : celui dont la
        /// renommée visée est la plus proche (moins de 30 : 1, 30 à 49 : 2 ... 90 et plus : 5)
        /// </summary>
        public static byte RechercherIndexRenommeeEnFonctionDeLaRenommee(int renommee)
        {
            return (byte)Math.Min(NIVEAU_MAXIMUM, Math.Max(1, (renommee + 10) / 20));
        }
    }
}
