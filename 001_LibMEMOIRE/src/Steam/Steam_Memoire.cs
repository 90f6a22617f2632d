using LibTRANSVERSE.Helper;

namespace LibMEMOIRE.Steam
{
    /// <summary>
    /// Classe de stockage des variables spcifiques  la version steam
    /// </summary>
    public class Steam_Memoire
    {
        /// <summary>
        /// Both flags start false and nothing in this class sets them, so they stay false until
        /// another part of the game assigns them.
        /// </summary>
        private const string nomClasse = "Steam_Memoire";
        /// <summary>
        /// Indique si le jeu steam est initialise
        /// </summary>
        public static bool IsJeuSteamInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// Indique si le jeu steam est initialise en version non officielle
        /// </summary>
        public static bool IsJeuSteamCrackedInitialized
        {
            get;
            set;
        }
    }
}
