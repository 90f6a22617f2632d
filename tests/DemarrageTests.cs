/*
 * Startup and display tests that run the game's Program entry points and capture what they print
 * to the console. Test servers for version metrics and online standings listen on free addresses
 * written to Serveurs before the code under test runs, and they are stopped in finally blocks. The
 * career tests share the CarriereALaVeilleDuChampionnat fixture: each loads a named save, then
 * calls Program.JouerUnJour until the game date passes a set day, and checks the printed lines or
 * the stored newspapers. The last test reads the transparency of the court image built by
 * Terrains_SVC.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Jeu;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Steam;
using LibMETIER.Journal;
using LibMETIER.Matchs.Joue;
using LibMETIER.Online.OffLineStorage;
using LibSVC.Journals;
using LibSVC.Matchs;
using LibSVC.Online;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start's launch (the version check's answer, the online standings), the days it shows (achievements, the weekly
    /// newspaper) and the court that the match screen draws
    /// </summary>
    public class DemarrageTests : IClassFixture<CarriereALaVeilleDuChampionnat>
    {
        /// <summary>
        /// xUnit creates the fixture once and shares it across the class's tests.
        /// </summary>
        private readonly CarriereALaVeilleDuChampionnat carriere;

        public DemarrageTests(CarriereALaVeilleDuChampionnat carriere)
        {
            this.carriere = carriere;
        }

        /// <summary>What the start prints while the action runs</summary>
        private static string Sortie(Action action)
        {
            // Console.Out is restored in finally, so a failing action does not leave the console
            // redirected for later tests.
            TextWriter console = Console.Out;
            StringWriter sortie = new StringWriter();
            Console.SetOut(sortie);
            try { action(); }
            finally { Console.SetOut(console); }
            return sortie.ToString();
        }

        [Fact]
        public void UneCopieQueLeServeurDeLaVersionBloqueSArreteAvantLaCarriereEtDitPourquoi()
        {
            // The address is set before the server starts and before Main runs, so the launch's
            // version check reaches this server.
            Serveurs.ServeurMetriques = BaseDeTest.AdresseLibre();
            MetricsServer.ServeurMetriques serveur = new MetricsServer.ServeurMetriques(Serveurs.ServeurMetriques);
            serveur.Demarrer();
            // A steam_api.dll that is not the game's: Steam_SVC reports the copy cracked, the stand-in answers 2
            string[] steamApi = { "steam_api.dll", Path.Combine(Utils.RechercherLePathDeLApplication(), "steam_api.dll") };
            // A random temporary folder holds no save, so the save checked below can only come
            // from this run.
            string dossier = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                foreach (string fichier in steamApi) File.WriteAllText(fichier, "");
                // A "new" career start returns 1 when the copy is blocked.
                string sortie = Sortie(() => Assert.Equal(1, Program.Main(new[] { "new", "Cp", "3", "--dossier", dossier })));
                Assert.Contains("The version server blocks this copy of the game", sortie);
                // The stop happens before the career is created, so no save file exists.
                Assert.False(File.Exists(Path.Combine(dossier, "Database", "Cp.pbmsave")));
            }
            finally
            {
                // Both files are deleted, and the Steam flag is reset so that later tests compute
                // the Steam state again.
                foreach (string fichier in steamApi) File.Delete(fichier);
                Steam_Memoire.IsJeuSteamCrackedInitialized = false;
                serveur.Arreter();
            }
        }

        [Fact]
        public void UnSuccesGardeHorsLigneArriveAuServeurDesClassementsQuandLUtilisateurSeConnecteApresLeLancement()
        {
            string dossier = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dossier, "Parameters"));
            using (Stream fichier = File.Create(Path.Combine(dossier, "Parameters", "offlineStorage.pbm")))
                new DataContractSerializer(typeof(List<InformationEchouee>), new[] { typeof(AjoutSucces) }).WriteObject(fichier, new List<InformationEchouee> { new AjoutSucces("TRADE") });
            // The launch runs while nothing listens at this address; the server only starts
            // afterwards, so the achievement is still stored offline.
            Serveurs.ServeurClassements = BaseDeTest.AdresseLibre();
            Program.Lancer(dossier, new string[0]);

            OnlineServer.ServeurClassements serveur = new OnlineServer.ServeurClassements(Serveurs.ServeurClassements);
            serveur.Demarrer();
            try
            {
                // Registration and login use empty callbacks, and after login the stored "TRADE"
                // achievement must have reached the server.
                OnlineStandings_SVC.InscrireLUtilisateur("Coach20", "secret", "coach20@exemple.fr", 1, r => { });
                OnlineStandings_SVC.ConnecterLUtilisateur("Coach20", "secret", r => { });
                Assert.Equal(new[] { "TRADE" }, serveur.SuccesRecus);
            }
            finally { serveur.Arreter(); }
        }

        [Fact]
        public void UnSuccesSAnnonceUneFoisSousLeJourDuResultatQuiLeDebloque()
        {
            carriere.Charger("Succes");
            List<MatchJoue> matchs = new List<MatchJoue>();
            // Plays day by day until the date passes 12 August 2016. Some days return null, which
            // the checks below skip. The output is split on \n with \r trimmed, so it works with
            // either line ending.
            string[] lignes = Sortie(() => { while (Partie_Memoire.DateActuelle.Date <= new DateTime(2016, 8, 12)) matchs.Add(Program.JouerUnJour()); }).Split('\n').Select(u => u.TrimEnd('\r')).ToArray();

            List<string> succes = lignes.Where(u => u.StartsWith("  Achievement: ")).ToList();
            // Each achievement line appears only once.
            Assert.Equal(succes.Distinct(), succes);
            // The first win: under the day of the user's first won match
            MatchJoue victoire = matchs.First(m => m != null && (m.UserId == 1 ? -1 : 1) * (m.Score.GetPointsHome() - m.Score.GetPointsAway()) > 0);
            int ligne = Array.IndexOf(lignes, "  Achievement: First win");
            // The nearest "== " day header above the achievement must carry the date of that
            // winning match.
            Assert.Equal("== " + victoire.ObjetMatch.DateDuMatch.ToString("dddd yyyy-MM-dd"), lignes.Take(ligne).Last(u => u.StartsWith("== ")));
        }

        [Fact]
        public void ChaqueMatchEstDansLeJournalDUneSeuleSemaineEtGardeSesInterviews()
        {
            carriere.Charger("Journaux");
            List<MatchJoue> matchs = new List<MatchJoue>();
            string sortie = Sortie(() => { while (Partie_Memoire.DateActuelle.Date <= new DateTime(2016, 8, 14)) matchs.Add(Program.JouerUnJour()); });

            // Each match's four interviews under its box score, then in the newspaper of its own week only
            Assert.Equal(4 * matchs.Count(u => u != null), sortie.Split('\n').Count(u => u.StartsWith("  Interview: ")));
            // All August newspapers for id 1 together hold one article per played match, and each
            // article has four interviews.
            List<Article> articles = Journal_SVC.recupererDatesJournal(1).Where(u => u.Month == 8).SelectMany(u => Journal_SVC.recupererJournal(1, u).articles).ToList();
            Assert.Equal(matchs.Count(u => u != null), articles.Count);
            Assert.All(articles, a => Assert.Equal(4, a.interviews.Count));
        }

        [Fact]
        public void LesLignesDuTerrainSontDansLeCadreDuParquet()
        {
            // A test image is written at the court-lines path and deleted in finally.
            string lignes = LancementTests.ImageBlanche("images/decor/terrain/terrain-lines.png");
            try
            {
                Texture2D terrain = Terrains_SVC.RechercherLeTerrain(false, false);
                Color32[] pixels = terrain.GetPixels32();
                // Pixels are indexed row by row, so 33 × width + 33 is the pixel at (33, 33): the
                // corner pixel must be fully transparent and that pixel fully opaque.
                Assert.Equal(new byte[] { 0, 255 }, new[] { pixels[0].a, pixels[33 * terrain.width + 33].a });
            }
            finally { File.Delete(lignes); }
        }
    }
}
