/*
 * Integration tests that build a small game world in a test SQLite save, load it into the
 * in-memory game state, and then drive the contract, transfer, loan, injury, training and
 * recruitment services against it. Monde writes the fixed world rows, runs a caller-supplied
 * action that adds players and contracts, and only then loads everything into memory, so that
 * action's rows are picked up by the loaders. Joueur writes one player row from defaults plus
 * optional extra column/value pairs. The tests share static state in Partie_Memoire (random
 * generator, current date, user team), so each test first rebuilds the save through Monde or
 * BaseDeTest.CreerPartie.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using LibBDD;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Entrainements;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibSVC.Contrats;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibSVC.Partie;
using Xunit;

namespace Tests
{
    public class ContratsTests
    {

        /// <summary>
        /// Columns and values come as alternating name/value pairs, and the pairs in autres are
        /// appended after the defaults; for example Joueur(10, 0, 2003, "joueur_valeur", 30) adds a
        /// valuation of 30 to a free player born in 2003.
        /// </summary>
        internal static void Joueur(int id, int equipe, int annee_naissance, params object[] autres)
        {
            // Born on 1 March with nationality 1, the only country Monde creates, and an average
            // of 12.0; the name is "Nom" followed by the id.
            BaseDeTest.Ligne("DYN_joueur", new object[] { "joueur_id", id, "joueur_nom", "Nom" + id, "joueur_prenom", "Prenom", "team_id", equipe, "jour_naissance", 1,
                "mois_naissance", 3, "annee_naissance", annee_naissance, "taille", 190, "moyenne", 12.0, "nationalite", 1 }.Concat(autres).ToArray());
        }

        /// <summary>
        /// Une ligue de réputation 60 et ses niveaux, deux clubs (3 et 4) qui cherchent un meneur,
        /// les joueurs libres (0), puis la partie chargée en mémoire au 10 juillet 2021
        /// </summary>
        internal static void Monde(Action joueurs)
        {
            BaseDeTest.CreerPartie();
            // A fixed seed makes the random draws in contract choices and recruitment repeat from
            // run to run.
            Partie_Memoire.random = new Random(5);
            Partie_Memoire.DateActuelle = new DateTime(2021, 7, 10);
            // User team 0 is the free players' team, so clubs 3 and 4 are both handled as computer
            // clubs until a test sets another value.
            Partie_Memoire.Equipe_id = 0;
            BaseDeTest.Ligne("DYN_pays", "id", 1, "nom_pays", "Pays", "abreviation", "PAY");
            BaseDeTest.Ligne("DYN_championnat", "id", 1, "nom", "Ligue", "championnat_pays", 1, "joue", 1, "reputation", 60, "division", 1);
            // The level row uses reputation 60, the same value as the league's reputation and the
            // clubs' renown, and gives attribute bands and yearly salaries per role.
            BaseDeTest.Ligne("STA_competition_niveau_moyen", "reputation", 60, "min_star", 13.0, "max_star", 16.0, "min_bon", 11.0, "max_bon", 13.0, "min_remplacant", 9.0,
                "max_remplacant", 11.0, "min_mauvais", 7.0, "max_mauvais", 9.0, "nb_joueur", 10, "taille_moyenne", 195, "salaire_annuel_titulaire", 120000,
                "salaire_annuel_bon", 80000, "salaire_annuel_remplacant", 50000, "salaire_annuel_mauvais", 30000);
            // Team 0 holds the free players and has no league.
            BaseDeTest.Ligne("DYN_equipe", "id_equipe", 0, "nom_equipe", "Libres", "nom_court_equipe", "L");
            foreach (int equipe in new[] { 3, 4 })
            {
                BaseDeTest.Ligne("DYN_equipe", "id_equipe", equipe, "nom_equipe", "Club" + equipe, "nom_court_equipe", "C" + equipe, "championnat_id", 1, "joue", 1,
                    "budget", 1000000, "masse_salariale", 500000, "renomee", 60, "pays_id", 1);
                BaseDeTest.Ligne("DYN_coach", "id_coach", equipe, "nom", "Coach", "prenom", "C", "equipe_id", equipe, "jour_naissance", 1, "mois_naissance", 1, "annee_naissance", 1970);
                // One need per club for position 1 in phase 2, the phase in which a club waits for
                // a player's answer.
                BaseDeTest.Ligne("DYN_besoin_equipe", "id", equipe, "id_equipe", equipe, "poste", 1, "phase", 2);
            }
            // The injury test draws a 30-day injury, which only the Fracture range (20 to 60 days)
            // contains; Entorse covers 1 to 10.
            BaseDeTest.Ligne("STA_blessure", "id", 1, "nom", "Entorse", "jour_mini", 1, "jour_max", 10);
            BaseDeTest.Ligne("STA_blessure", "id", 2, "nom", "Fracture", "jour_mini", 20, "jour_max", 60);
            // The caller's rows are written before the loading below, so the in-memory lists
            // include them.
            joueurs();

            // Item1 of the returned tuple is the connection that the loaders below read from.
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            ChargementDonneesPartie_SVC.ChargerGeographie(connexion);
            ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
            ChargementDonneesPartie_SVC.ChargerEquipe();
            ChargementDonneesPartie_SVC.ChargerJoueurs();
            ChargementDonneesPartie_SVC.ChargerCoachs();
            LibSVC.Evenements.Evenement.ChargerEvenements(connexion);
            JoueursSuivis_SVC.initialiserListeJoueursSuivis(connexion);
            LibSVC.Simulations.SimulationInformations_SVC.ResetInformationsSimulation();
            LibMEMOIRE.Joueurs.Blessures_Memoire.InitialiserListeBlessures(LibDAO.Joueurs.Blessures_DAO.RechercherToutesLesBlessures());
            // Budgets are created for the two playing clubs only; the transfer test reads club 3's
            // budget before and after a sale.
            foreach (int equipe in new[] { 3, 4 })
                Budgets_SVC.CreerLeBudgetAuDebutDeLaPartie(EquipesClubs_SVC.RechercherEquipeParId(equipe));
            // Empties this static list so entries from an earlier test in the same process are not
            // reused.
            LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.NiveauxMoyenCompetition.Clear();
        }

        [Fact]
        public void UnJoueurSigneLaMeilleureOffreEnRefuseUneMauvaiseEtUnTransfertLeFaitChangerDeClub()
        {
            // Same date as the current game date set by Monde.
            DateTime d = new DateTime(2021, 7, 10);
            Monde(() =>
            {
                Joueur(7, 0, 1996);
                Joueur(8, 0, 1996);
                Joueur(9, 3, 1996);
                // Player 7 is free and has two offers that differ only in club and salary: 9000
                // from club 3 and 500 from club 4.
                Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(7, 3, 3, d, d.AddYears(2), 9000, false, false, 0, 0, 0, 2, d, 0, 0, 0, 0, false, false));
                Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(7, 4, 4, d, d.AddYears(2), 500, false, false, 0, 0, 0, 2, d, 0, 0, 0, 0, false, false));
                // Player 8's only offer carries a salary of 1, low enough that he refuses it.
                Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(8, 4, 4, d, d.AddYears(2), 1, false, false, 0, 0, 0, 2, d, 0, 0, 0, 0, false, false));
                // Player 9 has a running contract with club 3 that started a year before the game
                // date and ends a year after it.
                Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(9, 3, 0, d.AddYears(-1), d.AddYears(1), 3000, false, false, 0, 0, 0, 0, d, 0, 0, 0, 0, false, false));
            });

            // A second argument of 0 means no transfer is attached; player 7 takes the 9000 offer
            // from club 3, and player 8 refuses his.
            GestionContrats.Choisir_contrat(7, 0);
            GestionContrats.Choisir_contrat(8, 0);
            Assert.Equal(3, Contrats_DAO.RechercherContratJoueurEnCours(7).Id_equipe);
            Assert.Equal(3, Joueurs_SVC.RechercherJoueurParId(7).EtatCivil.IdEquipe);
            Assert.Null(Contrats_DAO.RechercherContratJoueurEnCours(8));
            // Both the losing offer and the refused offer are deleted, so no offer is left for
            // either player.
            Assert.Empty(Contrats_DAO.RechercherToutesLesPropositionsContratsJoueur(7).Concat(Contrats_DAO.RechercherToutesLesPropositionsContratsJoueur(8)));

            // Le club 3 (l'utilisateur) vend son joueur 9 au club 4, qui lui envoie l'offre liée au transfert
            Transfert transfert = new Transfert(9, 4, 3, 100000, d);
            Transfert_DAO.UpdateInsertObjetTransfert(transfert);
            Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(9, 4, 0, d, d.AddYears(3), 6000, false, false, 0, 0, 0, 3, d, 0, 0, 0, 0, false, false));
            // The user now manages club 3, the selling club, so the fee is credited to the budget
            // read just below.
            Partie_Memoire.Equipe_id = 3;
            int budget = Budgets_SVC.GetBudgetActuelByIdEquipe(3);
            // The choice is tied to the transfer through its Id, which moves player 9 to club 4 on
            // the 6000 contract.
            GestionContrats.Choisir_contrat(9, transfert.Id);
            Assert.Equal(4, Joueurs_SVC.RechercherJoueurParId(9).EtatCivil.IdEquipe);
            Assert.Equal(6000, Contrats_DAO.RechercherContratJoueurEnCours(9).Salaire);
            // The contract with club 3 becomes player 9's single past contract.
            Assert.Equal(3, Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(9, 50).Single().Id_equipe);
            // The seller's budget rises by exactly the fee, 100000.
            Assert.Equal(budget + 100000, Budgets_SVC.GetBudgetActuelByIdEquipe(3));
            // Once the player has moved, no transfer from club 4 for player 9 is still in
            // progress.
            Assert.Null(Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(9, 4));
        }

        [Fact]
        public void UnEspoirPrefereLOffreQuiLuiPrometUnePlaceDeTitulaire()
        {
            Monde(() =>
            {
                // Player 10 is born in 2003 and so is 18 at the game date; player 11 is an older
                // player of club 4.
                Joueur(10, 0, 2003, "joueur_valeur", 30);
                Joueur(11, 4, 1996, "joueur_valeur", 60);
            });
            DateTime d = Partie_Memoire.DateActuelle;
            // The two youth offers are identical except for the promised role, so the assertion
            // isolates the role's weight in InteretGlobal.
            ContratChoixJoueurJeune titulaire = new ContratChoixJoueurJeune(new ContratJoueurEspoir(10, 3, 0, d, 1000, 0, Poste.Titulaire, 0, 2, d, 0, 2));
            ContratChoixJoueurJeune sansRole = new ContratChoixJoueurJeune(new ContratJoueurEspoir(10, 3, 0, d, 1000, 0, Poste.SansIntéret, 0, 2, d, 0, 2));
            Assert.True(titulaire.InteretGlobal > sansRole.InteretGlobal);
        }

        [Fact]
        public void LeRecrutementDUnClubMELTANIASansJoueurLibreSeTermine()
        {
            Monde(() =>
            {
                // League 44 is named MELTANIA, and club 5 uses recruitment type 1; no player rows
                // are added, so the club finds no free player.
                BaseDeTest.Ligne("DYN_championnat", "id", 44, "nom", "MELTANIA", "championnat_pays", 1, "reputation", 60, "division", 1);
                BaseDeTest.Ligne("DYN_equipe", "id_equipe", 5, "nom_equipe", "Club5", "nom_court_equipe", "C5", "championnat_id", 44, "joue", 1, "type_recrutement", 1, "pays_id", 1);
            });
            // Runs on a background thread so that a recruitment loop that never ends makes the
            // 30-second Join return false and fail the test, instead of blocking the run or
            // keeping the process alive.
            Thread recrutement = new Thread(GestionContrats.FaireLeRecrutementDesEquipesNonJouables) { IsBackground = true };
            recrutement.Start();
            Assert.True(recrutement.Join(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void UnClubSansLigueTrouveSonNiveauDeRecrutement()
        {
            // Adds a second level row with reputation 0 and 8 players next to the reputation 60
            // row.
            Monde(() => BaseDeTest.Ligne("STA_competition_niveau_moyen", "reputation", 0, "nb_joueur", 8));
            // With null as the second argument, the lookup for club 3 must still return a level.
            Assert.NotNull(LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyenDeLEquipePourRecrutement(EquipesClubs_SVC.RechercherEquipeParId(3), null));
        }

        [Fact]
        public void UneOffreDeTransfertDUnClubDeDouzeJoueursProposeUnSalairePositif()
        {
            Monde(() =>
            {
                Joueur(9, 3, 1996);
                // Ids 20 to 31 give club 4 exactly twelve players.
                for (int id = 20; id < 32; id++)
                    Joueur(id, 4, 1996);
            });
            // Club 4 bids 100000 for club 3's player 9; sending the offer writes a contract row
            // for that pair, whose salary is checked.
            GestionContrats.EnvoyerOffreTransfert(new Transfert(9, 4, 3, 100000, Partie_Memoire.DateActuelle));
            Assert.True(BaseDeTest.Nombre("SELECT salaire FROM DYN_contrat WHERE id_joueur = 9 AND id_equipe = 4") > 0);
        }

        [Fact]
        public void UnEntrainementFaitProgresserUnJeuneMaisPlusLePhysiqueDUnJoueurDePlusDeTrenteAns()
        {
            Monde(() =>
            {
                // The two players differ only in birth year: 2001 makes player 10 twenty at the
                // game date, and 1989 makes player 11 thirty-two.
                Joueur(10, 3, 2001, "attribut_3_points", 10.0, "attribut_vitesse", 10.0, "cache_potentiel", 15.0, "forme", 100, "travail", 10);
                Joueur(11, 3, 1989, "attribut_3_points", 10.0, "attribut_vitesse", 10.0, "cache_potentiel", 15.0, "forme", 100, "travail", 10);
            });
            Joueur jeune = Joueurs_SVC.RechercherJoueurParId(10);
            Joueur ancien = Joueurs_SVC.RechercherJoueurParId(11);
            foreach (Joueur joueur in new[] { jeune, ancien })
            {
                // Attributes 6 and 17 are trained with the same arguments for both players, so any
                // difference comes from age.
                Entrainement_SVC.EvolutionAttributJoueur(joueur, 3, 10, 1f, 6, 2, 1f);
                Entrainement_SVC.EvolutionAttributJoueur(joueur, 3, 10, 1f, 17, 2, 1f);
            }
            // Attribute 6 rises for the young player and equally for the older one, attribute 17
            // rises less than 6 for the young one, and for the older one it stays at 10.
            Assert.True(jeune.Attributs.GetAttribut(6) > 10);
            Assert.True(jeune.Attributs.GetAttribut(17) - 10 < jeune.Attributs.GetAttribut(6) - 10);
            Assert.Equal(jeune.Attributs.GetAttribut(6), ancien.Attributs.GetAttribut(6));
            Assert.Equal(10, ancien.Attributs.GetAttribut(17));
        }

        [Fact]
        public void LeReposCouteDeLaFormeAuProrataDesHeures()
        {
            // Player 10 starts at form 50 and then rests for 2 hours.
            Monde(() => Joueur(10, 3, 2001, "forme", 50));
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(10);
            EtatJoueurs_SVC.ModifierFormeEtFatigueJoueurApresRepos(joueur, 2);
            // Rest costs a third of a form point per hour: 50 − 2/3 ≈ 49.333, compared to three
            // decimals.
            Assert.Equal(50 - 2 / 3.0, joueur.EtatDuJoueur.Forme, 3);
        }

        [Fact]
        public void UneBlessureDureLeTempsDeSonTypePuisLeJoueurRevient()
        {
            Monde(() => Joueur(10, 3, 2001));
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(10);
            DateTime debut = Partie_Memoire.DateActuelle;
            Blessure fracture = Blessures_SVC.RetournerUneblessure(30);
            Assert.Equal("Fracture", fracture.NomBlessure);
            Blessures_SVC.AjouterBlessureHistorique(joueur, debut, 30, fracture);
            Blessures_SVC.UpdateBlessureJoueur(joueur, 2);
            // Five days into a 30-day injury, 30 − 5 = 25 days remain.
            Assert.Equal(25, Blessures_SVC.RechercherDureeRestanteBlessure(10, debut.AddDays(5)));

            // On day 29 the player is still injured; on day 30 Blesse drops to 0 both in memory
            // and in his DYN_joueur row.
            Partie_Memoire.DateActuelle = debut.AddDays(29);
            Blessures_SVC.RegarderSiLeJoueurRevientDeBlessure(joueur);
            Assert.NotEqual(0, joueur.Blesse);
            Partie_Memoire.DateActuelle = debut.AddDays(30);
            Blessures_SVC.RegarderSiLeJoueurRevientDeBlessure(joueur);
            Assert.Equal(0, joueur.Blesse);
            Assert.Equal(0L, Convert.ToInt64(BaseDeTest.Valeur("SELECT blesse FROM DYN_joueur WHERE joueur_id = 10")));
        }

        [Fact]
        public void LePigisteMedicalRecoitUneOffreEnregistreeQuiNommeLeJoueurBlesse()
        {
            DateTime d = new DateTime(2021, 7, 10);
            Monde(() =>
            {
                Joueur(9, 3, 1996);
                Joueur(7, 0, 1996);
                // Player 9, the one named as injured, is under contract with club 3 until two
                // years after the game date.
                Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(9, 3, 0, d.AddYears(-1), d.AddYears(2), 3000, false, false, 0, 0, 0, 0, d, 0, 0, 0, 0, false, false));
            });
            // Club 3's need carries 36000 and an average of 12.0.
            BesoinJoueurEquipe besoin = new BesoinJoueurEquipe(3, 1, 0, 36000, 0, 12.0, 0, 0, 0, 0, 0, 0);

            // Club 3 sends free player 7 a contract covering for injured player 9.
            GestionContrats.Send_Contrat_Pigiste(besoin, EquipesClubs_SVC.RechercherEquipeParId(3), Joueurs_SVC.RechercherJoueurParId(9), 7);

            // The stored contract for player 7 at club 3 has the medical temporary type and
            // records 9 as the injured player's id.
            Assert.Equal(9L, BaseDeTest.Nombre("SELECT id_joueur_blesse FROM DYN_contrat WHERE id_joueur = 7 AND id_equipe = 3 AND type_contrat = " + Contrat.PIGISTE_MEDICAL));
        }

        [Fact]
        public void UneAnneeDeCursusSansCursusEnregistreCreeSaLigne()
        {
            Monde(() => Joueur(10, 3, 2001));
            Cursus_SVC.AugmenterLeCursusDUnJoueur(Joueurs_SVC.RechercherJoueurParId(10), 1);
            // Player 10 had no cursus row; one year in competition 1, club 3's league, creates the
            // row with 1 year done.
            Assert.Equal(1L, BaseDeTest.Nombre("SELECT annees_effectuees FROM DYN_joueur_cursus WHERE id_joueur = 10 AND id_competition = 1"));
        }

        [Fact]
        public void UnPretAccepteEnvoieLeJoueurAuClubQuiEmprunteEtSaFinLeTermine()
        {
            DateTime d = new DateTime(2021, 7, 10);
            Monde(() =>
            {
                Joueur(9, 3, 1996);
                Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(9, 3, 0, d.AddYears(-1), d.AddYears(2), 3000, false, false, 0, 0, 0, 0, d, 0, 0, 0, 0, false, false));
            });
            // Built like the transfer above with clubs 4 and 3; accepting it moves player 9 to
            // club 4 until five months after the game date.
            Pret pret = new Pret(9, 4, 3, d.AddMonths(5));
            Pret_SVC.InsertOrUpdate(pret);

            Pret_SVC.AccepterPretUser(pret.Id);
            Assert.Equal(4, Joueurs_SVC.RechercherJoueurParId(9).EtatCivil.IdEquipe);
            Assert.True(Pret_SVC.IsJoueurPrete(4, 9));

            // Ending the loan removes it, so no loan is found for player 9 afterwards.
            Pret_SVC.FinPret(9);
            Assert.Null(Pret_SVC.RechercherPretDuJoueur(9));
        }

        [Fact]
        public void UnProgrammeDEntrainementSeLitParJourEtUnTypeSeFaitParProfil()
        {
            // No world is built here; the only seeded row is profile 1, with primary attributes 6
            // and 7, secondary 8 and tertiary 9.
            BaseDeTest.CreerPartie("INSERT INTO STA_profil_joueur (id, attributs_principaux, attributs_secondaires, attributs_tertiaires) VALUES (1, '6;7', '8', '9');");
            // 1 March 2021 is a Monday, so the program below is read by weekday.
            DateTime lundi = new DateTime(2021, 3, 1);
            Partie_Memoire.DateActuelle = lundi;
            Entrainement_SVC.AjouterEntrainementEquipe(3);
            Entrainement entrainement = Entrainement_SVC.RechercherEntrainementEquipe(3);
            // The intensity changed on Monday reads back as 4, while Tuesday still reads 2, so the
            // change stays with that day's entry.
            entrainement.Intensite = 4;
            Entrainement_SVC.ModifierIntensiteEntrainementEquipe(entrainement);
            Assert.Equal(4, Entrainement_SVC.RechercherEntrainementEquipe(3).Intensite);
            Partie_Memoire.DateActuelle = lundi.AddDays(1);
            Assert.Equal(2, Entrainement_SVC.RechercherEntrainementEquipe(3).Intensite);

            Entrainement_SVC.AjouterEntrainementIndividuel(new EntrainementIndividuel(7, 3) { IDProfil = 1 });
            Assert.Equal(1, Entrainement_SVC.RechercherEntrainementJoueur(7, 3).IDProfil);

            Entrainement_SVC.CreerEntrainementAPartirDesProfilsExistants();
            // Single fails unless exactly one training type is built from the one profile.
            InformationEntrainement type = Entrainement_SVC.RechercherInformationsSurTousLesEntrainements().Single();
            // Primary attribute 6 gets 2, secondary 8 gets 1.5, tertiary 9 gets 1.25, and
            // attribute 10, outside the profile, gets 0.
            Assert.Equal(new[] { 2f, 1.5f, 1.25f, 0f }, new byte[] { 6, 8, 9, 10 }.Select(u => type.GetCoefficientAttribut(u)));

            Entrainement_SVC.SupprimerEntrainementEquipe(3);
            // After deletion the lookup still returns a training object, now with no individual
            // sessions, rather than null.
            Assert.Empty(Entrainement_SVC.RechercherEntrainementEquipe(3).EntrainementsIndividuels);
        }
    }
}
