/*
 * Integration tests for club-level services. Each test builds a fresh game database row by row,
 * loads it into memory through the `ChargementDonneesPartie_SVC` loaders, then runs one service
 * and checks what it wrote back to the database and memory. The services covered are match
 * simulation, line-up building, recruitment-deadline messages, offline achievements, monthly
 * banking, email blocking, win streaks, NCAA training opponents, affinity names, name search and
 * objective budgets. The tests share static state in `Partie_Memoire` and the current SQLite
 * connection, so each one starts by recreating the game and setting the random seed, date and
 * player's club before loading anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO;
using LibDAO.Equipes.Staffs;
using LibDAO.Matchs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Messagerie;
using LibBDD;
using LibMEMOIRE.Partie;
using LibMETIER.Dates;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibMETIER.Evenements;
using LibSVC.Messageries;
using LibSVC.Partie;
using LibSVC.Calendriers;
using LibSVC.Simulations;
using LibCONSTANTES;
using System.Data.SQLite;
using System.IO;
using LibSVC.Online;
using LibTRANSVERSE.Helper;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test rebuilds its own game, so no test relies on rows or memory left by another,
    /// except the static fields it resets itself.
    /// </summary>
    public class EquipesTests
    {
        /// <summary>Une date comme la base la garde</summary>
        private static long Secondes(DateTime date)
        {
            // Every date column these tests insert goes through this conversion, so calendar and
            // recruitment rows carry the same representation the services read back.
            return DateMetier.RechercherNombreSecondesDansLaDate(date);
        }

        /// <summary>
        /// Deux clubs (3 reçoit 4) du championnat 1, douze joueurs chacun dans leur composition (cinq titulaires),
        /// leur coach, la salle du club 3, et le match 1 du jour, chargés comme une partie ouverte
        /// </summary>
        private static EquipeClub PreparerUnMatchDuJour(int equipeDuJoueur)
        {
            // Global game state is set before any row is inserted. The fixed seed makes the
            // simulation repeatable. The date is the day of match 1. A player's club of 0 means
            // neither club 3 nor club 4 is the human one.
            BaseDeTest.CreerPartie();
            Partie_Memoire.random = new Random(5);
            Partie_Memoire.DateActuelle = new DateTime(2021, 10, 2);
            Partie_Memoire.Equipe_id = equipeDuJoueur;
            SimulationInformations_SVC.ResetInformationsSimulation();
            // Championship 1 uses the simple simulation type, which is the path that
            // `simulation.SimulerMatch` is exercised on below.
            BaseDeTest.Ligne("DYN_championnat", "id", 1, "nom", "Ligue", "championnat_pays", 1, "joue", (int)ConstCompetition.TYPE_SIMULATION.SIMPLE, "reputation", 60, "division", 1);
            // Every player receives all of these attributes: 13 for club 3 and 12 for club 4, so
            // the home side is slightly stronger but the result is not fixed.
            string[] attributs = { "attribut_3_points", "attribut_2_points", "attribut_lancer_franc", "attribut_tir_interieur", "attribut_penetration", "attribut_creation_shoot",
                "attribut_dribble", "attribut_passe", "attribut_defense_int", "attribut_defense_ext", "attribut_interception", "attribut_contre", "attribut_rebond_def",
                "attribut_rebond_off", "attribut_collectif", "attribut_sang_froid", "attribut_placement", "attribut_influence", "attribut_regularite", "attribut_experience",
                "attribut_vitesse", "attribut_endurance", "attribut_detente", "attribut_puissance", "attribut_explosivite", "attribut_acc" };
            foreach (int equipe in new[] { 3, 4 })
            {
                BaseDeTest.Ligne("DYN_equipe", "id_equipe", equipe, "nom_equipe", "Club" + equipe, "nom_court_equipe", "C" + equipe, "championnat_id", 1, "joue", 1,
                    "budget", 1000000, "capacite_salle", 3000, "renomee", 60);
                BaseDeTest.Ligne("DYN_coach", "id_coach", equipe, "nom", "Coach", "prenom", "C", "equipe_id", equipe, "jour_naissance", 1, "mois_naissance", 1, "annee_naissance", 1970);
                BaseDeTest.Ligne("DYN_satisfaction", "id_equipe", equipe, "satisfaction_dirigeant", 50, "satisfaction_supporter", 50);
                for (int i = 0; i < 12; i++)
                {
                    // Player ids are the club id times 100 plus the index: club 3 gets 300–311 and
                    // club 4 gets 400–411. The injury test relies on this numbering.
                    int id = equipe * 100 + i;
                    // Birth days and heights vary with the index (day 1–12, height 190–201), so no
                    // two players of a club are identical.
                    List<object> colonnes = new List<object> { "joueur_id", id, "joueur_nom", "J" + id, "team_id", equipe, "jour_naissance", 1 + i, "mois_naissance", 3, "annee_naissance", 1995, "taille", 190 + i };
                    foreach (string attribut in attributs) colonnes.AddRange(new object[] { attribut, equipe == 3 ? 13 : 12 });
                    BaseDeTest.Ligne("DYN_joueur", colonnes.ToArray());
                    // Indices 0–4 become starters at positions 1–5 with 30 minutes; indices 5–11
                    // go to position 6 with 10 minutes.
                    BaseDeTest.Ligne("DYN_composition", "id_equipe", equipe, "id_joueur", id, "poste", i < 5 ? i + 1 : 6, "temps_jeu", i < 5 ? 30 : 10);
                }
            }
            // A single calendar row: club 3 hosts club 4 on today's date in competition 1, round
            // 1.
            BaseDeTest.Ligne("DYN_calendrier", "match_id", 1, "date", Secondes(Partie_Memoire.DateActuelle), "equipe_home", 3, "equipe_away", 4, "id_competition", 1, "journee", 1);
            // One injury type with a 0–400 day range, so an injury drawn during the simulation has
            // a definition to use.
            BaseDeTest.Ligne("STA_blessure", "id", 1, "nom", "Entorse", "jour_mini", 0, "jour_max", 400);

            // Loading order matters: geography and championships before teams, teams before
            // players and coaches, then the injury list is copied into memory from the table just
            // filled.
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            ChargementDonneesPartie_SVC.ChargerGeographie(connexion);
            ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
            ChargementDonneesPartie_SVC.ChargerEquipe();
            ChargementDonneesPartie_SVC.ChargerJoueurs();
            ChargementDonneesPartie_SVC.ChargerCoachs();
            LibMEMOIRE.Joueurs.Blessures_Memoire.InitialiserListeBlessures(LibDAO.Joueurs.Blessures_DAO.RechercherToutesLesBlessures());
            EquipeClub domicile = EquipesClubs_SVC.RechercherEquipeParId(3);
            // The home arena must be generated before the match, and the generator reports
            // completion with this string.
            Assert.Equal("fin generation", SalleDataFactory.InitialiserLaSalleDeLEquipe(domicile));
            // The arena id only exists after generation, so it is patched into the calendar
            // afterwards; the UPDATE has no WHERE clause because match 1 is the only row.
            new SQLiteCommand("UPDATE DYN_calendrier SET id_salle = " + domicile.IdSalle, connexion).ExecuteNonQuery();
            return domicile;
        }

        [Fact]
        public void UnMatchDuJourSeSimuleAvecLesCompositionsEtSonResultatSEnregistreAvecLaRecetteDuClubQuiRecoit()
        {
            // Club 0 as the player's club, so both sides are handled by the AI line-up code.
            EquipeClub domicile = PreparerUnMatchDuJour(0);
            // The budget must exist before the gate receipts can be added to it, and `budgetAvant`
            // is read after it is created.
            Budgets_SVC.CreerLeBudgetAuDebutDeLaPartie(domicile);
            int budgetAvant = Budgets_SVC.GetBudgetActuelByIdEquipe(3);

            simulation.SimulerMatch(Calendrier_SVC.RechercherMatchParId(1));

            // Index 0 is the home score and index 1 the away score, as the two per-club SUMs below
            // confirm.
            int[] score = Matchs_DAO.RechercherResultatMatch(1);
            // The simulation must produce a winner, and the home total must fall in a plausible
            // 30–160 range.
            Assert.NotEqual(score[0], score[1]);
            Assert.InRange(score[0], 30, 160);
            // Scores are checked against the sum of the box-score points of each club's players
            // for match 1.
            Assert.Equal(score[0], Convert.ToInt32(BaseDeTest.Valeur("SELECT SUM(points) FROM DYN_stat WHERE match_id = 1 AND id_equipe = 3")));
            Assert.Equal(score[1], Convert.ToInt32(BaseDeTest.Valeur("SELECT SUM(points) FROM DYN_stat WHERE match_id = 1 AND id_equipe = 4")));
            // 12 players per club times 2 clubs gives 24 stat rows, one per player on the roster,
            // bench included.
            Assert.Equal(24L, BaseDeTest.Valeur("SELECT COUNT(*) FROM DYN_stat WHERE match_id = 1"));

            // La recette des places va à la banque et au budget du club qui reçoit
            Banque recette = Banque_SVC.RechercherToutesLesTransactionsDUneEquipe(3).Single();
            // The receipt is the only transaction of club 3, with `Complement` 1. The budget rises
            // by exactly its `Prix`, and the away club gets nothing.
            Assert.Equal(1, recette.Complement);
            Assert.True(recette.Prix > 0);
            Assert.Equal(budgetAvant + recette.Prix, Budgets_SVC.GetBudgetActuelByIdEquipe(3));
            Assert.Empty(Banque_SVC.RechercherToutesLesTransactionsDUneEquipe(4));
        }

        [Fact]
        public void LesMinutesQuiManquentNeVontPasAuxBlessesHorsComposition()
        {
            // Players 306–311 are indices 6–11, all bench players at position 6 before the
            // injuries are set.
            PreparerUnMatchDuJour(0);
            // Six blessés du club 3 sont hors composition (poste 7) : les 200 minutes vont aux six autres
            foreach (int id in new[] { 306, 307, 308, 309, 310, 311 })
                LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id).Blesse = 10;
            // Ten seeds run the line-up builder over different random draws, and the rules must
            // hold for each one.
            for (int graine = 0; graine < 10; graine++)
            {
                Partie_Memoire.random = new Random(graine);
                List<LibMETIER.Equipes.CompositionEquipe> composition = LibSVC.Tactiques.Tactiques_SVC.CreerComposition(3, Calendrier_SVC.RechercherMatchParId(1), false);
                // Exactly the six injured players are moved out of the rotation to position 7,
                // each with zero playing time.
                Assert.Equal(6, composition.Count(u => u.Poste == 7));
                Assert.All(composition.Where(u => u.Poste == 7), u => Assert.Equal(0, u.TempsJeu));
                // `TempsJeu` is counted in milliseconds: 200 minutes times 60000 gives 12,000,000,
                // all shared among the six healthy players.
                Assert.Equal(200 * 60000, composition.Sum(u => u.TempsJeu));
            }
        }

        [Fact]
        public void LeDirigeantPrevientUneSemaineAvantLaFinDuRecrutementEtLeDernierJour()
        {
            BaseDeTest.CreerPartie();
            Partie_Memoire.random = new Random(1);
            // Club 3 is the player's club, which the recruitment messages are addressed to.
            Partie_Memoire.Equipe_id = 3;
            SimulationInformations_SVC.ResetInformationsSimulation();
            BaseDeTest.Ligne("DYN_championnat", "id", 1, "nom", "Ligue", "championnat_pays", 1, "joue", 1, "reputation", 60);
            BaseDeTest.Ligne("DYN_equipe", "id_equipe", 3, "nom_equipe", "Club", "nom_court_equipe", "Club", "championnat_id", 1, "joue", 1);
            // Period 8 ends on 31 August 2021. The large player limit keeps the squad-size rule
            // out of this test.
            BaseDeTest.Ligne("DYN_periode_recrutement", "id", 8, "id_competition", 1, "date_debut_negociations", Secondes(new DateTime(2021, 6, 15)),
                "date_debut_signature", Secondes(new DateTime(2021, 7, 1)), "date_fin", Secondes(new DateTime(2021, 8, 31)), "limite_nb_joueurs_effectif", 255);
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            ChargementDonneesPartie_SVC.ChargerGeographie(connexion);
            ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
            ChargementDonneesPartie_SVC.ChargerEquipe();

            // The check runs once per day from 20 August to 3 September, so it covers days before,
            // at and after the deadline. Only two of these days should produce a message.
            for (DateTime jour = new DateTime(2021, 8, 20); jour <= new DateTime(2021, 9, 3); jour = jour.AddDays(1))
            {
                Partie_Memoire.DateActuelle = jour;
                LibSVC.Messageries.Messagerie_SVC.EnvoyerUnMessagePourLesFinsDePeriodeDeRecrutement();
            }

            List<MessageEmail> messages = Messagerie_DAO.RechercherTousLesEmails().OrderBy(u => u.Date).ToList();
            // Messages arrive on 24 August, seven days before the end, and on 31 August, the last
            // day. `Info5` holds the days left (7 and 0) and `Info4` the period id (8).
            Assert.Equal(new[] { new DateTime(2021, 8, 24), new DateTime(2021, 8, 31) }, messages.Select(u => u.Date.Date));
            Assert.All(messages, u => Assert.Equal(LibSVC.Messageries.Messagerie_SVC.TYPE_MESSAGE_FIN_PERIODE_RECRUTEMENT, u.TypeEmail));
            Assert.Equal(new[] { 7, 0 }, messages.Select(u => u.Info5));
            Assert.All(messages, u => Assert.Equal(8, u.Info4));
            // Importants : ils arrêtent la simulation tant qu'ils ne sont pas lus
            Assert.Equal(2, Messagerie_DAO.RechercherLesMessagesQuiStoppentLaSimulation(true, true).Count);
        }

        [Fact]
        public void UnSuccesDebloqueHorsLigneArriveAuServeurDesClassementsALaConnexionSuivante()
        {
            // A unique temporary folder with a `Parameters` subfolder becomes the documents
            // folder, so failed online data is saved there and not in the user's own files.
            string dossier = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dossier, "Parameters"));
            LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments = dossier;
            // A free local address is set as the standings server, with nothing listening on it
            // until the server below is started.
            Serveurs.ServeurClassements = BaseDeTest.AdresseLibre();

            // Sans serveur : le succès attend, gardé hors ligne d'une session à l'autre
            OnlineStandings_SVC.InitialiserLesClassementsEnLigne(null, null);
            OnlineStandings_SVC.AjouterUnSucces(false, "PREMIER_TITRE");
            OnlineStandings_SVC.SauvegarderLesInformationsEchouees();
            OnlineStandings_SVC.InitialiserLesClassementsEnLigne(null, null);

            // A local standings server is started on the same address, and `Arreter` in `finally`
            // stops it even when an assertion fails.
            OnlineServer.ServeurClassements serveur = new OnlineServer.ServeurClassements(Serveurs.ServeurClassements);
            serveur.Demarrer();
            try
            {
                List<object> retours = new List<object>();
                // The callbacks record outcomes in order: a new user succeeds, and the same name
                // again gives `EXISTING_USERNAME`. A wrong password gives `WRONG_LOGIN_PASS` and
                // leaves the user disconnected, and the right one succeeds.
                OnlineStandings_SVC.InscrireLUtilisateur("Coach1", "secret", "coach1@exemple.fr", 12, r => retours.Add(r));
                OnlineStandings_SVC.InscrireLUtilisateur("Coach1", "autre", "coach2@exemple.fr", 12, r => retours.Add(r));
                OnlineStandings_SVC.ConnecterLUtilisateur("Coach1", "faux", r => retours.Add(r));
                Assert.False(OnlineStandings_SVC.IsConnected);
                OnlineStandings_SVC.ConnecterLUtilisateur("Coach1", "secret", r => retours.Add(r));
                Assert.Equal(new object[] { OnlineStandings_SVC.TYPE_ERREUR_INSCRIPTION.SUCCESS, OnlineStandings_SVC.TYPE_ERREUR_INSCRIPTION.EXISTING_USERNAME,
                    OnlineStandings_SVC.TYPE_ERREUR_CONNEXION.WRONG_LOGIN_PASS, OnlineStandings_SVC.TYPE_ERREUR_CONNEXION.SUCCESS }, retours);
                // The achievement kept offline is delivered only after the successful connection,
                // and exactly once.
                Assert.Equal(new[] { "PREMIER_TITRE" }, serveur.SuccesRecus);

                // Creating a career is sent to the server, and the ranking link is built from the
                // server address.
                OnlineStandings_SVC.CreerUnePartie(false, "Carriere", 3, 1, 0);
                Assert.Equal("Carriere", serveur.Carrieres.Single().Nom);
                Assert.StartsWith(Serveurs.ServeurClassements + "getBPM.php?", OnlineStandings_SVC.GetLinkClassement(new LibMETIER.Online.OnlineStanding { page = 1 }, false));
            }
            finally
            {
                serveur.Arreter();
            }
        }

        [Fact]
        public void LaBanqueDuMoisPaieLesChargesDuClubEtLeDirigeantEnDonneLeDetail()
        {
            BaseDeTest.CreerPartie();
            Partie_Memoire.random = new Random(3);
            Partie_Memoire.DateActuelle = new DateTime(2021, 8, 1);
            Partie_Memoire.Equipe_id = 3;
            BaseDeTest.Ligne("DYN_championnat", "id", 1, "nom", "Ligue", "championnat_pays", 1, "joue", 1, "reputation", 60);
            // Club 3 starts with a 1,200,000 budget and a 500,000 payroll.
            BaseDeTest.Ligne("DYN_equipe", "id_equipe", 3, "nom_equipe", "Club", "nom_court_equipe", "Club", "championnat_id", 1, "joue", 1, "budget", 1200000, "masse_salariale", 500000);
            // Club 3 plays away twice in July, in competitions 1 and 7, before the August banking
            // run.
            BaseDeTest.Ligne("DYN_calendrier", "match_id", 1, "date", Secondes(new DateTime(2021, 7, 20)), "equipe_home", 4, "equipe_away", 3, "id_competition", 1);
            BaseDeTest.Ligne("DYN_calendrier", "match_id", 2, "date", Secondes(new DateTime(2021, 7, 27)), "equipe_home", 5, "equipe_away", 3, "id_competition", 7);
            // The physiotherapist is inserted first, then assigned to club 3 with a 3000 monthly
            // salary, and finally attached to the club's staff record so `ChargerStaffs` finds it.
            Kine kine = new Kine(50, 0, 0, new DateTime(2021, 7, 1), "Nom", "Prenom", 1, 2, 1975, 0, 5, 0, 0, 1, 1, 1, 2);
            Staff_DAO.InsererKine(kine);
            kine.EquipeId = 3;
            kine.SalaireMensuel = 3000;
            Staff_DAO.UpdateKineEquipe(kine);
            Staff_DAO.InsererObjetStaff(new Staff(3) { KineObjet = kine });

            ChargementDonneesPartie_SVC.ChargerGeographie(Connexion_Bdd.getCurrentSQLiteConnection().Item1);
            ChargementDonneesPartie_SVC.ChargerChampionnats(Connexion_Bdd.getCurrentSQLiteConnection().Item1);
            ChargementDonneesPartie_SVC.ChargerEquipe();
            ChargementDonneesPartie_SVC.ChargerStaffs();
            EquipeClub club = EquipesClubs_SVC.RechercherEquipeParId(3);
            // The starting budget must equal sponsors plus local authority plus subsidy before any
            // charges are taken.
            Budgets_SVC.CreerLeBudgetAuDebutDeLaPartie(club);
            Budget avant = Budgets_SVC.RechercherBudgetParEquipe(3);
            Assert.Equal(avant.Sponsor + avant.Sponsor_collectivite + avant.Subvention, avant.Budget_init);

            // Monthly banking takes the charges and writes the board's email of type 95 with one
            // amount per line.
            Banque_SVC.FaireBanque();

            // Le détail du dirigeant : salaires, staff, charges, fonctionnement, impôts, déplacements, professeurs, logements
            MessageEmail detail = Messagerie_DAO.RechercherTousLesEmails().Single(u => u.TypeEmail == 95);
            // The staff line in `Info3` is the physiotherapist's 3000 salary, and the travel line
            // in `Info7` is expected at 2000 + 8400 = 10,400.
            Assert.Equal(3000, detail.Info3);
            Assert.Equal(2000 + 8400, detail.Info7);
            // `Info2` through `Info9` are the eight charge lines listed above, and their total is
            // the amount taken.
            int charges = detail.Info2 + detail.Info3 + detail.Info4 + detail.Info5 + detail.Info6 + detail.Info7 + detail.Info8 + detail.Info9;
            // The same decrease must appear in four places: the budget table, the club in memory,
            // the August 2021 monthly budget and the bank, whose transactions sum to minus the
            // charges.
            Assert.Equal(avant.Budget_actuel - charges, Budgets_SVC.GetBudgetActuelByIdEquipe(3));
            Assert.Equal(avant.Budget_actuel - charges, club.Budget);
            Assert.Equal(avant.Budget_actuel - charges, Budgets_SVC.RechercherBudgetMensuel(3, 8, 2021).Budget);
            Assert.Equal(-charges, Banque_SVC.RechercherToutesLesTransactionsDUneEquipe(3).Sum(u => u.Prix));
        }

        [Fact]
        public void UnEmailBloqueLaSimulationJusquASaReponseEtUnImportantJusquASaLecture()
        {
            BaseDeTest.CreerPartie();
            SimulationInformations_SVC.ResetInformationsSimulation();
            DateTime date = new DateTime(2021, 3, 1);
            // A federation selection email (type 10005, `Info2` 50001), a contract-end email (type
            // 5016, `Info2` 7) and a bonus email (type 79) dated 90 days earlier.
            Messagerie_SVC.envoyerEmail(date, "Fédération", "Sélection", 10005, "", 50001);
            Messagerie_SVC.envoyerEmail(date, "Dirigeant", "Fin de contrat", 5016, "", 7);
            Messagerie_SVC.envoyerEmail(date.AddDays(-90), "Dirigeant", "Prime", 79, "12", 3);

            // Only the first two stop the simulation: the selection as a blocking email and the
            // contract end as an important one.
            List<MessageEmail> bloquants = Messagerie_SVC.RechercherLesMessagesQuiStoppentLaSimulation(true, true);
            Assert.Equal(2, bloquants.Count);
            MessageEmail selection = Assert.Single(bloquants.OfType<MessageEmailBloquant>());
            MessageEmail contrat = Assert.Single(bloquants.OfType<MessageEmailImportant>());
            Assert.Equal(50001, selection.Info2);

            // The blocking email is released by an answer and the important one by being read,
            // after which nothing stops the simulation.
            Messagerie_SVC.UpdateInteractionEmail(selection.Id, true);
            Messagerie_SVC.UpdateLuEmail(contrat.Id, 1);
            Assert.Equal(0, Messagerie_SVC.RechercherLeNombreDeMessagesQuiBloquentLaSimulation());
            Assert.Empty(Messagerie_SVC.RechercherLesMessagesQuiStoppentLaSimulation(true, true));

            // Changing `Info9` and saving the arguments must persist, as reading by type 5016 and
            // `Info2` 7 shows.
            contrat.Info9 = 1;
            Messagerie_SVC.UpdateArgsEmail(contrat);
            Assert.Equal(1, Messagerie_SVC.RechercherLesMessagesParTypeEtInfo2(5016, 7).Single().Info9);

            // Les messages de plus de 60 jours partent, puis tous ceux qui ne bloquent pas
            Messagerie_SVC.supprimerMails(date);
            Assert.Equal(2, Messagerie_SVC.RechercherTousLesEmails().Count);
            Messagerie_SVC.SupprimerTousLesMessagesNonBloquants();
            Assert.IsType<MessageEmailBloquant>(Messagerie_SVC.RechercherTousLesEmails().Single());
        }

        [Fact]
        public void LesResultatsDUneEquipeDonnentSaSerieEnCours()
        {
            // Club 3 in competition 1: 80–70 win at home, 90–70 loss away, 75–77 loss at home and
            // 62–61 loss away. Match 5 is in competition 2 and does not count.
            BaseDeTest.CreerPartie(
                "INSERT INTO DYN_calendrier (match_id, date, equipe_home, equipe_away, id_competition, pays_id, type_competition) VALUES" +
                " (1, 100, 3, 4, 1, 0, 1), (2, 200, 5, 3, 1, 0, 1), (3, 300, 3, 6, 1, 0, 1), (4, 400, 7, 3, 1, 0, 1), (5, 500, 3, 8, 2, 0, 1);" +
                "INSERT INTO DYN_resultat (id_match, home_score, away_score) VALUES (1, 80, 70), (2, 90, 70), (3, 75, 77), (4, 62, 61), (5, 50, 99);");

            // Counting back from the latest match, club 3 has three defeats before its win, giving
            // −3. Club 7 won its only match 62–61, giving 1.
            Assert.Equal(-3, Equipes_SVC.SerieEnCours(1, 3, 1, 0));
            Assert.Equal(1, Equipes_SVC.SerieEnCours(1, 7, 1, 0));
        }

        [Fact]
        public void EnNCAALesEquipesPourLEntrainementSontCellesDeLaConferenceDuClubSansLuiSaufSiOnLeDemande()
        {
            BaseDeTest.CreerPartie();
            BaseDeTest.Ligne("DYN_championnat", "id", 71, "nom", "NCAA", "championnat_pays", 1, "joue", 1);
            foreach (int equipe in new[] { 3, 4, 5 })
                BaseDeTest.Ligne("DYN_equipe", "id_equipe", equipe, "nom_equipe", "Club" + equipe, "championnat_id", 71, "joue", 1, "conference", equipe == 5 ? 2 : 1);
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
            ChargementDonneesPartie_SVC.ChargerEquipe();
            // Without the flag, club 3's own conference is returned without club 3. With the flag,
            // club 3 is included. Club 5 is left out in both cases.
            Assert.Equal(new[] { 4 }, EquipesClubs_SVC.RechercherEquipesParChampionnatPourEntrainement(71, false, 3).Select(u => u.IdEquipe));
            Assert.Equal(new[] { 3, 4 }, EquipesClubs_SVC.RechercherEquipesParChampionnatPourEntrainement(71, true, 3).Select(u => u.IdEquipe));
        }

        /// <summary>A childhood friend, player or coach, who is no longer in the game still names the relation</summary>
        [Fact]
        public void UnAmiDEnfanceQuiNEstPlusDansLaPartieNommeEncoreLaRelation()
        {
            // Players and coaches are loaded from a fresh game, so the relation must be named even
            // though the ids in the affinities below are not loaded.
            BaseDeTest.CreerPartie();
            ChargementDonneesPartie_SVC.ChargerJoueurs();
            ChargementDonneesPartie_SVC.ChargerCoachs();
            string ami = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_AMI_ENFANCE");
            // A player–player and a player–coach affinity with the same relation value must both
            // give the childhood-friend label.
            Assert.Equal(ami, LibSVC.Humains.Affinites_SVC.RechercherLeNomDuTypeDAffinite(0, 3, new LibMETIER.Humains.Affinites.AffiniteJoueurJoueur(21, 50, 1, 99)));
            Assert.Equal(ami, LibSVC.Humains.Affinites_SVC.RechercherLeNomDuTypeDAffinite(0, 3, new LibMETIER.Humains.Affinites.AffiniteJoueurCoach(21, 50, 0, 1, 1, 99)));
            // The connection is reset so the next test does not reuse this game's database.
            Connexion_Bdd.resetCurrentSQLiteConnection();
        }

        [Fact]
        public void LaRechercheDEquipesIgnoreLesAccentsDesNomsCommeDesMotsCherches()
        {
            List<LibMETIER.Equipes.Equipe> equipes = new List<LibMETIER.Equipes.Equipe>
            {
                new LibMETIER.Equipes.Equipe { NomEquipe = "Real Sévilla", NomCourtEquipe = "SEV" },
                new LibMETIER.Equipes.Equipe { NomEquipe = "Paris", NomCourtEquipe = "PAR" }
            };
            // The accented search word matches the accented name, and "Paris" matches neither
            // form.
            Assert.Equal(new[] { "Real Sévilla" }, Filtres_Equipes_SVC.TrierSelonNom(new[] { "Sév" }, equipes).Select(u => u.NomEquipe));
        }

        /// <summary>A youth club whose coach aims higher than its board gets the same budget rise as a professional club, not half its budget more</summary>
        [Fact]
        public void UnClubDeJeunesQuiVisePlusHautQueSesDirigeantsGagneLaMemeHausseDeBudgetQuUnClubPro()
        {
            // The objectives table gives three tiers, and club 3's objective and 1,000,000 budget
            // rows are inserted directly.
            BaseDeTest.CreerPartie(@"
                INSERT INTO STA_competition_objectifs VALUES (1, 0, 3, 7, 0), (1, 0, 8, 4, 0), (1, 0, 16, 2, 0);
                INSERT INTO DYN_objectif VALUES (3, 1, 2, 0, 0, 7, 0, 0, 0, 1);
                INSERT INTO DYN_budget VALUES (3, 1000000, 1000000, 400000, 0, 0, 0, 0, 0);");
            // Both the championship and the club carry age category 1, which makes club 3 a youth
            // club.
            Partie_Memoire.DateActuelle = new DateTime(2021, 8, 1);
            Partie_Memoire.Equipe_id = 3;
            BaseDeTest.Ligne("DYN_championnat", "id", 1, "nom", "Ligue", "championnat_pays", 1, "joue", 1, "reputation", 60, "categorie_age_calendrier", 1);
            BaseDeTest.Ligne("DYN_equipe", "id_equipe", 3, "nom_equipe", "Club", "nom_court_equipe", "Club", "championnat_id", 1, "joue", 1, "budget", 1000000, "categorie_age_calendrier", 1);
            ChargementDonneesPartie_SVC.ChargerGeographie(Connexion_Bdd.getCurrentSQLiteConnection().Item1);
            ChargementDonneesPartie_SVC.ChargerChampionnats(Connexion_Bdd.getCurrentSQLiteConnection().Item1);
            ChargementDonneesPartie_SVC.ChargerEquipe();

            // The end-of-objective-changes event for 11 August 2021, for club 3, applies the
            // budget change.
            new FinDeModificationDesObjectifs().Start(new ReqEvenement { Evenement = new Evenement(0, 11, 8, 2021, null, 3, 1, 0, 0, 0, 0, 0, 0, 0, "") });

            // Two tiers above the board's goal in a competition of weight 1: 1.2 * 1.1, so 32% more
            Assert.Equal(1320000, Budgets_SVC.RechercherBudgetParEquipe(3).Budget_init);
            // The connection is reset so later tests open their own database.
            Connexion_Bdd.resetCurrentSQLiteConnection();
        }
    }
}
