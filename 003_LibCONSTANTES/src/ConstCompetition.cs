namespace LibCONSTANTES
{
    /// <summary>
    /// Les constantes des compétitions
    /// </summary>
    public static class ConstCompetition
    {
        /// <summary>
        /// Comment se simulent les matchs d'une compétition (Competition.TypeDeSimulation,
        /// DYN_championnat.joue)
        /// </summary>
        public enum TYPE_SIMULATION : byte
        {
            /// <summary>
            /// Une compétition qu'on ne joue pas (EnumCompetitionMode.Simuler) : ses matchs ne se
            /// simulent pas un à un
            /// </summary>
            SUPER_SIMPLE = 0,
            /// <summary>
            /// Une compétition jouée (EnumCompetitionMode.Jouer) : chaque match se simule avec
            /// toutes ses actions
            /// </summary>
            ELEMENTS_D_EAUX = 1,
            /// <summary>
            /// Simulée avec toutes ses actions là où notre équipe est engagée, sans ailleurs
            /// </summary>
            RAPIDE = 2,
            /// <summary>
            /// Chaque match se simule sans ses actions
            /// </summary>
            SIMPLE = 3
        }
    }
}
