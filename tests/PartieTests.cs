using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using LibBDD;
using LibDAO;
using LibDAO.Statistiques;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Tutoriels;
using LibMETIER.Dates;
using LibMETIER.Evenements;
using LibMETIER.IHM;
using LibMETIER.Messagerie;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibSVC;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Partie;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibSVC.Tutoriels;
using Xunit;

namespace Tests
{
    public class PartieTests
    {
        private static StatistiquesJoueur Stats(short points, short lfTentes, short lfReussis, int tempsMs)
        {
            return new StatistiquesJoueur(0) { Points = points, LfTentes = lfTentes, LfReussis = lfReussis, TempsDeJeu = tempsMs };
        }

        private static long Secondes(DateTime d)
        {
            return DateMetier.RechercherNombreSecondesDansLaDate(d);
        }

        [Fact]
        public void LesStatistiquesDUnJoueurEcritesMatchParMatchSArchiventParCompetitionEtSesRecordsLaissentLesAmicaux()
        {
            DateTime j1 = new DateTime(2020, 10, 3), j2 = new DateTime(2020, 10, 10), j3 = new DateTime(2020, 9, 20);
            BaseDeTest.CreerPartie("INSERT INTO DYN_calendrier (match_id, date, equipe_home, equipe_away) VALUES (1, " + Secondes(j1) + ", 10, 20), (2, "
                + Secondes(j2) + ", 30, 10), (3, " + Secondes(j3) + ", 10, 40);");
            Statistiques_DAO dao = new Statistiques_DAO();
            // Deux matchs de championnat (compétition 5, phase 3) et un amical (type 2) de la même compétition
            dao.AjouterStatistiqueJoueur(Stats(20, 4, 3, 1800000), 1, 7, 10, 5, 0, 0, 1, 3, false);
            dao.AjouterStatistiqueJoueur(Stats(12, 10, 4, 1500000), 2, 7, 10, 5, 0, 0, 0, 3, false);
            dao.AjouterStatistiqueJoueur(Stats(31, 2, 2, 900000), 3, 7, 10, 5, 2, 0, 1, 3, false);
            dao.AjouterStatistiqueJoueur(Stats(9, 0, 0, 600000), 2, 8, 10, 5, 0, 0, 1, 3, false);

            List<TupleStatsAndDatePlayer> stats = Statistiques_DAO.RechercherLesStatistiquesDUnJoueur(7).OrderBy(u => u.Item2).ToList();
            Assert.Equal(new[] { j3, j1, j2 }, stats.Select(u => u.Item2));
            Assert.Equal(new[] { 40, 20, 30 }, stats.Select(u => u.Item3));
            Assert.Equal(12, Statistiques_DAO.RechercherLeNombreDePointsMarquesParLeBanc(5, 10));
            Assert.Equal(21, Statistiques_DAO.RechercherLesStatsdeLEquipePourUnMatch(2, 10).Points);

            // La fin de saison archive le joueur : une ligne par type de compétition, des records hors amicaux
            ArchivageStatistiques archivage = StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(7, true, DateTime.MaxValue);
            Assert.Single(archivage.Records);

            List<StatistiquesArchivesJoueur> archives = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(7).OrderBy(u => u.TypeCompetition).ToList();
            Assert.Equal(new byte[] { 0, 2 }, archives.Select(u => u.TypeCompetition));
            StatistiquesArchivesJoueur championnat = archives[0];
            Assert.Equal(new[] { 2, 32, 14, 7, 3300 }, new[] { championnat.NbMatchsJoues, championnat.PointsTotalPeriode, championnat.LFTentesPeriode, championnat.LFReussisPeriode, championnat.SecondesPeriode });
            Assert.Equal(new[] { j3, j2 }, new[] { championnat.DateDebutPeriode, championnat.DateFinPeriode });
            Assert.True(StatistiquesArchivesJoueurs_SVC.EstCeQueLeJoueurADesStatistiquesArchivees(7));

            // Le record de points en base est celui du championnat (20), pas les 31 de l'amical
            RecordsJoueur records = Records_Joueurs_SVC.RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(7, 5, 3);
            Assert.Equal(20, records.RecordPoints.Valeur);
        }

        [Fact]
        public void LaDateDeLaPartieSEnregistreEtSeRelitEtLesTutorielsPrennentLaSaisonDeDepart()
        {
            BaseDeTest.CreerPartie("INSERT INTO DYN_date VALUES (1, 7, 2020);"
                + "INSERT INTO DYN_tutoriel VALUES (1, " + Secondes(new DateTime(2000, 8, 15)) + ", 0), (2, " + Secondes(new DateTime(2000, 2, 29)) + ", 0);");

            // Un jour passe : la date de la partie avance, en mémoire comme en base
            Partie_Memoire.DateActuelle = Date_SVC.RecupererLaDate();
            Date_SVC.MiseAJourDeLaDate(Partie_Memoire.DateActuelle.AddDays(1));
            Assert.Equal(new DateTime(2020, 7, 2), Date_SVC.RecupererLaDate().Date);
            Assert.Equal(new DateTime(2020, 7, 2, 1, 0, 0), Partie_Memoire.DateActuelle);

            // La saison commence le 1er juillet
            Assert.Equal(2020, Calculs.GetAnneeDebut());
            Assert.Equal(2019, Calculs.GetAnneeDebut(new DateTime(2020, 6, 30)));

            // Les tutoriels d'une nouvelle partie se datent dans sa première saison (le 29 février tombe le 28)
            Tutoriels_SVC.SetDateTousLesTutoriels(Calculs.GetAnneeDebut());
            Tutoriels_SVC.InitialiserTousLesTutoriels();
            Assert.Equal(new[] { new DateTime(2020, 8, 15), new DateTime(2021, 2, 28) }, Tutoriels_Memoire._listeTutorielsMemoire.Select(u => u.Date));
            Assert.All(Tutoriels_Memoire._listeTutorielsMemoire, u => Assert.True(u.Actif));
        }

        [Fact]
        public void UneNouvellePartieCommenceLe1erJuilletDeLAnneeChoisie()
        {
            BaseDeTest.CreerPartie("INSERT INTO DYN_date VALUES (1, 7, 2016);");
            // Le coach prend le club 3 pour une partie qui commence en 2020, pas l'année que la base donne
            NouvellePartie_SVC.ValiderLeChoixDeLEquipe(null, "Coach", "User", 1, 1, 1980, 0, 3, 0, 2020, 1, new List<Tuple<int, byte>>(), 0, 0, 0, 0);
            Assert.Equal(new DateTime(2020, 7, 1), Partie_Memoire.DateActuelle);
            Assert.Equal(2020L, BaseDeTest.Nombre("SELECT debut_annee FROM DYN_contrat_coach WHERE id_equipe = 3"));
        }

        /// <summary>
        /// On a Sunday the week's best player (by evaluation + 0.3 x points) among those who played two matches of the week
        /// in the phase being played gets the week's award (type 88), filed under the season's first year and the week counted
        /// from that year's first (63 in March of the next year); the user's club hears it, and its description reads that week
        /// </summary>
        [Fact]
        public void LeDimancheLeMeilleurJoueurDesDeuxMatchsDeLaSemaineRecoitLaRecompenseDeLaSemaine()
        {
            BaseDeTest.CreerPartie();
            Partie_Memoire.DateActuelle = new DateTime(2025, 3, 16, 1, 0, 0);
            Partie_Memoire.Equipe_id = 3;
            Partie_Memoire.random = new Random(1);
            BaseDeTest.Ligne("DYN_championnat", "id", 1, "nom", "Ligue", "championnat_pays", 1, "joue", 1);
            BaseDeTest.Ligne("STA_competition_regles", "ligue_id", 1);
            BaseDeTest.Ligne("STA_competition_recompenses_informations", "id_competition", 1, "type_recompense_mvp_semaine", 1);
            BaseDeTest.Ligne("STA_competition_phases", "id", 70, "id_competition", 1, "ordre", 1, "isActive", 1, "classe_phase", "PhaseSaisonReguliereClassique");
            BaseDeTest.Ligne("DYN_avancement_championnat", "id_competition", 1, "avancement", 1);
            foreach (int equipe in new[] { 3, 4, 5 })
            {
                BaseDeTest.Ligne("DYN_equipe", "id_equipe", equipe, "nom_equipe", "Club" + equipe, "championnat_id", 1, "joue", 1);
                for (int id = equipe * 100 + 1; id <= equipe * 100 + 2; id++)
                    BaseDeTest.Ligne("DYN_joueur", "joueur_id", id, "joueur_nom", "J" + id, "joueur_prenom", "P", "team_id", equipe, "jour_naissance", 1, "mois_naissance", 1, "annee_naissance", 1995);
            }
            // Match 1 the Saturday before the week (10 to 16 March 2025), 2 and 3 in it
            DateTime[] dates = { new DateTime(2025, 3, 8, 20, 0, 0), new DateTime(2025, 3, 11, 20, 0, 0), new DateTime(2025, 3, 15, 20, 0, 0) };
            int[][] equipes = { new[] { 4, 5 }, new[] { 3, 4 }, new[] { 5, 3 } };
            for (int m = 0; m < 3; m++)
                BaseDeTest.Ligne("DYN_calendrier", "match_id", m + 1, "date", Secondes(dates[m]), "equipe_home", equipes[m][0], "equipe_away", equipes[m][1], "id_competition", 1, "id_phase", 70, "journee", m + 1);
            Statistiques_DAO dao = new Statistiques_DAO();
            // 401 is the best, but only his match 2 is in the week; 302 scores more than 301, who has the better note (26 against 24)
            foreach (int match in new[] { 1, 2 })
                dao.AjouterStatistiqueJoueur(new StatistiquesJoueur(0) { Evaluation = 40, Points = 40 }, match, 401, 4, 1, 0, 1, 1, 70, false);
            foreach (int match in new[] { 2, 3 })
            {
                dao.AjouterStatistiqueJoueur(new StatistiquesJoueur(0) { Evaluation = 20, Points = 20 }, match, 301, 3, 1, 0, 1, 1, 70, false);
                dao.AjouterStatistiqueJoueur(new StatistiquesJoueur(0) { Evaluation = 15, Points = 30 }, match, 302, 3, 1, 0, 1, 1, 70, false);
            }
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            ChargementDonneesPartie_SVC.ChargerGeographie(connexion);
            ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
            ChargementDonneesPartie_SVC.ChargerEquipe();
            ChargementDonneesPartie_SVC.ChargerJoueurs();

            Recompenses_SVC.GenererToutesRecompensesSemaines();

            RecompenseIndividuelleJoueur recompense = Assert.Single(RecompensesJoueur_SVC.RechercherToutesLesRecompenses(1, 1));
            Assert.Equal(new[] { 301, 3, 88, 63, 3, 2024, 70 }, new[] { recompense.Id_joueur, recompense.Id_equipe, recompense.Type_recompense, recompense.Journee, recompense.Mois, recompense.Annee, recompense.IdPhase });
            Assert.Equal(recompense.Id, RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(301).Single().Id);
            MessageEmail message = Assert.Single(Messagerie_DAO.RechercherTousLesEmails(), u => u.TypeEmail == 54);
            Assert.Equal(new[] { "301", recompense.Id.ToString() }, new[] { message.InfoComplet, message.Info9.ToString() });
            // The award's description, as the message shows it: his averages over that week
            List<Sentence> description = Messagerie_SVC.RechercherDescriptionRecompense(Joueurs_SVC.RechercherJoueurParId(301), recompense, Partie_Memoire.DateActuelle);
            Assert.StartsWith("<BR>Over the week: 2 games, 20 pts", description.Last().Text);
            Connexion_Bdd.resetCurrentSQLiteConnection();
        }

        /// <summary>
        /// A league whose fives of the year go by conference, the young ones chosen by age: its five of the year (type 30)
        /// is awarded, and its players are not given the young five (type 33) with it
        /// </summary>
        [Fact]
        public void LeCinqDeLAnneeParConferenceNeDevientPasLeCinqDesJeunes()
        {
            List<RecompenseIndividuelleJoueur> recompenses = CinqsDeLAnnee(1, 2, 8, 5, 0);
            Assert.Equal(5, recompenses.Count(u => u.Type_recompense == 30));
            Assert.DoesNotContain(recompenses, u => u.Type_recompense == 33);
        }

        /// <summary>
        /// In the MELTANIA league the national young five of the year goes to rookies: players with two seasons done in the
        /// league get the five of the year and not the young one, whatever the young players' maximum age (23)
        /// </summary>
        [Fact]
        public void LeCinqDesJeunesDeLAnneeNeVaPasAuxJoueursQuiOntDejaDeuxSaisonsDansLaLigue()
        {
            List<RecompenseIndividuelleJoueur> recompenses = CinqsDeLAnnee(LibMETIER.Competitions.Competition.Championnat_MELTANIA_ID, 1, 15, 10, 2);
            Assert.Equal(5, recompenses.Count(u => u.Type_recompense == 30));
            Assert.DoesNotContain(recompenses, u => u.Type_recompense == 33);
        }

        /// <summary>
        /// The yearly awards of a league of two clubs (the user's, 3, and 4) whose fives of the year and young fives go one
        /// way (1 national, 2 by conference, one conference): guards then centres of 30, each with a match and the given
        /// seasons done in the league
        /// </summary>
        private static List<RecompenseIndividuelleJoueur> CinqsDeLAnnee(int ligue, byte repartition, int meneurs, int pivots, byte saisonsFaites)
        {
            BaseDeTest.CreerPartie();
            Partie_Memoire.DateActuelle = new DateTime(2025, 6, 1, 1, 0, 0);
            Partie_Memoire.Equipe_id = 3;
            BaseDeTest.Ligne("DYN_championnat", "id", ligue, "nom", "Ligue", "championnat_pays", 1, "joue", 1);
            BaseDeTest.Ligne("STA_competition_regles", "ligue_id", ligue);
            BaseDeTest.Ligne("STA_competition_recompenses_informations", "id_competition", ligue, "type_5_a_generer_annee", repartition, "nombre_5_a_generer_annee", 1,
                "type_5_jeune_a_generer_annee", repartition, "nombre_5_jeune_a_generer_annee", 1, "age_maximum_jeune", 23);
            BaseDeTest.Ligne("STA_conference_championnat", "id", 1, "id_competition", ligue, "nom", "Est");
            foreach (int equipe in new[] { 3, 4 })
                BaseDeTest.Ligne("DYN_equipe", "id_equipe", equipe, "nom_equipe", "Club" + equipe, "championnat_id", ligue, "joue", 1, "conference", 1);
            for (int m = 1; m <= 2; m++)
                BaseDeTest.Ligne("DYN_calendrier", "match_id", m, "date", Secondes(new DateTime(2025, 5, m, 20, 0, 0)), "equipe_home", m == 1 ? 3 : 4, "equipe_away", m == 1 ? 4 : 3, "id_competition", ligue, "pays_id", 1);
            Statistiques_DAO dao = new Statistiques_DAO();
            for (int id = 301; id < 301 + meneurs + pivots; id++)
            {
                BaseDeTest.Ligne("DYN_joueur", "joueur_id", id, "joueur_nom", "J" + id, "joueur_prenom", "P", "team_id", 3, "jour_naissance", 1, "mois_naissance", 1,
                    "annee_naissance", 1995, id < 301 + meneurs ? "aptitude_meneur" : "aptitude_pivot", 100);
                dao.AjouterStatistiqueJoueur(new StatistiquesJoueur(0) { Evaluation = 10, Points = 10 }, 1, id, 3, ligue, 0, 1, 1, 0, false);
            }
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            ChargementDonneesPartie_SVC.ChargerGeographie(connexion);
            ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
            ChargementDonneesPartie_SVC.ChargerEquipe();
            ChargementDonneesPartie_SVC.ChargerJoueurs();
            for (int id = 301; id < 301 + meneurs + pivots; id++)
                Joueurs_SVC.RechercherJoueurParId(id).AjouterUnCursus(new LibMETIER.Joueurs.JoueurCursus(id, ligue) { AnneesEffectuees = saisonsFaites });

            Recompenses_SVC.GenererRecompensesAnnee(ligue);

            List<RecompenseIndividuelleJoueur> recompenses = RecompensesJoueur_SVC.RechercherToutesLesRecompenses(ligue, 3);
            Connexion_Bdd.resetCurrentSQLiteConnection();
            return recompenses;
        }

        /// <summary>Runs the day's events as SimulerUnJour does: those of the game's date, each through GererJourSuivant</summary>
        private static void FaireLesEvenementsDuJour()
        {
            DateTime jour = Partie_Memoire.DateActuelle;
            foreach (IEvenement evenement in Evenement.rechercherEvenementsParDate(jour.Day, jour.Month, jour.Year))
                Evenements_SVC.GererJourSuivant(Connexion_Bdd.getCurrentSQLiteConnection().Item1, evenement);
        }

        /// <summary>An event stored for a date, read back with the game, runs its function on that date and not before, then is gone</summary>
        [Fact]
        public void UnEvenementSeDeclencheASaDateEtPasAvantPuisDisparait()
        {
            BaseDeTest.CreerPartie();
            Partie_Memoire.DateActuelle = new DateTime(2024, 8, 19, 1, 0, 0);
            foreach (int equipe in new[] { 3, 4 })
                BaseDeTest.Ligne("DYN_equipe", "id_equipe", equipe, "nom_equipe", "Club" + equipe, "championnat_id", 1, "joue", 1, "vacances", 1);
            BaseDeTest.Ligne("DYN_championnat", "id", 1, "nom", "Ligue", "championnat_pays", 1, "joue", 1);
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            ChargementDonneesPartie_SVC.ChargerGeographie(connexion);
            ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
            ChargementDonneesPartie_SVC.ChargerEquipe();
            Evenements_Memoire.ListeEvenements = new List<IEvenement>();
            Evenements_SVC.AjouterEvenement(0, new DateTime(2024, 8, 20), new RetourDeVacances(), 3);
            Evenements_SVC.AjouterEvenement(0, new DateTime(2024, 8, 27), new RetourDeVacances(), 4);
            Evenement.ChargerEvenements(connexion);

            FaireLesEvenementsDuJour();
            Assert.True(EquipesClubs_SVC.RechercherEquipeParId(3).EstEnVacances);

            Partie_Memoire.DateActuelle = Partie_Memoire.DateActuelle.AddDays(1);
            FaireLesEvenementsDuJour();
            Assert.False(EquipesClubs_SVC.RechercherEquipeParId(3).EstEnVacances);
            Assert.Equal(0L, BaseDeTest.Valeur("SELECT vacances FROM DYN_equipe WHERE id_equipe = 3"));
            Assert.True(EquipesClubs_SVC.RechercherEquipeParId(4).EstEnVacances);
            Assert.Equal(4, Evenements_Memoire.ListeEvenements.Single().Arg_id);
            Assert.Equal(1L, BaseDeTest.Valeur("SELECT COUNT(*) FROM DYN_evenement"));
            Connexion_Bdd.resetCurrentSQLiteConnection();
        }
    }
}
