using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Jeu;
using LibBDD;
using LibMEMOIRE.Partie;
using LibMETIER.Matchs.Joue;
using LibSVC;
using LibSVC.Competitions.Regles;
using LibSVC.Partie;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A career of the example created by the start and played through July, saved on the eve of the championship's
    /// first day (1 August)
    /// </summary>
    public class CarriereALaVeilleDuChampionnat
    {
        public string Dossier { get; } = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string nom;

        public CarriereALaVeilleDuChampionnat() : this("Juillet", "")
        {
        }

        /// <summary>The career of the given name, made on the base changed by the given SQL</summary>
        protected CarriereALaVeilleDuChampionnat(string nom, string sqlDeLaBase)
        {
            this.nom = nom;
            Program.Lancer(Dossier, new string[0]);
            if (sqlDeLaBase.Length > 0)
                Executer(Connexion_Bdd.BASE_PAR_DEFAUT, sqlDeLaBase);
            Program.NouvelleCarriere(nom);
            BaseDeTest.JouerJusquAu(new DateTime(2016, 7, 31));
            Connexion_Bdd.SauvegarderPartie();
        }

        private void Executer(string partie, string sql)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + Path.Combine(Dossier, "Database", partie + ".pbmsave")))
            {
                c.Open();
                new SQLiteCommand(sql, c).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A copy of the saved career, changed by the given SQL, loaded as the start's load does
        /// </summary>
        public void Charger(string partie, string sql = "")
        {
            Program.Lancer(Dossier, new string[0]);
            File.Copy(Path.Combine(Dossier, "Database", nom + ".pbmsave"), Path.Combine(Dossier, "Database", partie + ".pbmsave"), true);
            if (sql.Length > 0)
                Executer(partie, sql);
            Assert.True(Program.ChargerCarriere(partie));
        }
    }

    /// <summary>
    /// The program's start on the example base, as Main runs it: a career created, its days, the user's match, a save
    /// </summary>
    public class JeuTests : IClassFixture<CarriereALaVeilleDuChampionnat>
    {
        private readonly CarriereALaVeilleDuChampionnat carriere;

        public JeuTests(CarriereALaVeilleDuChampionnat carriere)
        {
            this.carriere = carriere;
        }

        [Fact]
        public void UneCarriereSeCreeSurLaBaseDeDepartAvecSonCoachSonClubEtSonCalendrier()
        {
            carriere.Charger("Creation");

            Assert.Contains(NouvellePartie_SVC.RechercherToutesLesBasesLocales(), u => u[1] == Connexion_Bdd.BASE_PAR_DEFAUT);
            Assert.True(File.Exists(Path.Combine(carriere.Dossier, "Database", "Juillet.pbmsave")));
            Assert.Equal(1, Partie_Memoire.Equipe_id);
            Assert.Equal(1, Partie_Memoire.LigueJoueur);
            Assert.Equal(1L, BaseDeTest.Nombre("SELECT equipe_id FROM DYN_coach WHERE attribut_controle_user = 1 AND id_coach = " + Partie_Memoire.Coach_id));
            // The calendar of the championship, four legs of three rounds, four pre-season friendlies for each club,
            // and the championship's recruitment periods
            Assert.Equal(24L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_calendrier WHERE id_competition = 1 AND type_competition = 0"));
            Assert.Equal(12L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_calendrier WHERE type_competition = 0 AND (equipe_home = 1 OR equipe_away = 1)"));
            Assert.True(BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_calendrier WHERE type_competition = 2 AND (equipe_home = 1 OR equipe_away = 1)") >= 4);
            Assert.NotEmpty(PeriodesRecrutement_SVC.RechercherLesPeriodesDeRecrutementDeLaCompetition(1));
        }

        [Fact]
        public void UnJourJoueLeMatchDeLUtilisateurEtLesAutresPuisLaCarriereSauvegardeeSeRechargeEtContinue()
        {
            carriere.Charger("Jour");
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT SUM(victoires + defaites) FROM DYN_classement_classique"));

            MatchJoue match = Program.JouerUnJour();

            // The user's match is played to its end and saved with its box score: every player's points add up to his team's
            Assert.NotNull(match);
            Assert.Equal(MatchJoue.CONSTANTE_MATCH_TERMINE, match.EtatDuMatch);
            Assert.Contains(Partie_Memoire.Equipe_id, new[] { match.ObjetMatch.EquipeHome, match.ObjetMatch.EquipeAway });
            Assert.Equal(1, match.ObjetMatch.IdCompetition);
            // The league's rules give free throws from a team's fifth non-shooting foul
            Assert.Equal(new byte[] { 5, 5 }, new[] { match.Score.ReglesDuMatch.NombreFautesCollectivesPour2Lancers, match.Score.ReglesDuMatch.NombreFautesCollectivesPour1Lancer });
            int home = match.Score.GetPointsHome(), away = match.Score.GetPointsAway();
            Assert.NotEqual(home, away);
            Assert.Equal((long)home, BaseDeTest.Nombre("SELECT home_score FROM DYN_resultat WHERE id_match = " + match.ObjetMatch.IdMatch));
            Assert.Equal((long)away, BaseDeTest.Nombre("SELECT away_score FROM DYN_resultat WHERE id_match = " + match.ObjetMatch.IdMatch));
            Assert.Equal((long)home, BaseDeTest.Nombre("SELECT SUM(points) FROM DYN_stat WHERE match_id = " + match.ObjetMatch.IdMatch + " AND id_equipe = " + match.ObjetMatch.EquipeHome));
            Assert.Equal(home, match.Equipes[0].Joueurs.Sum(j => j.Stats.Points));
            // Every match up to that day has its result, friendlies included; the standings rank the clubs by their wins
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_calendrier WHERE match_id NOT IN (SELECT id_match FROM DYN_resultat) AND date < "
                + LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(2016, 8, 2))));
            Assert.Equal(new long[] { 1, 1, 1, 1 }, Enumerable.Range(1, 4).Select(e => BaseDeTest.Nombre("SELECT victoires + defaites FROM DYN_classement_classique WHERE id_equipe = " + e)));
            Assert.Equal(2L, BaseDeTest.Nombre("SELECT SUM(victoires) FROM DYN_classement_classique"));
            Assert.Equal(BaseDeTest.Nombre("SELECT MAX(victoires) FROM DYN_classement_classique"), BaseDeTest.Nombre("SELECT victoires FROM DYN_classement_classique WHERE position = 1"));

            // Saved, the career loads again at its date and goes on
            Connexion_Bdd.SauvegarderPartie();
            long resultats = BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_resultat");
            long victoires = BaseDeTest.Nombre("SELECT victoires FROM DYN_classement_classique WHERE id_equipe = 1");
            Assert.True(Program.ChargerCarriere("Jour"));
            Assert.Equal(new DateTime(2016, 8, 2), Partie_Memoire.DateActuelle.Date);
            Assert.Equal(1, Partie_Memoire.Equipe_id);
            Assert.Equal(victoires, BaseDeTest.Nombre("SELECT victoires FROM DYN_classement_classique WHERE id_equipe = 1"));
            Assert.NotNull(Program.JouerUnJour());
            Assert.Equal(resultats + 2, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_resultat"));
            Assert.False(Program.ChargerCarriere("Absente"));
        }

        [Fact]
        public void ApresLaFinDeSaisonLaSuivanteCommenceAvecSesEffectifsEtSonCalendrier()
        {
            carriere.Charger("Saison");
            // The teams came back from their holidays a day after the game began, a month before the championship
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT SUM(vacances) FROM DYN_equipe WHERE id_equipe > 0"));
            BaseDeTest.JouerJusquAu(new DateTime(2016, 8, 12));
            // The days of the season's end: renewals (26 June), end of season (30 June), contracts ending and the
            // new season's calendar (1 July)
            Date_SVC.MiseAJourDeLaDate(new DateTime(2017, 6, 20));
            BaseDeTest.JouerJusquAu(new DateTime(2017, 7, 1));

            // The clubs run by the game kept players whose contracts ended by renewing them; the user's club keeps
            // those signed beyond 2017; no club is left without a team
            Assert.True(BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_contrat WHERE accepte = 0 AND id_equipe > 1 AND debut_annee = 2017") > 0);
            Assert.Equal(8L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_joueur WHERE team_id = 1"));
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_equipe e WHERE id_equipe > 0 AND (SELECT COUNT(*) FROM DYN_joueur WHERE team_id = e.id_equipe) < 8"));
            // Each club begins the new season with the budget its season earned
            Assert.Equal(4L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_budget WHERE id_equipe > 0 AND budget_actuel = budget_init"));
            // No club of the example has a youth team: the season's youth step tells of no youth player leaving
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_email WHERE type IN (118, 119)"));
            // The new season's championship: four legs of three rounds from August 2017
            Assert.Equal(24L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_calendrier WHERE id_competition = 1 AND type_competition = 0 AND date >= "
                + LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(2017, 8, 1))));
        }
    }
}
