namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Grille du path finding : des cases d'un mètre, avec une marge de trois cases autour du
    /// terrain (GRID_LARGUEUR / 2 de chaque côté). Une case vaut 0 quand on ne peut pas y passer,
    /// sinon le coût pour la traverser.
    /// </summary>
    public class PathFinder_CONSTANTES
    {
        public const double LARGEUR_CASE = 1d;
        public const double GRID_LARGUEUR = 6d;

        /// <summary>
        /// Joueurs : case libre, case occupée par un joueur, case hors des limites, case du milieu
        /// de terrain par laquelle on revient dans sa zone.
        /// </summary>
        public const byte VALEUR_CASE = 1;
        public const byte VALEUR_CASE_JOUEUR = 0;
        public const byte VALEUR_CASE_LIMITE_TERRAIN = 0;
        public const byte VALEUR_CASE_LIMITE_RETOUR_EN_ZONE = 3;

        /// <summary>
        /// Arbitres : ils courent autour du terrain plutôt que dedans, et contournent les joueurs.
        /// </summary>
        public const byte VALEUR_CASE_DEHORS_ARBITRE = 1;
        public const byte VALEUR_CASE_DEDANS_ARBITRE = 4;
        public const byte VALEUR_CASE_ARBITRE = 0;
        public const byte VALEUR_CASE_PROXIMITE_JOUEUR_ARBITRE = 8;
    }
}
