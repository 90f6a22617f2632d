namespace LibCONSTANTES.Devises
{
    /// <summary>
    /// Les monnaies que le joueur peut choisir (Parameters.Monnaie) ; les sommes sont stockées en euros
    /// </summary>
    public class Devises_CONSTANTES
    {
        public const byte DEVISE_EURO = 1;
        public const byte DEVISE_DOLLAR = 2;

        /// <summary>
        /// Ce que vaut un euro en dollars américains
        /// </summary>
        public const double VALEUR_EURO_EN_DOLLARS = 1.1;

        /// <summary>
        /// La devise d'un code de monnaie ; un code inconnu donne l'euro
        /// </summary>
        public static Devise GetDevise(byte monnaie)
        {
            switch (monnaie)
            {
                case DEVISE_DOLLAR:
                    return new Devise("Dollar", "$", VALEUR_EURO_EN_DOLLARS);
                case DEVISE_EURO:
                default:
                    return new Devise("Euro", "€", 1);
            }
        }

        /// <summary>
        /// Convertit une somme en dollars américains en euros
        /// </summary>
        public static double ConvertirEnEurosDepuisUSDollars(double somme_en_usd)
        {
            return somme_en_usd / VALEUR_EURO_EN_DOLLARS;
        }
    }
}
