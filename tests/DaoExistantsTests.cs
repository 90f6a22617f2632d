/*
 * DAO tests that seed a fresh test save with raw SQL given to BaseDeTest.CreerPartie and call the
 * DAO layer directly, without loading the game into memory. They cover team needs when a player
 * signs, the cursus filter of strategic needs, player records, player languages, and scouting
 * missions and reports. Each test reads its results back through the same DAOs or a raw SQL value.
 */
using System.Collections.Generic;
using System.Linq;
using LibDAO.Contrats;
using LibDAO.Geographie;
using LibDAO.Scouting;
using LibDAO.Statistiques;
using LibMETIER.Contrats;
using LibMETIER.Geographie;
using LibMETIER.Scouting;
using LibMETIER.Scouting.Items;
using LibMETIER.Statistiques;
using Xunit;

namespace Tests
{
    public class DaoExistantsTests
    {
        [Fact]
        public void UnJoueurSigneQuitteLesBesoinsEtUnBesoinSansJoueurRevientEnRecherche()
        {
            // Trois équipes attendent la réponse du joueur 7 (phase 2) ; il signe à l'équipe 10.
            BaseDeTest.CreerPartie(
                "INSERT INTO DYN_besoin_equipe (id, id_equipe, poste, status, prix, age, moyenne, moyenne_max, type, etranger, exception, phase, importance, nationalite) VALUES" +
                " (1, 10, 1, 0, 1000, 0, 12, 0, 0, 0, 0, 2, 1, 5), (2, 20, 2, 0, 1000, 0, 12, 0, 0, 0, 0, 2, 1, 5), (3, 30, 3, 0, 1000, 0, 12, 14, 0, 0, 0, 2, 2, 5);" +
                "INSERT INTO DYN_besoin_equipe_joueurs VALUES (1, 7), (2, 7), (2, 8), (3, 7);");

            // Player 7 signs with team 10. Need 1, team 10's own, is deleted. Need 2 drops player
            // 7 but keeps player 8 and stays awaiting an answer. Need 3, left with no candidate,
            // goes back to searching.
            BesoinJoueurEquipe_DAO.UpdateBesoin_ContratAccepte(7, 10);

            Assert.False(BesoinJoueurEquipe_DAO.EstCeQueLeBesoinExisteToujours(1));
            BesoinJoueurEquipe autreCandidat = BesoinJoueurEquipe_DAO.RechercherBesoinParId(2);
            Assert.Equal(new List<int> { 8 }, autreCandidat.Joueurs);
            Assert.Equal((byte)Enumerations.PhaseBesoinEquipe.EN_ATTENTE_REPONSE, autreCandidat.Phase);
            // Need 3 comes back with its player list emptied and nationality reset from 5 to 0,
            // while its maximum average 14 and importance 2 are kept.
            BesoinJoueurEquipe vierge = Assert.Single(BesoinJoueurEquipe_DAO.RechercherAllBesoinEquipeEnRecherche(30));
            Assert.Empty(vierge.Joueurs);
            Assert.Equal(0, vierge.Nationalite);
            Assert.Equal(14, vierge.MoyenneMax);
            Assert.Equal((byte)Enumerations.ImportanceBesoinJoueurEquipe.STARTER_TOP, vierge.Importance);
        }

        [Fact]
        public void UnBesoinStrategiqueNeRetientQueLesJoueursPassesParLeCursusDuChampionnatDeLEquipe()
        {
            // Team 10 plays in league 3; player 7 has one cursus year in competition 3, and player
            // 8 has two in competition 4.
            BaseDeTest.CreerPartie(
                "INSERT INTO DYN_equipe (id_equipe, championnat_id) VALUES (10, 3);" +
                "INSERT INTO DYN_joueur (joueur_id, sexe, age, team_id, statut, retraite, blesse, moyenne, joueur_valeur) VALUES (7, 0, 20, 0, 0, 0, 0, 12, 1000), (8, 0, 20, 0, 0, 0, 0, 12, 1000);" +
                "INSERT INTO DYN_joueur_cursus VALUES (7, 3, 1), (8, 4, 2);");
            BesoinJoueurEquipe bje = new BesoinJoueurEquipe(10, 0, 0, 1000, 0, 12, 0, 0, (byte)Enumerations.EtrangerBesoinEquipe.STRATEGIQUE, 0, 1, 0);

            // Only player 7 is kept, because only his cursus is in team 10's league; player 8 has
            // the same age, average and value.
            Assert.Equal(new List<int> { 7 }, BesoinJoueurEquipe_DAO.RechercheJoueurBesoin(bje, new List<int> { 5 }, 1000, 0, 2017, false));
        }

        [Fact]
        public void UnRecordNeSEcritQueSIlBatCeluiEnBase()
        {
            // The stored row is the record that the first checks below compare against, with a
            // value of 25.
            BaseDeTest.CreerPartie("INSERT INTO DYN_record_joueur VALUES (4, 1, 0, 1, 25, 10, 20, 0);");
            System.DateTime date = new System.DateTime(2021, 1, 1);

            // The result codes are: 0 when the value only equals the stored 25, 1 when 26 beats
            // it, and 2 for a rebound record, which has no stored row yet.
            Assert.Equal(0, StatistiquesRecordJoueur_DAO.VerifierSiRecordDoitEtreInsere(new StatistiquesRecordJoueur(4, 1, 0, StatistiquesRecordJoueur.POINTS, 25, 10, 21, date)));
            Assert.Equal(1, StatistiquesRecordJoueur_DAO.VerifierSiRecordDoitEtreInsere(new StatistiquesRecordJoueur(4, 1, 0, StatistiquesRecordJoueur.POINTS, 26, 10, 21, date)));
            Assert.Equal(2, StatistiquesRecordJoueur_DAO.VerifierSiRecordDoitEtreInsere(new StatistiquesRecordJoueur(4, 1, 0, StatistiquesRecordJoueur.REBONDS, 9, 10, 21, date)));

            RecordsJoueur records = StatistiquesRecordJoueur_DAO.RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(4, 1, 0);
            // Points go from 25 to 30 and a rebound record of 9 is added, so persisting leaves two
            // rows with those values.
            records.UpdateUnRecord(new StatistiquesRecordJoueur(4, 1, 0, StatistiquesRecordJoueur.POINTS, 30, 10, 21, date));
            records.UpdateUnRecord(new StatistiquesRecordJoueur(4, 1, 0, StatistiquesRecordJoueur.REBONDS, 9, 10, 21, date));
            StatistiquesRecordJoueur_DAO.PersisterRecords(records);

            List<StatistiquesRecordJoueur> enBase = StatistiquesRecordJoueur_DAO.RechercherTousLesRecordsDUnJoueur(4);
            Assert.Equal(2, enBase.Count);
            Assert.Equal(30, enBase.Single(u => u.TypeRecord == StatistiquesRecordJoueur.POINTS).Valeur);
            Assert.Equal(9, enBase.Single(u => u.TypeRecord == StatistiquesRecordJoueur.REBONDS).Valeur);
        }

        [Fact]
        public void LaLangueDUnJoueurSEnregistrePuisSeMetAJourSansDoublon()
        {
            BaseDeTest.CreerPartie();
            // Player 7 learns language 3 at 0.5; saving again after setting 0.8 must update that
            // row rather than add a second one.
            LangueDuJoueur langue = new LangueDuJoueur(7, 3, 0.5f);

            Langues_DAO.PersisterLangue(langue);
            langue.Apprentissage = 0.8f;
            Langues_DAO.PersisterLangue(langue);

            LangueDeLHumain enBase = Assert.Single(Langues_DAO.RechercherToutesLesLanguesParleesParLesJoueurs());
            Assert.Equal(7, enBase.IdHumain);
            Assert.Equal(0.8f, enBase.Apprentissage, 3);
            // Player languages never reach the coaches' language table.
            Assert.Equal(0L, BaseDeTest.Valeur("SELECT COUNT(*) FROM DYN_coach_langue"));
        }

        [Fact]
        public void UneMissionDeScoutEtSonRapportSEnregistrentEtSeRelisent()
        {
            BaseDeTest.CreerPartie();
            System.DateTime debut = new System.DateTime(2021, 3, 1);
            // The mission runs from 1 to 11 March.
            ScoutingJoueur mission = new ScoutingJoueur { ScoutId = 5, JoueurId = 7, DateDebut = debut, DateFin = debut.AddDays(10) };
            Scouting_DAO.InsererUneObservationPourUnJoueur(mission);

            // On day 3 the mission is in progress, and on day 11 it no longer is.
            Assert.Equal(mission.Id, Assert.Single(Scouting_DAO.RechercherTousLesRapportsEnCoursPourUnScout(5, debut.AddDays(3))).Id);
            Assert.Empty(Scouting_DAO.RechercherTousLesRapportsEnCoursPourUnScout(5, debut.AddDays(11)));
            Assert.True(Scouting_DAO.VerifierSiUnJoueurEstScoute(7, debut.AddDays(3)));
            // At the end date itself, day 10, the player no longer counts as scouted.
            Assert.False(Scouting_DAO.VerifierSiUnJoueurEstScoute(7, debut.AddDays(10)));

            RapportScouting rapport = new RapportScouting { IdScout = 5, IdJoueur = 7, IdEquipe = 10, Nb = 1, DateRapport = debut.AddDays(10), NiveauJoueur = 12.5f };
            rapport.Items.Add(new ItemScoutingBonDefenseur(0, 3, 0));
            Scouting_DAO.PersisterUnRapportDObservation(rapport);
            int id = rapport.Id;
            // the player has moved to team 11 since: his one report is still the one rewritten
            RapportScouting suivant = new RapportScouting { IdScout = 5, IdJoueur = 7, IdEquipe = 11, Nb = 1, DateRapport = debut.AddDays(20), NiveauJoueur = 13f };
            suivant.Items.Add(new ItemScoutingBonDefenseur(0, 4, 0));
            // The second report for the same scout and player is merged into the first: the Id is
            // kept, Nb goes from 1 to 2, and the level and items are replaced by the new ones (13
            // and a single item of 4).
            Scouting_DAO.PersisterUnRapportDObservation(suivant);

            RapportScouting relu = Scouting_DAO.RechercherLeRapportDunJoueur(7);
            Assert.Equal(id, relu.Id);
            Assert.Equal(2, relu.Nb);
            Assert.Equal(13f, relu.NiveauJoueur);
            Assert.Equal(4, Assert.Single(relu.Items).Valeur);
        }
    }
}
