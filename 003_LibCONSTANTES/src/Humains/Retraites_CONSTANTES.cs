/*
 * Retirement state flags, kinds of retirement decision, and a coach retirement age of 80.
 */
using System;

namespace LibCONSTANTES.Humains
{
    public class Retraites_CONSTANTES
    {
        public const Byte NON_RETRAITE = 0;
        public const Byte EN_RETRAITE = 1;

        public const Byte TYPE_RETRAITE_DEFINITIF = 1;
        public const Byte TYPE_RETRAITE_HESITANT = 2;
        public const int AGE_DEPART_RETRAITE_COACH = 80;
    }
}
