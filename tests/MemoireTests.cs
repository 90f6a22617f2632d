/*
 * Exercises the static in-memory bookkeeping of competitions. A ranking request is flagged per
 * competition and cleared once done, and championship days awaiting rewards are stored without
 * duplicates and removed once rewarded. A second test seeds the shared random source and checks
 * that a random international competition is drawn only among the active ones.
 */
using System;
using System.Collections.Generic;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Nationales;
using Xunit;

namespace Tests
{
    public class MemoireTests
    {
        [Fact]
        public void UnClassementDemandeSeFaitUneFoisEtUneJourneeNEstRecompenseeQuUneFois()
        {
            // The bookkeeping is static and shared, so it is reset before competitions 3 and 8 are
            // registered.
            Competitions_Memoire.InitialiserClassementsAFaire();
            Competitions_Memoire.AjouterChampionnat(3);
            Competitions_Memoire.AjouterChampionnat(8);

            Competitions_Memoire.DemanderAFaireLeClassement(8);
            Assert.True(Competitions_Memoire.DoitOnFaireLeClassementDeCetteCompetition(8));
            // A request for 8 leaves 3 unflagged.
            Assert.False(Competitions_Memoire.DoitOnFaireLeClassementDeCetteCompetition(3));
            Competitions_Memoire.LeClassementAEteFait(8);
            Assert.False(Competitions_Memoire.DoitOnFaireLeClassementDeCetteCompetition(8));

            Competitions_Memoire.SetJourneeChampionnat(8, 5, 2);
            // The repeated call with the same arguments adds nothing, so only days 5 and 6 remain.
            Competitions_Memoire.SetJourneeChampionnat(8, 5, 2);
            Competitions_Memoire.SetJourneeChampionnat(8, 6, 2);
            Assert.Equal(2, Competitions_Memoire.RechercherLesJourneesPhaseChampionnat(8).Count);
            Assert.Empty(Competitions_Memoire.RechercherLesJourneesPhaseChampionnat(3));
            // Rewarding day 5 removes just that entry.
            Competitions_Memoire.SetRecompensesFaites(8, 5, 2);
            CompetitionJourneeARecompenser reste = Assert.Single(Competitions_Memoire.RechercherLesJourneesPhaseChampionnat(8));
            Assert.Equal(6, reste.Journee);
        }

        [Fact]
        public void UneCompetitionInternationaleAuHasardEstUneCompetitionActive()
        {
            // Seeding the shared generator makes the draws repeatable.
            Partie_Memoire.random = new Random(1);
            CompetitionsNationales_Memoire.ListeCompetitionsInternationales = new List<CompetitionInternationale>
            {
                new CompetitionInternationale { Id = 11 },
                new CompetitionInternationale { Id = 12, IsActive = true },
                new CompetitionInternationale { Id = 13 }
            };

            for (int i = 0; i < 20; i++)
            {
                // Only 12 is active, so each of the 20 draws must land on it.
                Assert.Equal(12, CompetitionsNationales_Memoire.RechercherCompetitionAuHasard());
            }
        }
    }
}
