using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Achievements;
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Options;
using LibLOCA;
using LibMEMOIRE.Achievements;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Journal;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Messagerie;
using LibMETIER.Partie;
using LibSVC;
using LibSVC.Achievements;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Equipes;
using LibSVC.Journals;
using LibSVC.Matchs;
using LibSVC.Messageries;
using LibSVC.Metrics;
using LibSVC.Online;
using LibSVC.Options;
using LibSVC.Partie;
using LibSVC.Simulations;
using LibSVC.Steam;
using LibSVC.Tactiques;

namespace Jeu
{
    /// <summary>
    /// Le début du jeu en console : ce que les menus du jeu font, dans leur ordre, en appelant les services.
    /// Jeu.exe new|load [partie] [jours] [--dossier DOSSIER]
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Le plus grand id de message déjà affiché
        /// </summary>
        private static int dernierMessage;

        public static int Main(string[] args)
        {
            List<string> arguments = args.ToList();
            string dossier = null;
            int option = arguments.IndexOf("--dossier");
            if (option >= 0 && option + 1 < arguments.Count)
            {
                dossier = arguments[option + 1];
                arguments.RemoveRange(option, 2);
            }
            if (arguments.Count < 1 || (arguments[0] != "new" && arguments[0] != "load"))
            {
                Console.WriteLine("Jeu.exe new|load [partie] [jours] [--dossier DOSSIER]");
                return 1;
            }
            string partie = arguments.Count > 1 ? arguments[1] : "Carriere";
            int jours = arguments.Count > 2 ? int.Parse(arguments[2]) : 10;

            if (!Lancer(dossier, args))
                return 1;
            if (arguments[0] == "new")
                NouvelleCarriere(partie);
            else if (!ChargerCarriere(partie))
            {
                Console.WriteLine("No saved career " + partie + " in " + Connexion_Bdd.FOLDER_LOCAL_DATABASE);
                return 1;
            }
            for (int i = 0; i < jours; i++)
                JouerUnJour();
            Connexion_Bdd.SauvegarderPartie();
            Console.WriteLine("Saved " + partie + " on " + Partie_Memoire.DateActuelle.ToString("yyyy-MM-dd"));
            Metrics_SVC.TerminerLaSession();
            return 0;
        }

        /// <summary>
        /// Ce que le jeu charge à son lancement : la base de départ (faite du schéma et de l'exemple si elle manque) et celle des
        /// succès, les paramètres, les options, la version, les textes, Steam, les succès du joueur, la session des métriques
        /// et les classements en ligne, puis les fichiers du joueur (systèmes de jeu, mod par défaut) ; faux si le serveur de
        /// la version bloque le jeu, qui s'arrête là
        /// </summary>
        public static bool Lancer(string dossier, string[] args)
        {
            if (dossier != null)
            {
                Options_CONSTANTES.dossierMesDocuments = Path.GetFullPath(dossier);
                Connexion_Bdd.FOLDER_LOCAL_DATABASE = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Database");
            }
            CreerLaBaseDeDepart();
            Partie_Memoire.arguments = args;
            Partie_Memoire.random = new Random();
            Directory.CreateDirectory(Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Parameters"));
            Options_SVC.ChargerLesParametres();
            Options_SVC.ChargerLesOptions();
            Options_Memoire.SetVersionDuJeu(Options_Memoire.VERSION_ACTUELLE_DU_JEU);
            // Les textes du jeu, dans la langue livrée
            Localisation.CurrentLanguage = GameLanguage.en;
            Steam_SVC.InitialiserSteam();
            // Les succès du joueur, copiés de ceux du jeu ; un succès débloqué s'annonce une fois, sous le jour qui l'a débloqué (AfficherLeJour)
            Achievements_SVC.CreerLesAchievementsEnLocal();
            HashSet<string> annonces = new HashSet<string>();
            Steam_SVC.Call_Add_Achievement = cle => { if (annonces.Add(cle)) Achievements_MEMOIRE.AjouterUnAchievementEnMemoire(cle); return true; };
            // La session des métriques s'ouvre (la résolution de l'écran, sans compte), les classements en ligne avec elle, et la version du jeu se vérifie
            Metrics_SVC.InitialiserLaSession(UnityEngine.Screen.resolutions[0].width + "x" + UnityEngine.Screen.resolutions[0].height, "");
            OnlineStandings_SVC.InitialiserLesClassementsEnLigne(operation => Console.WriteLine("  " + operation), null);
            Metrics_SVC.VerifierQueLeJeuEstAJour((int)Options_Memoire.VERSION_ACTUELLE_DU_JEU, "");
            // Le serveur bloque une copie piratée ou qui n'est pas à jour : le jeu le dit et s'arrête ; sans réponse, il continue
            byte.TryParse(Metrics_SVC.RetourServer[0], out byte action);
            if (action == Metrics_SVC.TYPE_ACTION_BLOQUER_JEU_PIRATES || action == Metrics_SVC.TYPE_ACTION_BLOQUER_JEUX_NON_A_JOUR)
            {
                Console.WriteLine("The version server blocks this copy of the game (" + (action == Metrics_SVC.TYPE_ACTION_BLOQUER_JEU_PIRATES ? "not a genuine copy" : "out of date, update it") + "): it stops here.");
                return false;
            }
            SimulationInformations_SVC.ResetInformationsSimulation();
            // L'écran de chargement vérifie les fichiers du joueur : ses systèmes de jeu et le mod par défaut
            Charger_SVC.VerifierQueLesFichiersSontPresentsDansMesDocuments(new BackgroundWorker() { WorkerReportsProgress = true }, new DoWorkEventArgs(null));
            return true;
        }

        /// <summary>
        /// La base de départ BM_database.pbmsave, faite du schéma et des données de l'exemple, et celle des succès success.db,
        /// faite de Database/success.sql, si elles ne sont pas là
        /// </summary>
        private static void CreerLaBaseDeDepart()
        {
            string dossierApplication = AppDomain.CurrentDomain.BaseDirectory;
            CreerUneBase(Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, Connexion_Bdd.BASE_PAR_DEFAUT + ".pbmsave"),
                Path.Combine(dossierApplication, "schema.sql"), Path.Combine(dossierApplication, "Exemple", "exemple.sql"));
            CreerUneBase(Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, Achievements_CONSTANTES.FICHIER_ACHIEVEMENTS), Path.Combine(dossierApplication, "Database", "success.sql"));
        }

        /// <summary>
        /// Une base SQLite faite des scripts donnés, si elle n'est pas là
        /// </summary>
        private static void CreerUneBase(string fichier, params string[] scripts)
        {
            if (File.Exists(fichier))
                return;
            Directory.CreateDirectory(Connexion_Bdd.FOLDER_LOCAL_DATABASE);
            using (SQLiteConnection connexion = new SQLiteConnection("Data Source=" + fichier))
            {
                connexion.Open();
                using (SQLiteCommand commande = new SQLiteCommand(string.Concat(scripts.Select(File.ReadAllText)), connexion))
                    commande.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Une nouvelle carrière sur la base de départ : la partie créée, le premier club de la base choisi avec un
        /// nouveau coach (et la sélection donnée, s'il y en a une), puis la partie chargée (son premier jour passe) ;
        /// une partie du même nom est remplacée
        /// </summary>
        public static void NouvelleCarriere(string partie, int id_equipe_nationale = 0)
        {
            QuitterLaPartie();
            List<string[]> bases = NouvellePartie_SVC.RechercherToutesLesBasesLocales();
            Console.WriteLine("Databases: " + string.Join(", ", bases.Select(u => u[0])));
            File.Delete(Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, partie + ".pbmsave"));

            // La carrière se fait sur la base de départ, qui n'a pas de mod (celui d'une carrière chargée avant ne la suit pas)
            Partie_Memoire.PATH_FOLDER_MODDING = string.Empty;
            Partie_Memoire.ID_MOD = string.Empty;
            NouvellePartie_SVC.ValiderLaCreationDeLaPartie(0, partie, 0, false, null, 0, 50);

            // Le choix de l'équipe montre les compétitions, les pays et les clubs de la base
            Partie_Memoire.DateActuelle = Date_SVC.RecupererLaDate();
            DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
            ChargementDonneesPartie_SVC.ChargerChampionnats(infos.Item1);
            ChargementDonneesPartie_SVC.ChargerGeographie(infos.Item1);
            Charger_SVC.routineChargementJoueursEquipesMatchsCoachs();
            NouvellePartie_SVC.routineThreadCorrectionBDD(null, null, 50, 100);

            CompetitionClub championnat = CompetitionsClubs_SVC.RechercherToutesLesCompetitions().First(u => u.CetteCompetitionPeutElleEtreJouable);
            EquipeClub club = EquipesClubs_SVC.RechercherEquipeParChampionnat(championnat.Id).OrderBy(u => u.IdEquipe).First();
            int annee = NouvellePartie_SVC.RechercherDateDebutPartie();
            // Les compétitions cochées jouées : le championnat du club, et celles de clubs ou de sélections que la base donne jouées
            List<Tuple<int, byte>> jouees = CompetitionsNationales_SVC.RechercherToutesLesCompetitions().Concat<Competition>(CompetitionsClubs_SVC.RechercherToutesLesCompetitions())
                .Where(u => u.TypeDeSimulation != 0).Select(u => Tuple.Create(u.Id, u.TypeDeSimulation)).ToList();
            jouees.Add(Tuple.Create(club.ChampionnatId, (byte)EnumCompetitionMode.Jouer));
            NouvellePartie_SVC.ValiderLeChoixDeLEquipe(null, "Coach", "User", 1, 1, annee - 40, 0, club.IdEquipe, id_equipe_nationale, annee, club.PaysId, jouees, 0, 0, 0, 0);
            Console.WriteLine("New career " + partie + ": coach of " + club.NomCourtEquipe);
            Metrics_SVC.EnvoyerUneMetricALaCreationDePartie(club.IdEquipe, true, club.ChampionnatId, club.PaysId, Connexion_Bdd.BASE_PAR_DEFAUT);

            Charger_SVC.InitialiserLaPartie(true);
            AfficherLeJour(Partie_Memoire.DateActuelle.AddDays(-1));
        }

        /// <summary>
        /// Charge une carrière sauvegardée pour la continuer ; faux si elle n'existe pas
        /// </summary>
        public static bool ChargerCarriere(string partie)
        {
            ListePartie informations = Charger_SVC.RechercherLesInformationsDeLaPartie(partie);
            if (informations == null)
                return false;
            QuitterLaPartie();
            Console.WriteLine("Career " + informations.NomPartie + ": " + informations.NomCoach + ", " + informations.NomEquipe + ", " + informations.Date.ToString("yyyy-MM-dd"));
            Partie_Memoire.info_db = partie;
            Connexion_Bdd.MettreString(partie);
            Charger_SVC.InitialiserLaPartie(false);
            dernierMessage = Messagerie_SVC.RechercherTousLesEmails().Select(u => u.Id).DefaultIfEmpty(0).Max();
            return true;
        }

        /// <summary>
        /// La partie ouverte avant (s'il y en a une) quitte la mémoire et l'écran
        /// </summary>
        private static void QuitterLaPartie()
        {
            Partie_Memoire.LibererMemoire();
            IHM_Memoire.ClearControlesAAfficher();
            Achievements_MEMOIRE.NettoyerLesAchievementsEnMemoire();
            dernierMessage = 0;
        }

        /// <summary>
        /// Un jour passe : les événements et les matchs du jour, celui de l'utilisateur joué par le moteur de match
        /// quand le jour le donne à l'écran, suivi de ses interviews, de ses métriques et de son envoi aux classements en ligne ;
        /// puis ce que l'écran montre du jour, et le dimanche le journal de la semaine du championnat de l'utilisateur
        /// </summary>
        public static MatchJoue JouerUnJour()
        {
            // Le jour passe dans le travail de fond de l'écran, qui en suit la progression
            Partie_SVC.SimulerUnJourWorker(new BackgroundWorker() { WorkerReportsProgress = true }, new DoWorkEventArgs(null));
            MatchJoue match = null;
            List<Tuple<string, object>> controles = IHM_Memoire.GetControlesAAfficher();
            for (int i = controles.Count - 1; i >= 0; i--)
            {
                if (controles[i].Item1 == "JouerUnMatch")
                {
                    match = JouerLeMatch((CalendrierMatch)controles[i].Item2);
                    IHM_Memoire.RemoveControleAAfficher(i);
                }
            }
            if (match != null)
            {
                InterviewUtils_SVC.creerInterviewsApresMath(match.ObjetMatch.IdMatch, match.Score.GetPointsHome(), match.Score.GetPointsAway());
                Metrics_SVC.EnvoyerUneMetricSurUnMatch(match.Metrics);
                OnlineStandings_SVC.AjouterUnMatch(match);
            }
            DateTime jour = Partie_Memoire.DateActuelle.AddDays(-1);
            AfficherLeJour(jour);
            if (match != null)
                AfficherLaFeuilleDeMatch(match);
            if (jour.DayOfWeek == DayOfWeek.Sunday && Journal_SVC.creerJournal(jour, Partie_Memoire.LigueJoueur))
                foreach (Article article in Journal_SVC.recupererJournal(Partie_Memoire.LigueJoueur, jour).articles)
                    Console.WriteLine("  Newspaper: " + Texte(article.id_titre, article.info1, article.info2, article.info3, article.info4));
            return match;
        }

        /// <summary>
        /// Le match de l'utilisateur joué par le moteur de match, tick après tick jusqu'au score final,
        /// avec la composition de son équipe et les systèmes des deux équipes, puis enregistré ; rien (null) pour un forfait
        /// </summary>
        public static MatchJoue JouerLeMatch(CalendrierMatch cm)
        {
            // L'avant-match compose les deux équipes pour ce match : l'utilisateur laisse faire le jeu pour la sienne
            int equipe = Equipes_SVC.EstCeQueJeControleCetteEquipe(cm.EquipeHome) ? cm.EquipeHome : cm.EquipeAway;
            Tactiques_SVC.CreerComposition(equipe == cm.EquipeHome ? cm.EquipeAway : cm.EquipeHome, cm, true);
            List<CompositionEquipe> composition = Tactiques_SVC.CreerComposition(equipe, cm, true);

            MatchJoue match = new MatchJoue(cm, false);
            if (!Matchs_SVC.CreateMatchJoue(match, cm, equipe, composition))
            {
                // Un forfait : son résultat est enregistré, le classement se refait comme à la fin d'un match
                Classements_SVC.MettreAJourTousLesClassements(0);
                return null;
            }
            // L'utilisateur laisse le moteur diriger aussi son équipe (remplacements, temps morts), comme un match simulé jusqu'au bout
            while (match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE && match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME
                && match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY)
                match.SimulerUnTick(1, true);
            Matchs_SVC.FinMatch(match);
            // Un forfait pendant le match est enregistré comme celui d'avant le match, et comme lui ne donne rien de son score en cours
            return match.EtatDuMatch == MatchJoue.CONSTANTE_MATCH_TERMINE ? match : null;
        }

        /// <summary>
        /// La date, les résultats du jour, les succès débloqués, le classement de la compétition de l'utilisateur quand elle a joué et les nouveaux messages
        /// </summary>
        private static void AfficherLeJour(DateTime jour)
        {
            Console.WriteLine();
            Console.WriteLine("== " + jour.ToString("dddd yyyy-MM-dd"));
            List<CalendrierMatch> matchs = Calendrier_SVC.RechercherMatchParDate(jour);
            List<ResultatMatch> resultats = Calendrier_SVC.RechercherResultatsDesMatchs(matchs);
            foreach (CalendrierMatch cm in matchs)
            {
                ResultatMatch resultat = resultats.FirstOrDefault(u => u.IdMatch == cm.IdMatch);
                Console.WriteLine("  " + Equipes_SVC.RechercherNomCourtEquipe(cm.EquipeHome) + " " + (resultat == null ? "-" : resultat.ScoreHome + " - " + resultat.ScoreAway)
                    + " " + Equipes_SVC.RechercherNomCourtEquipe(cm.EquipeAway));
            }
            foreach (string cle in Achievements_MEMOIRE.RechercherTousLesAchievementsEnMemoire())
                Console.WriteLine("  Achievement: " + Achievements_SVC.GetNomDeLAchievement(cle));
            Achievements_MEMOIRE.NettoyerLesAchievementsEnMemoire();

            CompetitionClubEnCours(out int id_competition, out int id_phase);
            if (id_competition > 0 && matchs.Any(u => u.IdCompetition == id_competition && u.Type_competition != CompetitionAmicale.TYPE_AMICAL))
            {
                Console.WriteLine("  Standings:");
                foreach (ClassementClassique classement in Classements_SVC.RechercherLesClassementsClassiques(id_competition, Calculs.GetAnneeDebut(), id_phase).OrderBy(u => u.Position))
                    Console.WriteLine("   " + classement.Position + ". " + Equipes_SVC.RechercherNomCourtEquipe(classement.IdEquipe) + " " + classement.Victoires + "-" + classement.Defaites + " " + classement.Points + " pts");
            }

            foreach (MessageEmail message in Messagerie_SVC.RechercherTousLesEmails().Where(u => u.Id > dernierMessage).OrderBy(u => u.Id))
            {
                Console.WriteLine("  Message: " + message.Sujet);
                dernierMessage = message.Id;
            }
        }

        /// <summary>
        /// La compétition de l'utilisateur et sa phase en cours
        /// </summary>
        private static void CompetitionClubEnCours(out int id_competition, out int id_phase)
        {
            id_competition = Partie_Memoire.LigueJoueur;
            id_phase = 0;
            if (id_competition > 0)
            {
                var phase = Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisIndex(Competitions_SVC.RechercherAvancementDeLaCompetition(id_competition));
                id_phase = phase == null ? 0 : phase.Id;
            }
        }

        /// <summary>
        /// La feuille de match du match joué : le score, puis chaque joueur des deux équipes
        /// </summary>
        private static void AfficherLaFeuilleDeMatch(MatchJoue match)
        {
            Console.WriteLine("  Box score: " + match.Equipes[0].ObjetEquipe.NomCourtEquipe + " " + match.Score.GetPointsHome() + " - " + match.Score.GetPointsAway() + " " + match.Equipes[1].ObjetEquipe.NomCourtEquipe);
            foreach (EquipeMatchJoue equipe in match.Equipes)
            {
                Console.WriteLine("   " + equipe.ObjetEquipe.NomCourtEquipe + "        MIN PTS REB AST");
                foreach (JoueurMatchJoue joueur in equipe.Joueurs)
                    Console.WriteLine(string.Format("   {0,-20}{1,4}{2,4}{3,4}{4,4}", joueur.ObjetJoueur.EtatCivil.NomComplet, joueur.Stats.TempsDeJeu / 60000, joueur.Stats.Points, joueur.Stats.Rebonds, joueur.Stats.PassesDecisives));
            }
            foreach (Interview interview in Interview_SVC.recupererInterviewChampionnatEntreDeuxDates(match.ObjetMatch.DateDuMatch.AddDays(-1), match.ObjetMatch.DateDuMatch, match.ObjetMatch.IdCompetition))
                Console.WriteLine("  Interview: " + Texte(interview.id_titre_interview, interview.info1, interview.info2, interview.info3, interview.info4));
        }

        /// <summary>
        /// Un texte du jeu, ses repères (#t1, #j1...) remplacés par les noms et les nombres donnés
        /// </summary>
        private static string Texte(string cle, params int[] infos)
        {
            return InterviewUtils_SVC.remplirTexteInterview(Localisation.GetStringFromResources(cle), infos.Select(u => (int?)u).ToArray());
        }
    }
}
