using System.IO;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Outils sur les fichiers
    /// </summary>
    public class Files
    {
        /// <summary>
        /// Indique si un autre programme tient le fichier ouvert (on ne peut pas l'ouvrir en
        /// exclusivité). Un fichier qui n'existe pas n'est pas verrouillé.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            if (!file.Exists)
                return false;
            try
            {
                using (FileStream stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    stream.Close();
                }
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }
    }
}
