using System;
using System.IO;
using Jeu;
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
                    + DraftTests.Copie("DYN_equipe", "id_equipe BETWEEN 1 AND 4", "id_equipe = id_equipe + " + 4 * k + ", id_salle = id_salle + " + 4 * k + ", championnat_id = 44, coach_id = coach_id + "
                        + 4 * k + ", conference = " + (6 - k) / 2 + ", division = " + (6 - k) / 2)
                    + DraftTests.Copie("DYN_coach", "id_coach <= 4", "id_coach = id_coach + " + 4 * k + ", equipe_id = equipe_id + " + 4 * k)
                    + DraftTests.Copie("DYN_joueur", "joueur_id <= 48", "joueur_id = joueur_id + " + 100 * k + ", team_id = team_id + " + 4 * k)
                    + DraftTests.Copie("DYN_contrat", "id_joueur <= 48", "id = id + " + 100 * k + ", id_joueur = id_joueur + " + 100 * k + ", id_equipe = id_equipe + " + 4 * k);
            return lignes;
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
    }
}
