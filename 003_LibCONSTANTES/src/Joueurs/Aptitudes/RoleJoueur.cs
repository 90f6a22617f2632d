namespace LibCONSTANTES.Joueurs.Aptitudes
{
    /// <summary>
    /// Rôle d'un joueur dans le cinq (JoueurMatch.RoleDuJoueur) : les deux rôles offensifs, qui
    /// prennent plus de tirs.
    /// </summary>
    public static class RoleJoueur
    {
        public const byte InternalPosition = 1;
        public const byte CenterPosition = 3;
    }
}
