/*
 * Advances the game by one day. SimulerUnJourWorker is the BackgroundWorker DoWork entry point.
 * SimulerUnJour runs a fixed sequence of daily, weekday, fixed-date and first-of-month tasks
 * against the current SQLite connection and the shared Partie_Memoire state, reporting progress as
 * it goes. It then moves the date forward and simulates the matches of the day just finished. The
 * player's own match is handed to the UI, and the other matches run on a simulation thread that is
 * joined before the day ends. NettoyerLaSaison is a separate, transactional clearing of season
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using System.Data.SQLite;

using LibTRANSVERSE.Helper;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Entrainements;
using LibSVC.Scouting;
using LibSVC.Calendriers;
using LibSVC.Statistiques;
using LibSVC.Equipes.Clubs;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes.Staffs;
using LibSVC.Competitions;
using LibSVC.Objectifs;
using LibSVC.Recompenses;
using LibSVC.Contrats;
using LibSVC.Coachs;
using LibSVC.Options;
using LibSVC.Equipes;
using LibBDD;
using LibMEMOIRE;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibCONSTANTES.Parties;
using LibDAO.Equipes.Clubs;
using LibDAO.Contrats;
using LibMEMOIRE.Joueurs;
using LibMETIER.Evenements;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Matchs;
using LibMETIER.Calendrier;
using LibSVC.Evenements;
using LibSVC.Simulations;

namespace LibSVC.Partie
{
    public class Partie_SVC
    {
        private const string nomClasse = "Partie_SVC";
        public static string detailsSimulationsJours = string.Empty;

        /// <summary>
        /// Public wrapper so the private method can be attached to DoWork. ReportProgress throws
        /// InvalidOperationException unless the worker has WorkerReportsProgress enabled.
        /// </summary>
        public static void SimulerUnJourWorker(object sender, DoWorkEventArgs e) { SimulerUnJour(sender, e); }

        /// <summary>
        /// Simuler un jour.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event.</param>
        private static void SimulerUnJour(object sender, DoWorkEventArgs e)
        {
            try
            {
                // When no BackgroundWorker is supplied, worker is null and the progress calls
                // guarded by worker != null are skipped.
                BackgroundWorker worker = sender as BackgroundWorker;
                if (worker != null) { worker.ReportProgress(0); }

                // Item1 is the connection handed to event handlers. When Item2 is true, that
                // connection is closed at the end of the day.
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                DateTime dateDebut = Partie_Memoire.DateActuelle;
                Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();

                // Auto save
                if (sender != null)
                {
                    // && binds tighter than ||, so the condition means (day 1 or 15 and frequency
                    // 1) or (frequency 2 and day 1). Example: frequency 2 on the 15th does not
                    // save, while frequency 1 on the 15th does.
                    if ((Partie_Memoire.DateActuelle.Day == 1 || Partie_Memoire.DateActuelle.Day == 15) && Partie_Memoire.FrequenceAutoSave == 1 || Partie_Memoire.FrequenceAutoSave == 2 && Partie_Memoire.DateActuelle.Day == 1)
                    {
                        // 101 and 102 lie outside the 0–100 values reported elsewhere and bracket
                        // the save for the progress handler.
                        worker.ReportProgress(101);
                        Connexion_Bdd.SauvegarderPartie();
                        worker.ReportProgress(102);
                    }
                }

                // Variables utiles pour tous les evenements du jour
                List<ListeGroupee<List<IEvenement>>> evenements = Evenement.rechercherEvenementsParDate(Partie_Memoire.DateActuelle.Day, Partie_Memoire.DateActuelle.Month, Partie_Memoire.DateActuelle.Year).GroupBy(u => u.Fonction).Select(u => new ListeGroupee<List<IEvenement>>(u.ToList())).ToList();

                // Faire les evenements quotidiens
                FaireEvenementsQuotidiens();

                // Monday handles messages for expiring players and youth recruitment; Sunday
                // generates the weekly rewards.
                switch (Partie_Memoire.DateActuelle.DayOfWeek)
                {
                    case System.DayOfWeek.Monday:
                        EffectuerLesFonctionsDuLundi();
                        break;
                    case System.DayOfWeek.Sunday:
                        Recompenses_SVC.GenererToutesRecompensesSemaines();
                        break;
                    default:
                        break;
                }

                if (worker != null) { worker.ReportProgress(10); }

                Joueurs_SVC.FaireEvenementsQuotidiensJoueurs();
                Coachs_SVC.FaireEvenementsQuotidiensCoachs();

                // An id of 0 or less means no club or national team is attached, so the staff
                // contract check is skipped for it.
                if (Partie_Memoire.Equipe_id > 0) { Staff_SVC.VerifierLaFinDeContratDesMembresDuStaff(Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id)); }
                if (Partie_Memoire.EquipeNationaleId > 0) { Staff_SVC.VerifierLaFinDeContratDesMembresDuStaff(Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId)); }
                Contrats_SVC.MettreLesContratsFinissants();

                if (worker != null) { worker.ReportProgress(15); }

                // Events were fetched for the current date before it advances and grouped by
                // Fonction. Each group runs in its own transaction. Example: three events with two
                // distinct Fonction values give two transactions.
                for (int i = 0; i < evenements.Count; i++)
                {
                    SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();
                    for (int j = 0; j < evenements[i].Liste.Count; j++) { Evenements_SVC.GererJourSuivant(infos.Item1, evenements[i].Liste[j]); }
                    Connexion_Bdd.CommiterTransaction(trans);
                }

                if (worker != null) { worker.ReportProgress(25); }

                Phases_SVC.VerifierLesCompetitionsQuiAttendent();

                if (worker != null) { worker.ReportProgress(35); }

                EffectuerTransfert();

                if (worker != null) { worker.ReportProgress(45); }

                // Entrainements
                Entrainement_SVC.EffectuerTousLesEntrainementsDesEquipesJouables();

                Calendrier_SVC.CalculerLesCotesDeTousLesMatchs();

                if (worker != null) { worker.ReportProgress(65); }
                // The checks are exclusive, so at most one applies per day: 10 June renews staff,
                // the DATE_FIN_SAISON day/month runs the end-of-season events, and 26 June renews
                // players. If DATE_FIN_SAISON fell on 10 June, the staff case would win.
                switch ((Partie_Memoire.DateActuelle.Day, Partie_Memoire.DateActuelle.Month))
                {
                    case (10, 6):
                        EffectuerLesRenouvellementsStaffFinDeSaison(infos.Item1);
                        break;
                    default:
                        if ((Partie_Memoire.DateActuelle.Day, Partie_Memoire.DateActuelle.Month) == (Partie_CONSTANTES.DATE_FIN_SAISON.Day, Partie_CONSTANTES.DATE_FIN_SAISON.Month)) EffectuerLesEvenementsDeFinDeSaison(worker);
                        else if ((Partie_Memoire.DateActuelle.Day, Partie_Memoire.DateActuelle.Month) == (26, 6)) EffectuerLesRenouvellementsJoueurFinDeSaison();
                        break;
                }

                if (worker != null) { worker.ReportProgress(70); }

                // The first-of-month check is done inside the called method, so calling it every
                // day is harmless.
                EffectuerLesEvenementsDuPremierDuMois();

                if (worker != null) { worker.ReportProgress(80); }

                // Supprimer tous les refus de contrats
                if (Partie_Memoire.DateActuelle.Day == 1 || Partie_Memoire.DateActuelle.Day == 15)
                {
                    // Refused contracts are cleared on the 1st and the 15th, but the player's own
                    // teams are scouted only on the 1st.
                    Contrats_SVC.SupprimerLesContratsRefusesMoisPrecedent();
                    if (Partie_Memoire.DateActuelle.Day == 1)
                    {
                        Scouting_SVC.ScouterLesJoueursDeMesEquipes();
                    }
                }

                // Before the 2 July hall reset, 1 July scouts the best players worldwide and
                // raises salaries.
                if (Partie_Memoire.DateActuelle.Day == 1 && Partie_Memoire.DateActuelle.Month == 7)
                {
                    Scouting_SVC.ScouterLesMeilleursJoueursDuMonde();
                    GestionContrats.AugmenterSalaire();
                }
                else if (Partie_Memoire.DateActuelle.Day == 2 && Partie_Memoire.DateActuelle.Month == 7)
                { Salle_SVC.initSallesNouvelleSaison(); }

                // Adding one day handles month and year rollover, for example 30 June becomes 1
                // July. The casts fit because DateTime days, months and years (up to 9999) fit in
                // byte, byte and short. The match simulation that follows takes AddDays(-1) on the
                // updated date, so it targets the day just processed.
                DateTime nouvelJour = Partie_Memoire.DateActuelle.AddDays(1);
                Date_SVC.MiseAJourDeLaDate((byte)nouvelJour.Day, (byte)nouvelJour.Month, (short)nouvelJour.Year);

                // Simulations matchs
                EffectuerLesSimulationsDesMatchs(Partie_Memoire.DateActuelle.AddDays(-1));

                if (worker != null) { worker.ReportProgress(100); }

                // Both UI flags are set to 1 so that league and calendar views refresh after the
                // day.
                IHM_Memoire.Ligue_a_change = 1;
                IHM_Memoire.Calendrier_a_change = 1;

                // The connection is closed only if Item2 says so; otherwise it stays open for the
                // caller.
                if (infos.Item2) { infos.Item1.Close(); }
            }
            catch (Exception ex)
            {
                // Any exception stops the rest of the day, including the date advance. It is
                // logged and not rethrown, so the worker completes normally.
                Monitoring.Exception(ex, $"Partie_SVC > {ex.Message}");
            }
        }

        /// <summary>
        /// Fait les evenements quotidiens.
        /// </summary>
        private static void FaireEvenementsQuotidiens()
        {
            Messagerie_SVC.EnvoyerUnMessagePourLesFinsDePeriodeDeRecrutement();
        }

        /// <summary>
        /// Effectue les fonctions du lundi.
        /// </summary>
        private static void EffectuerLesFonctionsDuLundi()
        {
            Messagerie_SVC.EnvoyerUnMessagePourLesJoueursFinissants();
            // Monday youth recruitment is skipped throughout July.
            if (Partie_Memoire.DateActuelle.Month != 7) GestionContrats.RecrutementDesEquipesJeunesJouables();
        }

        /// <summary>
        /// Effectues the la simulations des matchs.
        /// </summary>
        /// <param name="Compar">Compar.</param>
        private static void EffectuerLesSimulationsDesMatchs(DateTime Compar)
        {
            try
            {
                // A new thread is stored in the shared static simulation.thread1 on every call. It
                // is a foreground thread at highest priority and is only started after the match
                // list is built.
                simulation.thread1 = new Thread(new ParameterizedThreadStart(simulation.routineThreadMatch));
                simulation.thread1.Name = "thread 1";
                simulation.thread1.IsBackground = false;
                simulation.thread1.Priority = ThreadPriority.Highest;
                List<ParametresThreadSimulations> exec = new List<ParametresThreadSimulations>();

                simulation.match_equipe = null;
                // The date test in the switch below keeps only matches whose day, month and year
                // equal Compar, and any other returned match is ignored.
                List<CalendrierMatch> matchs = Calendrier_SVC.RechercherMatchParDateSimulation(Compar, 0);
                bool existe = false;
                for (int i = 0, c = matchs.Count; i < c; i++)
                {
                    switch (matchs[i].DateDuMatch)
                    {
                        case DateTime matchDate when matchDate.Day == Compar.Day && matchDate.Month == Compar.Month && matchDate.Year == Compar.Year:
                            existe = false;

                            // A match of the player's club is routed to the UI only when the coach
                            // is available for that club. Otherwise it is simulated with the
                            // others. The national team is checked next in the same way.
                            if ((matchs[i].EquipeHome == Partie_Memoire.Equipe_id || matchs[i].EquipeAway == Partie_Memoire.Equipe_id) && Coachs_SVC.EstCeQueLeCoachEstDisponiblePourEntrainer(Partie_Memoire.Coach_id, EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id)))
                            {
                                // If several of the player's matches fall on this date, the later
                                // one in the list overwrites match_equipe.
                                simulation.match_equipe = matchs[i];
                                existe = true;
                            }
                            else if (Partie_Memoire.EquipeNationaleId > 0 && (matchs[i].EquipeHome == Partie_Memoire.EquipeNationaleId || matchs[i].EquipeAway == Partie_Memoire.EquipeNationaleId) && Coachs_SVC.EstCeQueLeCoachEstDisponiblePourEntrainer(Partie_Memoire.Coach_id, EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId)))
                            {
                                simulation.match_equipe = matchs[i];
                                existe = true;
                            }

                            if (!existe)
                            {
                                ParametresThreadSimulations p = new ParametresThreadSimulations(matchs[i]);
                                exec.Add(p);
                            }
                            break;
                    }
                }

                // The "JouerUnMatch" control is queued for display only when a player match was
                // found.
                if (simulation.match_equipe != null) { IHM_Memoire.AjouterUnControleAAfficher("JouerUnMatch", simulation.match_equipe); }

                // The thread starts even when exec is empty, and Join blocks the day until all
                // automatic simulations finish.
                simulation.thread1.Start(exec);
                simulation.thread1.Join();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"Partie_SVC > {MethodInfoHelper.GetCurrentMethod("EffectuerLesSimulationsDesMatchs")}");
            }
        }

        /// <summary>
        /// Effectues the la end of saison.
        /// </summary>
        private static void EffectuerLesEvenementsDeFinDeSaison(BackgroundWorker bw)
        {
            try
            {
                // The end-of-season routine runs on its own foreground thread while this method
                // polls it until it ends.
                Thread thread27 = new Thread(Evenements_SVC.routineThread27Juin)
                {
                    IsBackground = false,
                    Name = "end of season",
                    Priority = ThreadPriority.Highest
                };

                thread27.Start();

                int compteur = 0;

                int c = 0;

                // Thread.Sleep(0) yields the rest of the time slice on each pass. Every 200000
                // passes, c goes up by one and is reported. After 100 it resets, so reports run
                // 1…100, 0, 1…, which gives a cycling indicator rather than real completion.
                while (thread27 != null && thread27.IsAlive)
                {
                    Thread.Sleep(0);
                    compteur++;
                    if (compteur % 200000 == 0)
                    {
                        c++;
                        if (c > 100) c = 0;

                        bw.ReportProgress(c);
                    }
                }

                thread27 = null;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"Partie_SVC > {MethodInfoHelper.GetCurrentMethod("EffectuerLesEvenementsDeFinDeSaison")}");
            }
        }


        /// <summary>
        /// Effectues the la renouvellements staff fin de saison.
        /// </summary>
        /// <param name="connev">Connev.</param>
        private static void EffectuerLesRenouvellementsStaffFinDeSaison(SQLiteConnection connev)
        {
            GestionContrats.EnvoyerA_Contrat_espoir(connev);
        }

        /// <summary>
        /// Effectues the la renouvellements joueur fin de saison.
        /// </summary>
        private static void EffectuerLesRenouvellementsJoueurFinDeSaison()
        {
            GestionContrats.RenouvelerContrats();
        }

        /// <summary>
        /// Effectues the le transfert.
        /// </summary>
        private static void EffectuerTransfert()
        {
            try
            {
                // Exceptions are logged here rather than propagated, so a failure in team needs
                // does not stop the rest of the day.
                GestionContrats.MAJBesoinEquipe();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"Partie_SVC > {MethodInfoHelper.GetCurrentMethod("EffectuerTransfert")}");
            }
        }


        /// <summary>
        /// Effectues the la evenements premier jour du mois.
        /// </summary>
        private static void EffectuerLesEvenementsDuPremierDuMois()
        {
            try
            {
                // All first-of-month work shares one transaction. If any step throws, the commit
                // at the end is never reached.
                if (Partie_Memoire.DateActuelle.Day == 1)
                {
                    SQLiteTransaction t = Connexion_Bdd.CommencerTransaction();
                    Recompenses_SVC.GenererToutesRecompensesMois();
                    Joueurs_SVC.FaireProgresserTousLesJoueursJouablesMensuellementLanguesEtAffinites();
                    Interets_Equipes_SVC.SupprimerLesInteretsDontLaDateEstTerminee();
                    Satisfaction_SVC.SatisfactionEquipeMensuel();
                    // lance la banque mensuelle seulement si c'est pas le premier du mois de juillet
                    if (Partie_Memoire.DateActuelle.Month != 7)
                    {
                        Banque_SVC.FaireBanque();
                    }

                    // On 1 January the previous year's events are deleted, for example 2024 on 1
                    // January 2025. In other months the previous month of the current year is
                    // deleted, for example month 2 on 1 March.
                    if (Partie_Memoire.DateActuelle.Month == 1)
                    {
                        var lstEvenements = Evenement.rechercherEvenementsParDate(Partie_Memoire.DateActuelle.Year - 1);
                        for (int i = 0; i < lstEvenements.Count; i++) { Evenements_SVC.SupprimerEvenement(lstEvenements[i]); }
                    }
                    else
                    {
                        var lstEvenements = Evenement.rechercherEvenementsParDate(Partie_Memoire.DateActuelle.AddMonths(-1).Month, Partie_Memoire.DateActuelle.Year);
                        for (int i = 0; i < lstEvenements.Count; i++) { Evenements_SVC.SupprimerEvenement(lstEvenements[i]); }
                    }

                    // Monthly training is the last step before the commit.
                    Entrainement_SVC.EffectuerEntrainementMensuelEquipes();
                    Connexion_Bdd.CommiterTransaction(t);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"Partie_SVC > {MethodInfoHelper.GetCurrentMethod("EffectuerLesEvenementsDuPremierDuMois")}");
            }
        }

        /// <summary>
        /// Nettoyers the la saison.
        /// </summary>
        public static void NettoyerLaSaison()
        {
            // The transaction is opened before the try block, so the catch can pass the same
            // object to AnnulerTransaction when any step fails.
            SQLiteTransaction transac = Connexion_Bdd.CommencerTransaction();
            try
            {
                // CreateHastable is called first, before statistics are archived and tables are
                // cleared.
                Joueurs_SVC.CreateHastable();
                Statistiques_SVC.ArchiverToutesLesStatistiques();
                StatistiqueComplementaireEquipe_SVC.ViderLesStatistiquesComplementaires();
                Banque_DAO.ViderLaTable();
                Salle_SVC.SupprimerTableAffluence();
                Contrats_DAO.SupprimerLesContratsRefuses();
                BesoinJoueurEquipe_SVC.ViderTable();
                Evenements_SVC.ArchiverMatchs();
                Connexion_Bdd.CommiterTransaction(transac);
            }
            catch (Exception ex)
            {
                Connexion_Bdd.AnnulerTransaction(transac);
                Monitoring.Exception(ex, $"Partie_SVC > {MethodInfoHelper.GetCurrentMethod("NettoyerLaSaison")}");
            }
        }
    }
}
