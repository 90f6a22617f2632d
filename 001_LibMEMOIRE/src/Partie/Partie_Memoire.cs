using LibCONSTANTES.Joueurs;
using LibCONSTANTES.Parties;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Options;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using LibLOCA;
using System.Globalization;

namespace LibMEMOIRE.Partie
{
    /// <summary>
    /// Permet de stocker tous les variables gnrales de la partie
    /// </summary>
    public class Partie_Memoire
    {
        /// <summary>
        /// Numero de srie de la version
        /// </summary>
        public static string SerialNumber = string.Empty;

        /// <summary>
        /// Si true, on stoppe la simulation des matchs en cours
        /// </summary>
        public static bool StopSimulation = false;

        /// <summary>
        /// arguments de l'application
        /// </summary>
        public static string[] arguments;

        /// <summary>
        /// identifiant de l'equipe controlee par le joueur
        /// </summary>
        private static int equipe_id = 0;

        /// <summary>
        /// identifiant de l'equipe nationale controlee par le joueur
        /// </summary>
        private static int _equipeNationaleId = 0;

        /// <summary>
        /// identifiant du coach controlee par le joueur
        /// </summary>
        private static int coach_id = 0;

        /// <summary>
        /// Ligue du joueur
        /// </summary>
        private static int ligueJoueur = 0;

        /// <summary>
        /// Date du jour dans la partie
        /// </summary>
        private static System.DateTime date_actuelle;

        /// <summary>
        /// Page courante
        /// </summary>
        private static string xml_page;

        /// <summary>
        /// Information sur la base de donnes a charger
        /// </summary>
        public static string info_db = "";

        /// <summary>
        /// Empeche de rafrachir l'interface du jeu
        /// </summary>
        private static bool miseAJourInterface = false;

        /// <summary>
        /// Dfinit les hypelinks qui sont bloqu et ne font rien quand on clique dessus
        /// </summary>
        public static bool BloquerLesHyperlinks = false;

        /// <summary>
        /// Gestion de l'entrainement du joueur
        /// </summary>
        public static bool EntrainementOn = true;

        /// <summary>
        /// Permet de bloquer la fentre des messages importants
        /// </summary>
        public static bool DisplayImportantMessages = true;

        /// <summary>
        /// FrequenceAutoSave
        /// </summary>
        public static byte FrequenceAutoSave = 2;

        /// <summary>
        /// Permet d'ignorer les offres de clubs et/ou des equipes nationales
        /// </summary>
        public static bool IgnorerOffresClubs = false;

        /// <summary>
        /// Permet d'ignorer les offres de clubs et/ou des equipes nationales
        /// </summary>
        public static bool IgnorerOffresInternationales = false;

        /// <summary>
        /// Generateur aleatoire de la partie
        /// </summary>
        public static Random random = null;

        /// <summary>
        /// Retourne le Path du dossier du jeu
        /// </summary>
        public static string PATH_FOLDER_MODDING = string.Empty;

        #region PROPRIETES

        /// <summary>
        /// identifiant de l'equipe controlee par le joueur
        /// </summary>
        public static int Equipe_id
        {
            get
            {
                return Partie_Memoire.equipe_id;
            }
            set
            {
                Partie_Memoire.equipe_id = value;
            }
        }

        /// <summary>
        /// identifiant de l'equipe nationale controlee par le joueur
        /// </summary>
        public static int EquipeNationaleId
        {
            get
            {
                return Partie_Memoire._equipeNationaleId;
            }
            set
            {
                Partie_Memoire._equipeNationaleId = value;
            }
        }

        /// <summary>
        /// identifiant du coach controlee par le joueur
        /// </summary>
        public static int Coach_id
        {
            get
            {
                return Partie_Memoire.coach_id;
            }
            set
            {
                Partie_Memoire.coach_id = value;
            }
        }


        /// <summary>
        /// Date du jour dans la partie
        /// </summary>
        public static System.DateTime DateActuelle
        {
            get
            {
                return Partie_Memoire.date_actuelle;
            }
            set
            {
                Partie_Memoire.date_actuelle = value;
            }
        }

        /// <summary>
        /// Page courante
        /// </summary>
        public static string PageXml
        {
            get
            {
                return Partie_Memoire.xml_page;
            }
            set
            {
                Partie_Memoire.xml_page = value;
            }
        }

        /// <summary>
        /// Id of the player's league, 0 until assigned.
        /// </summary>
        public static int LigueJoueur
        {
            get { return Partie_Memoire.ligueJoueur; }
            set { Partie_Memoire.ligueJoueur = value; }
        }

        /// <summary>
        /// Mod id, empty until a mod is selected.
        /// </summary>
        public static string ID_MOD = string.Empty;

        /// <summary>
        /// Only a stored flag; setting it does not refresh anything by itself, callers read it to
        /// decide.
        /// </summary>
        public static bool MiseAJourInterface
        {
            get { return miseAJourInterface; }
            set { miseAJourInterface = value; }
        }

        #endregion
        #region METHODES

        /// <summary>
        /// Permet de vider la mmoire et de nettoyer le programme
        /// </summary>
        public static void LibererMemoire()
        {
            // Each table is cleared and then set to null, so adding a player or looking up an id
            // fails until the save data is loaded again.
            if (Joueurs_Memoire.ListeJoueurs != null)
            {
                Joueurs_Memoire.ListeJoueurs.Clear();
                Joueurs_Memoire.ListeJoueurs = null;
            }
            if (Joueurs_Memoire.CorrespondanceIdJoueurs != null)
            {
                Joueurs_Memoire.CorrespondanceIdJoueurs.Clear();
                Joueurs_Memoire.CorrespondanceIdJoueurs = null;
            }
            if (Coachs_Memoire.ListeCoachs != null)
            {
                Coachs_Memoire.ListeCoachs.Clear();
                Coachs_Memoire.ListeCoachs = null;
            }
            if (Coachs_Memoire.CorrespondanceIdCoachs != null)
            {
                Coachs_Memoire.CorrespondanceIdCoachs.Clear();
                Coachs_Memoire.CorrespondanceIdCoachs = null;
            }
            if (EquipesClubs_Memoire.ListeEquipe != null)
            {
                EquipesClubs_Memoire.ListeEquipe.Clear();
                EquipesClubs_Memoire.ListeEquipe = null;
            }
            if (EquipesClubs_Memoire.CorrespondanceIdEquipe != null)
            {
                EquipesClubs_Memoire.CorrespondanceIdEquipe.Clear();
                EquipesClubs_Memoire.CorrespondanceIdEquipe = null;
            }
            // Events are only cleared, not nulled, so the list stays usable after the release.
            if (Evenements_Memoire.ListeEvenements != null)
            {
                Evenements_Memoire.ListeEvenements.Clear();
            }

            // Competition arrays are dropped without clearing; the references are enough to free
            // them.
            CompetitionsClubs_Memoire.CorrespondanceChampionnat = null;
            CompetitionsClubs_Memoire.ListeChampionnatsClubs = null;

            // Forces a full collection right after the save data is dropped so its memory is
            // reclaimed at once instead of at the next automatic collection.
            System.GC.Collect();
        }

        #region GESTION MULTILANGUES
        /// <summary>
        /// Permet de retourner la langue actuelle avec un format adapt  la gestion des messages mails
        /// </summary>
        /// <returns>langue actuelle</returns>
        public static string getLangueActuelle()
        {
            // Maps the game language to a two-letter code for mail messages: French gives fr,
            // English gives en, and any other language falls back to en.
            string retour = "";

            CultureInfo french = new CultureInfo("fr");
            if (Localisation.CurrentLanguage == GameLanguage.French)
            {
                retour = "fr";
            }
            CultureInfo englisch = new CultureInfo("en");
            if (Localisation.CurrentLanguage == GameLanguage.English)
            {
                retour = "en";
            }

            //par dfaut on aura l'englisch
            if (retour.Length == 0)
            {
                retour = "en";
            }
            return retour;
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Classe rassemblant l'ensemble des variables lies  la simulation
    /// </summary>
    public class Simulations_MEMOIRE
    {
        /// <summary>
        /// Permet de dfinir si on est en simulation soit de la journe, du mois ou longue
        /// </summary>
        public static bool IS_SIMULATION_LONGUE = false;        

        /// <summary>
        /// Permet de se poser la question si oui ou non on simule tous les matchs
        /// </summary>
        public static bool SIMULER_TOUS_LES_MATCHS = true;

        /// <summary>
        /// Permet de dfinir si on arrte la simulation en cours par un message important pour le joueur
        /// </summary>
        public static bool ARRETER_SI_MESSAGES_IMPORTANTS = true;

        /// <summary>
        /// Liste allant contenir les ID des comptitions o on est engag pour les simulations rapides 
        /// </summary>
        public static List<int> ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee;
    }    
}
