using System;
using System.IO;
using System.Linq;
using Jeu;
using LibBDD;
using LibMEMOIRE.Partie;
using LibMETIER.Joueurs;
using LibMETIER.Calendrier;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibSVC.Messageries;
using LibSVC.Options;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibSVC.Tactiques;
using LibMEMOIRE.Options;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A career of the example whose league has playoffs after its regular season (the four clubs, one leg each round),
    /// played through July and saved on the eve of the league's first day
    /// </summary>
    public class CarriereAvecPlayoffs : CarriereALaVeilleDuChampionnat
    {
        public CarriereAvecPlayoffs() : base("Playoffs", "UPDATE STA_competition_phases SET nombre_equipes_qualifiees = 4 WHERE id = 1;"
            + "INSERT INTO STA_competition_phases VALUES (2, 1, 1, '', '', 1, 0, 2, 2, 2, 1, 1, 0, 4, 0, 0, 0, 0, 0, 0, 0, 0, 4, 0, 1, 1, 0, 0, 1, 0, 'PhasePlayoffs');")
        {
        }
    }

    /// <summary>
    /// Seasons, match days and the start, played as the program plays them
    /// </summary>
    public class SaisonsTests : IClassFixture<CarriereAvecPlayoffs>
    {
        private readonly CarriereAvecPlayoffs carriere;

        public SaisonsTests(CarriereAvecPlayoffs carriere)
        {
            this.carriere = carriere;
        }

        [Fact]
        public void LaSecondeSaisonEnregistreLaPhaseDeSonChampionnat()
        {
            carriere.Charger("Phase");
            // The days of the season's end (which empties the phases) and of the new calendar, then the second season's
            // regular season, from 7 to 18 August 2017: it ends three days later and its playoffs are drawn
            Date_SVC.MiseAJourDeLaDate(new DateTime(2017, 6, 25));
            BaseDeTest.JouerJusquAu(new DateTime(2017, 7, 1));
            Date_SVC.MiseAJourDeLaDate(new DateTime(2017, 8, 6));
            BaseDeTest.JouerJusquAu(new DateTime(2017, 8, 21));

            Assert.Equal(1, Competitions_SVC.RechercherAvancementDeLaCompetition(1));
        }

        [Fact]
        public void LesMatchsDuChampionnatNeComptentPasLesAmicaux()
        {
            carriere.Charger("Amicaux");
            BaseDeTest.JouerJusquAu(new DateTime(2016, 8, 23));
            const string matchsDuChampionnat = " JOIN DYN_calendrier c ON c.match_id = s.match_id WHERE c.id_competition = 1 AND c.type_competition <> 2 AND ";

            // July holds only friendlies: no player of the month for it
            Assert.DoesNotContain(RecompensesJoueur_SVC.RechercherToutesLesRecompenses(1, 2), u => u.Mois == 7);
            // The teams' averages over the league's games
            double points = Convert.ToDouble(BaseDeTest.Valeur("SELECT 1.0 * SUM(s.points) / COUNT(DISTINCT s.match_id) FROM DYN_stat s" + matchsDuChampionnat + "s.id_equipe = 1"));
            Assert.Equal(points, Statistiques_SVC.RechercherLesStatsdeLaCompetition(1).Single(u => u.Id_equipe == 1).Points, 6);
            // The season award's message counts the player's league games
            var recompense = RecompensesJoueur_SVC.RechercherToutesLesRecompenses(1, 3).First();
            object matchs = BaseDeTest.Valeur("SELECT COUNT(*) FROM DYN_stat s" + matchsDuChampionnat + "s.id_joueur = " + recompense.Id_joueur);
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(recompense.Id_joueur);
            Assert.Contains(matchs + " games, ", string.Concat(Messagerie_SVC.RechercherDescriptionRecompense(joueur, recompense, Partie_Memoire.DateActuelle).Select(u => u.Text)));
        }

        [Fact]
        public void UnForfaitDuMatchDeLUtilisateurLaisseLeClassementDansLOrdre()
        {
            // The user's club has four players left
            carriere.Charger("Forfait", "UPDATE DYN_joueur SET team_id = 0 WHERE team_id = 1 AND joueur_id > 4");
            Program.JouerUnJour();
            Program.JouerUnJour();

            var classement = Classements_SVC.RechercherLesClassementsClassiques(1, 2016, 1).OrderBy(u => u.Position).ToList();
            Assert.Equal(2L, BaseDeTest.Valeur("SELECT defaites FROM DYN_classement_classique WHERE id_equipe = 1"));
            Assert.Equal(classement.Select(u => u.Points).OrderByDescending(u => u), classement.Select(u => u.Points));
        }

        [Fact]
        public void UnClubQuiNAPlusCinqJoueursAptesPendantSonMatchLePerdParForfait()
        {
            // The user's match of the day, set up as the start sets it up (Program.JouerLeMatch)
            carriere.Charger("ForfaitEnMatch");
            CalendrierMatch cm = Calendrier_SVC.RechercherMatchParDateEtEquipe(Partie_Memoire.DateActuelle, 1).Single();
            Tactiques_SVC.CreerComposition(cm.EquipeHome == 1 ? cm.EquipeAway : cm.EquipeHome, cm, true);
            MatchJoue match = new MatchJoue(cm, false);
            Assert.True(Matchs_SVC.CreateMatchJoue(match, cm, 1, Tactiques_SVC.CreerComposition(1, cm, true)));

            // All but four of the opponent's players are hurt during it: the engine ends it as his forfeit
            int adversaire = cm.EquipeHome == 1 ? 1 : 0;
            foreach (JoueurMatchJoue joueur in match.Equipes[adversaire].Joueurs.Skip(4))
                joueur.Blesse = 2;
            while (match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE && match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME
                && match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY)
                match.SimulerUnTick(1, true);
            Matchs_SVC.FinMatch(match);

            // It is stored so: 30-0 for the user's club, whatever the score when it stopped
            Assert.Equal(adversaire == 0 ? MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME : MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY, match.EtatDuMatch);
            Assert.Equal(adversaire == 0 ? 0L : 30L, BaseDeTest.Valeur("SELECT home_score FROM DYN_resultat WHERE id_match = " + cm.IdMatch));
            Assert.Equal(adversaire == 0 ? 30L : 0L, BaseDeTest.Valeur("SELECT away_score FROM DYN_resultat WHERE id_match = " + cm.IdMatch));
        }

        [Fact]
        public void UnForfaitPendantLeMatchDeLUtilisateurNeDonneNiInterviewNiFeuilleDeMatch()
        {
            // Each foul sends its player off: a side of the user's match soon has fewer than five players
            carriere.Charger("ForfaitEnJeu", "UPDATE STA_competition_regles SET faute_max = 1");
            CalendrierMatch cm = Calendrier_SVC.RechercherMatchParDateEtEquipe(Partie_Memoire.DateActuelle, 1).Single();

            // The start hands nothing on, as for a forfeit before the match; the match is stored as the forfeit
            Assert.Null(Program.JouerUnJour());
            Assert.Equal(30L, BaseDeTest.Nombre("SELECT home_score + away_score FROM DYN_resultat WHERE id_match = " + cm.IdMatch));
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_interview WHERE id_match = " + cm.IdMatch));
        }

        [Fact]
        public void UneCarriereAbsenteNeLaissePasDeSauvegardeVide()
        {
            Program.Lancer(carriere.Dossier, new string[0]);
            Assert.False(Program.ChargerCarriere("Absente"));
            Assert.False(File.Exists(Path.Combine(carriere.Dossier, "Database", "Absente.pbmsave")));
        }

        [Fact]
        public void LEchelleDesNotesEtLOrdreDesMatchsTiennentApresUnRedemarrage()
        {
            string dossier = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Program.Lancer(dossier, new string[0]);
            Options_Memoire.Params.TYPE_ECHELLE_NOTES = 1;
            Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS = 1;
            Options_SVC.CreerFichierParametre();
            Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES = 1;
            ResultatMatch.type_affichage = 0;

            Program.Lancer(dossier, new string[0]);

            Assert.Equal(5.0, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);
            Assert.Equal(1, ResultatMatch.type_affichage);
            Program.Lancer(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), new string[0]);
        }
    }
}
