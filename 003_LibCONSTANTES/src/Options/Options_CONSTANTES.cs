using System;
using System.IO;

namespace LibCONSTANTES.Options
{
    /// <summary>
    /// Les constantes des options du jeu
    /// </summary>
    public class Options_CONSTANTES
    {
        /// <summary>
        /// Le dossier du jeu dans les documents de l'utilisateur : paramètres, mods, systèmes de jeu
        /// </summary>
        public static string dossierMesDocuments = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Jeu");
    }
}
