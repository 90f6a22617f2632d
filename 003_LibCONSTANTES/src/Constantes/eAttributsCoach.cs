namespace LibCONSTANTES.Constantes
{
    /// <summary>
    /// Les caractéristiques d'un coach. L'expérience (0) progresse à part chaque année, les huit
    /// autres (1 à 8) sont tirées au sort pour progresser.
    /// </summary>
    public enum eAttributsCoach : byte
    {
        Experience = 0,
        Formation = 1,
        Tactique = 2,
        SangFroid = 3,
        GestionJoueur = 4,
        Sincerite = 5,
        GestionArbitre = 6,
        Patience = 7,
        Entrainement = 8
    }
}
