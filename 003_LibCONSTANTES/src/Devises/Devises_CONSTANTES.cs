namespace LibCONSTANTES.Devises
{
    /// <summary>
    /// Les monnaies du jeu, par leur code (Parameters.Monnaie)
    /// </summary>
    public class Devises_CONSTANTES
    {
        public const byte EURO = 1;
        public const byte DOLLAR = 2;

        /// <summary>
        /// Ce que vaut un euro en dollars américains
        /// </summary>
        public const double DOLLARS_POUR_UN_EURO = 1.1;

        /// <summary>
        /// La monnaie d'un code ; l'euro pour un code inconnu
        /// </summary>
        public static Devise GetDevise(byte monnaie)
        {
            switch (monnaie)
            {
                case DOLLAR:
                    return new Devise("Dollar", "$", DOLLARS_POUR_UN_EURO);
                case EURO:
                default:
                    return new Devise("Euro", "€", 1.0);
            }
        }

        /// <summary>
        /// Une somme en dollars américains, en euros
        /// </summary>
        public static double ConvertirEnEurosDepuisUSDollars(double somme_en_usd)
        {
            return somme_en_usd / DOLLARS_POUR_UN_EURO;
        }
    }
}
