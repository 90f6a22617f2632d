namespace LibMETIER
{
    /// <summary>
    /// Les caractéristiques d'un joueur telles qu'on les nomme, numérotées comme ETypeAttribut
    /// </summary>
    public enum Attribut : byte
    {
        Placement = 0,
        Defense_interieure = 1,
        Defense_exterieure = 2,
        Interception = 3,
        Rebond_offensif = 4,
        Rebond_defensif = 5,
        /// <summary>Le tir à 3 points</summary>
        Attaque_exterieur = 6,
        /// <summary>Le tir à 2 points</summary>
        Attaque_interieur = 7,
        Lancer_franc = 8,
        Dribble = 9,
        Passe = 10,
        /// <summary>La pénétration</summary>
        Drive = 11,
        /// <summary>Le tir intérieur</summary>
        Intensite = 12,
        Contre = 13,
        Sang_froid = 14,
        Regularite = 15,
        Collectif = 16,
        Vitesse = 17,
        Endurance = 18,
        Detente = 19,
        Puissance = 20,
        Acceleration = 21,
        Explosivite = 22,
        Influence_interieure = 23,
        Experience = 24,
        Creation_de_jeu = 25,
        Moyenne = 26,
        Potentiel = 27,
        Frequence_Blessure = 28,
        /// <summary>La qualité de passe vue par un rapport de scout</summary>
        QualitePasse = 30
    }
}
