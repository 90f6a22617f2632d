/*
 * Language constants: the id used for English, three descending mastery thresholds, and the cost
 * and length in weeks of a language course.
 */
namespace LibCONSTANTES.Geographie
{
    public class Langues_CONSTANTES
    {
        public const int LANGUE_ANGLAIS = 2;

        public const byte SEUIL_MAITRISE_PARFAIT = 95;
        public const byte SEUIL_MAITRISE_COURANT = 70;
        public const byte SEUIL_MAITRISE_ELEMENTAIRE = 30;

        public const int COUT_COURS_LANGUE = 10000;

        public const byte DUREE_COURS_LANGUE_EN_SEMAINES = 20;
    }
}
