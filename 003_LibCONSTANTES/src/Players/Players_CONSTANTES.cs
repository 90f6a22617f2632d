namespace LibCONSTANTES.Players
{
    /// <summary>
    /// Allures des joueurs, en codes de vitesse de déplacement (Systemes_CONSTANTES.GetVitesseMs).
    /// </summary>
    public class Players_CONSTANTES
    {
        /// <summary>
        /// Allure de base d'un défenseur qui suit son joueur.
        /// </summary>
        public const byte JOGGING_HUMAIN = 2;

        /// <summary>
        /// Allure d'un défenseur qui va chercher la faute.
        /// </summary>
        public const byte VITESSE_TROTTINE_VS = 3;
    }
}
