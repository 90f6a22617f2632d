/*
 * These xUnit tests check how clubs handle loans, coaches, match revenue, scouting reports,
 * friendships and recruitment. Most tests start a fresh career with Carriere, call game services
 * or DAOs directly, then read the outcome back through BaseDeTest SQL helpers. Tests that need
 * time to pass call Program.JouerUnJour or BaseDeTest.JouerJusquAu, and the assertions compare
 * counts or sums against zero or against values captured earlier. The last two tests build their
 * own world inside ContratsTests.Monde instead, then run the recruitment services with a
 * PeriodeRecrutement built by hand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jeu;
using LibBDD;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Matchs.Joue;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Scouting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Les clubs d'une carrière de l'exemple : leurs contrats, leurs coachs, leurs recettes, leur recrutement
    /// </summary>
    public class ClubsTests
    {
        /// <summary>Une nouvelle carrière de l'exemple, au club 1, à son deuxième jour (2 juillet 2016)</summary>
        private static void Carriere()
        {
            // Lancer gets a random file name under the temp folder, so each call gets a different
            // path; NouvelleCarriere then runs after it.
            Program.Lancer(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), new string[0]);
            Program.NouvelleCarriere("Clubs");
        }

        [Fact]
        public void UnJoueurPreteJoueAuClubQuiLEmprunteSousUnContratEnCours()
        {
            Carriere();
            // The player's salary and club 1's payroll are captured before the loan, so the last
            // assertion can demand exactly their sum, e.g. a payroll of 500000 and a salary of
            // 20000 must give 520000.
            int salaire = Contrats_DAO.RechercherContratJoueurEnCours(13).Salaire;
            int masse = Contrats_DAO.RechercherSommeSalaireParEquipe(1);
            // The loan of player 13 between clubs 1 and 2 ends five months after the current game
            // date; it is stored first and then accepted through its Id.
            Pret pret = new Pret(13, 1, 2, Partie_Memoire.DateActuelle.AddMonths(5));
            Pret_DAO.InsertOrupdate(pret);

            Pret_SVC.AccepterPretUser(pret.Id);

            // The loan must show in three places: the current contract's team, team_id in
            // DYN_joueur, and club 1's payroll.
            Assert.Equal(1, Contrats_DAO.RechercherContratJoueurEnCours(13).Id_equipe);
            Assert.Equal(1L, BaseDeTest.Nombre("SELECT team_id FROM DYN_joueur WHERE joueur_id = 13"));
            Assert.Equal(masse + salaire, Contrats_DAO.RechercherSommeSalaireParEquipe(1));
        }

        [Fact]
        public void LeClubDeLaCarriereASonCoach()
        {
            Carriere();
            // The coach id held in game memory must match the coach of club 1.
            Assert.Equal(Partie_Memoire.Coach_id, EquipesClubs_SVC.RechercherEquipeParId(1).CoachId);
        }

        [Fact]
        public void UnClubDontLeCoachPartEnEngageUnAutreEtJoueSesMatchs()
        {
            Carriere();
            // Twelve played days follow the dismissal, giving club 2 time to engage a coach and
            // reach past match dates.
            Contrats_SVC.LicencierCoach(Coachs_SVC.RechercherCoachParId(2), 2);
            for (int jour = 0; jour < 12; jour++)
                Program.JouerUnJour();

            Assert.Equal(1L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_coach WHERE equipe_id = 2"));
            // This counts club 2 fixtures dated before now, with the date converted to seconds by
            // DateMetier, that have no row in DYN_resultat; zero means every past match was
            // played.
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_calendrier WHERE (equipe_home = 2 OR equipe_away = 2) AND match_id NOT IN (SELECT id_match FROM DYN_resultat) AND date < "
                + LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(Partie_Memoire.DateActuelle)));
        }

        [Fact]
        public void LeMatchADomicileDeLUtilisateurLuiRapporteSaRecette()
        {
            Carriere();
            MatchJoue match = null;
            // A null return is treated as no match yet, so days keep being played until one
            // returns a match with club 1 at home.
            while (match == null || match.ObjetMatch.EquipeHome != 1)
                match = Program.JouerUnJour();

            // Only bank rows of club 1 with type 13 whose complement is this match id are summed,
            // and their total must be positive.
            Assert.True(BaseDeTest.Nombre("SELECT SUM(prix) FROM DYN_banque WHERE id_equipe = 1 AND type = 13 AND complement = " + match.ObjetMatch.IdMatch) > 0);
        }

        [Fact]
        public void LeRapportSurUnJoueurQuiAChangeDEquipeSeTrouveSousSaNouvelleEquipe()
        {
            Carriere();
            // The first report is made while the player is still under contract; LibererJoueur
            // then releases him before the second report.
            Scouting_SVC.FaireUnRapportCompletDuJoueur(Joueurs_SVC.RechercherJoueurParId(13), true);
            Contrats_SVC.LibererJoueur(13);

            Scouting_SVC.FaireUnRapportCompletDuJoueur(Joueurs_SVC.RechercherJoueurParId(13), true);

            // The lookup passes 0 as the team, which the test name ties to where the player now
            // is.
            Assert.NotNull(Scouting_SVC.RechercherLeRapportsSurUnJoueur(13, 0));
        }

        [Fact]
        public void LeRapportSurUnJoueurDonneChacuneDeSesNotesMentales()
        {
            Carriere();
            LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(13);
            joueur.Mental.Patience = 4;
            LibMETIER.Scouting.RapportScouting rapport = new LibMETIER.Scouting.RapportScouting();
            // Un rapport sans erreur du scout : chaque note est celle du joueur
            Scouting_SVC.FaireUnRapportCompletDuJoueur(joueur, true, rapport, false, true);

            // The arrays are compared position by position, so each of the seven mental notes must
            // line up with its report field, e.g. BesoinSociabilite with MentalBesoinSocial.
            Assert.Equal(new[] { joueur.Mental.Travail, joueur.Mental.Comprehension, joueur.Mental.Confiance, joueur.Mental.Sociabilite, joueur.Mental.BesoinSociabilite, joueur.Mental.Patience, joueur.Mental.Diplomatie },
                new[] { rapport.MentalTravail, rapport.MentalComprehension, rapport.MentalConfiance, rapport.MentalSociabilite, rapport.MentalBesoinSocial, rapport.MentalPatience, rapport.MentalDiplomatie });
        }

        [Fact]
        public void UnJoueurSansCoequipierDeSonAgeEstSignaleParLEcartDAgeEtNonCommeTravailleur()
        {
            Carriere();
            LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(13);
            // Setting age 45 leaves the player with no teammate of his age; the report must list
            // the age-gap item and must not list the worker item.
            joueur.EtatCivil.Age = 45;
            LibMETIER.Scouting.RapportScouting rapport = new LibMETIER.Scouting.RapportScouting();
            Scouting_SVC.FaireUnRapportCompletDuJoueur(joueur, true, rapport, false, true);

            Assert.Contains(rapport.Items, u => u is LibMETIER.Scouting.Items.ItemScoutingDifferenceAge);
            Assert.DoesNotContain(rapport.Items, u => u is LibMETIER.Scouting.Items.ItemScoutingTravailleur);
        }

        /// <summary>A player weak from both ranges is an unreliable shooter; one weak from afar only is not</summary>
        [Fact]
        public void LeRapportDitPeuFiableLeTireurFaibleDeLoinCommeAMiDistanceSeulement()
        {
            Carriere();
            LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(13);
            // The 3-point rating stays at 3 while the 2-point rating takes 3, then 15.
            joueur.Attributs.Attribut_3_points = 3;
            foreach (double tirA2Points in new[] { 3, 15 })
            {
                joueur.Attributs.Attribut_2_points = tirA2Points;
                // A new report is made on each pass so items from the first pass cannot leak into
                // the second, while the same player object keeps its changes.
                LibMETIER.Scouting.RapportScouting rapport = new LibMETIER.Scouting.RapportScouting();
                Scouting_SVC.FaireUnRapportCompletDuJoueur(joueur, true, rapport, false, true);
                // With 3 and 3 the unreliable-shooter item is expected; with 3 and 15 it must be
                // absent.
                Assert.Equal(tirA2Points == 3, rapport.Items.Any(u => u is LibMETIER.Scouting.Items.ItemScoutingTirNonFiable));
            }
        }

        [Fact]
        public void UneRechercheDeJoueursDansUnPaysSansPosteChoisiTrouveDesJoueurs()
        {
            Carriere();
            LibMETIER.Scouting.ScoutingPays recherche = new LibMETIER.Scouting.ScoutingPays { PaysId = 1 };
            // ligues[0] is read below, so country 1 must have at least one club competition.
            List<LibMETIER.Competitions.Clubs.CompetitionClub> ligues = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false).Where(u => u.ChampionnatPays == 1).ToList();
            LibMETIER.Equipes.Staffs.Scout scout = new LibMETIER.Equipes.Staffs.Scout(50, 1, 1000, Partie_Memoire.DateActuelle.AddYears(1), "Nom", "Prenom", 1, 1, 1980, 36, 1, 0, 0, 0, 0, 0, 0);

            // Un an plus tard, quand les joueurs des rapports du lancement peuvent être proposés de nouveau
            Assert.NotEmpty(LibDAO.Scouting.Scouting_DAO.RechercherListeJoueursScoutes(recherche, ligues, scout, ligues[0], Partie_Memoire.DateActuelle.AddYears(1)));
        }

        [Fact]
        public void LesJoueursQuiParlentLaMemeLangueSeLientDAmitieAuPassageMensuel()
        {
            Carriere();
            // Le passage mensuel du 1er août, les équipes revenues de vacances
            BaseDeTest.JouerJusquAu(new DateTime(2016, 8, 1));
            Assert.True(BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_affinite") > 0);
        }

        [Fact]
        public void UnClubDUnPaysComposeRecruteUnJoueurNationalDUnDesPaysQuiLeComposent()
        {
            ContratsTests.Monde(() =>
            {
                // Country 1 becomes a composite country whose member is the new country 2.
                BaseDeTest.Valeur("UPDATE DYN_pays SET isPaysCompose = 1 WHERE id = 1");
                BaseDeTest.Ligne("DYN_pays", "id", 2, "nom_pays", "Membre", "abreviation", "MEM");
                BaseDeTest.Ligne("DYN_pays_compose", "id_pays_mere", 1, "id_pays_fils", 2);
                // Club 4 gets a recruitment need with the foreign flag set, and player 7, born in
                // 1996, gets nationality 2.
                BaseDeTest.Ligne("DYN_besoin_equipe", "id", 5, "id_equipe", 4, "phase", 1, "etranger", 1, "moyenne", 12.0, "prix", 100000);
                ContratsTests.Joueur(7, 0, 1996, "nationalite", 2);
            });

            Competition ligue = Competitions_SVC.RechercherCompetitionParId(1);
            DateTime d = Partie_Memoire.DateActuelle;
            // The recruitment period for competition 1 runs from today to two months later.
            PeriodeRecrutement periode = new PeriodeRecrutement(1, 0, d, d, d.AddMonths(2), new Dictionary<byte, byte>(), new List<byte>(), 255, 1);
            BesoinJoueurEquipe_SVC.RechercheJoueurParEquipePro(EquipesClubs_SVC.RechercherEquipeParId(4), periode, ligue, CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(ligue));

            // A proposal from club 4 to player 7 proves the national of a member country was
            // recruited.
            Assert.NotNull(Contrats_DAO.RechercherPropositionEquipePourJoueur(7, 4));
        }

        [Fact]
        public void UnClubMELTANIASansPlaceSousLeCapCherchePuisProposeUnEchange()
        {
            // A fixed date anchors the contracts and the period, independent of the game's current
            // date.
            DateTime d = new DateTime(2021, 7, 10);
            ContratsTests.Monde(() =>
            {
                BaseDeTest.Ligne("DYN_championnat", "id", 44, "nom", "MELTANIA", "championnat_pays", 1, "joue", 1, "reputation", 60, "division", 1);
                BaseDeTest.Valeur("UPDATE DYN_equipe SET championnat_id = 44, type_recrutement = 1 WHERE id_equipe IN (3, 4)");
                // Le club 3 dépasse le cap avec son joueur 10 ; son joueur 13, le moins bon, peut être échangé contre le meneur 20 du club 4
                foreach (var j in new[] { Tuple.Create(10, 3, 14.0, 8000000), Tuple.Create(11, 3, 13.5, 1000), Tuple.Create(12, 3, 13.0, 1000), Tuple.Create(13, 3, 12.0, 1000), Tuple.Create(20, 4, 13.2, 1000) })
                {
                    // Player 20 alone gets aptitude_meneur 100; all others get 0.
                    ContratsTests.Joueur(j.Item1, j.Item2, 1995, "moyenne", j.Item3, "aptitude_meneur", j.Item1 == 20 ? 100 : 0);
                    // Each contract runs from one year before to two years after the date, with
                    // Item4 as salary, so player 10 at 8000000 puts club 3 over the cap.
                    Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(j.Item1, j.Item2, 0, d.AddYears(-1), d.AddYears(2), j.Item4, false, false, 0, 0, 0, 0, d, 0, 0, 0, 0, false, false));
                }
            });
            // La valeur que le jeu calcule au chargement, la même pour ces joueurs
            BaseDeTest.Valeur("UPDATE DYN_joueur SET joueur_valeur = " + Joueurs_SVC.RechercherJoueurParId(20).Valeur);
            Competition ligue = Competitions_SVC.RechercherCompetitionParId(44);
            PeriodeRecrutement periode = new PeriodeRecrutement(44, 0, d, d, d.AddMonths(2), new Dictionary<byte, byte>(), new List<byte>(), 255, 1);

            // The needs analysis runs before the search, which then works from the needs it wrote.
            BesoinJoueurEquipe_SVC.AnalyseBesoinEnJoueurMELTANIA(periode, EquipesClubs_SVC.RechercherEquipeParId(3), true);
            BesoinJoueurEquipe_SVC.RechercheJoueurParEquipeMELTANIA(EquipesClubs_SVC.RechercherEquipeParId(3), periode, ligue, CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(60, 0));

            // Club 3 must have at least one need row of type 1.
            Assert.True(BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_besoin_equipe WHERE id_equipe = 3 AND type = 1") > 0);
            // A trade from club 3 to club 4 must include player 20 among its elements.
            Assert.True(BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_trade_element e JOIN DYN_trade t ON t.id = e.id_trade WHERE t.idt1 = 3 AND t.idt2 = 4 AND e.idj = 20") > 0);
        }
    }
}
