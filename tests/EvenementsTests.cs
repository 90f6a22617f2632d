/*
 * Tests that start one game action through a service and then let the simulated days answer it.
 * They cover transfer and loan offers, a coach's application, stand works, an arena enlargement
 * request, contract renewals in a simulated league, a career started after a mod, and champion
 * bonuses. They share a loaded career through a class fixture: each test loads a named copy with
 * `Charger`, optionally applies an SQL change, calls a service, advances with
 * `Program.JouerUnJour`, then counts emails by type or subject in `DYN_email`.
 */
using System;
using Jeu;
using LibBDD;
using LibDAO.Contrats;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Salle;
using LibSVC;
using LibSVC.Coachs;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What a screen starts with one call of the services (an offer, an application, works, a request to the board) and
    /// the days then answer; the renewals of a simulated league; a new career after a mod's
    /// </summary>
    public class EvenementsTests : IClassFixture<CarriereALaVeilleDuChampionnat>
    {
        /// <summary>
        /// A single fixture instance is shared by every test of this class, and each test loads its
        /// own named career from it.
        /// </summary>
        private readonly CarriereALaVeilleDuChampionnat carriere;

        public EvenementsTests(CarriereALaVeilleDuChampionnat carriere)
        {
            this.carriere = carriere;
        }

        /// <summary>
        /// Advances the game one day per call of `Program.JouerUnJour`, so pending events are
        /// processed as in normal play.
        /// </summary>
        private static void Jouer(int jours)
        {
            for (int i = 0; i < jours; i++)
                Program.JouerUnJour();
        }

        /// <summary>
        /// Counts emails matching a raw SQL condition appended to the query, so callers pass a
        /// valid `WHERE` fragment.
        /// </summary>
        private static long Messages(string condition)
        {
            return BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_email WHERE " + condition);
        }

        [Fact]
        public void UneOffreDeTransfertSousLaValeurDuJoueurEstRefuseeParSonClub()
        {
            carriere.Charger("Transfert");
            // The first player of club 2 is the target of club 1's offer.
            int joueur = EquipesClubs_SVC.RechercherEquipeParId(2).ListeJoueurs[0];
            Transfert_SVC.UpdateObjetTransfert(new Transfert(joueur, 1, 2, 1, Partie_Memoire.DateActuelle));
            // A week of play gives club 2 time to answer. The offer is then gone from club 1's
            // sent list, and one type 40 email reports the result.
            Jouer(7);
            Assert.Empty(Transfert_SVC.RechercherToutesLesOffresDeTransfertEnvoyeesParLEquipe(1));
            Assert.Equal(1L, Messages("type = 40"));
        }

        [Fact]
        public void UneOffreDePretEstAccepteeOuRefuseeParLeClubDuJoueur()
        {
            carriere.Charger("Pret");
            int joueur = EquipesClubs_SVC.RechercherEquipeParId(3).ListeJoueurs[0];
            Pret_SVC.InsertOrUpdate(new Pret(joueur, 1, 3, Partie_Memoire.DateActuelle.AddMonths(5)));
            Jouer(7);
            Assert.Empty(Pret_SVC.RechercherToutesLesOffresDePretEnvoyees(1));
            // The answer is random, so either outcome passes: the player is now on loan to club 1,
            // or one type 39 email reports the refusal.
            Assert.True(Pret_SVC.IsJoueurPrete(1, joueur) || Messages("type = 39") == 1);
        }

        [Fact]
        public void LaCandidatureDuCoachAUnClubQuiAUnCoachEstRefusee()
        {
            carriere.Charger("Candidature");
            Coachs_SVC.PostulerPourUneEquipe(Partie_Memoire.Coach_id, 2);
            // Club 2 already has a coach, so the application is refused with one type 91 email.
            // The pending application event is consumed and not left in `DYN_evenement`.
            Jouer(5);
            Assert.Equal(1L, Messages("type = 91"));
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_evenement WHERE fonction = 'envoyer_postulation'"));
        }

        [Fact]
        public void DesTravauxSurUneTribuneFinissentAvecSaNouvelleCapacite()
        {
            carriere.Charger("Travaux");
            Salle_SVC.LancerDesTravaux(1, 1, "nord", 5000, 3, 2);
            // The stand is marked as under works as soon as they are launched.
            Assert.True(EquipesClubs_SVC.RechercherEquipeParId(1).Salle.getEtatTravauxTribune(1, "nord"));
            Jouer(3);
            // The arena is re-read into a new `SalleXML` so the check uses the saved state and not
            // the object in memory.
            SalleXML salle = new SalleXML(1, EquipesClubs_SVC.RechercherEquipeParId(1).IdSalle);
            Assert.Equal(5000, salle.getTribuneCapacite(1, "nord"));
            Assert.False(salle.getEtatTravauxTribune(1, "nord"));
            Assert.Equal(1L, Messages("type = 139"));
        }

        [Fact]
        public void UneNouvelleTribuneAjouteSesPlacesALaSalleMemeApresUnRechargement()
        {
            carriere.Charger("Tribune");
            SalleXML salle = EquipesClubs_SVC.RechercherEquipeParId(2).Salle;
            int places = salle.getTribuneCapaciteTotale();
            // The north stand of level 2 does not exist yet, and its total capacity is noted
            // before construction.
            Assert.False(salle.getEtatConstructionTribune(2, "nord"));
            Salle_SVC.LancerDesTravaux(2, 2, "nord", 2000, 1, 2);
            Jouer(3);
            // The game is saved and the career reloaded, so the new stand, its comfort of 1 and
            // its 2000 extra seats must survive the reload.
            LibBDD.Connexion_Bdd.SauvegarderPartie();
            Assert.True(Program.ChargerCarriere("Tribune"));

            salle = EquipesClubs_SVC.RechercherEquipeParId(2).Salle;
            Assert.True(salle.getEtatConstructionTribune(2, "nord"));
            Assert.Equal(1, salle.getTribuneConfort(2, "nord"));
            Assert.Equal(places + 2000, salle.getTribuneCapaciteTotale());
        }

        [Fact]
        public void LesDirigeantsRepondentAUneDemandeDAgrandissementDeLaSalle()
        {
            carriere.Charger("Agrandissement");
            // `int.MaxValue` is beyond any budget, and 0 is the request the board can decide on.
            // Each request must get exactly one answer within a week.
            Salle_SVC.DemanderAgrandissementSalle(1, int.MaxValue);
            Salle_SVC.DemanderAgrandissementSalle(1, 0);
            Jouer(7);
            // The budget can't pay for the first; the second is approved (the arena goes into works) or refused
            Assert.Equal(1L, Messages("sujet = '" + Localisation.GetStringFromResources("SUJET_MESSAGE_AGRANDISSEMENT_SALLE_BUDGET_INSUFFISANT") + "'"));
            Assert.Equal(1L, Messages("sujet IN ('" + Localisation.GetStringFromResources("SUJET_MESSAGE_AGRANDISSEMENT_SALLE_ACCEPTE") + "', '"
                + Localisation.GetStringFromResources("SUJET_MESSAGE_AGRANDISSEMENT_SALLE_REFUSE") + "')"));
        }

        [Fact]
        public void LesProlongationsDesClubsDUnChampionnatSimuleOntLeurReponse()
        {
            // Championship 1 is switched to simulated so its clubs handle renewals without the
            // player.
            carriere.Charger("Prolongations", "UPDATE DYN_championnat SET joue = 0 WHERE id = 1");
            // On 26 June 2017, the first day creates pending contracts (`accepte` = 2), and the
            // next day answers every one of them.
            Date_SVC.MiseAJourDeLaDate(new DateTime(2017, 6, 26));
            Program.JouerUnJour();
            Assert.True(BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_contrat WHERE accepte = 2") > 0);
            Program.JouerUnJour();
            Assert.Equal(0L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_contrat WHERE accepte = 2"));
        }

        [Fact]
        public void UneNouvelleCarriereApresCelleDUnModNAPasDeMod()
        {
            carriere.Charger("AvecMod", "UPDATE DYN_param_partie SET path_mod_associe = 'Mods/Hoop', id_mod_associe = 'Hoop Mod'");
            // The loaded career carries the mod's id. The new career must clear both the in-memory
            // mod folder and the saved mod columns.
            Assert.Equal("Hoop Mod", Partie_Memoire.ID_MOD);
            Program.NouvelleCarriere("SansMod");
            Assert.Equal("", Partie_Memoire.PATH_FOLDER_MODDING);
            Assert.Equal("", BaseDeTest.Valeur("SELECT path_mod_associe || id_mod_associe FROM DYN_param_partie"));
        }

        /// <summary>A champion with a player out of contract does not stop the other champions' bonuses</summary>
        [Fact]
        public void UnChampionAvecUnJoueurSansContratNEmpechePasLesPrimesDesAutresChampions()
        {
            DateTime d = new DateTime(2021, 7, 10);
            ContratsTests.Monde(() =>
            {
                // Player 20 belongs to club 3 with no contract. Player 21 belongs to club 4 with a
                // contract whose 7000 is the bonus club 4 is expected to pay.
                ContratsTests.Joueur(20, 3, 1996);
                ContratsTests.Joueur(21, 4, 1996);
                Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(21, 4, 0, d, d.AddYears(2), 3000, false, false, 0, 0, 0, 0, d, 0, 7000, 0, 0, false, false));
                foreach (int equipe in new[] { 3, 4 })
                {
                    BaseDeTest.Ligne("DYN_contrat_coach", "id_coach", equipe, "id_equipe", equipe);
                    // Both clubs finished first in 2021, each in the competition numbered like the
                    // club, and each has a coach contract.
                    BaseDeTest.Ligne("DYN_classement_final", "id_competition", equipe, "id_equipe", equipe, "position", 1, "annee", 2021);
                }
            });
            int budget = Budgets_SVC.GetBudgetActuelByIdEquipe(4);
            Evenements_SVC.DonnerPrimes();
            // Club 4 still pays its 7000 even though club 3's champion player has no contract.
            Assert.Equal(budget - 7000, Budgets_SVC.GetBudgetActuelByIdEquipe(4));
            // The connection is reset so the shared career fixture is not left pointing at this
            // test's database.
            Connexion_Bdd.resetCurrentSQLiteConnection();
        }
    }
}
