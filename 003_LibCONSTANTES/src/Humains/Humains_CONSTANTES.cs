/*
 * Byte codes for sex: zero for male, one for female.
 */
namespace LibCONSTANTES.Humains
{
    public class Humains_CONSTANTES
    {
        public const byte SEXE_MASCULIN = 0;

        public const byte SEXE_FEMININ = 1;
    }
}
