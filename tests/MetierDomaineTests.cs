/*
 * Checks player, coach and record rules of the domain classes on hand-built objects. It covers a
 * player's average and value, how hidden or discovered ratings are shown, and how morale adds up
 * its factors within bounds. It also covers how personal and team records are set, kept and
 * replaced, and how coach ratings are clamped.
 */
using System;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Records;
using Xunit;

namespace Tests
{
    public class MetierDomaineTests
    {
        /// <summary>
        /// Builds a 27-year-old, 190 cm player whose 26 attributes, indices 0 to 25, all hold the
        /// given rating; the tests compare sexe 0 with ESexe.Femme.
        /// </summary>
        private static Joueur CreerJoueur(double note, byte sexe)
        {
            Joueur joueur = new Joueur();
            joueur.EtatCivil.Sexe = sexe;
            joueur.EtatCivil.Age = 27;
            joueur.EtatCivil.Taille = 190;
            for (byte i = 0; i < 26; i++)
                joueur.Attributs.UpdateAttribut(i, note);
            return joueur;
        }

        [Fact]
        public void LaMoyenneDUnJoueurEstCelleDeSesNotesEtUneJoueuseVautMoinsCher()
        {
            Joueur joueur = CreerJoueur(12, 0);
            joueur.Attributs.UpdateAttribut((byte)ETypeAttribut.Attribut_3_points, 15);
            joueur.CalculerMoyenneJoueur(true);
            // (25 x 12 + 15) / 26, rounded to 2 decimals, in both copies
            Assert.Equal(12.12, joueur.Moyenne);
            Assert.Equal(12.12, joueur.EtatCivil.Moyenne);
            Assert.True(joueur.Valeur > 0);

            Joueur joueuse = CreerJoueur(12, (byte)ESexe.Femme);
            joueuse.Attributs.UpdateAttribut((byte)ETypeAttribut.Attribut_3_points, 15);
            joueuse.CalculerMoyenneJoueur(true);
            // The ratings are the same, so the woman's value is the man's times 0.52, rounded to a
            // whole number: a value of 1000 would give 520.
            Assert.Equal(Math.Round(joueur.Valeur * 0.52, 0), joueuse.Valeur);
        }

        [Fact]
        public void UneNoteCacheeSAfficheAZeroEtUneNoteDecouverteArrondieParDefaut()
        {
            Joueur joueur = CreerJoueur(14.7, 0);
            joueur.CalculerMoyenneJoueur(false);

            // With ratings hidden, both the 3-point rating and the shown average read 0.
            joueur.AffichageNotes = new AfficherNotes(false);
            Assert.Equal(0, joueur.TroisPts);
            Assert.Equal(0, joueur.MoyenneAffichage);

            joueur.AffichageNotes = new AfficherNotes(true);
            // Once shown, the rating 14.7 is cut down to 14, while the average keeps its decimal.
            Assert.Equal(14, joueur.TroisPts);
            Assert.Equal(14.7, joueur.MoyenneAffichage);
        }

        [Fact]
        public void LeMoralPartDe50AjouteLesFacteursPositifsRetireLesNegatifsEtResteEntre0Et100()
        {
            Joueur joueur = CreerJoueur(10, 0);
            DateTime date = new DateTime(2020, 1, 1);
            // With no factor yet, morale sits at its base of 50.
            Assert.Equal(50, joueur.EtatDuJoueur.GetMoralJoueur());

            // a series of 5 wins is worth 10, a friend leaving here 30
            joueur.EtatDuJoueur.ListeFacteursMoral.Add(new FacteurMoralSerieVictoires(1, date, 5, 0, joueur));
            joueur.EtatDuJoueur.ListeFacteursMoral.Add(new FacteurMoralDepartAmi(1, date, 0, 2, date.AddDays(15), 30));
            // 50 + 10 - 30 = 30.
            Assert.Equal(30, joueur.EtatDuJoueur.GetMoralJoueur());

            joueur.EtatDuJoueur.ListeFacteursMoral.Add(new FacteurMoralDepartAmi(1, date, 0, 3, date.AddDays(15), 40));
            // 30 - 40 would give -10, so morale is held at the floor of 0.
            Assert.Equal(0, joueur.EtatDuJoueur.GetMoralJoueur());
        }

        [Fact]
        public void UnRecordNaitDUneValeurPositiveEtNeChangeQuSiOnLeBat()
        {
            RecordsJoueur records = new RecordsJoueur(1, 44, 2);
            DateTime date = new DateTime(2020, 1, 1);

            records.UpdateUnRecord(new StatistiquesJoueur(1, 10, 44, 2) { Points = 0 }, date, 20);
            // A zero performance sets no record, so it stays null.
            Assert.Null(records.RecordPoints);

            records.UpdateUnRecord(new StatistiquesJoueur(1, 10, 44, 2) { Points = 25 }, date, 20);
            // 18 does not beat 25, so the record keeps 25 and the opponent 20 from that game.
            records.UpdateUnRecord(new StatistiquesJoueur(1, 10, 44, 2) { Points = 18 }, date.AddDays(3), 21);
            Assert.Equal(25, records.RecordPoints.Valeur);
            Assert.Equal(20, records.RecordPoints.IdEquipeContre);
            Assert.Equal(StatistiquesRecordJoueur.POINTS, records.RecordPoints.TypeRecord);

            records.UpdateUnRecord(new StatistiquesJoueur(1, 10, 44, 2) { Points = 31 }, date.AddDays(7), 22);
            Assert.Equal(31, records.RecordPoints.Valeur);
            // 31 beats 25, and the record takes the new game's date as well.
            Assert.Equal(date.AddDays(7), records.RecordPoints.Date);
        }

        [Fact]
        public void LesRecordsDUneEquipeGardentLesEgalitesEtRepartentDuMeilleur()
        {
            RecordsEquipe records = new RecordsEquipe(10, 44, 2);
            DateTime date = new DateTime(2020, 1, 1);

            records.UpdateUnRecord(new StatistiquesRecordJoueur(1, 44, 2, StatistiquesRecordJoueur.POINTS, 12, 10, 20, date));
            records.UpdateUnRecord(new StatistiquesRecordJoueur(2, 44, 2, StatistiquesRecordJoueur.POINTS, 12, 10, 21, date));
            records.UpdateUnRecord(new StatistiquesRecordJoueur(3, 44, 2, StatistiquesRecordJoueur.POINTS, 10, 10, 22, date));
            // Two players tied at 12 are both kept; the 10 is below the record and is dropped.
            Assert.Equal(2, records.GetRecordsFromType(StatistiquesRecordJoueur.POINTS).Count);

            records.UpdateUnRecord(new StatistiquesRecordJoueur(4, 44, 2, StatistiquesRecordJoueur.POINTS, 15, 10, 23, date));
            // 15 beats the tie, so both 12s give way to a single new holder, player 4.
            Assert.Single(records.GetRecordsFromType(StatistiquesRecordJoueur.POINTS));
            Assert.Equal(4, records.GetRecordsFromType(StatistiquesRecordJoueur.POINTS)[0].IdJoueur);
        }

        [Fact]
        public void UneNoteDeCoachChangeeParSonTypeResteEntre1Et20()
        {
            // the yearly progression of a coach raises or lowers a rating chosen by its type
            LibMETIER.Coachs.Coach coach = new LibMETIER.Coachs.Coach();
            for (byte type = 0; type <= 8; type++)
            {
                // Every type from 0 to 8 clamps: 21 is stored as 20 and 0.5 as 1.
                coach.SetAttributFromType(type, 21);
                Assert.Equal(20, coach.GetAttributFromType(type));
                coach.SetAttributFromType(type, 0.5);
                Assert.Equal(1, coach.GetAttributFromType(type));
            }
        }
    }
}
