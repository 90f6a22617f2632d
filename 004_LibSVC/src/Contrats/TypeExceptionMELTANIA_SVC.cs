namespace LibSVC.Contrats
{
    /// <summary>
    /// Les exceptions au plafond salarial de la ligue MELTANIA sous lesquelles un contrat se signe (ContratJoueur.TypeException)
    /// </summary>
    public static class TypeExceptionMELTANIA_SVC
    {
        /// <summary>Aucune exception : sous le plafond (TypeException.PERSONNE)</summary>
        public const byte NULL = LibCONSTANTES.Contrats.TypeException.PERSONNE;
        /// <summary>La règle Rose d'un joueur désigné</summary>
        public const byte ROSE = LibCONSTANTES.Contrats.TypeException.ROSE;
        /// <summary>Le club garde son joueur au-delà du plafond</summary>
        public const byte BIRD = LibCONSTANTES.Contrats.TypeException.BIRD;
        public const byte EARLY_BIRD = LibCONSTANTES.Contrats.TypeException.EARLY_BIRD;
        public const byte NON_BIRD = LibCONSTANTES.Contrats.TypeException.NON_BIRD;
        public const byte MID_LEVEL = LibCONSTANTES.Contrats.TypeException.MID_LEVEL;
        public const byte MINI_MID_LEVEL = LibCONSTANTES.Contrats.TypeException.MINI_MID_LEVEL;
        /// <summary>Le salaire minimum</summary>
        public const byte MINIMAL = LibCONSTANTES.Contrats.TypeException.MINIMAL;
        /// <summary>Ce qui reste sous le plafond</summary>
        public const byte ROOM_EXCEPTION = LibCONSTANTES.Contrats.TypeException.ROOM_EXCEPTION;
    }
}
