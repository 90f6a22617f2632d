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
    }
}
