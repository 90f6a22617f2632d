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
    }
}
