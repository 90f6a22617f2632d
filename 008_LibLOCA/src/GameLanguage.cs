namespace LibLOCA
{
    /// <summary>
    /// Langues du jeu, par leur code et par leur nom
    /// </summary>
    public enum GameLanguage
    {
        en,
        fr,
        English = en,
        French = fr
    }
}
