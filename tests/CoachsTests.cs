using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jeu;
using LibBDD;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibSVC.Coachs;
using LibSVC.Contrats;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Equipes;
using LibSVC.Partie;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The coaches of the clubs and national teams of a career made by the start, as it goes on and after a reload
    /// </summary>
    public class CoachsTests
    {
        [Fact]
        public void LaSelectionDeLUtilisateurJoueSesMatchsDeCoupeApresUnRechargement()
        {
            // The base has a free coach of the second country, whom its national team hires; the user chose national team 1 as well.
            // The day before its gathering he calls up twelve players and three reserves among those its screen lists, then the
            // career is saved and loaded again
            SelectionsTests.BaseAvecUneCoupeDeSelections();
            BaseDeTest.Ligne("DYN_coach", "id_coach", 5, "nom", "Other", "prenom", "Oscar", "nationalite", 2, "jour_naissance", 1, "mois_naissance", 1, "annee_naissance", 1970);
            Connexion_Bdd.SauvegarderPartie();
            Program.NouvelleCarriere("Selectionneur", 50001);
            BaseDeTest.JouerJusquAu(new DateTime(2016, 8, 15));
            EquipeNationale equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(50001);
            List<Joueur> joueurs = EquipesNationales_SVC.RechercherTousLesJoueursSelectionnables(equipe).Where(u => EquipesNationales_SVC.LeJoueurPeutIlEtreSelectionne(u, equipe)).Take(15).ToList();
            for (int i = 0; i < joueurs.Count; i++)
                EquipesNationales_SVC.AjouterUnJoueurALaSelection(joueurs[i].EtatCivil.IdJoueur, (byte)(i < 12 ? 0 : 1), equipe);
            Connexion_Bdd.SauvegarderPartie();
            Assert.True(Program.ChargerCarriere("Selectionneur"));
            BaseDeTest.JouerJusquAu(new DateTime(2016, 9, 7));

            // Its two cup matches are played, by the players he called up
            Assert.Equal(2L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_resultat JOIN DYN_calendrier ON match_id = id_match WHERE id_competition = 10000"));
            string stats = "SELECT COUNT(*) FROM DYN_stat s JOIN DYN_calendrier c ON c.match_id = s.match_id WHERE c.id_competition = 10000 AND s.id_equipe = 50001";
            Assert.True(BaseDeTest.Nombre(stats) > 0);
            Assert.Equal(BaseDeTest.Nombre(stats), BaseDeTest.Nombre(stats + " AND s.id_joueur IN (SELECT id_joueur FROM DYN_selection WHERE id_equipe = 50001)"));
        }

        [Fact]
        public void UneSelectionQuiLePrendPlusTardResteCelleDeLUtilisateurApresUnRechargement()
        {
            // The user coaches national team 1 until 15 July; national team 2, which has no coach, offers him to follow on, and he accepts
            SelectionsTests.BaseAvecUneCoupeDeSelections();
            Program.NouvelleCarriere("Succession", 50001);
            Coach coach = Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id);
            coach.ContratInternational.Fin_jour = 15;
            coach.ContratInternational.Fin_mois = 7;
            coach.ContratInternational.Fin_annee = 2016;
            Contrats_SVC.PersistContratCoach(coach.ContratInternational);
            ContratCoachInternational offre = new ContratCoachInternational(coach.IdCoach, 50002, Partie_Memoire.DateActuelle, new DateTime(2018, 7, 1), 2000, 2, Partie_Memoire.DateActuelle, 0);
            Contrats_SVC.PersistContratCoach(offre);
            Contrats_SVC.AccepterContratCoachNonLibre(coach.IdCoach, new ContratChoixCoachInternational(offre));
            BaseDeTest.JouerJusquAu(new DateTime(2016, 7, 17));

            // Once it has started, the career is saved and loaded again: he still coaches national team 2
            Connexion_Bdd.SauvegarderPartie();
            Assert.True(Program.ChargerCarriere("Succession"));
            Assert.Equal(50002, Partie_Memoire.EquipeNationaleId);
            Assert.Equal(Partie_Memoire.Coach_id, EquipesNationales_SVC.RechercherEquipeNationaleParId(50002).CoachId);
        }

        [Fact]
        public void LeClubQuiALicencieLUtilisateurEngageUnCoachApresUnRechargement()
        {
            // Club 1 fires the user, who asks in the game's settings to be offered no club job; the career is saved and loaded again
            Program.Lancer(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), new string[0]);
            Program.NouvelleCarriere("Licencie");
            Contrats_SVC.LicencierCoach(Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id), 1);
            Partie_Memoire.IgnorerOffresClubs = true;
            ParametresPartie_SVC.MettreAJourTousLesParametres();
            Connexion_Bdd.SauvegarderPartie();
            Assert.True(Program.ChargerCarriere("Licencie"));
            for (int jour = 0; jour < 12; jour++)
                Program.JouerUnJour();

            Assert.Equal(1L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_coach WHERE equipe_id = 1"));
        }

        [Fact]
        public void LeMatchDeLUtilisateurContreUnClubSansCoachSeJoueEtSEnregistre()
        {
            // The base's coaches of clubs 1 and 3 have retired: club 3 has no coach and finds no free one to hire
            Program.Lancer(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), new string[0]);
            Connexion_Bdd.MettreString(Connexion_Bdd.BASE_PAR_DEFAUT);
            BaseDeTest.Valeur("UPDATE DYN_coach SET equipe_id = 0, retraite = 1 WHERE id_coach IN (1, 3)");
            Connexion_Bdd.SauvegarderPartie();
            Program.NouvelleCarriere("SansCoach");
            BaseDeTest.JouerJusquAu(new DateTime(2016, 8, 3));

            // The user's matches against club 3 so far (the championship's first round among them) have their results
            string matchs = "SELECT COUNT(*) FROM DYN_calendrier WHERE 1 IN (equipe_home, equipe_away) AND 3 IN (equipe_home, equipe_away) AND date < "
                + LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(Partie_Memoire.DateActuelle);
            Assert.True(BaseDeTest.Nombre(matchs) > 0);
            Assert.Equal(BaseDeTest.Nombre(matchs), BaseDeTest.Nombre(matchs + " AND match_id IN (SELECT id_match FROM DYN_resultat)"));
        }
    }
}
