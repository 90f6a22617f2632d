using System.Collections.Generic;

namespace LibCONSTANTES.Calendriers
{
    /// <summary>
    /// Les tours d'une phase à élimination : leur code (croissant jusqu'à la finale), leur ordre,
    /// le tour qui suit ou précède un tour et le nombre de matchs d'un tour
    /// </summary>
    public class Calendrier_CONSTANTES
    {
        /// <summary>
        /// Les codes des tours, du premier (128 équipes) à la finale ; TOURS_TERMINEE suit la finale
        /// </summary>
        public enum Tours : byte
        {
            TOUR_INCONNU = 0,
            TOUR_128 = 10,
            TOUR_64 = 20,
            TOUR_32 = 30,
            TOUR_16 = 40,
            TOUR_8 = 50,
            TOUR_4 = 60,
            TOUR_PETITE_FINALE = 70,
            TOUR_FINAL = 80,
            TOURS_TERMINEE = 200
        }

        /// <summary>
        /// Les tours dans l'ordre où ils se jouent, sans la petite finale
        /// </summary>
        public static readonly List<byte> ORDRE_DES_TOURS = new List<byte>()
        {
            (byte)Tours.TOUR_128, (byte)Tours.TOUR_64, (byte)Tours.TOUR_32, (byte)Tours.TOUR_16, (byte)Tours.TOUR_8, (byte)Tours.TOUR_4, (byte)Tours.TOUR_FINAL
        };

        /// <summary>
        /// Le tour qui suit : TOURS_TERMINEE après la finale (ou la petite finale), TOUR_128 avant le premier tour
        /// </summary>
        public static byte RechercherTourSuivant(byte tour)
        {
            if (tour == (byte)Tours.TOUR_FINAL || tour == (byte)Tours.TOUR_PETITE_FINALE)
                return (byte)Tours.TOURS_TERMINEE;
            int index = ORDRE_DES_TOURS.IndexOf(tour);
            if (index < 0)
                return tour < (byte)Tours.TOUR_128 ? (byte)Tours.TOUR_128 : (byte)Tours.TOURS_TERMINEE;
            return ORDRE_DES_TOURS[index + 1];
        }

        /// <summary>
        /// Le tour qui précède ; la petite finale précède la finale sauf si on l'ignore ; TOUR_INCONNU avant le premier tour
        /// </summary>
        public static byte RechercherTourPrecedent(byte tour, bool sans_petite_finale)
        {
            if (tour == (byte)Tours.TOUR_FINAL && !sans_petite_finale)
                return (byte)Tours.TOUR_PETITE_FINALE;
            if (tour == (byte)Tours.TOUR_PETITE_FINALE || tour == (byte)Tours.TOURS_TERMINEE)
                return tour == (byte)Tours.TOURS_TERMINEE ? (byte)Tours.TOUR_FINAL : (byte)Tours.TOUR_4;
            int index = ORDRE_DES_TOURS.IndexOf(tour);
            return index > 0 ? ORDRE_DES_TOURS[index - 1] : (byte)Tours.TOUR_INCONNU;
        }

        /// <summary>
        /// Le nombre de matchs (de séries) du tour : 64 au tour de 128, 2 en demi-finale, 1 en finale et en petite finale
        /// </summary>
        public static int RechercherNombreDeMatchsDepuisLeTour(byte tour)
        {
            if (tour == (byte)Tours.TOUR_PETITE_FINALE)
                return 1;
            int index = ORDRE_DES_TOURS.IndexOf(tour);
            if (index < 0)
                return 0;
            return 1 << (ORDRE_DES_TOURS.Count - 1 - index);
        }

        /// <summary>
        /// Le premier tour d'une phase de ce nombre d'équipes : la finale pour 2, les demi-finales jusqu'à 4, ... le tour de 128 au-delà de 64
        /// </summary>
        public static byte RechercherTourEnFonctionDuNombreDEquipe(int nombre_equipes)
        {
            for (int i = ORDRE_DES_TOURS.Count - 1; i > 0; i--)
            {
                if (nombre_equipes <= 2 * RechercherNombreDeMatchsDepuisLeTour(ORDRE_DES_TOURS[i]))
                    return ORDRE_DES_TOURS[i];
            }
            return ORDRE_DES_TOURS[0];
        }

        /// <summary>
        /// Vrai si le tour se joue après le tour de référence (ou est ce tour, si inclus)
        /// </summary>
        public static bool EstCeQueLeTourEstPosterieur(byte tour, byte tour_reference, bool inclus)
        {
            return inclus ? tour >= tour_reference : tour > tour_reference;
        }
    }
}
