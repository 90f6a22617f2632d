namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Les compétitions désignées par leur identifiant
    /// </summary>
    public enum ECompetitions : byte
    {
        MELTANIA = 44
    }
}
