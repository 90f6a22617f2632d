namespace LibMETIER.Classements
{
    /// <summary>
    /// L'avancement d'une compétition une fois tous ses matchs joués et son classement final fait
    /// </summary>
    public enum NiveauClassementFinal : byte
    {
        ApresJouerTousLesMatchs = 255
    }
}
