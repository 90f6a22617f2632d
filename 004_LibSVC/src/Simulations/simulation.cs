/*
 * Simulates scheduled matches and records their results, standings updates and match summaries.
 * routineThreadMatch takes a list of matches and runs each one through SimulerMatch inside a
 * single database transaction, then recomputes all standings. CorrigerMatchsAvant instead reads
 * from DYN_calendrier the previous day's matches that have no row in DYN_resultat and simulates
 * those. SimulerMatch picks a simulation mode from the competition settings and hands the match to
 * SimulationNormale, which builds a MatchSimule and stores it. Both entry points first refresh
 * Simulations_MEMOIRE's list of competitions involving the player's teams, which SimulerMatch
 * reads. EnvoyerResumeMatch reads one match's recorded statistics and sends a summary message.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Threading;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Dates;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Simule;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Partie;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibSVC.Messageries;
using LibBDD;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibCONSTANTES;

namespace LibSVC.Simulations
{
   /// <summary>
   /// Every member is static, so the counters, flags and stopwatch below are shared by every caller
   /// and every thread that uses the class.
   /// </summary>
   public class simulation
    {
        private const string nomClasse = "simulation";

        #region Mode Avant-Première d'un Match

        public static string tempsSimulation = "";
        
        public static Thread thread1, thread2, thread3, thread4;
        /// <summary>
        /// Set back to 0 by routineThreadMatch just before it recomputes all standings.
        /// </summary>
        public static int CalculClassements = 0;
        public static Mutex MutexMatchs = new Mutex();
        public static CalendrierMatch match_equipe;
        /// <summary>
        /// Set true at the start of routineThreadMatch's batch and false once the standings have
        /// been recomputed.
        /// </summary>
        public static bool SimulationsEncours = false;

        /// <summary>
        /// Running totals filled by SimulationNormale: milliseconds spent and matches timed. The
        /// average per match is totalElapsed / totalGames, e.g. 1200 ms over 40 matches gives 30
        /// ms.
        /// </summary>
        private static double totalElapsed = 0;
        private static int totalGames = 0;
        private static double pointsTotal = 0;
        /// <summary>
        /// One stopwatch shared by all calls of SimulationNormale; it is reset before each match,
        /// so each reading covers a single match.
        /// </summary>
        private static Stopwatch watch = new Stopwatch();

        /// <summary>
        /// Finds the match's competition, runs the simulation mode it asks for, then, for
        /// league-type competitions, requests a standings update and records the round played. Any
        /// exception is logged and swallowed, so a caller looping over many matches keeps going.
        /// </summary>
        public static void SimulerMatch(CalendrierMatch cm)
        {
            try
            {
                // The competition is resolved from its id, type and country together with the sex
                // of the home team, because the same parameters can match several competitions.
                Competition comp = Competitions_SVC.RechercherCompetitionDepuisLesParametres(cm.IdCompetition, cm.Type_competition, cm.Pays_id, Equipes_SVC.RechercherSexeEquipe(cm.EquipeHome));
                switch (comp.TypeDeSimulation)
                {
                    case (byte)ConstCompetition.TYPE_SIMULATION.ELEMENTS_D_EAUX:
                        simulation.SimulationNormale(cm, (byte)ConstGlobal.Simulation.avecDesElementsDEaux);
                        break;
                    // The list checked here is refreshed by CorrigerMatchsAvant and
                    // routineThreadMatch before they simulate. Fast competitions that involve the
                    // player's club or national team get the full simulation with events instead.
                    case (byte)ConstCompetition.TYPE_SIMULATION.RAPIDE:
                        //Attention : Si je dois remplir la feuille de match de certain match, il faut que je passe en mode match normal
                        if (Simulations_MEMOIRE.ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee.Contains(comp.Id))
                            simulation.SimulationNormale(cm, (byte)ConstGlobal.Simulation.avecDesElementsDEaux);
                        else
                            simulation.SimulationNormale(cm, (byte)ConstGlobal.Simulation.simpleSansEvenements);
                        break;
                    case (byte)ConstCompetition.TYPE_SIMULATION.SIMPLE:
                        simulation.SimulationNormale(cm, (byte)ConstGlobal.Simulation.simpleSansEvenements);
                        break;
                    case (byte)ConstCompetition.TYPE_SIMULATION.SUPER_SIMPLE:
                        break;
                }

                // Cup matches and matches with no positive competition id are left out of
                // standings and round tracking.
                if (cm.IdCompetition > 0 && cm.Type_competition != (int)ConstGlobal.id_type_competition.cp_coupe)
                {
                    Competitions_Memoire.DemanderAFaireLeClassement(cm.IdCompetition);
                    Competitions_Memoire.SetJourneeChampionnat(cm.IdCompetition, cm.Journee, cm.IdPhase);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SimulerMatch"));
            }
        }

        /// <summary>
        /// Resolves the rules to play by, builds a MatchSimule from the match, the rules, the
        /// shared random generator and a championship id, stores it and records its result while
        /// timing the work.
        /// </summary>
        private static void SimulationNormale(CalendrierMatch cm, byte typeSimulation)
        {
            try
            {
                // These rules built from 0 are kept unless a competition below supplies its own.
                ReglesCompetition regles = new ReglesCompetition(0); //On met un truc bidon
                if (cm.IdCompetition > 0)
                {
                    regles = Competitions_SVC.RechercherCompetitionParId(cm.IdCompetition).Regles;
                }
                else if (cm.Type_competition == (int)ConstGlobal.id_type_competition.cp_coupe)
                {
                    if (cm.IdCompetition > 0)
                        regles = (CompetitionsClubs_SVC.RechercherCompetitionParId(cm.IdCompetition) as Competition).Regles;
                    else if (cm.EquipeHome < 50000)
                    {
                        EquipeClub equipeHome = EquipesClubs_SVC.RechercherEquipeParId(cm.EquipeHome);
                        EquipeClub equipeAway = EquipesClubs_SVC.RechercherEquipeParId(cm.EquipeAway);

                        if (equipeHome.ChampionnatId == equipeAway.ChampionnatId
                            && equipeHome.ChampionnatId > 0)
                            regles = (CompetitionsClubs_SVC.RechercherCompetitionParId(equipeHome.ChampionnatId) as Competition).Regles;
                    }
                }

                int championnatId = 0;
                // Competitions with id 10000 or more get the location looked up for the current
                // season's start year; for all others championnatId stays 0.
                if (cm.IdCompetition >= 10000)
                    championnatId = CompetitionsNationales_SVC.RechercherLeLieuDeLaCompetition(cm.IdCompetition, Calculs.GetAnneeDebut());

                
                // The timed span covers building the match and both storage calls, not the rules
                // and location lookups above.
                watch.Reset();
                watch.Start();

                // The same MatchSimule is first created in storage and then passed to MAJResultat
                // to record its result.
                MatchSimule ms = new MatchSimule(cm, regles, Partie_Memoire.random, championnatId);
                Matchs_SVC.CreateMatchSimule(ms);
                Matchs_SVC.MAJResultat(ms);


                watch.Stop();
                // Update timing
                simulation.totalElapsed += watch.Elapsed.TotalMilliseconds;
                // Counts only matches that reached this point, because an exception above jumps to
                // the catch before the totals change.
                simulation.totalGames++;
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SimulationNormale"));
            }
        }

        /// <summary>
        /// Computes a strength value for each team, gives the win to the stronger one, draws a
        /// plausible score for that competition, updates standings and inserts the result.
        /// </summary>
        private static void SimulationPasNormale(CalendrierMatch cm)
        {
            try
            {
                int equipe_id_1 = cm.EquipeHome;
                int equipe_id_2 = cm.EquipeAway;

                int resultat_equipe1 = Partie_Memoire.random.Next(1, 6);
                int resultat_equipe2 = 0;

                // A team with fewer than 5 players gets strength 0 against 30 for its opponent.
                // Home is checked first, so if both rosters are short, the away team wins.
                if (Joueurs_SVC.RechercherJoueursIdEquipe(equipe_id_1).Count < 5)
                {
                    resultat_equipe1 = 0;
                    resultat_equipe2 = 30; //score en faveur equip2
                }
                else if (Joueurs_SVC.RechercherJoueursIdEquipe(equipe_id_2).Count < 5)
                {
                    resultat_equipe1 = 30; //score en faveur equipe1
                    resultat_equipe2 = 0;
                }
                else
                {
                    // Strength is a base of Random.Next(1,6), which gives 1 to 5, plus five times
                    // the team average (truncated after the multiplication), plus a noise value
                    // from -6 to 5. For example, base 3, average 7.8 (39) and noise -2 gives
                    // 3 + 39 - 2 = 40.
                    resultat_equipe1 += (int)(Equipes_SVC.RechercherMoyenneEquipe(equipe_id_1) * 5)
                                        + Partie_Memoire.random.Next(-6, 6);

                    resultat_equipe2 += (int)(Equipes_SVC.RechercherMoyenneEquipe(equipe_id_2) * 5)
                                        + Partie_Memoire.random.Next(-6, 6);
                }

                int score_home = 0;
                int score_away = 0;
                int vicId = 0;
                int defId = 0;

                // Unlike SimulerMatch, this requests the standings update and round for any
                // competition id, cups included.
                Competitions_Memoire.DemanderAFaireLeClassement(cm.IdCompetition);
                Competitions_Memoire.SetJourneeChampionnat(cm.IdCompetition, cm.Journee, cm.IdPhase);
                if (cm.IdCompetition == Competition.Championnat_MELTANIA_ID)
                {
                    // The comparison is strict, so equal strengths give the win to the home team.
                    if (resultat_equipe2 > resultat_equipe1)
                    {
                        // Winner scores 85 to 119, since Next excludes its upper bound. The loser
                        // trails by the sum of a draw from 1 to 9 and one from 1 to 14, so by 2 to
                        // 23 points. E.g. 100, then draws 4 and 7, gives 100 to 89.
                        score_away = Partie_Memoire.random.Next(85, 120);
                        score_home = score_away - Partie_Memoire.random.Next(1, 10) - Partie_Memoire.random.Next(1, 15);
                        vicId = equipe_id_2;
                        defId = equipe_id_1;
                    }
                    else
                    {
                        score_home = Partie_Memoire.random.Next(85, 120);
                        score_away = score_home - Partie_Memoire.random.Next(1, 10) - Partie_Memoire.random.Next(1, 15);
                        vicId = equipe_id_1;
                        defId = equipe_id_2;
                    }
                }
                else
                {
                    // Outside that championship the winner scores 68 to 89, and the loser again
                    // trails by 2 to 23.
                    if (resultat_equipe2 > resultat_equipe1)
                    {
                        score_away = Partie_Memoire.random.Next(68, 90);
                        score_home = score_away - Partie_Memoire.random.Next(1, 10) - Partie_Memoire.random.Next(1, 15);
                        vicId = equipe_id_2;
                        defId = equipe_id_1;
                    }
                    else
                    {
                        score_home = Partie_Memoire.random.Next(68, 90);
                        score_away = score_home - Partie_Memoire.random.Next(1, 10) - Partie_Memoire.random.Next(1, 15);
                        vicId = equipe_id_1;
                        defId = equipe_id_2;
                    }
                }

                //On met à jour le classement
                Competitions_SVC.FinMatchs(cm, vicId, defId, score_home, score_away, false, false);

                // Scores are narrowed to Int16 for storage; the remaining fields are passed as
                // zeros and null.
                Matchs_SVC.InsererResultat(cm, Convert.ToInt16(score_home), Convert.ToInt16(score_away), 0, 0, 0, null);
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SimulationPasNormale"));
            }
        }
        #endregion

        /// <summary>
        /// Cette procédure permet de simuler tous les matchs du tour qui vient de se passer.
        /// </summary>
        public static void CorrigerMatchsAvant()
        {
            try
            {
                var dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();

                //On vérifie si notre équipe est engagée dans le match pour ne pas oublier de remplir les feuilles de matchs de ces compétitions
                Simulations_MEMOIRE.ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee = DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee();

                // Matches are taken from the day before the current game date, e.g. a game date of
                // 10 March simulates the matches of 9 March.
                DateTime dateMatch = Partie_Memoire.DateActuelle.AddDays(-1); //-- on simule tous les matchs du jour d'avant

                int resultatCalendrierNonSimule;
                // Both queries use the same window: dates after dateMatch minus 5 days and up to
                // dateMatch, in the second counts produced by DateMetier.
                using (var command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_calendrier WHERE date<=@date AND date>@date1", dbInfo.Item1))
                {
                    command.Prepare();

                    /* paramètres de la requette */
                    SQLiteParameter dateMatchParam = new SQLiteParameter("@date", System.Data.DbType.Int32);
                    dateMatchParam.Value = DateMetier.RechercherNombreSecondesDansLaDate(dateMatch);
                    command.Parameters.Add(dateMatchParam);

                    SQLiteParameter dateMatchParam2 = new SQLiteParameter("@date1", System.Data.DbType.Int32);
                    dateMatchParam2.Value = DateMetier.RechercherNombreSecondesDansLaDate(dateMatch.AddDays(-5));
                    command.Parameters.Add(dateMatchParam2);

                    resultatCalendrierNonSimule = Convert.ToInt32(command.ExecuteScalar());
                }

                
                // The NOT IN filter drops matches that already have a row in DYN_resultat, so
                // running this again does not simulate a match twice.
                using (var commandBis = new SQLiteCommand("SELECT * FROM DYN_calendrier WHERE date<=@date AND date>@date1 AND DYN_calendrier.match_id NOT IN (SELECT id_match FROM DYN_resultat)", dbInfo.Item1))
                {
                    commandBis.Prepare();

                    /* paramètres de la requette */
                    SQLiteParameter newDateMatchParam = new SQLiteParameter("@date", System.Data.DbType.Int32);
                    newDateMatchParam.Value = DateMetier.RechercherNombreSecondesDansLaDate(dateMatch);
                    commandBis.Parameters.Add(newDateMatchParam);

                    SQLiteParameter newDateMatchParam2 = new SQLiteParameter("@date1", System.Data.DbType.Int32);
                    newDateMatchParam2.Value = DateMetier.RechercherNombreSecondesDansLaDate(dateMatch.AddDays(-5));
                    commandBis.Parameters.Add(newDateMatchParam2);
                    using (SQLiteDataReader dataReader = commandBis.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            DateTime dateTemp = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(dataReader["date"]));
                            CalendrierMatch cal = new CalendrierMatch(dataReader);

                            // Rows from the earlier days of the window are read but skipped; only
                            // matches on dateMatch's calendar day are simulated. E.g. with
                            // dateMatch 9 March, a row from 7 March with no result is left as is.
                            if (dateTemp.Day == dateMatch.Day && dateTemp.Month == dateMatch.Month && dateTemp.Year == dateMatch.Year)
                            {
                                SimulerMatch(cal);
                            }
                        }
                        dataReader.Close();
                    }
                }

                // The connection is reset only when getCurrentSQLiteConnection's second item is
                // true.
                if (dbInfo.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CorrigerMatchsAvant"));
            }
        }

        /// <summary>
        /// Permet de simuler une liste de matchs.
        /// </summary>
        /// <param name="outValue">Liste des matchs à simuler.</param>
        public static void routineThreadMatch(object outValue)
        {
            try
            {
                // The object parameter matches the ParameterizedThreadStart signature, so this
                // method can be a thread's start routine; the argument must be a
                // List<ParametresThreadSimulations>, otherwise the cast throws and the exception
                // is logged.
                List<ParametresThreadSimulations> list = (List<ParametresThreadSimulations>)outValue;
                SimulationsEncours = true;
                
                //On calcule les compétitions dans lesquelles notre équipe est engagée
                Simulations_MEMOIRE.ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee = DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee();
                
                /* on commence la transaction afin de simuler tous les matchs */
                SQLiteTransaction tansc = Connexion_Bdd.CommencerTransaction();

                /* on simule tous les matchs */
                int cb = list.Count;
                // SimulerMatch catches its own exceptions, so a failing match is logged, the loop
                // moves on and the commit still runs.
                for (int i = 0; i < cb; i++)
                    SimulerMatch(list[i]._cm);

                /* on termine les modifs */
                Connexion_Bdd.CommiterTransaction(tansc);

                simulation.CalculClassements = 0;
                // Standings are recomputed once for the whole batch, after the commit, not after
                // each match.
                Classements_SVC.MettreAJourTousLesClassements(0);

                SimulationsEncours = false;
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("routineThreadMatch"));
            }
        }

        /// <summary>
        /// Collects the player's club id and national team id, keeping each only when positive,
        /// possibly leaving the list empty, and asks the calendar DAO for the competitions those
        /// teams play in. The result is compared with competition ids in SimulerMatch.
        /// </summary>
        private static List<int> DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee()
        {
            List<int> listeDesEquipesAFiltrer = new List<int>();

            if (Partie_Memoire.Equipe_id > 0)
                listeDesEquipesAFiltrer.Add(Partie_Memoire.Equipe_id);
            if (Partie_Memoire.EquipeNationaleId > 0)
                listeDesEquipesAFiltrer.Add(Partie_Memoire.EquipeNationaleId);

            return LibDAO.Calendriers.Calendrier_DAO.DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee(listeDesEquipesAFiltrer);
        }

        /// <summary>
        /// Gathers the man of the match with his rating, the top scorer, the top rebounder and the
        /// top passer from DYN_stat for one match, and sends a type 74 message whose subject names
        /// a team.
        /// </summary>
        public static void EnvoyerResumeMatch(CalendrierMatch cm, int id_vic, int id_def, int score_home, int score_away)
        {
            try
            {
                var dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();

                // The subject names the team that is not the player's: if the player's team lost,
                // the winner is named, and if it won, id_def already names the loser. When neither
                // team is the player's, the loser is named.
                int id_vic_temp = id_def;
                if (id_def == Partie_Memoire.Equipe_id || id_def == Partie_Memoire.EquipeNationaleId)
                {
                    id_vic_temp = id_vic;
                }

                int id_homme_match = 0;

                // With no result row, ExecuteScalar returns null and Convert.ToInt32 of null gives
                // 0, so the lookups below find no player.
                using (var command = new SQLiteCommand("SELECT homme_match FROM DYN_resultat WHERE id_match=@idMatch", dbInfo.Item1))
                {
                    command.Parameters.AddWithValue("@idMatch", cm.IdMatch);
                    id_homme_match = Convert.ToInt32(command.ExecuteScalar());
                }

                int i = 0;
                int evaluation = 0;
                int meilleur_joueur_id = 0;
                int meilleur_joueur_points = 0;
                int meilleur_joueur_ecreb_id = 0;
                int meilleur_joueur_ecreb_nombre = 0;
                int meilleur_joueur_passeur_id = 0;
                int meilleur_joueur_passeur_nombre = 0;

                int id_equipe_homme_match = 0;
                int id_equipe_meilleur_joueur = 0;
                int id_equipe_meilleur_joueur_ecreb = 0;
                int id_equipe_meilleur_joueur_passeur = 0;

                string libelle_message, sujet;
                string extra;

                using (var command = new SQLiteCommand("SELECT * FROM DYN_stat WHERE match_id=@idMatch AND id_joueur=@idJoueur", dbInfo.Item1))
                {
                    command.Parameters.AddWithValue("@idMatch", cm.IdMatch);
                    command.Parameters.AddWithValue("@idJoueur", id_homme_match);
                    using (var dataReader = command.ExecuteReader())
                    {
                        // If several rows match, the last one read wins; with none, evaluation and
                        // team stay 0.
                        while (dataReader.Read())
                        {
                            evaluation = Convert.ToInt32(dataReader["evaluation"]);
                            id_equipe_homme_match = Convert.ToInt32(dataReader["id_equipe"]);
                        }
                        dataReader.Close();
                    }
                }

                // LIMIT 1 returns at most one row, so the i == 0 guard simply keeps that row.
                using (var command = new SQLiteCommand("SELECT * FROM DYN_stat WHERE match_id=@idMatch ORDER BY points DESC LIMIT 1", dbInfo.Item1))
                {
                    command.Parameters.AddWithValue("@idMatch", cm.IdMatch);
                    using (var dataReader = command.ExecuteReader())
                    {
                        i = 0;
                        while (dataReader.Read())
                        {

                            if (i == 0)
                            {
                                meilleur_joueur_points = Convert.ToInt32(dataReader["points"]);
                                meilleur_joueur_id = Convert.ToInt32(dataReader["id_joueur"]);
                                id_equipe_meilleur_joueur = Convert.ToInt32(dataReader["id_equipe"]);
                            }
                            i++;
                        }
                        dataReader.Close();
                    }
                }

                // Rows are ordered by total rebounds, defensive plus offensive, and only the first
                // row read is kept. E.g. 6 defensive and 4 offensive gives 10.
                using (var command = new SQLiteCommand("SELECT DYN_stat.*, (rebond_def+rebond_off) AS SUM_COUNT FROM DYN_stat WHERE match_id=@idMatch ORDER BY SUM_COUNT DESC", dbInfo.Item1))
                {
                    command.Parameters.AddWithValue("@idMatch", cm.IdMatch);
                    using (var dataReader = command.ExecuteReader())
                    {
                        i = 0;
                        while (dataReader.Read())
                        {
                            if (i == 0)
                            {
                                meilleur_joueur_ecreb_nombre = Convert.ToInt32(dataReader["rebond_def"]) + Convert.ToInt32(dataReader["rebond_off"]);
                                meilleur_joueur_ecreb_id = Convert.ToInt32(dataReader["id_joueur"]);
                                id_equipe_meilleur_joueur_ecreb = Convert.ToInt32(dataReader["id_equipe"]);
                            }
                            i++;
                        }
                        dataReader.Close();
                    }
                }


                // Ordered by assists; as above, only the first row is kept and the rest are read
                // without effect.
                using (var command = new SQLiteCommand("SELECT * FROM DYN_stat WHERE match_id=@idMatch ORDER BY passe_decisive DESC", dbInfo.Item1))
                {
                    command.Parameters.AddWithValue("@idMatch", cm.IdMatch);
                    using (var dataReader = command.ExecuteReader())
                    {
                        i = 0;
                        while (dataReader.Read())
                        {
                            if (i == 0)
                            {
                                meilleur_joueur_passeur_nombre = Convert.ToInt32(dataReader["passe_decisive"]);
                                meilleur_joueur_passeur_id = Convert.ToInt32(dataReader["id_joueur"]);
                                id_equipe_meilleur_joueur_passeur = Convert.ToInt32(dataReader["id_equipe"]);
                            }
                            i++;
                        }
                        dataReader.Close();
                    }
                }


                /* on compose l'email */
                sujet = Localisation.GetStringFromResources("TITRE_LIGUE");
                // The localized subject template has its #t1 marker replaced by the short name of
                // the team chosen above.
                libelle_message = Localisation.GetStringFromResources("SUJET_MESSAGE_74_0_1") //"Récapitulatif du match #t1"
                                                .Replace("#t1", Equipes_SVC.RechercherEquipeParId(id_vic_temp).NomCourtEquipe); //Ca c'est pour le Sujet


                // Four groups separated by "|", each "player;value;team": man of the match with
                // rating, top scorer with points, top rebounder with rebounds, top passer with
                // assists. E.g. "12;25;3|40;31;7|15;14;3|22;9;7".
                extra = id_homme_match + ";" + evaluation + ";" + id_equipe_homme_match  //"joueur/note/idequipe"
                    + "|" + meilleur_joueur_id + ";" + meilleur_joueur_points + ";" + id_equipe_meilleur_joueur           //"concernant le meilleur joueur : joueur/nombre de points/idequipe"
                    + "|" + meilleur_joueur_ecreb_id + ";" + meilleur_joueur_ecreb_nombre + ";" + id_equipe_meilleur_joueur_ecreb          //"concernant le meilleur joueur des écréb : joueur/nombre de rebonds/idequipe"
                    + "|" + meilleur_joueur_passeur_id + ";" + meilleur_joueur_passeur_nombre + ";" + id_equipe_meilleur_joueur_passeur;      //"concernant le meilleur joueur passeur : joueur/nombre de passes/idequipe"

                // The message is dated with the match date; the same figures are passed again as
                // separate arguments alongside the packed extra string.
                Messagerie_SVC.envoyerEmail(cm.DateDuMatch, sujet, libelle_message, 74, extra,
                    cm.IdMatch, evaluation, meilleur_joueur_id, meilleur_joueur_points, meilleur_joueur_ecreb_id, meilleur_joueur_ecreb_nombre, meilleur_joueur_passeur_id, meilleur_joueur_passeur_nombre);

                if (dbInfo.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerResumeMatch"));
            }
        }
    }
}
