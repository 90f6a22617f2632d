using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using Jeu;
using LibBDD;
using LibMEMOIRE.Partie;
using LibSVC.Competitions.Nationales;
using LibSVC.Partie;
using Xunit;

namespace Tests
{
    /// <summary>
    /// National teams and their competitions in a career made by the start
    /// </summary>
    public class SelectionsTests
    {
        [Fact]
        public void UneCoupeDeSelectionsChoisieJoueeConvoqueSesJoueursSeJoueJusquASonClassementFinalEtLesLibere()
        {
            BaseAvecUneCoupeDeSelections();
            Program.NouvelleCarriere("Selections");
            for (int jour = 0; jour < 69; jour++)
                Program.JouerUnJour();

            // The clock went on past the cup's last day (6 September)
            Assert.Equal(new DateTime(2016, 9, 9), Partie_Memoire.DateActuelle.Date);
            // Each team called up twelve players (a reserve may take an injured one's place), all of those who chose its country
            Assert.Equal(24L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_selection WHERE reserviste = 0"));
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_selection s JOIN DYN_joueur j ON j.joueur_id = s.id_joueur JOIN DYN_equipe_nationale e ON e.id_equipe = s.id_equipe WHERE j.id_pays_selection_choisie <> e.pays_id"));
            // Both matches played, the final ranking and the trophies given, the teams released
            Assert.Equal(2L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_resultat JOIN DYN_calendrier ON match_id = id_match WHERE id_competition = 10000"));
            Assert.Equal(3L, BaseDeTest.Nombre("SELECT SUM(position) FROM DYN_classement_final WHERE id_competition = 10000"));
            Assert.Equal(2L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_trophee WHERE id_championnat = 10000"));
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT SUM(en_selection) FROM DYN_equipe_nationale"));
        }

        [Fact]
        public void LeLieuDUneCoupeSansPaysCandidatSeChoisitChezLaPremiereSelectionActive()
        {
            // The cup has a host country; the first country has no national team and the second only twelve players, so no country is a
            // candidate and each edition falls back on the continent's first country with an active team
            BaseAvecUneCoupeDeSelections();
            BaseDeTest.Valeur("DELETE FROM DYN_equipe_nationale WHERE pays_id = 1; UPDATE DYN_joueur SET nationalite_bis = 0 WHERE team_id = 4;"
                + "INSERT INTO STA_competition_internationale VALUES (10000, 0, 1, 1);");
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            ChargementDonneesPartie_SVC.ChargerGeographie(connexion);
            ChargementDonneesPartie_SVC.ChargerChampionnats(connexion);
            ChargementDonneesPartie_SVC.ChargerEquipe();

            Thread choix = new Thread(() => CompetitionsNationales_SVC.GenererLesLieuxDesCompetitions()) { IsBackground = true };
            choix.Start();
            Assert.True(choix.Join(TimeSpan.FromSeconds(10)));
            Assert.Equal(2L, BaseDeTest.Nombre("SELECT MIN(id_pays) FROM DYN_competition_nationale_lieu WHERE id_competition = 10000 AND annee = 2016"));
        }

        /// <summary>
        /// The start launched on a base that has a second country (chosen by the players of clubs 3 and 4, its nationality as their
        /// second), the two countries' national teams and a cup of theirs played from 1 September: one group of two, on the rules of
        /// the championship
        /// </summary>
        internal static void BaseAvecUneCoupeDeSelections()
        {
            Program.Lancer(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), new string[0]);
            Connexion_Bdd.MettreString(Connexion_Bdd.BASE_PAR_DEFAUT);
            BaseDeTest.Ligne("DYN_pays", "id", 2, "abreviation", "OTL", "nom_pays", "Otherland", "id_continent", 1, "isNationalite", 1);
            BaseDeTest.Valeur("UPDATE DYN_joueur SET nationalite_bis = 2, id_pays_selection_choisie = 2 WHERE team_id > 2;"
                + "INSERT INTO STA_competition_regles SELECT 10000, '2016-09-01', 0, etranger_max, usa_max, faute_max, ligne_trois_points, quart_temps_duree, nb_quart_temps, duree_possession,"
                + " 0, 0, duree_prolongation, 0, 0, 0, 0, '', 2, 1, 12, 0, duree_montee_balle, fautes_collectives_2_lancers, fautes_collectives_1_lancer, nombre_arbitres, 0 FROM STA_competition_regles");
            for (int pays = 1; pays <= 2; pays++)
                BaseDeTest.Ligne("DYN_equipe_nationale", "id_equipe", 50000 + pays, "pays_id", pays, "nom_equipe", "Team " + pays, "nom_court_equipe", "T" + pays, "effectif_modifiable", 1, "joue", 1);
            BaseDeTest.Ligne("DYN_championnat", "id", 10000, "joue", 1, "nom", "Nations Cup", "id_continent", 1);
            BaseDeTest.Ligne("STA_competition_phases", "id", 2, "id_competition", 10000, "ecart_matchs", 1, "nombre_matchs", 2, "type_classement", 2, "nombre_equipe_total", 2,
                "nombre_equipe_par_groupe", 2, "numero_depart_groupes", 1, "nombre_groupes", 1, "nombre_equipes_qualifiees", 1, "isActive", 1, "classe_phase", "PhasePoulesInternationales");
            BaseDeTest.Ligne("DYN_avancement_championnat", "id_competition", 10000);
            Connexion_Bdd.SauvegarderPartie();
        }
    }
}
