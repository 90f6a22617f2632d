/*
 * Drives the match engine from hand-built teams, in both its simulated form (whole games drawn
 * from a seeded generator) and its played form (actions and ticks on a court with pathfinding,
 * referees and set plays). Helpers build a one-row schedule entry from in-memory SQLite, players
 * with uniform ratings, full rosters, and set plays in which the point guard passes to a chosen
 * shooter. The tests then check several things: box scores add up, whole matches reach their end
 * with nothing written to standard error, and fouls, substitutions, shot-clock ends, blocks and
 * the XML round trip of a set play behave as asserted.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Simule;
using LibMETIER.Statistiques;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Defense;
using LibTRANSVERSE.Classes;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The engine writes its faults to the standard error: these tests read it, so they run alone.
    /// </summary>
    [CollectionDefinition("Moteur", DisableParallelization = true)]
    public class CollectionMoteur { }

    /// <summary>
    /// Joins the collection that runs without parallelism, since one test swaps the process-wide
    /// Console.Error.
    /// </summary>
    [Collection("Moteur")]
    public class MetierMoteurTests
    {
        /// <summary>
        /// An empty concrete subclass, so a match can carry a competition without loading one.
        /// </summary>
        private class CompetitionDeTest : Competition { }

        /// <summary>
        /// CalendrierMatch is built from a data reader, so an in-memory SQLite query yields a
        /// single row with the columns it reads: match 1, home club 10, away club 20, day 1, and
        /// zero for the rest.
        /// </summary>
        private static CalendrierMatch CreerCalendrier()
        {
            using (var connexion = new SQLiteConnection("Data Source=:memory:"))
            {
                connexion.Open();
                using (var lecteur = new SQLiteCommand("SELECT 1 AS match_id, 0 AS id_competition, 10 AS equipe_home, 20 AS equipe_away, 0 AS id_salle, 0 AS date, 0 AS pays_id, 0 AS type_competition, 1 AS journee, 0 AS id_phase, 0 AS cote_home, 0 AS cote_away, 0 AS archives, 0 AS groupe", connexion).ExecuteReader())
                {
                    lecteur.Read();
                    // The object is built while the reader and connection are still open; both are
                    // disposed right after.
                    return new CalendrierMatch(lecteur);
                }
            }
        }

        private static Joueur CreerJoueur(int id, int equipe, double note)
        {
            Joueur joueur = new Joueur();
            joueur.EtatCivil.IdJoueur = id;
            joueur.EtatCivil.IdEquipe = equipe;
            joueur.EtatCivil.Age = 25;
            // Heights spread from 185 to 205 cm by id: id 1003 gives 1003 % 5 = 3, so 200 cm.
            joueur.EtatCivil.Taille = (short)(185 + id % 5 * 5);
            for (byte i = 0; i < 26; i++)
                joueur.Attributs.UpdateAttribut(i, note);
            // The average is worked out only once every attribute is set.
            joueur.CalculerMoyenneJoueur(true);
            return joueur;
        }

        private static EquipeMatchJoue CreerEquipeJouee(MatchJoue match, CalendrierMatch cm, int id, byte rang)
        {
            EquipeMatchJoue equipe = new EquipeMatchJoue(new Equipe { IdEquipe = id }, new Coach(), match);
            equipe.RangEquipe = rang;
            // Rank 0 wears blue and rank 1 red, both with white as second colour.
            equipe.CouleurMaillot = rang == 0 ? UnityEngine.Color.blue : UnityEngine.Color.red;
            equipe.CouleurMaillot2 = UnityEngine.Color.white;
            equipe.Joueurs = new List<JoueurMatchJoue>();
            // A full roster of 12: with 10 a team runs out of players with fouls left now and then.
            for (int i = 0; i < 12; i++)
            {
                int idJoueur = id * 100 + i;
                // The first five get 30 (the bench 10) and slots 1 to 5; the bench all share slot
                // 6.
                var compo = new CompositionEquipe(id, idJoueur, i < 5 ? 30 : 10, 0, (byte)(i < 5 ? i + 1 : 6), 0);
                // The flag is 1 for the five starters and 0 for the bench.
                var joueur = new JoueurMatchJoue(CreerJoueur(idJoueur, id, 13), (byte)(i < 5 ? 1 : 0), equipe, cm, compo);
                joueur.InitEnervement();
                equipe.AjouterJoueur(joueur);
            }
            // NbJoueur is taken from the list once all twelve players are added.
            equipe.NbJoueur = equipe.Joueurs.Count;
            equipe.DureePossession = 1;
            equipe.Pressing = 74;
            equipe.DistanceTirs = 50;
            equipe.TypeDefense = 0;
            for (int i = 0; i < 5; i++)
                equipe.Joueurs[i].DefenseurPoste = i + 1;
            foreach (var joueur in equipe.Joueurs)
                joueur.ChangerDAgressivite(equipe.Pressing, 0, true, true);
            // The team average is taken once the roster and settings are final.
            equipe.CalculerMoyenne();
            return equipe;
        }

        private static ObjectifARealiser Objectif(FondamentalBasket element)
        {
            return new ObjectifARealiser { ElementDESystemeAAccomplir = element };
        }

        /// <summary>
        /// A set play: everyone takes a spot, the point guard (1) passes to the shooter, who shoots.
        /// </summary>
        internal static Systeme CreerSysteme(int id, int defense, int tireur, bool troisPoints)
        {
            Systeme systeme = new Systeme { IdSysteme = id, Nom = "s" + id, TypeDeDefense = defense, Protection = 1 };
            var sequences = systeme.ListeSequencesSysteme.ObjectifsJoueurs;
            // places[p-1] is player p's spot; only player 2's spot moves, to x 7.5 when
            // troisPoints is set and to 5.5 otherwise.
            Position[] places = { new Position(8.5, 7.5), new Position(troisPoints ? 7.5 : 5.5, 2.5), new Position(7, 12.5), new Position(3, 4), new Position(3, 11) };
            // The same guid on the pass and on its reception pairs the two.
            string guid = Guid.NewGuid().ToString();
            sequences[1].Add(Objectif(new DeplacementOffensifAvecBallon { PositionAAtteindre = places[0], VitesseDeDeplacement = 2 }));
            for (int p = 2; p <= 5; p++)
                sequences[p].Add(Objectif(new DeplacementOffensifSansBallon { PositionAAtteindre = places[p - 1], VitesseDeDeplacement = 2 }));
            // Timing: the point guard reaches his spot, waits strictly 1500 ms, passes and waits
            // 3000 ms; the shooter waits 1500 ms, receives and shoots; the other three wait 4000
            // ms.
            sequences[1].Add(Objectif(new AttendreAvecBallon { DureeAttenteEnMs = 1500, IsAttenteStricte = true }));
            sequences[1].Add(Objectif(new Passe { DestinatairePasse = tireur, GuidPasse = guid, TypePasse = 0 }));
            sequences[1].Add(Objectif(new AttendreSansBallon { DureeAttenteEnMs = 3000 }));
            sequences[tireur].Add(Objectif(new AttendreSansBallon { DureeAttenteEnMs = 1500 }));
            sequences[tireur].Add(Objectif(new ReceptionPasse { ExpediteurPasse = 1, GuidPasse = guid, TypePasse = 0 }));
            sequences[tireur].Add(Objectif(new Tir()));
            for (int p = 2; p <= 5; p++)
                if (p != tireur)
                    sequences[p].Add(Objectif(new AttendreSansBallon { DureeAttenteEnMs = 4000 }));
            // Loading is finalised before the end type is worked out; the XML test repeats this
            // order.
            systeme.FinaliserLeChargementDuSysteme();
            systeme.CalculerTypeDeFin();
            return systeme;
        }

        private static MatchJoue CreerMatchJoue(bool simule)
        {
            CalendrierMatch cm = CreerCalendrier();
            // The flag is the test's rapide: in fast mode the moves are skipped.
            MatchJoue match = new MatchJoue(cm, simule);
            match.Equipes = new EquipeMatchJoue[2];
            match.Equipes[0] = CreerEquipeJouee(match, cm, 10, 0);
            match.Equipes[1] = CreerEquipeJouee(match, cm, 20, 1);
            match.UserId = 10;
            match.Salle = new SalleMatch(null, match);
            match.Salle.EtatSalleObjet.ChoisirFondSalle();
            match.CompetitionDuMatch = new CompetitionDeTest();
            match.SetTailleTerrain();
            match.Score.SetRegles(new ReglesCompetition(0), 0, 0);
            match.EquipeQuiJoueADomicile = 0;
            match.InitializePathFinders();
            match.Systemes = new List<Systeme>();
            int id = 1;
            // Four defence types times shooters 2 to 5 give 16 plays with ids 1 to 16; shooters 2
            // and 4 get troisPoints.
            foreach (int defense in new[] { 0, 2, 3, 4 })
                for (int tireur = 2; tireur <= 5; tireur++)
                    match.Systemes.Add(CreerSysteme(id++, defense, tireur, tireur % 2 == 0));
            match.CoefficientsPourBorner.InitialiserLesCoefficients();
            match.SetAutorisationsJoueurs();
            // One referee per the rules' count, numbered from 0.
            for (int i = 0; i < match.Score.ReglesDuMatch.NombreArbitres; i++)
                match.Arbitres.Add(new ArbitreMatch((byte)i, new Personne()));
            // Kit colours are checked last, once both teams are in place.
            match.VerifierMaillot();
            return match;
        }

        /// <summary>
        /// Simulated match: ten players a side, starters rated 13 and bench 11, with a seeded
        /// generator so that each seed replays the same game.
        /// </summary>
        private static MatchSimule CreerMatchSimule(int graine, ReglesCompetition regles)
        {
            CalendrierMatch cm = CreerCalendrier();
            MatchSimule match = new MatchSimule(cm, regles, new Random(graine), 0);
            match.CompetitionDuMatch = new CompetitionDeTest();
            match.Equipes = new[] { 10, 20 }.Select(id =>
            {
                EquipeMatchSimule equipe = new EquipeMatchSimule(new Equipe { IdEquipe = id }, new Coach(), cm);
                for (int i = 0; i < 10; i++)
                {
                    var compo = new CompositionEquipe(id, id * 100 + i, 0, 0, (byte)(i < 5 ? i + 1 : 6), 0);
                    // The simulated player is attached to its composition before the composition
                    // is added to the team.
                    compo.JoueurObjetMatch = new JoueurMatchSimule(CreerJoueur(id * 100 + i, id, i < 5 ? 13 : 11), 1, compo, cm);
                    equipe.AjouterJoueur(compo, cm);
                }
                equipe.NbJoueur = equipe.Joueurs.Count;
                equipe.CalculerMoyenne();
                return equipe;
            }).ToArray();
            return match;
        }

        /// <summary>
        /// Points are 2 a basket, 3 a three and 1 a free throw; the players' lines add up to the team's.
        /// </summary>
        private static void VerifierFeuilleDeMatch(StatistiquesEquipe equipe, IEnumerable<StatistiquesJoueur> joueurs, int points, long tempsDeJeuAttenduMs, long toleranceMs)
        {
            Assert.Equal(points, equipe.Points);
            Assert.Equal(points, joueurs.Sum(s => s.Points));
            // For example, 30 baskets including 6 threes, plus 12 free throws: 2 × 24 + 3 × 6 + 12
            // = 78.
            Assert.Equal(points, 2 * (equipe.TirsReussis - equipe.TroisPtsReussi) + 3 * equipe.TroisPtsReussi + equipe.LfReussis);
            Assert.Equal(equipe.TirsReussis, joueurs.Sum(s => s.TirsReussis));
            Assert.Equal(equipe.Rebonds, joueurs.Sum(s => s.Rebonds));
            Assert.True(equipe.TirsReussis <= equipe.TirsTentes && equipe.TroisPtsReussi <= equipe.TroisPtsTente && equipe.LfReussis <= equipe.LfTentes);
            // Five players are on the floor at all times, so the summed playing time of a side
            // comes to five times the game length, within the tolerance.
            Assert.InRange(joueurs.Sum(s => s.TempsDeJeu), tempsDeJeuAttenduMs - toleranceMs, tempsDeJeuAttenduMs + toleranceMs);
        }

        [Fact]
        public void UnMatchSimuleDonneUnVainqueurEtDesFeuillesDeMatchQuiTombentJuste()
        {
            // Ten seeds, each one a different game.
            for (int graine = 0; graine < 10; graine++)
            {
                ReglesCompetition regles = new ReglesCompetition(0);
                MatchSimule match = CreerMatchSimule(graine, regles);

                match.SimulerMatch(0);
                match.TrouverStatPrelim();
                // Scores come first, then preliminary and individual stats, which the box-score
                // checks read.
                match.StatIndiv();

                Assert.NotEqual(match.ScoreHome, match.ScoreAway);
                // A simulated game here has at most one extra period.
                Assert.InRange(match.ScoresParQT.Count, regles.NbQuartTemps, regles.NbQuartTemps + 1);
                Assert.Equal(match.ScoreHome, match.ScoresParQT.Sum(q => q.ScoreHome));
                Assert.Equal(match.ScoreAway, match.ScoresParQT.Sum(q => q.ScoreAway));
                // Game length in ms: with, say, four quarters of 10 minutes and one extra period
                // of 5, this gives (40 + 5) × 60000 = 2,700,000.
                long dureeMs = (regles.NbQuartTemps * regles.QuartTempsDuree + (match.ScoresParQT.Count - regles.NbQuartTemps) * regles.DureeProlongation) * 60000L;
                int[] points = { match.ScoreHome, match.ScoreAway };
                for (int e = 0; e < 2; e++)
                    VerifierFeuilleDeMatch(match.Equipes[e].Stats, match.Equipes[e].Joueurs.Select(c => c.JoueurObjetMatch.Stats), points[e], 5 * dureeMs, 0);
                // Every foul by the home side is a foul drawn by the away side.
                Assert.Equal(match.Equipes[0].Stats.Fautes, match.Equipes[1].Stats.FautesProvoquees);
            }
        }

        /// <summary>
        /// At half time the home side has 40 to 65% of its points, drawn from its quarters, not always the same forced share.
        /// </summary>
        [Fact]
        public void UnMatchSimuleALaMiTempsEntre40Et65PourCentDesPointsSansPartImposee()
        {
            List<int> miTemps = new List<int>(), forcees = new List<int>();
            for (int graine = 0; graine < 5; graine++)
            {
                MatchSimule match = CreerMatchSimule(graine, new ReglesCompetition(0));
                match.SimulerMatch(0);
                miTemps.Add(match.ScoresParQT.Take(2).Sum(q => q.ScoreHome));
                Assert.InRange(miTemps.Last(), 0.40 * match.ScoreHome, 0.65 * match.ScoreHome);
                // The share a fixed 43% rule would give: a score of 90 gives ceil(38.7) = 39.
                forcees.Add((int)Math.Ceiling(0.43 * match.ScoreHome));
            }
            // This fails only if all five half-time totals equal that fixed share.
            Assert.NotEqual(forcees, miTemps);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UnMatchJoueVaJusquAuBoutAvecUnScoreEtDesFeuillesDeMatchQuiTombentJuste(bool rapide)
        {
            // Console.Error is process-wide; it is captured here and restored in finally, even if
            // building or running throws.
            TextWriter erreurDOrigine = Console.Error;
            StringWriter erreurs = new StringWriter();
            Console.SetError(erreurs);
            MatchJoue match;
            try
            {
                match = CreerMatchJoue(rapide);
                // At most 20000 actions, so a match that never ends leaves the loop and fails the
                // assertions below instead of hanging.
                for (int appels = 0; match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE && appels < 20000; appels++)
                    match.SimulerUneAction();
            }
            finally
            {
                Console.SetError(erreurDOrigine);
            }

            // Any fault text written by the engine fails the test.
            Assert.Equal("", erreurs.ToString());
            Assert.Equal(MatchJoue.CONSTANTE_MATCH_TERMINE, match.EtatDuMatch);
            ReglesCompetition regles = match.Score.ReglesDuMatch;
            int home = match.Score.GetPointsHome(), away = match.Score.GetPointsAway();
            Assert.NotEqual(home, away);
            // Both scores must be above 20; the failure message gives the score.
            Assert.True(home > 20 && away > 20, home + "-" + away);

            int prolongations = match.ScoresParQT.Count - regles.NbQuartTemps;
            // There can be between 0 and 5 extra periods.
            Assert.InRange(prolongations, 0, 5);
            Assert.Equal(home, match.ScoresParQT.Sum(q => q.ScoreHome));
            Assert.Equal(away, match.ScoresParQT.Sum(q => q.ScoreAway));

            long dureeMs = (regles.NbQuartTemps * regles.QuartTempsDuree + prolongations * regles.DureeProlongation) * 60000L;
            int[] points = { home, away };
            for (int e = 0; e < 2; e++)
                VerifierFeuilleDeMatch(match.Equipes[e].Stats, match.Equipes[e].Joueurs.Select(j => j.Stats), points[e], 5 * dureeMs, 5 * 1000);

            // Played tick by tick, every player on the floor and every referee has been played up to
            // the ball's last tick (the fast mode skips the moves).
            int tickBallon = match.BallonDuMatch.GetEnCours();
            // More than 1000 ball ticks shows the game was really played out.
            Assert.True(tickBallon > 1000);
            if (rapide)
                return;
            Assert.All(match.Equipes.SelectMany(e => e.Joueurs.Take(5)), j => Assert.Equal(tickBallon, j.GetEnCours()));
            Assert.All(match.Arbitres, a => Assert.Equal(tickBallon, a.GetEnCours()));
        }

        /// <summary>
        /// In a quick match the defender's foul is forced or forbidden on his own side's fouls: a side without a foul
        /// late in a quarter fouls, whatever the fouls of the side with the ball, and the foul counts for its side's limits.
        /// </summary>
        [Fact]
        public void UnMatchRapideBorneLesFautesSurLeCoteQuiDefend()
        {
            MatchJoue match = CreerMatchJoue(true);
            // The side with the ball attacks, and GetEquipeAutre gives the other side.
            byte attaque = match.Score.EquipeQuiPossedeLaBalle, defense = Match.GetEquipeAutre(attaque);
            // Nine fouls go to the attacking side, while the defending side has none.
            for (int i = 0; i < 9; i++)
                match.Score.AjouterStatistiques(attaque, new StatistiquesJoueur(0) { Fautes = 1 });
            // The clock is set inside a running quarter, with the shot clock running.
            match.Score.QuartTempsActuel = 1;
            match.Score.QuartTempsTime = 100000;
            match.Score.Horloge24 = 10000;
            match.Score.IsTempsDefileActuellement = true;
            JoueurMatchJoue attaquant = match.Equipes[attaque].Joueurs[0];
            // The attacker stands at x 21 or x 7, depending on IsDroite.
            attaquant.CurrentPosition = new Position(match.Score.IsDroite ? 21 : 7, 7.5);
            var req = new ReqFaitTonBoulotJoueur { Parent = match, JoueurConcerne = attaquant, RangEquipeDuJoueurConcerne = attaque, RangEquipeAdverse = defense };

            // The defenders' first player is asked, in fast mode, whether he fouls the attacker.
            RepFaitTonBoulotJoueur rep = new FondamentalDefensif().EstCeQueCeJoueurFaitUneFauteRapidement(match.Equipes[defense].Joueurs[0], req, new RepFaitTonBoulotJoueur(attaquant), 0, 10);

            Assert.Equal(defense, Assert.IsType<Faute>(rep.ActionPrecedente).RangEquipeDuJoueurQuiFaitLaFaute);
            // The foul is also logged once among the defending side's last actions used for
            // bounding.
            Assert.Equal(CoefficientLastActionType.FAUTE, match.CoefficientsPourBorner.DernieresActions[defense].Single().Type);
        }

        /// <summary>
        /// In a quick match a defender told to foul an attacker on the floor fouls him: the foul is his side's, from his slot on that attacker's.
        /// </summary>
        [Fact]
        public void UneFauteVoulueEnMatchRapideEstSiffleeAuDefenseurSurLAttaquantVise()
        {
            MatchJoue match = CreerMatchJoue(true);
            // A few actions bring the match into play; the previous action is then cleared so the
            // foul starts afresh.
            for (int appels = 0; appels < 5; appels++)
                match.SimulerUneAction();
            match.ActionPrecedente = null;
            byte attaque = match.Score.EquipeQuiPossedeLaBalle, defense = Match.GetEquipeAutre(attaque);
            var req = new ReqFaitTonBoulotJoueur { Parent = match, JoueurConcerne = match.Equipes[defense].Joueurs[1], RangEquipeDuJoueurConcerne = defense, RangEquipeAdverse = attaque };
            int duree = 0;

            // Attacker index 2 is the target, and defender index 1 acts.
            var rep = (RepFaitTonBoulotJoueur)new FaireUneFaute(match.Equipes[attaque].Joueurs[2].ObjetJoueur.EtatCivil.IdJoueur, attaque).FaisTonBoulotRapidement(req, 0, ref duree);

            Faute faute = Assert.IsType<Faute>(rep.ActionPrecedente);
            Assert.Equal(defense, faute.RangEquipeDuJoueurQuiFaitLaFaute);
            // Slots count from 1: defender index 1 is slot 2 and attacker index 2 is slot 3.
            Assert.Equal(2, faute.JoueurQuiFaitLaFaute);
            Assert.Equal(3, faute.JoueurQuiProvoqueLaFaute);
        }

        /// <summary>
        /// With two starters sent off, the AI queues two different bench players, one for each.
        /// </summary>
        [Fact]
        public void LIARemplaceDeuxExclusParDeuxRemplacantsDifferents()
        {
            MatchJoue match = CreerMatchJoue(false);
            // Two starters of side 1 are sent off.
            match.Equipes[1].Joueurs[0].IsExpulse = true;
            match.Equipes[1].Joueurs[1].IsExpulse = true;

            match.FaireLesChangementsDeLIA(1);

            Assert.Equal(2, match.Score.Changement[1].Count);
            // Item1 differs for each queued change, so no bench player is used twice.
            Assert.Equal(2, match.Score.Changement[1].Select(c => c.Item1).Distinct().Count());
        }

        /// <summary>
        /// After a shot-clock violation the side that gets the ball has its full clock: its throw-in takes the play its coach chose.
        /// </summary>
        [Fact]
        public void ApresLaFinDesSecondesDePossessionLEquipeQuiRecupereLaBalleJoueLeSystemeChoisi()
        {
            MatchJoue match = CreerMatchJoue(false);
            // 200 ticks let the game get under way before the violation is set up.
            for (int tick = 0; tick < 200; tick++)
                match.SimulerUnTick(1);
            Systeme choisi = match.Systemes[0];
            // The user becomes the side without the ball, which gets it after the violation, and
            // his next play is the first system.
            match.UserId = Match.GetEquipeAutre(match.Score.EquipeQuiPossedeLaBalle);
            match.ChoixFuturSysteme = new ProchainSystemeObjet(match.UserId) { IdSysteme = choisi.IdSysteme };
            // The shot clock has run out.
            match.Score.Horloge24 = 0;

            // The violation's end action is applied and the following action is set up.
            new Fin24Secondes(false, match).FaireFinAction().MettreEnPlaceLAction();

            // The choice is consumed and becomes the next play, the very same object.
            Assert.Null(match.ChoixFuturSysteme);
            Assert.Same(choisi, match.ProchainSysteme);
        }

        [Fact]
        public void UnTirContreCompteUneFoisLeTirRateEtLeContre()
        {
            MatchJoue match = CreerMatchJoue(false);
            for (int appels = 0; appels < 30; appels++)
                match.SimulerUneAction();
            byte attaque = match.Score.EquipeQuiPossedeLaBalle, defense = Match.GetEquipeAutre(attaque);
            JoueurMatchJoue tireur = match.Equipes[attaque].Joueurs[0], contreur = match.Equipes[defense].Joueurs[0];
            // Counts are recorded beforehand, so only the block's own increments are checked.
            int tentes = tireur.Stats.TirsTentes, contres = contreur.Stats.Contres, contresEquipe = match.Equipes[defense].Stats.Contres;

            // The blocker is slot 1 of the defence, which is index 0.
            TirContre contre = new TirContre(false, match) { JoueurQuiFaitLeContre = 1, RangEquipeDuJoueurQuiFaitLeContre = defense };
            contre.AjouterStatPending(new StatistiquesPendings { IdJoueur = tireur.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = attaque, Stats = new StatistiquesJoueur(0) { TirsTentes = 1 } });
            contre.AjouterStatPending(new StatistiquesPendings { IdJoueur = contreur.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = defense, Stats = new StatistiquesJoueur(0) { Contres = 1 } });
            // FaireFinAction applies the pending stats: one attempt for the shooter, and one block
            // for the blocker and his side.
            Assert.NotNull(contre.FaireFinAction());

            Assert.Equal(tentes + 1, tireur.Stats.TirsTentes);
            Assert.Equal(contres + 1, contreur.Stats.Contres);
            Assert.Equal(contresEquipe + 1, match.Equipes[defense].Stats.Contres);
        }

        [Fact]
        public void UnSystemeRelitDepuisSonFichierXmlSesSequencesSonTireurEtSonTypeDeFin()
        {
            // Play 7: defence type 2, shooter 4, no three-point spot.
            Systeme systeme = CreerSysteme(7, 2, 4, false);
            XmlSerializer serialiseur = new XmlSerializer(typeof(Systeme));
            StringWriter texte = new StringWriter();
            // The play is serialized to an XML string and read back.
            serialiseur.Serialize(texte, systeme);

            Systeme relu = (Systeme)serialiseur.Deserialize(new StringReader(texte.ToString()));
            // The read object is finalised in the same order as on creation.
            relu.FinaliserLeChargementDuSysteme();
            relu.CalculerTypeDeFin();

            Assert.Equal(systeme.Nom, relu.Nom);
            Assert.Equal(2, relu.TypeDeDefense);
            // After reading, the shooter is 4 and the passer is the point guard, 1.
            Assert.Equal(4, relu.JoueurQuiTire);
            Assert.Equal(1, relu.PosteDuPasseur);
            Assert.Equal(systeme.TypeDeFinDuSysteme, relu.TypeDeFinDuSysteme);
            Assert.Equal(systeme.DureeSystemeBaseEnTicks, relu.DureeSystemeBaseEnTicks);
            // Each of the five sequences keeps its objective types in the same order.
            for (int p = 1; p <= 5; p++)
                Assert.Equal(
                    systeme.ListeSequencesSysteme.ObjectifsJoueurs[p].Select(o => o.ElementDESystemeAAccomplir.GetType()),
                    relu.ListeSequencesSysteme.ObjectifsJoueurs[p].Select(o => o.ElementDESystemeAAccomplir.GetType()));
            // The shooter's sequence still ends on the shot.
            Assert.IsType<Tir>(relu.ListeSequencesSysteme.ObjectifsJoueurs[4].Last().ElementDESystemeAAccomplir);
        }
    }
}
