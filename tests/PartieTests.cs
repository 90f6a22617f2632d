using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO;
using LibDAO.Joueurs;
using LibDAO.Statistiques;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Tutoriels;
using LibMETIER.Dates;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Statistiques;
using LibSVC;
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
        public void LesBlessuresDUnJoueurSEcriventPuisSeRelisentLaPlusRecenteDAbord()
        {
            BaseDeTest.CreerPartie("INSERT INTO STA_blessure VALUES (1, 'Entorse', 5, 15), (2, 'Fracture', 40, 90);"
                + "INSERT INTO DYN_joueur (joueur_id, blesse) VALUES (7, 0);");
            Blessures_Memoire.InitialiserListeBlessures(Blessures_DAO.RechercherToutesLesBlessures());
            Blessure entorse = Blessures_Memoire.Blessures[0], fracture = Blessures_Memoire.Blessures[1];
            Assert.Equal(new[] { 5, 15, 40, 90 }, new[] { entorse.JourMini, entorse.JourMax, fracture.JourMini, fracture.JourMax });

            Assert.Null(Blessures_DAO.RechercherDerniereBlessureDuJoueur(7));
            Blessures_DAO.AjouterBlessureHistorique(new BlessureHistorique(7, new DateTime(2020, 9, 1), 10, entorse));
            Blessures_DAO.AjouterBlessureHistorique(new BlessureHistorique(7, new DateTime(2021, 1, 10), 60, fracture));
            Blessures_DAO.UpdateBlessureJoueur(7, 1);

            BlessureHistorique derniere = Blessures_DAO.RechercherDerniereBlessureDuJoueur(7);
            Assert.Equal(2, derniere.IdBlessure);
            Assert.Equal(new DateTime(2021, 3, 11), derniere.DateFinBlessure);
            Assert.Equal(new short[] { 60, 10 }, Blessures_DAO.RechercherToutesLesBlessuresDuJoueur(7).Select(u => u.DureeBlessure));
            Assert.Equal(1L, BaseDeTest.Valeur("SELECT blesse FROM DYN_joueur WHERE joueur_id = 7"));
        }
    }
}
