using LibMETIER.Entrainements;
using LibMETIER.Matchs.Joue.Camera;
using LibMETIER.Options;
using LibMETIER.Versions;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using LibCONSTANTES.Parties;
using LibCONSTANTES.Devises;
using LibMETIER.IHM;
using System.Linq;
using LibLOCA;
using CameraType = LibMETIER.Matchs.Joue.Camera.CameraType;

namespace LibMEMOIRE.Options
{

    /// <summary>
    /// Static holder for the game options, graphics parameters and the rights of the current game
    /// version.
    /// </summary>
    public class Options_Memoire
    {
        /// <summary>
        /// Variable  passer  1 si on souhaite rentrer en mode debug
        /// </summary>
        public static bool DEBUG_ENTRAINEMENT = false;

        /// <summary>
        /// Variable  passer  1 si on souhaite rentrer en mode debug
        /// </summary>
        public static bool DEBUG_SIMULATION_DAY = false;

        /// <summary>
        /// Options du jeu
        /// </summary>
        public static OptionsJeu OptionsDuJeu { get; set; }

        /// <summary>
        /// Les paramtres du jeu
        /// </summary>
        public static Parameters Params = new Parameters();

        //Attribut contenant les autorisations sur la version du jeu actuel
        public static VersionDuJeu AutorisationsVersionsDuJeu;

        /// <summary>
        /// L'ensemble des analyses  afficher sur la barre en bas de page au niveau de l'entrainement
        /// </summary>
        public static List<AnalyseEntrainement> analyseEntrainements = new List<AnalyseEntrainement>();

        /// <summary>
        /// Version actuelle du jeu
        /// </summary>
        public static Activations_CONSTANTES.TYPE_VERSION VERSION_ACTUELLE_DU_JEU = Activations_CONSTANTES.TYPE_VERSION.SIMPLIFIE;

        /// <summary>
        /// Dfinit la version du jeu actuelle, si on souhaite lancer par dfaut la version complte
        /// </summary>
        /// <param name="type">
        /// Dfinit la version du jeu dans laquelle on veut passer par la suite au niveau du jeu
        /// </param>
        public static void SetVersionDuJeu(Activations_CONSTANTES.TYPE_VERSION type)
        {
            // The version type and its authorisations are set together so the two never disagree.
            VERSION_ACTUELLE_DU_JEU = type;
            AutorisationsVersionsDuJeu = VersionDuJeu.RechercherVersionDuJeuFromType(type);
        }
    }

    #region CLASSES INTERNES

    /// <summary>
    /// Permet de stocker tous les paramtres du jeu
    /// </summary>
    [Serializable]
    public class Parameters
    {
        /// <summary>
        /// Dfinit la qualit graphique du jeu
        /// </summary>
        Quality3D _quality3D = Quality3D.High;        

        /// <summary>
        /// Dfinit si l'interface 3D utilise les billboards animation
        /// </summary>
        public bool AreBillboardsAnimated = true;

        /// <summary>
        /// Lancer automatiquement la musique sur la page d'acceuil
        /// </summary>
        public bool PLAY_MUSIC_ON_LAUNCH = true;       

        /// <summary>
        /// FPS du jeu 3d
        /// </summary>
        public int FPS_Games = 25;

        /// <summary>
        /// Type de l'unit de taille choisit par le joueur
        /// </summary>
        public byte TYPE_UNITE_TAILLE_JOUEURS;

        /// <summary>
        /// Type de l'unit du poids choisit par le joueur
        /// </summary>
        public byte TYPE_UNITE_POIDS_JOUEURS;

        /// <summary>
        /// Type de l'affichage de la cote
        /// </summary>
        public byte TYPE_AFFICHAGE_COTE;

        /// <summary>
        /// Backing fields of properties whose setters also push the value into static game state.
        /// </summary>
        byte _typeEchelleNotes;
        byte _typeAffichageMatchs;

        /// <summary>
        /// Les sons du jeu activs ou non
        /// </summary>
        public bool SoundsGameActivated = true;

        /// <summary>
        /// Les sons des supporteurs activs ou non
        /// </summary>
        public bool SoundFansActivated = true;

        /// <summary>
        /// Qualit du jeu 3D
        /// </summary>
        /// <param name="PCRating">
        /// example : low : 1000 medium : 3000 high : 8000
        /// </param>
        public QualityFans QualityFans3D = QualityFans.Normal;

        /// <summary>
        /// Param de la qualit des stands des matchs
        /// </summary>
        /// <param name="RAMConsumption">In MB : Very Low (100) : Low (300) : Medium (600) : High (1500)</param>
        /// <param name="PCRating">
        /// example : low : 1000 medium : 3000 high : 8000
        /// </param>
        public QualityStandsGames QualityStands = QualityStandsGames.Ultra;

        /// <summary>
        /// Le mode fentre ou pas
        /// </summary>
        bool fenetre;

        /// <summary>
        /// Rsolutions gres par le jeu
        /// </summary>
        public ResolutionTypes Resolution = ResolutionTypes._1600_900;

        /// <summary>
        /// Les customs shortcuts
        /// </summary>
        public List<Tuple<ShortcutType, HashSet<KeyCode>>> CustomShorcuts = new List<Tuple<ShortcutType, HashSet<KeyCode>>>();

        /// <summary>
        /// Envoi un rapport d'erreur si l'envoi des messages emails d'erreur est non bloquant, sinon dans l'inverse affiche le message
        /// Si l'envoi des emails est bloquant, alors le rapport d'erreurs est toujours affich
        /// </summary>
        public bool rapport_erreur = true;

        /// <summary>
        /// Type de la rsolution actuelle
        /// </summary>
        public int TYPE_RESOLUTION_ACTUELLE = -1;
        /// <summary>
        /// Type de rsolution 3D
        /// </summary>
        public byte TYPE_3D_QUALITE = 1;

        /// <summary>
        /// La camera du jeu 3d en choix par dfaut
        /// </summary>
        CameraType _camera;

        /// <summary>
        /// Le zoom de la camera en choix pat dfaut
        /// </summary>
        float _cameraZoom;

        /// <summary>
        /// La devise courante de la partie
        /// </summary>
        [NonSerialized]
        public Devise DevisePartie;

        /// <summary>
        /// Monnaie actuelle
        /// </summary>
        byte _monnaie = 1;

        /// <summary>
        /// Si on souhaite avoir les trades simplifis
        /// </summary>
        public bool EstCeQueLesTradesSontSimplifies;



        #region CONSTRUCTEURS
        /// <summary>
        /// Starts from Unity's current quality level and fullscreen state. Both assignments go
        /// through setters, so building a Parameters already applies the settings to Unity twice,
        /// once with Windowed still false.
        /// </summary>
        public Parameters()
        {
            Quality3D = (Quality3D)QualitySettings.GetQualityLevel();
            Windowed = !Screen.fullScreen;

            // Default camera with a zoom factor of 1.
            _camera = CameraType.DEFAULT;
            _cameraZoom = 1;

            CustomShorcuts = new List<Tuple<ShortcutType, HashSet<KeyCode>>>();
        }

        #endregion

        #region PROPRIETES

        /// <summary>
        /// Monnaie actuelle
        /// </summary>
        public byte Monnaie
        {
            get
            {
                return _monnaie;
            }

            set
            {
                // DevisePartie is NonSerialized, so after deserialization it stays null until
                // Monnaie is set again or LoadCurrency is called.
                _monnaie = value;
                LoadCurrency();
            }
        }

        /// <summary>
        /// Echelle des notes
        /// </summary>
        public byte TYPE_ECHELLE_NOTES
        {
            get { return _typeEchelleNotes; }
            set
            {
                // Scale 1 multiplies ratings by 5; 0 and any other value keep 1. Example: a rating
                // of 2 shows as 10 on scale 1.
                this._typeEchelleNotes = value;
                switch (this._typeEchelleNotes)
                {
                    case 1:
                        LibMETIER.Joueurs.Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES = 5.0;
                        break;
                    case 0:
                    default:
                        LibMETIER.Joueurs.Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES = 1.0;
                        break;
                }
            }
        }

        public byte TYPE_AFFICHAGE_MATCHS
        {
            get { return _typeAffichageMatchs; }
            set
            {
                this._typeAffichageMatchs = value;
                // Copied into a static on ResultatMatch, so the last value written by any
                // Parameters instance applies everywhere.
                LibMETIER.Matchs.ResultatMatch.type_affichage = this._typeAffichageMatchs;
            }
        }

        /// <summary>
        /// Qualit du jeu
        /// </summary>
        public Quality3D Quality3D
        {
            get { return _quality3D; }
            set
            {
                // Every change is applied to Unity immediately through LoadParametersToUnity.
                _quality3D = value;
                LoadParametersToUnity();
            }
        }

        /// <summary>
        /// Le mode fentre ou pas
        /// </summary>
        public bool Windowed { get { return fenetre; } set { fenetre = value; LoadParametersToUnity(); } }

        /// <summary>
        /// Camera du jeu 3D
        /// </summary>
        public CameraType Camera
        {
            get { return _camera; }
            set { _camera = value; }
        }

        /// <summary>
        /// Zoom de la camera pour le jeu 3D
        /// </summary>
        public float CameraZoom
        {
            get { return _cameraZoom; }
            set { _cameraZoom = value; }
        }

        #endregion

        #region METHODE

        /// <summary>
        /// On charge ici les paramtres en terme unity pour ajuster le jeu l'utilisateur en fonction du paramtre qualit choisit
        /// </summary>
        public void LoadParametersToUnity()
        {
            // The Quality3D value is used directly as Unity's quality level index, so enum order
            // must match the project's quality list.
            QualitySettings.SetQualityLevel(Convert.ToInt32(_quality3D));
            Screen.fullScreen = fenetre; //Fentre

            Debug.Log("LoadParameters : " + fenetre);

            if (fenetre)
            {
                Screen.fullScreenMode = FullScreenMode.Windowed;

                // The chosen resolution is applied only in windowed mode; a value with no case
                // leaves the window size unchanged.
                switch (Resolution)
                {
                    case ResolutionTypes._1280_960:
                        Screen.SetResolution(1280, 960, false);
                        break;
                    case ResolutionTypes._1366_768:
                        Screen.SetResolution(1366, 768, false);
                        break;
                    case ResolutionTypes._1024_768:
                        Screen.SetResolution(1024, 768, false);
                        break;
                    case ResolutionTypes._1400_1050:
                        Screen.SetResolution(1400, 1050, false);
                        break;
                    case ResolutionTypes._1440_1080:
                        Screen.SetResolution(1440, 1080, false);
                        break;
                    case ResolutionTypes._1600_1200:
                        Screen.SetResolution(1600, 1200, false);
                        break;
                    case ResolutionTypes._1600_900:
                        Screen.SetResolution(1600, 900, false);
                        break;
                    case ResolutionTypes._1920_1080:
                        Screen.SetResolution(1920, 1080, false);
                        break;
                    case ResolutionTypes._2560_1440:
                        Screen.SetResolution(2560, 1440, false);
                        break;
                }
            }
            else
            {
                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                // Takes the last entry of Screen.resolutions as the starting fullscreen mode.
                Resolution resolution = Screen.resolutions[Screen.resolutions.Length - 1];

                //La rsolution du plein cran ne pose pas de problme sauf pour le mode fentre qui bug complet, donc on recherche lautre rsolution disponible
                if (resolution.height > 1200)
                {
                    // Picks the tallest mode under 1200 pixels high; if there is none,
                    // FirstOrDefault yields a default Resolution with width and height 0.
                    resolution = Screen.resolutions.Where(u => u.height < 1200).OrderByDescending(u => u.height).FirstOrDefault();
                }

                Screen.SetResolution(resolution.width, resolution.height, true);
            }
        }

        /// <summary>
        /// Loads the currency
        /// </summary>
        public void LoadCurrency()
        {
            // Looks up the currency matching the stored byte code.
            DevisePartie = Devises_CONSTANTES.GetDevise(_monnaie);
        }

        #endregion
    }

    /// <summary>
    /// Type de rsolution
    /// </summary>
    public enum ResolutionTypes
    {
        /// <summary>
        /// Resolution is a serialized field of Parameters, so reordering these values changes how
        /// saved settings are read back.
        /// </summary>
        _1024_768 = 0,
        _1280_960,
        _1366_768,
        _1400_1050,
        _1440_1080,
        _1600_900,
        _1600_1200,
        _1920_1080,
        _2560_1440
    }

    public enum Quality3D
    {
        /// <summary>
        /// Cast straight to a Unity quality level index: VeryLow is 0 and VeryHigh is 4.
        /// </summary>
        VeryLow = 0,
        Low,
        Medium,
        High,
        VeryHigh
    }


    /// <summary>
    /// Permet de dfinir le type de qualit du jeu 3D pour le match
    /// </summary>
    public enum QualityStandsGames
    {
        /// <summary>
        /// Aucun suppoteur
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Uniquement la premire ligne des suppoteurs est joue
        /// </summary>
        OnlyFirstRow = 1,

        /// <summary>
        /// Maximum dtaill
        /// </summary>
        Ultra = 2
    }

    /// <summary>
    /// Permet de dfinir le niveau de qualit dans les match en 3D des supporteurs
    /// </summary>
    public enum QualityFans
    {
        Disabled = 0,
        OnlyFirstRows,
        Low,
        Normal
    }

    #endregion
}
