/*
 * Integer identifiers for continents. Zero stands for the whole world, and the Americas also have
 * separate north and south entries.
 */
namespace LibCONSTANTES.Geographie
{
    public class Continents_CONSTANTES
    {
        public const int ID_WORLD = 0;
        public const int ID_EUROPE = 1;
        public const int ID_ASIE = 2;
        public const int ID_AMERIQUE = 3;
        public const int ID_OCEANIE = 4;
        public const int ID_AMERIQUE_NORD = 5;
        public const int ID_AMERIQUE_SUD = 6;
        public const int ID_AFRIQUE = 7;
    }
}
