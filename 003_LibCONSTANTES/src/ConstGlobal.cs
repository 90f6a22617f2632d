namespace LibCONSTANTES
{
    /// <summary>
    /// Les constantes générales du jeu
    /// </summary>
    public static class ConstGlobal
    {
        /// <summary>
        /// La façon de simuler un match
        /// </summary>
        public enum Simulation : byte
        {
            /// <summary>
            /// Le match se simule avec toutes ses actions
            /// </summary>
            avecDesElementsDEaux = 0,
            /// <summary>
            /// Le match se simule sans ses actions
            /// </summary>
            simpleSansEvenements = 1
        }

        /// <summary>
        /// Le type de compétition d'un match (DYN_calendrier.type_competition)
        /// </summary>
        public enum id_type_competition : byte
        {
            /// <summary>
            /// Un championnat
            /// </summary>
            cp_championnat = 0,
            /// <summary>
            /// Un match amical
            /// </summary>
            cp_amical = 2,
            /// <summary>
            /// Une coupe
            /// </summary>
            cp_coupe = 50
        }
    }
}
