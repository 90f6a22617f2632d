using System;
using System.Collections.Generic;
using System.Linq;
using Jeu;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Contrats;
using LibSVC.Coachs;
using LibSVC.Contrats;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Steam;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The user's career on the example base: his coach's moves between clubs, his trades, his players' training
    /// </summary>
    public class CarriereCoachTests
    {
        [Fact]
        public void UnClubQuiSigneSonCoachRetireSesAutresOffres()
        {
            DraftTests.NouvelleCarriere("");
            Coach utilisateur = Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id);
            // Club 2 fires its coach and offers the post to coach 1, free since the start; the user leaves his club,
            // applies there and gets the club's offer too, which he accepts
            Contrats_SVC.LicencierCoach(Coachs_SVC.RechercherCoachParId(2), 2);
            Coachs_SVC.demissionCoach(utilisateur, 1);
            GestionContrats.EnvoyerContratCoach(5000, 1, 2);
            GestionContrats.EnvoyerContratCoach(5000, utilisateur.IdCoach, 2);
            Contrats_SVC.AccepterContratCoachLibre(utilisateur.IdCoach, new ContratChoixCoachClub(Contrats_SVC.rechercherContratsPendingsCoach(utilisateur.IdCoach).Single()));

            // Coach 1's choice then finds no offer of club 2: the club keeps one coach
            Assert.Empty(Contrats_SVC.rechercherContratsPendingsEquipeParCoach(2));
            GestionContrats.Choisir_contrat_coach(1);
            Assert.Equal(1L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_coach WHERE equipe_id = 2"));
        }

        [Fact]
        public void UnTradeAvecUnChoixDeDraftEnvoieSonMessageEtSaNouvelle()
        {
            // The example's league is the MELTANIA league (44), its clubs with their draft picks
            DraftTests.NouvelleCarriere("UPDATE DYN_championnat SET id = 44; UPDATE DYN_equipe SET championnat_id = 44 WHERE id_equipe > 0; UPDATE STA_competition_regles SET ligue_id = 44;"
                + " UPDATE STA_competition_phases SET id_competition = 44; UPDATE DYN_avancement_championnat SET id_competition = 44;");
            List<string> succes = new List<string>();
            Steam_SVC.Call_Add_Achievement = cle => { succes.Add(cle); return true; };
            // The user's club gives its best player and a pick for club 2's weakest, the other club choosing the next day
            Trade_MELTANIA trade = new Trade_MELTANIA { Date = Partie_Memoire.DateActuelle, Idt1 = 1, Idt2 = 2, Etat = EnumTrade_MELTANIA.ATTENTE_SIGNATURE };
            trade.AjouterJoueur((int)BaseDeTest.Nombre("SELECT joueur_id FROM DYN_joueur WHERE team_id = 2 ORDER BY moyenne LIMIT 1"), 2, 1);
            trade.AjouterJoueur((int)BaseDeTest.Nombre("SELECT joueur_id FROM DYN_joueur WHERE team_id = 1 ORDER BY moyenne DESC LIMIT 1"), 1, 2);
            trade.AjouterDraft((int)BaseDeTest.Nombre("SELECT MIN(id) FROM DYN_draft_pick WHERE idt = 1"), 1, 2);
            ContratMELTANIA_SVC.PersisterUnTrade(trade);
            DateTime jour = Partie_Memoire.DateActuelle;
            Evenements_SVC.AjouterEvenement(0, jour.Day, jour.Month, jour.Year, new ChoisirTrade(), trade.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
            Program.JouerUnJour();

            Assert.Equal(2L, BaseDeTest.Nombre("SELECT idt FROM DYN_draft_pick WHERE id = " + trade.ListeJoueurs[2].IdDraft));
            Assert.Equal(1L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_email WHERE type = 100"));
            Assert.Equal(1L, BaseDeTest.Nombre("SELECT COUNT(*) FROM DYN_information_championnat WHERE type = 29 AND ligue_id = 44"));
            Assert.Contains("TRADE", succes);
        }

        [Fact]
        public void LaPlusLongueBlessureDEntrainementTrouveSonType()
        {
            DraftTests.NouvelleCarriere("");
            // Training draws a serious injury of up to 350 days, and looks for its kind among the base's
            Assert.NotNull(Blessures_SVC.RetournerUneblessure(350));
        }
    }
}
