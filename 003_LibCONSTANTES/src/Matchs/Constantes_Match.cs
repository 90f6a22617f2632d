namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Constantes d'une équipe en match.
    /// </summary>
    public class Constantes_Match
    {
        /// <summary>
        /// Joueurs sur le terrain : les rangs suivants sont les remplaçants.
        /// </summary>
        public const int MATCH_NB_JOUEURS_TERRAIN = 5;

        /// <summary>
        /// Codes de l'IA du match : la formation de l'équipe (Type_formation : en défense le poste
        /// 4 joue à l'intérieur, en attaque il joue ailier) ; le type des derniers paniers
        /// encaissés (index des compteurs de tirs) ; la défense choisie en réponse (TypeDefense :
        /// individuelle demi-terrain ou tout terrain, zone 2-3 qui ferme la raquette, zone 3-2 qui
        /// sort sur les arrières).
        /// </summary>
        public enum Type
        {
            FORMATION_DEFENSE = 0,
            FORMATION_ATTAQUE = 1,

            TIR_FRANC = 0,
            TIR_3_POINTS = 1,
            TIR_RAPIDE = 2,
            TIR_2_POINTS = 3,

            DEFENSE_TIRS_NEUTRE = 0,
            DEFENSE_TIR_3_POINTS = 1,
            DEFENSE_TIR_FRANC = 2,
            DEFENSE_TIR_ARRIERE = 3
        }
    }
}
