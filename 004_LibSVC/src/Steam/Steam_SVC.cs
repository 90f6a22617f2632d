/*
 * Startup and service layer for Steam. InitialiserSteam resets
 * Steam_Memoire.IsJeuSteamInitialized, and when steam_api.dll is found it compares a checksum of a
 * DLL named by Cryptage against an expected string. It also tests three derived file names,
 * setting Steam_Memoire.IsJeuSteamCrackedInitialized on any hit. Workshop callbacks log to the
 * console, and the query-done one passes the native result array on to Modding_SVC.
 * GetRelativePath is a standalone URI-based path helper, and AjouterAchievment relays to a
 * delegate assigned at run time.
 */
using LibCONSTANTES.Options;
using LibCONSTANTES.Systemes;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Steam;
using LibMETIER.Modding;
using LibSVC.Modding;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace LibSVC.Steam
{
    public class CallbacksSteam
    {
    }

    public class MyGameSteamWrapper
    {


    }

    public class Steam_SVC
    {
        #region Constantes

        private const string nomClasse = "SteamSVC";
        /// <summary>
        /// Every derived string below is rebuilt from its array pair through
        /// Cryptage.ComputeChaineNecessaire each time the property is read.
        /// </summary>
        internal static byte[] strangeFile1PrivateKey = new byte[] { 0x00 };
        internal static byte[] strangeFile1PublicKey = new byte[] { 0x00 };
        internal static byte[] strangeFile2PrivateKey = new byte[] { 0x00 };
        internal static byte[] strangeFile2PublicKey = new byte[] { 0x00 };
        internal static byte[] strangeFile3PrivateKey = new byte[] { 0x00 };
        internal static byte[] strangeFile3PublicKey = new byte[] { 0x00 };
        internal static string strangeFile1 { get { return Cryptage.ComputeChaineNecessaire(strangeFile1PrivateKey, strangeFile1PublicKey); } }
        internal static string strangeFile2 { get { return Cryptage.ComputeChaineNecessaire(strangeFile2PrivateKey, strangeFile2PublicKey); } }
        internal static string strangeFile3 { get { return Cryptage.ComputeChaineNecessaire(strangeFile3PrivateKey, strangeFile3PublicKey); } }

        internal static byte[] GoodChecksumPrivateKey = new byte[] { 0x00 };
        internal static byte[] GoodChecksumPublicKey = new byte[] { 0x00 };
        /// <summary>
        /// Must match the format built in InitialiserSteam: decimal byte values concatenated
        /// without separators.
        /// </summary>
        internal static string GoodChecksum { get { return Cryptage.ComputeChaineNecessaire(GoodChecksumPrivateKey, GoodChecksumPublicKey); } }

        internal static byte[] SteamAPIDllPrivateKey = new byte[] { 0x00 };
        internal static byte[] SteamAPIDllPublicKey = new byte[] { 0x00 };
        internal static string SteamAPIDll { get { return Cryptage.ComputeChaineNecessaire(SteamAPIDllPrivateKey, SteamAPIDllPublicKey); } }

        #endregion

        #region Delegates

        public delegate Boolean AchievementDelegate(String key);

        /// <summary>
        /// Stays null until assigned from outside; AjouterAchievment does nothing while it is null.
        /// </summary>
        public static AchievementDelegate Call_Add_Achievement;

        #endregion

        #region callbacks

        /// <summary>
        /// Like the other callbacks before the query-done one, this only logs its name; its
        /// parameters are unused.
        /// </summary>
        public static void callBackErrorsItems(ref ItemWorkshop item, UInt32 error, UInt64 userdata = 0)
        {
            Console.WriteLine("callbackErrorsItems ");

        }
        public static void callBackSuscribeItem(ref ItemWorkshop item, UInt64 userdata)
        {
            Console.WriteLine("callBackSuscribeItem ");
        }
        public static void callBackFnItemSubmitOnProgress(ref ItemWorkshop item, UInt64 param1, UInt64 param2, UInt64 userdata = 0)
        {
            Console.WriteLine("callBackFnItemSubmitOnProgress ");
        }
        public static void callBackFnItemSubmitOnDone(ref ItemWorkshop item, UInt64 userdata = 0)
        {
            Console.WriteLine("callBackFnItemSubmitOnDone ");
        }
        public static void callBackFnQueryOnItem(ref ItemWorkshop item, Int32 iItem, Int32 iNbItems, UInt64 userdata = 0)
        {
            Console.WriteLine("callBackFnQueryOnItem ");
        }
        public static void callBackFnItemQueryOnDone(IntPtr items, Int32 iNbItems, UInt64 userdata = 0)
        {
            Console.WriteLine("callBackFnItemsQueryOnDone ");
            // Item count and pointer go straight to Modding_SVC.GetItemsFromIntPtr, which
            // interprets the native memory.
            Modding_SVC.GetItemsFromIntPtr(items, iNbItems);
        }

        #endregion

        #region Publique

        /// <summary>
        /// Empty or null arguments throw ArgumentNullException; relative inputs make the Uri
        /// constructor throw. Example: "C:\x\y" to "C:\x\y\z.xml" yields "z.xml" because "C:\x\y"
        /// first becomes "C:\x\y\".
        /// </summary>
        public static String GetRelativePath(String fromPath, String toPath)
        {
            if (String.IsNullOrEmpty(fromPath))
            {
                throw new ArgumentNullException("fromPath");
            }
            if (String.IsNullOrEmpty(toPath))
            {
                throw new ArgumentNullException("toPath");
            }

            // The added separator makes the Uri class treat the source as a folder; otherwise its
            // last segment would be treated as a file and show up in the result.
            Uri fromUri = new Uri(AppendDirectorySeparatorChar(fromPath));
            Uri toUri = new Uri(AppendDirectorySeparatorChar(toPath));

            // When schemes differ no relative path exists, so the original target string is
            // returned.
            if (fromUri.Scheme != toUri.Scheme)
            {
                return toPath;
            }

            // Reverses URI escaping such as %20 so the result matches real names on disk.
            String relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());

            if (String.Equals(toUri.Scheme, Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
            {
                // URI output uses '/', which is swapped for the platform separator when the target
                // is a file URI.
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }

            return relativePath;
        }

        /// <summary>
        /// A path without an extension is assumed to be a directory, so "data.v2" style folder
        /// names get no separator added.
        /// </summary>
        private static string AppendDirectorySeparatorChar(string path)
        {
            // Append a slash only if the path is a directory and does not have a slash.
            if (!Path.HasExtension(path) && !path.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                return path + Path.DirectorySeparatorChar;
            }
            return path;
        }

        /// <summary>
        /// On met ici l'initialisations pour qui marche pour tous le jeux
        /// </summary>
        public static void InitialiserSteam()
        {
            try
            {

                // The "-trace" launch argument turns on the diagnostic messages logged through
                // Monitoring.Exception.
                bool trace = Partie_Memoire.arguments.Contains("-trace");
                Steam_Memoire.IsJeuSteamInitialized = false;
                if (trace)
                {
                    Monitoring.Exception(null, "InitialiserSteam trace 1 : NOT PBM_VERSION_STEAM");
                }

                // Resolved against the working directory, unlike the application-path checks that
                // follow.
                if (File.Exists("steam_api.dll"))
                {
                    String checkSteamApi = String.Empty;
                    string filePathPublic = Path.Combine(Utils.RechercherLePathDeLApplication(), SteamAPIDll);
                    if (File.Exists(filePathPublic))
                    {
                        Byte[] steamApiChecksum = Utils.CalculateChecksum(filePathPublic);
                        for (int i = 0; i < steamApiChecksum.Length; i++)
                        {
                            // Concatenates decimal byte values, e.g. {7, 40, 1} becomes "7401";
                            // the string is empty if the hashed file does not exist.
                            checkSteamApi += steamApiChecksum[i];
                        }
                    }

                    // The flag is raised if any of the three derived files is present or the
                    // checksum string differs from GoodChecksum; this method never resets it to
                    // false.
                    if (File.Exists(Utils.RechercherLePathDeLApplication() + "/" + strangeFile1) || File.Exists(Utils.RechercherLePathDeLApplication() + "/" + strangeFile2) || File.Exists(Utils.RechercherLePathDeLApplication() + "/" + strangeFile3) || !GoodChecksum.Equals(checkSteamApi))
                    {
                        Steam_Memoire.IsJeuSteamCrackedInitialized = true;
                    }

                    if (trace)
                    {
                        Monitoring.Exception(null, "InitialiserSteam trace 2");
                    }

                    if (trace)
                    {
                        // Logs whichever value IsJeuSteamInitialized holds at this point.
                        if (Steam_Memoire.IsJeuSteamInitialized)
                        {
                            Monitoring.Exception(null, "Steam initialized");
                        }
                        else
                        {
                            Monitoring.Exception(null, "Steam not initialized");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, and the initialized flag ends up false.
                Monitoring.Exception(ex, "SteamSVC > " + MethodInfoHelper.GetCurrentMethod("InitialiserSteam"));
                Steam_Memoire.IsJeuSteamInitialized = false;
            }
        }

        public static void AjouterAchievment(String key)
        {
            // Nothing happens if no delegate is set; the returned Boolean is ignored.
            Call_Add_Achievement?.Invoke(key);
        }

        #endregion
    }
}
