using LibMEMOIRE.Options;
using System;

namespace LibSVC.Devises
{
    public class Devises_SVC
    {
        /// <summary>
        /// Convertir une somme selon la monnaie courante du proprio du mémoire (savoir si proprio = Dollars ou Euros)
        /// </summary>
        /// <param name="somme"></param>
        /// <returns></returns>
        public static double ConvertirSommeDansMonnaieCourante(double somme, int precision = 0)
        {
            // Multiplies by the rate of one euro and rounds to the requested number of decimals;
            // with the default of 0, 1234.56 euros at 1.1 gives 1358.
            return Math.Round(somme * Options_Memoire.Params.DevisePartie.ValeurPourUnEuro, precision);
        }

        /// <summary>
        /// Convertir une somme saisie (selon la monnaie courante du proprio du mémoire) vers une somme en E pour la sauvegarde dans la bdd
        /// </summary>
        /// <param name="somme"></param>
        /// <returns></returns>
        public static double ConvertirDevisePourLaBDD(double somme)
        {
            // Rate of one euro in the current currency, rounded to 10 decimals instead of the
            // caller's default 0, so a rate such as 0.9 is not rounded to 1. If that rate is zero,
            // the division yields infinity or NaN.
            double multiplicateurAppliqueAuCaviar = ConvertirSommeDansMonnaieCourante(1, 10);
            // Dividing by the rate undoes ConvertirSommeDansMonnaieCourante: at 1.1 per euro, 110
            // entered becomes 100 stored.
            somme = somme / multiplicateurAppliqueAuCaviar;

            return somme;
        }

        /// <summary>
        /// Convertir une somme en euros depuis une somme en usd
        /// </summary>
        /// <param name="somme_en_usd"></param>
        /// <returns></returns>
        public static double ConvertirEnEurosDepuisUSDollars(double somme_en_usd)
        {
            // Uses a fixed conversion from the constants library, not the save's currency
            // settings.
            return LibCONSTANTES.Devises.Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(somme_en_usd);
        }

        public static string GetAbreviationDevise()
        {
            return Options_Memoire.Params.DevisePartie.AbreviationDevise;
        }

        public static string GetNomDevise()
        {
            return Options_Memoire.Params.DevisePartie.NomDevise;
        }
    }
}
