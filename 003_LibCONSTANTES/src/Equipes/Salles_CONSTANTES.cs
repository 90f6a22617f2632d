/*
 * Monthly prices of a hall's entertainment options: each public getter hands its own price table
 * to one shared lookup that turns the range into a price.
 */
namespace LibCONSTANTES.Equipes
{
    /// <summary>
    /// Les prix des animations d'une salle, par mois, selon leur gamme (0 à 2 ; -1 : pas d'animation)
    /// </summary>
    public class Salles_CONSTANTES
    {
        private static readonly int[] PRIX_CHEERLEADERS = { 2000, 5000, 10000 };
        private static readonly int[] PRIX_MASCOTTE = { 1000, 2500, 5000 };
        private static readonly int[] PRIX_SPEAKER = { 500, 1500, 3000 };

        /// <summary>
        /// A negative range gives 0, meaning no entertainment; a range past the table's end takes
        /// its last, dearest price, so the mascot at range 5 costs 5000.
        /// </summary>
        private static int getPrix(int[] prix, int gamme)
        {
            if (gamme < 0)
                return 0;
            if (gamme >= prix.Length)
                return prix[prix.Length - 1];
            return prix[gamme];
        }

        public static int getPrixCheerleaders(int gamme)
        {
            return getPrix(PRIX_CHEERLEADERS, gamme);
        }

        public static int getPrixMascotte(int gamme)
        {
            return getPrix(PRIX_MASCOTTE, gamme);
        }

        public static int getPrixSpeaker(int gamme)
        {
            return getPrix(PRIX_SPEAKER, gamme);
        }
    }
}
