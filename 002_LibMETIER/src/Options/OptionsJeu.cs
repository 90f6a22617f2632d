using System;

namespace LibMETIER.Options
{
    /// <summary>
    /// Les options du jeu, enregistrées dans le fichier des options
    /// </summary>
    [Serializable]
    public class OptionsJeu
    {
    }
}
