namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Actions des personnages en match.
    /// </summary>
    public class PERSO_CONSTANTES
    {
        /// <summary>
        /// Allures de course, en codes de vitesse de déplacement (Systemes_CONSTANTES.GetVitesseMs).
        /// </summary>
        public static class Action
        {
            public const byte COURIR = 3;
            public const byte COURIR_VITE = 4;
        }
    }
}
