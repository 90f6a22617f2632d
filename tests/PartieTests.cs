using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO;
using LibDAO.Statistiques;
using LibMETIER.Dates;
using LibMETIER.Statistiques;
using Xunit;

namespace Tests
{
    public class PartieTests
    {
        private static StatistiquesJoueur Stats(short points, short lfTentes, short lfReussis, int tempsMs)
        {
            return new StatistiquesJoueur(0) { Points = points, LfTentes = lfTentes, LfReussis = lfReussis, TempsDeJeu = tempsMs };
        }

        [Fact]
        public void LesStatistiquesDUnJoueurEcritesMatchParMatchSeRelisentDateesPuisSArchiventEnTotaux()
        {
            DateTime j1 = new DateTime(2020, 10, 3), j2 = new DateTime(2020, 10, 10);
            BaseDeTest.CreerPartie("INSERT INTO DYN_calendrier (match_id, date, equipe_home, equipe_away) VALUES (1, " + DateMetier.RechercherNombreSecondesDansLaDate(j1) + ", 10, 20), (2, "
                + DateMetier.RechercherNombreSecondesDansLaDate(j2) + ", 30, 10);");
            Statistiques_DAO dao = new Statistiques_DAO();
            dao.AjouterStatistiqueJoueur(Stats(20, 4, 3, 1800000), 1, 7, 10, 5, 0, 0, 1, 3, false);
            dao.AjouterStatistiqueJoueur(Stats(12, 10, 4, 1500000), 2, 7, 10, 5, 0, 0, 0, 3, false);
            dao.AjouterStatistiqueJoueur(Stats(9, 0, 0, 600000), 2, 8, 10, 5, 0, 0, 1, 3, false);

            List<TupleStatsAndDatePlayer> stats = Statistiques_DAO.RechercherLesStatistiquesDUnJoueur(7).OrderBy(u => u.Item2).ToList();
            Assert.Equal(new[] { j1, j2 }, stats.Select(u => u.Item2));
            Assert.Equal(new[] { 20, 30 }, stats.Select(u => u.Item3));
            Assert.Equal(12, Statistiques_DAO.RechercherLeNombreDePointsMarquesParLeBanc(5, 10));
            Assert.Equal(21, Statistiques_DAO.RechercherLesStatsdeLEquipePourUnMatch(2, 10).Points);

            StatistiquesArchivesJoueur archive = new StatistiquesArchivesJoueur(7, 10, 5, 0, 3);
            stats.ForEach(u => archive.AjouterStatistiques(u.Item1, u.Item2));
            StatistiquesArchivesJoueurs_DAO.InsererStatistiquesArchivesJoueurs(archive).Dispose();
            StatistiquesArchivesJoueur relue = StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueur(7, 2020).Single();
            Assert.Equal(new[] { 2, 32, 14, 7, 3300 }, new[] { relue.NbMatchsJoues, relue.PointsTotalPeriode, relue.LFTentesPeriode, relue.LFReussisPeriode, relue.SecondesPeriode });
            Assert.Equal(new[] { j1, j2 }, new[] { relue.DateDebutPeriode, relue.DateFinPeriode });
        }
    }
}
