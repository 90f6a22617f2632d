using System;
using System.IO;
using System.Linq;
using Jeu;
using LibMEMOIRE.Partie;
using LibSVC;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Careers made by the start on the example base with a MELTANIA league (44) added: the sixteen clubs that the shipped
    /// schedule names, its regular season, its conference playoffs and its final
    /// </summary>
    public class MeltaniaTests
    {
        /// <summary>
        /// League 44, the user's, with its regular season of the given class: the example's clubs copied four times as clubs
        /// 5 to 20 (West 5 to 12, East 13 to 20) with their arenas, coaches, players and contracts; the playoffs take 8 clubs a conference
        /// </summary>
        private static string Ligue44(string saison)
        {
            string lignes = "UPDATE DYN_championnat SET peut_etre_jouable = 0;" + DraftTests.Ligue(44, "peut_etre_jouable = 1")
                + "UPDATE STA_competition_phases SET type_classement = 3, nombre_equipe_total = 16, nombre_equipes_qualifiees = 8, classe_phase = '" + saison + "' WHERE id = 2;"
                + "INSERT INTO STA_conference_championnat VALUES (1, 44, 'East', 1, 8), (2, 44, 'West', 1, 8); INSERT INTO STA_division_championnat VALUES (1, 44, 1, 'East'), (2, 44, 2, 'West');";
            for (int k = 1; k <= 4; k++)
                lignes += DraftTests.Copie("DYN_salle", "id_salle <= 4", "id_salle = id_salle + " + 4 * k)
                    + DraftTests.Copie("DYN_equipe", "id_equipe BETWEEN 1 AND 4", "id_equipe = id_equipe + " + 4 * k + ", id_salle = id_salle + " + 4 * k + ", championnat_id = 44, conference = "
                        + (6 - k) / 2 + ", division = " + (6 - k) / 2)
                    + DraftTests.Copie("DYN_coach", "id_coach <= 4", "id_coach = id_coach + " + 4 * k + ", equipe_id = equipe_id + " + 4 * k)
                    + DraftTests.Copie("DYN_joueur", "joueur_id <= 48", "joueur_id = joueur_id + " + 100 * k + ", team_id = team_id + " + 4 * k)
                    + DraftTests.Copie("DYN_contrat", "id_joueur <= 48", "id = id + " + 100 * k + ", id_joueur = id_joueur + " + 100 * k + ", id_equipe = id_equipe + " + 4 * k);
            return lignes;
        }

        /// <summary>SQL giving the players of a club one level in the attributes that decide a match</summary>
        private static string Niveau(int equipe, int note)
        {
            return "UPDATE DYN_joueur SET " + string.Join(", ", new[] { "3_points", "2_points", "lancer_franc", "tir_interieur", "penetration", "passe", "defense_int", "defense_ext",
                "interception", "contre", "rebond_def", "rebond_off", "collectif" }.Select(a => "attribut_" + a + " = " + note)) + " WHERE team_id = " + equipe + ";";
        }

        [Theory]
        [InlineData("PhaseSaisonReguliereMELTANIA")]
        [InlineData("PhaseSaisonReguliereMELTANIA90s")]
        public void LaSaisonReguliereSeJoueDuCalendrierLivre(string saison)
        {
            // The program started from another folder than its own, as the README's start does
            string dossier = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Path.GetTempPath());
            DraftTests.NouvelleCarriere(Ligue44(saison));
            Directory.SetCurrentDirectory(dossier);

            // The shipped schedule, read at the career's start: each of the 16 clubs meets each other home and away, one
            // day after another from 26 October; its first day is played
            Assert.Equal(240L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_calendrier WHERE id_phase = 2 AND date BETWEEN 1477440000 AND 1480032000"));
            Date_SVC.MiseAJourDeLaDate(new DateTime(2016, 10, 26));
            Program.JouerUnJour();
            Assert.Equal(8L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_resultat JOIN DYN_calendrier ON match_id = id_match WHERE id_phase = 2"));
        }

        [Fact]
        public void LeMieuxClasseDeLaSaisonRecoitLePremierMatchDeChaqueSerieEtDeLaFinale()
        {
            // The conference playoffs (phase 3) and the final (phase 4) of the conference champions; club 13, first of the East,
            // gets players of the best level and club 5 (the user's), first of the West, of the lowest
            DraftTests.NouvelleCarriere(Ligue44("PhaseSaisonReguliereMELTANIA")
                + "INSERT INTO STA_competition_phases VALUES (3, 44, 1, '', '', 1, 0, 2, 2, 2, 1, 7, 0, 16, 0, 0, 0, 0, 0, 0, 0, 0, 2, 0, 1, 1, 0, 0, 7, 0, 'PhasePlayoffsMELTANIA'),"
                + " (4, 44, 2, '', '', 1, 0, 2, 2, 2, 1, 7, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 1, 1, 0, 0, 7, 0, 'PhaseFinaleMELTANIA');"
                + "INSERT INTO STA_competition_phase_brackets VALUES (4, 0, 0, 1, 80, 1, 0, 0, 1, 0, 0, 0, 1, 1, 0, 0), (4, 0, 0, 2, 80, 1, 0, 0, 1, 0, 0, 0, 0, 2, 0, 0);"
                + Niveau(13, 20) + Niveau(5, 5));

            // From the eve of the regular season's end, its games left unplayed (its places those of its start, clubs 13 and 5 first
            // of their conferences), to the final's first game
            Date_SVC.MiseAJourDeLaDate(new DateTime(2016, 11, 25));
            while (BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_resultat JOIN DYN_calendrier ON match_id = id_match WHERE id_phase = 4") == 0 && Partie_Memoire.DateActuelle.Month != 2)
                Program.JouerUnJour();

            // Each series of the three rounds and the final has its first game at the club placed better in the regular season
            string series = "FROM DYN_playoff_correspondance p JOIN DYN_calendrier c ON c.match_id = p.id_match WHERE p.match_nb = 1";
            string place = "(SELECT position_conference FROM DYN_classement_conference WHERE id_phase = 2 AND id_equipe = c.equipe_{0})";
            Assert.Equal(15L, BaseDeTest.Nombre("SELECT COUNT(*) " + series));
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) " + series + " AND " + string.Format(place, "home") + " > " + string.Format(place, "away")));
        }
    }
}
