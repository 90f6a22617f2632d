using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Jeu;
using LibMEMOIRE.Partie;
using LibMETIER.Matchs.Joue;
using LibSVC.Achievements;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibSVC.Messageries;
using LibSVC.Scouting;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the start does at its launch and after the user's match, and the art and example data the jobs read
    /// </summary>
    public class LancementTests : IClassFixture<CarriereALaVeilleDuChampionnat>
    {
        private readonly CarriereALaVeilleDuChampionnat carriere;

        public LancementTests(CarriereALaVeilleDuChampionnat carriere)
        {
            this.carriere = carriere;
        }

        private static string Dossier()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        /// <summary>A plain white picture put where the game looks for its art; the caller deletes it</summary>
        internal static string ImageBlanche(string chemin)
        {
            chemin = Path.Combine(Utils.RechercherLePathDeLApplication(), chemin);
            Directory.CreateDirectory(Path.GetDirectoryName(chemin));
            Texture2D image = new Texture2D(4, 4);
            image.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 16).ToArray());
            ImageExtensions.SaveImage(image, chemin);
            return chemin;
        }

        [Fact]
        public void LeLancementLivreLesSuccesQuiSeDebloquentAvecLeurNom()
        {
            Program.Lancer(Dossier(), new string[0]);

            Assert.Contains(Achievements_SVC.RechercherTousLesAchievements(), u => u.Cle == "VICTOIRE_MATCH");
            Assert.Equal("First win", Achievements_SVC.GetNomDeLAchievement("VICTOIRE_MATCH"));
            Assert.Equal("3 seasons", Achievements_SVC.GetNomDeLAchievement("SAISON_3"));
        }

        [Fact]
        public void LeTerrainSeDessineAvecSesLignes()
        {
            string lignes = ImageBlanche("images/decor/terrain/terrain-lines.png");
            try
            {
                Color32 pixel = LibSVC.Matchs.Terrains_SVC.RechercherLeTerrain(false, true).GetPixels32()[0];
                Assert.Equal(new byte[] { 255, 255, 255, 255 }, new[] { pixel.r, pixel.g, pixel.b, pixel.a });
            }
            finally { File.Delete(lignes); }
        }

        [Fact]
        public void LesMatchsDeLUtilisateurOntLeursInterviewsEtLeDimancheLeJournalDeLaSemaine()
        {
            carriere.Charger("Presse");
            List<MatchJoue> matchs = new List<MatchJoue>();
            while (Partie_Memoire.DateActuelle.Date <= new DateTime(2016, 8, 7))
                matchs.Add(Program.JouerUnJour());

            // Each match: its two best players and its two coaches
            Assert.All(matchs.Where(u => u != null), m => Assert.Equal(4L, Convert.ToInt64(BaseDeTest.Valeur("SELECT COUNT(*) FROM DYN_interview WHERE id_match = " + m.ObjetMatch.IdMatch))));
            LibMETIER.Journal.Journal journal = LibSVC.Journals.Journal_SVC.recupererJournal(1, Partie_Memoire.DateActuelle.AddDays(-1));
            Assert.Equal(matchs.Count(u => u != null), journal.articles.Count);
        }

        [Fact]
        public void LaSessionLaCarriereEtLeMatchDeLUtilisateurArriventAuServeurDesMetriques()
        {
            Serveurs.ServeurMetriques = BaseDeTest.AdresseLibre();
            MetricsServer.ServeurMetriques serveur = new MetricsServer.ServeurMetriques(Serveurs.ServeurMetriques);
            serveur.Demarrer();
            try
            {
                Program.Lancer(Dossier(), new string[0]);
                Program.NouvelleCarriere("Metriques");
                while (Program.JouerUnJour() == null) { }

                // Session, its configuration, the new career, the match
                string[] attendus = { "4", "6", "1", "8" };
                for (int i = 0; i < 50 && attendus.Except(Recus(serveur)).Any(); i++)
                    Thread.Sleep(100);
                Assert.Equal(attendus.OrderBy(u => u), Recus(serveur).OrderBy(u => u));
            }
            finally { serveur.Arreter(); }
        }

        private static string[] Recus(MetricsServer.ServeurMetriques serveur)
        {
            lock (serveur.MetriquesRecues) { return serveur.MetriquesRecues.Select(u => u.Key).ToArray(); }
        }

        [Fact]
        public void LExempleDonneAuxVisagesLeurPeauEtAuxClubsUnStaffDontLeScoutTrouveDesJoueurs()
        {
            Program.Lancer(Dossier(), new string[0]);
            // The free staff's fame is drawn at random, and a club hires only a scout of fame near its level (about one
            // draw in five): a fixed draw, so that the base's nine scouts give the clubs one
            Partie_Memoire.random = new System.Random(1);
            Program.NouvelleCarriere("Exemple");
            string peau = ImageBlanche("images/decor/faces/men/skin.png");
            try
            {
                Color32 pixel = Humains_SVC.RechercherLaFaceDeLaPersonne(Joueurs_SVC.RechercherJoueurParId(1)).GetPixels32()[0];
                Assert.True(pixel.r > 0);
            }
            finally { File.Delete(peau); }

            // A year on, the players that the start's scouting reported on can be found again
            Partie_Memoire.DateActuelle = Partie_Memoire.DateActuelle.AddYears(1);
            // The clubs' staff is hired from the free staff drawn at the start: a scout of one of them searches the country
            LibMETIER.Equipes.Staffs.Scout scout = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(1).Select(u => u.StaffObjet?.Scout1).First(u => u != null);
            Scouting_SVC.EnvoyerUnScoutDansUnPays(scout, Pays_SVC.RechercherPaysParId(1), 1, 15, 45, 0, true, true, true, true, true, false, false, 0, 0);
            Scouting_SVC.Nouveau_rapport_observation_pays(Scouting_SVC.RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout(scout.IdScout).Id);
            // The message of a search that found players (132 when it finds nobody)
            Assert.Contains(Messagerie_SVC.RechercherTousLesEmails(), u => u.TypeEmail == 131);
        }
    }
}
