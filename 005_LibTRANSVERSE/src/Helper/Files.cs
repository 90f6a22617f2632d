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

        /// <summary>
        /// Rend un dossier, ses sous-dossiers et ses fichiers accessibles en écriture
        /// </summary>
        public static void GrantAccess(string chemin)
        {
            DirectoryInfo dossier = new DirectoryInfo(chemin);
            if (!dossier.Exists)
                return;
            dossier.Attributes &= ~FileAttributes.ReadOnly;
            foreach (FileSystemInfo element in dossier.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                element.Attributes &= ~FileAttributes.ReadOnly;
            }
        }

        /// <summary>
        /// Copie les fichiers d'un dossier dans un autre, créé au besoin, et ceux de ses sous-dossiers si demandé ;
        /// un fichier déjà présent est remplacé. Un dossier source absent ne copie rien.
        /// </summary>
        public static void CopyFilesFromDirectory(string source, string destination, bool inclure_sous_dossiers = false)
        {
            if (!Directory.Exists(source))
                return;
            Directory.CreateDirectory(destination);
            foreach (string fichier in Directory.GetFiles(source))
            {
                File.Copy(fichier, Path.Combine(destination, Path.GetFileName(fichier)), true);
            }
            if (inclure_sous_dossiers)
            {
                foreach (string dossier in Directory.GetDirectories(source))
                {
                    CopyFilesFromDirectory(dossier, Path.Combine(destination, Path.GetFileName(dossier)), true);
                }
            }
        }
    }
}
