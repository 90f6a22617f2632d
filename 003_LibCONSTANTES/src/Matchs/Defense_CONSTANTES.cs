namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Les types de défense d'une équipe (TypeDefense) par leur intensité : défense courte
    /// (individuelle en demi-terrain), rentre-dedans (tout terrain), à moitié rentre-dedans
    /// (zone 2-3), manche à la bretelle (zone 3-2), zone (1-3-1) et boîte (pressing).
    /// </summary>
    public class Defense_CONSTANTES
    {
        public const byte COURT = 0;
        public const byte RENTRE = 1;
        public const byte DEMIRENTRE = 2;
        public const byte MANCHEALABRETELLE = 3;
        public const byte ZONE = 4;
        public const byte BOX = 5;
    }
}
