/*
 * Loads a saved game from its SQLite database into the static memory classes, and builds the
 * summary shown for one save. RechercherLesInformationsDeLaPartie opens a save by name and returns
 * the user coach's name, team label and in-game date. InitialiserLaPartie first reads the date,
 * game parameters, competitions, geography, injuries, rankings and user coach ids on the calling
 * thread. It then starts three loader threads and waits for all of them. For a new game it also
 * generates the game's data, simulates one day and saves. Progress goes to an optional
 * BackgroundWorker, and the three static Thread fields are shared between the loader and
 * DisposeThreads.
 */
using LibBDD;
using LibDAO.Coachs;
using LibDAO.Competitions;
using LibDAO.Equipes;
using LibDAO.Joueurs;
using LibDAO.Parties;
using LibLOCA;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Tutoriels;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.Partie;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Modding;
using LibSVC.Online;
using LibSVC.Simulations;
using LibSVC.Systemes;
using LibSVC.Tutoriels;
using LibTRANSVERSE.Helper;
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace LibSVC.Partie
{
    public class Charger_SVC
    {
        private const string nomClasse = "Charger_SVC";
        /// <summary>
        /// Set by InitialiserLaPartie and reset to null by DisposeThreads once every loader thread
        /// has been joined.
        /// </summary>
        public static Thread thread_chargement_joueurs;
        public static Thread thread_chargement_systemes;
        public static Thread thread_chargement_autre;
        /// <summary>
        /// Returns null if any step throws, if no user-controlled coach exists, or if the coach's
        /// first or last name is empty.
        /// </summary>
        public static ListePartie RechercherLesInformationsDeLaPartie(string nomPartie)
        {
            ListePartie itemToReturn = null;
            try
            {
                using (SQLiteConnection connexion = Connexion_Bdd.ProvisoireDocument(nomPartie))
                {
                    // Checked once; when true, every text column read below is passed through
                    // DecompressString before use.
                    bool isDbCrypted = Connexion_Bdd.IsDatabaseCrypted(connexion);
                    string nom = "", prenom = "", nom_equipe = "";
                    int equipe_id = 0;
                    // récupérer les informations de la Date 
                    int date_jour = 0, date_mois = 0, date_annee = 0;
                    // récupérer les informations de l'Equipe
                    using (SQLiteCommand commandeViderTable = new SQLiteCommand("SELECT * FROM DYN_coach WHERE attribut_controle_user=1", connexion))
                    using (SQLiteDataReader sqlDataCoach = commandeViderTable.ExecuteReader())
                    {
                        // Only the first row with attribut_controle_user=1 is used.
                        if (sqlDataCoach.Read())
                        {
                            // récupérer les informations du Coach
                            nom = Convert.ToString(sqlDataCoach["nom"]);
                            prenom = Convert.ToString(sqlDataCoach["prenom"]);

                            equipe_id = Convert.ToInt32(sqlDataCoach["equipe_id"]);
                            int equipe_nationale_id = Convert.ToInt32(sqlDataCoach["equipe_nationale_id"]);
                            // An equipe_id of 0 means the coach has no club, so the club name
                            // lookup is skipped.
                            if (equipe_id > 0)
                            {
                                using (SQLiteCommand cmd_nom = new SQLiteCommand("SELECT nom_court_equipe FROM DYN_equipe WHERE id_equipe=" + equipe_id, connexion))
                                {
                                    nom_equipe = Convert.ToString(cmd_nom.ExecuteScalar());
                                }
                                if (isDbCrypted)
                                {
                                    nom_equipe = Helper.String_Utils.DecompressString(nom_equipe);
                                }
                            }
                            if (equipe_nationale_id > 0)
                            {
                                // The national team's label is the NomPays of the country row
                                // joined through pays_id.
                                using (SQLiteCommand cmd_nom = new SQLiteCommand("SELECT DYN_pays.* FROM DYN_equipe_nationale, DYN_pays ON id=pays_id WHERE id_equipe=" + equipe_nationale_id, connexion))
                                using (SQLiteDataReader sqlDataPays = cmd_nom.ExecuteReader())
                                {
                                    if (sqlDataPays.Read())
                                    {
                                        Pays pays = new Pays(sqlDataPays, connexion, true);
                                        // When the coach has both a club and a national team, the
                                        // two are joined with a comma, e.g. club "ABC" and country
                                        // "XYZ" give "ABC, XYZ".
                                        if (equipe_id > 0)
                                        {
                                            nom_equipe += ", ";
                                        }
                                        nom_equipe += Convert.ToString(pays.NomPays);
                                    }
                                    sqlDataPays.Close();
                                }
                            }
                            // With neither team, the label is the localized COACH_LIBRE string.
                            if (equipe_id == 0 && equipe_nationale_id == 0)
                            {
                                nom_equipe = Localisation.GetStringFromResources("COACH_LIBRE");
                            }
                            // récupérer les informations de la Date 
                            using (SQLiteCommand commandeViderTable2 = new SQLiteCommand("SELECT * FROM DYN_date", connexion))
                            using (SQLiteDataReader sqlDataDate = commandeViderTable2.ExecuteReader())
                            {
                                // If DYN_date holds several rows, the last one read wins.
                                while (sqlDataDate.Read())
                                {
                                    date_jour = Convert.ToInt32(sqlDataDate["date_jour"]);
                                    date_mois = Convert.ToInt32(sqlDataDate["date_mois"]);
                                    date_annee = Convert.ToInt32(sqlDataDate["date_annee"]);
                                }
                                sqlDataDate.Close();
                            }
                            if (isDbCrypted)
                            {
                                prenom = Helper.String_Utils.DecompressString(prenom);
                                nom = Helper.String_Utils.DecompressString(nom);
                            }
                            // recup date
                            DateTime date = new DateTime(date_annee, date_mois, date_jour);
                            // Prenom and nom are joined with a single space for display; the last
                            // ListePartie argument is always an empty string here.
                            if (nom.Length > 0 && prenom.Length > 0)
                            {
                                itemToReturn = new ListePartie(nomPartie, prenom + " " + nom, nom_equipe, date, equipe_id, "");
                            }
                        }
                        sqlDataCoach.Close();
                    }
                    connexion.Close();
                }
            }
            catch (Exception ex)
            {
                // The save name goes into the log so a failing file can be identified.
                Helper.Monitoring.Exception(ex, "Charger_SVC > " + nomPartie + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return itemToReturn;
        }
        /// <summary>
        /// Initialiser la Partie
        /// </summary>
        public static void InitialiserLaPartie(object param)
        {
            // Runs without progress reporting, over the full 0 to 100 range.
            InitialiserLaPartie(param, null, 0, 100);
        }

        /// <summary>
        /// Param must be a boxed bool meaning "new game"; any other type makes the cast throw, and
        /// the catch swallows it.
        /// </summary>
        public static void InitialiserLaPartie(object param, BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                bool isNouvellePartie = (bool)param;
                LibMEMOIRE.Partie.Partie_Memoire.DateActuelle = Date_SVC.RecupererLaDate();
                // Runs synchronously on the calling thread before any loader thread starts.
                ChargerParametresPartie();
                LibSVC.Tutoriels.Tutoriels_SVC.InitialiserTousLesTutoriels();

                // All three loaders are foreground threads, so the process stays alive while they
                // run.
                thread_chargement_systemes = new Thread(routineChargementSystemes);
                thread_chargement_systemes.IsBackground = false;
                thread_chargement_systemes.Name = "thread_chargement_systemes";
                thread_chargement_systemes.Start();

                thread_chargement_autre = new Thread(routineChargementAutre);
                thread_chargement_autre.IsBackground = false;
                thread_chargement_autre.Name = "thread_chargement_autre";
                thread_chargement_autre.Start();

                thread_chargement_joueurs = new Thread(routineChargementJoueursEquipesMatchsCoachs);
                thread_chargement_joueurs.IsBackground = false;
                // The player, team, match and coach loader gets the highest priority. The method
                // does not continue until all three threads are joined, so the memory is fully
                // loaded.
                thread_chargement_joueurs.Priority = ThreadPriority.Highest;
                thread_chargement_joueurs.Name = "thread_chargement_joueurs";
                thread_chargement_joueurs.Start();
                thread_chargement_joueurs.Join();

                thread_chargement_autre.Join();
                thread_chargement_systemes.Join();

                if (worker != null)
                {
                    // Progress values 50, 90 and 100 are mapped into the caller's
                    // minPercentage–maxPercentage range by ConvertPercentageForLoading.
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(50, minPercentage, maxPercentage));
                }

                if (isNouvellePartie)
                {
                    // For a new game, the generation routine runs on its own thread with argument
                    // 1 and is joined at once. One day is then simulated with null sender and
                    // arguments, and the game is saved.
                    Thread threadRoutineNouvellePartie = new Thread(NouvellePartie_SVC.routineThreadGenerationFinDePartie);
                    threadRoutineNouvellePartie.Start(1);
                    threadRoutineNouvellePartie.Join();
                    LibSVC.Partie.Partie_SVC.SimulerUnJourWorker(null, null);
                    Connexion_Bdd.SauvegarderPartie();
                }

                if (worker != null)
                {
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(90, minPercentage, maxPercentage));
                }

                // Runs for both new and loaded games, after all loading is done.
                simulation.CorrigerMatchsAvant();
                OnlineStandings_SVC.DemarrerSession();

                DisposeThreads();

                if (worker != null)
                {
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(100, minPercentage, maxPercentage));
                }

                stopWatch.Stop();
            }
            catch (Exception ex)
            {
                // Failures are only logged, not rethrown. The caller carries on, and progress may
                // never reach 100.
                Helper.Monitoring.Exception(ex, "Charger_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Drops the references to the already-joined loader threads; nothing else is done to them.
        /// </summary>
        private static void DisposeThreads()
        {
            if (thread_chargement_autre != null) thread_chargement_autre = null;
            if (thread_chargement_joueurs != null) thread_chargement_joueurs = null;
            if (thread_chargement_systemes != null) thread_chargement_systemes = null;
        }
        /// <summary>
        /// Any club competition with a non-zero TypeDeSimulation that the game-version permissions
        /// do not allow is switched to 0.
        /// </summary>
        private static void RemplirTableauChampionnatsAutorises()
        {
            try
            {
                Connexion_Bdd.getCurrentSQLiteConnection();
                List<CompetitionClub> championnats = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);
                for (int i = 0; i < championnats.Count; i++)
                {
                    if (championnats[i].TypeDeSimulation != 0 && !Options_Memoire.AutorisationsVersionsDuJeu.EstCeQueCetteCompetitionEstJouable(championnats[i].Id))
                    {
                        championnats[i].TypeDeSimulation = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, "Charger_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private static void ChargerParametresPartie()
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                SQLiteConnection connexion = infos.Item1;
                using (SQLiteCommand commandeViderTable = new SQLiteCommand("SELECT * FROM DYN_param_partie", connexion))
                using (SQLiteDataReader sqlDataReader = commandeViderTable.ExecuteReader())
                {
                    // Each row overwrites the previous values, so the last row wins.
                    while (sqlDataReader.Read())
                    {
                        // Only a value of exactly 1 turns training on; any other value turns it
                        // off.
                        if (Convert.ToInt32(sqlDataReader["entrainement_on"]) == 1)
                        {
                            LibMEMOIRE.Partie.Partie_Memoire.EntrainementOn = true;
                        }
                        else
                        {
                            LibMEMOIRE.Partie.Partie_Memoire.EntrainementOn = false;
                        }
                        LibMEMOIRE.Partie.Partie_Memoire.DisplayImportantMessages = Convert.ToBoolean(sqlDataReader["display_important_messages"]);
                        LibMEMOIRE.Partie.Partie_Memoire.FrequenceAutoSave = Convert.ToByte(sqlDataReader["frequence_auto_save"]);
                        // If reading either offer column throws, both flags fall back to false.
                        try
                        {
                            LibMEMOIRE.Partie.Partie_Memoire.IgnorerOffresClubs = Convert.ToBoolean(sqlDataReader["avoid_club_offers"]);
                            LibMEMOIRE.Partie.Partie_Memoire.IgnorerOffresInternationales = Convert.ToBoolean(sqlDataReader["avoid_international_offers"]);
                        }
                        catch
                        {
                            LibMEMOIRE.Partie.Partie_Memoire.IgnorerOffresClubs = false;
                            LibMEMOIRE.Partie.Partie_Memoire.IgnorerOffresInternationales = false;
                        }
                        try
                        {
                            // If either mod column cannot be read, both the mod folder and the mod
                            // id fall back to empty strings.
                            LibMEMOIRE.Partie.Partie_Memoire.PATH_FOLDER_MODDING = Convert.ToString(sqlDataReader["path_mod_associe"]);
                            LibMEMOIRE.Partie.Partie_Memoire.ID_MOD = Convert.ToString(sqlDataReader["id_mod_associe"]);
                        }
                        catch
                        {
                            LibMEMOIRE.Partie.Partie_Memoire.PATH_FOLDER_MODDING = String.Empty;
                            LibMEMOIRE.Partie.Partie_Memoire.ID_MOD = String.Empty;
                        }
                    }
                    sqlDataReader.Close();
                }
                // Championships must be loaded before RemplirTableauChampionnatsAutorises, which
                // looks them up through CompetitionsClubs_SVC.
                ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
                RemplirTableauChampionnatsAutorises();
                ChargementDonneesPartie_SVC.ChargerGeographie(connexion);

                // Blessures / Suspensions
                Blessures_Memoire.InitialiserListeBlessures(Blessures_DAO.RechercherToutesLesBlessures());

                Classements_SVC.MettreAJourTousLesClassements(1);

                // If no user coach row exists, ExecuteScalar returns null and Convert.ToInt32
                // gives 0 for the ids.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT equipe_id FROM DYN_coach WHERE attribut_controle_user=1", connexion))
                {
                    LibMEMOIRE.Partie.Partie_Memoire.Equipe_id = Convert.ToInt32(commande.ExecuteScalar());
                }
                using (SQLiteCommand commande = new SQLiteCommand("SELECT id_coach FROM DYN_coach WHERE attribut_controle_user=1", connexion))
                {
                    LibMEMOIRE.Partie.Partie_Memoire.Coach_id = Convert.ToInt32(commande.ExecuteScalar());
                }
                // The national team is looked up by the coach id found just above, so that query
                // must run first.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT equipe_nationale_id FROM DYN_coach WHERE id_coach=" + LibMEMOIRE.Partie.Partie_Memoire.Coach_id, connexion))
                {
                    LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId = Convert.ToInt32(commande.ExecuteScalar());
                }
                if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
                {
                    using (SQLiteCommand commande = new SQLiteCommand("SELECT championnat_id FROM DYN_equipe WHERE id_equipe=" + LibMEMOIRE.Partie.Partie_Memoire.Equipe_id, connexion))
                    {
                        LibMEMOIRE.Partie.Partie_Memoire.LigueJoueur = Convert.ToInt32(commande.ExecuteScalar());
                    }
                    // If the coach's league is not playable in this game version, the club is
                    // cleared both in memory and in the database through Coach_DAO.
                    if (!Competitions_SVC.EstCeQueLeChampionnatEstJouable(LibMEMOIRE.Partie.Partie_Memoire.LigueJoueur))
                    {
                        LibMEMOIRE.Partie.Partie_Memoire.Equipe_id = 0;
                        Coach_DAO.MAJEquipeClub(LibMEMOIRE.Partie.Partie_Memoire.Coach_id, 0);
                    }
                }
                // A national team is likewise cleared in memory and in the database when national
                // selections are not playable.
                if (LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId > 0 && Options_Memoire.AutorisationsVersionsDuJeu.IsSelectionNationaleJouables == false)
                {
                    LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId = 0;
                    Coach_DAO.MAJEquipeNationale(LibMEMOIRE.Partie.Partie_Memoire.Coach_id, 0);
                }
                // fermer connexion
                if (infos.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, "Charger_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #region routines multithreading
        /// <summary>
        /// Runs on thread_chargement_joueurs, alongside the other two loaders. It loads in a fixed
        /// order: teams, staffs, contracts, matches, players, then coaches.
        /// </summary>
        public static void routineChargementJoueursEquipesMatchsCoachs()
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                SQLiteConnection connexion1 = infos.Item1;

                // Clears any player list already held before the players are reloaded.
                Joueurs_Memoire.ListeJoueurs = null;
                ChargementDonneesPartie_SVC.ChargerEquipe();
                ChargementDonneesPartie_SVC.ChargerStaffs();
                ChargementDonneesPartie_SVC.ChargerContrats();
                ChargementDonneesPartie_SVC.ChargerMatchs();
                ChargementDonneesPartie_SVC.ChargerJoueurs();
                ChargementDonneesPartie_SVC.ChargerCoachs();

                // fermer connexion
                if (infos.Item2)
                {
                    connexion1.Close();
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, "Charger_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Runs on thread_chargement_autre. It loads events, followed players, contract lists and
        /// team player needs.
        /// </summary>
        public static void routineChargementAutre()
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                SQLiteConnection connexion3 = infos.Item1;

                Evenement.ChargerEvenements(connexion3);
                JoueursSuivis_SVC.initialiserListeJoueursSuivis(connexion3);
                Contrats_Memoire.InitAllList();
                BesoinJoueurEquipe_SVC.ChargementDesBesoinsEquipeJoueur();

                // fermer connexion
                if (infos.Item2)
                {
                    connexion3.Close();
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, "Charger_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void routineChargementSystemes()
        {
            Systemes_SVC.ChargerTouslesSystemes();
        }
        #endregion routines multithreading

        /// <summary>
        /// BackgroundWorker DoWork handler. It prepares the systems folder over 0–30% progress,
        /// then copies the default mod over 30–100%.
        /// </summary>
        public static void VerifierQueLesFichiersSontPresentsDansMesDocuments(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = (sender as BackgroundWorker);
                Systemes_SVC.InitialiserLeDossierDesSystemes(worker, 0, 30);
                Modding_SVC.CopierLeModParDefautDansMesDocuments(worker, 30, 100);
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, "Charger_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
