using System;

namespace LibCONSTANTES.Equipes
{
    public class Cohesion_CONSTANTES
    {
        /// <summary>
        /// Cohesion kinds; 0 means all kinds together.
        /// </summary>
        public const Byte TYPE_COHESION_TOUTES = 0;
        public const Byte TYPE_COHESION_ATTAQUE = 1;
        public const Byte TYPE_COHESION_DEFENSE_INDIVIDUELLE = 2;
        public const Byte TYPE_COHESION_DEFENSE_ZONE = 3;

        /// <summary>
        /// Indique une affection négative dans la cohésion
        /// </summary>
        public const Byte TYPE_AFFECTION_COHESION_NEGATIVE = 0;

        /// <summary>
        /// Indique une affection positive dans la cohésion
        /// </summary>
        public const Byte TYPE_AFFECTION_COHESION_POSITIVE = 1;


    }
}
