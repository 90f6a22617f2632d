namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Les exceptions au plafond salarial de la ligue MELTANIA sous lesquelles un contrat se signe
    /// (ContratJoueur.TypeException ; 0 : un contrat hors de la ligue)
    /// </summary>
    public class TypeException
    {
        /// <summary>Aucune exception : le salaire doit tenir sous le plafond</summary>
        public const byte PERSONNE = 1;
        /// <summary>La règle Rose, qui prolonge un joueur désigné au-delà du maximum de sa catégorie</summary>
        public const byte ROSE = 20;
        /// <summary>Le club garde son joueur au-delà du plafond, jusqu'au salaire maximum</summary>
        public const byte BIRD = 21;
        /// <summary>Comme BIRD pour un joueur arrivé depuis peu, jusqu'à 175 % de son salaire</summary>
        public const byte EARLY_BIRD = 22;
        /// <summary>Le club garde son joueur arrivé depuis un an, jusqu'à 120 % de son salaire</summary>
        public const byte NON_BIRD = 23;
        /// <summary>Un contrat moyen au-delà du plafond, une fois par saison</summary>
        public const byte MID_LEVEL = 24;
        /// <summary>Un plus petit contrat moyen au-delà du plafond</summary>
        public const byte MINI_MID_LEVEL = 25;
        /// <summary>Le salaire minimum, toujours possible</summary>
        public const byte MINIMAL = 26;
        /// <summary>Pour un club passé sous le plafond, un petit contrat en plus</summary>
        public const byte ROOM_EXCEPTION = 27;
    }
}
