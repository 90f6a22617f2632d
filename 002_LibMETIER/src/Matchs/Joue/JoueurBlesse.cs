namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Niveau de blessure d'un joueur en match (JoueurMatchJoue.Blesse) : 0 valide ; à partir de 2
    /// il doit sortir.
    /// </summary>
    public static class JoueurBlesse
    {
        public const byte NON = 0;
    }
}
