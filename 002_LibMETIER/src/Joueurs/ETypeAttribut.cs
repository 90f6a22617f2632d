/*
 * Byte codes for a player's characteristics; AfficherNotes.GetVisibiliteAttribut maps codes 0 to
 * 25 each to one slot of its attack, defense, physical or mental group, and code 26 to whether
 * every note is discovered.
 */
namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Les caractéristiques d'un joueur, numérotées comme dans JoueurAttributs.GetAttribut (26 : la moyenne)
    /// </summary>
    public enum ETypeAttribut : byte
    {
        /// <summary>
        /// Codes do not follow the groups: placement (0) is mental slot 2, while 3-point shooting
        /// (6) is attack slot 0.
        /// </summary>
        Attribut_placement = 0,
        Attribut_defense_int = 1,
        Attribut_defense_ext = 2,
        Attribut_interception = 3,
        Attribut_rebond_off = 4,
        Attribut_rebond_def = 5,
        Attribut_3_points = 6,
        Attribut_2_points = 7,
        Attribut_lancer_franc = 8,
        Attribut_dribble = 9,
        Attribut_passe = 10,
        Attribut_penetration = 11,
        Attribut_tir_interieur = 12,
        Attribut_contre = 13,
        Attribut_sang_froid = 14,
        Attribut_regularite = 15,
        Attribut_collectif = 16,
        Attribut_vitesse = 17,
        Attribut_endurance = 18,
        Attribut_detente = 19,
        Attribut_puissance = 20,
        Attribut_acc = 21,
        Attribut_explosivite = 22,
        Attribut_influence = 23,
        Attribut_experience = 24,
        Attribut_creation_shoot = 25,
        MOYENNE = 26,
        /// <summary>
        /// GetVisibiliteAttribut has no case for codes 27 to 29, so it returns false for them.
        /// </summary>
        Potentiel = 27,
        Blessure = 28,
        Progression = 29
    }
}
