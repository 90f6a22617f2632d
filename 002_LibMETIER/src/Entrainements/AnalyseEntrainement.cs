namespace LibMETIER.Entrainements
{
    /// <summary>
    /// Une analyse de l'entraînement, affichée sur la barre en bas de page de l'entraînement
    /// </summary>
    public class AnalyseEntrainement
    {
    }
}
