using System;

namespace LibMETIER.Options
{
    /// <summary>
    /// Les options du jeu, enregistrées dans leur fichier par Options_SVC
    /// </summary>
    [Serializable]
    public class OptionsJeu
    {
    }
}
