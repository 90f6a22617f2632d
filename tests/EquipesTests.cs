using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO;
using LibDAO.Equipes;
using LibDAO.Equipes.Clubs;
using LibDAO.Equipes.Staffs;
using LibDAO.Matchs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Matchs;
using LibMETIER.Messagerie;
using Xunit;

namespace Tests
{
    public class EquipesTests
    {
        [Fact]
        public void UnEmailBloqueLaSimulationJusquASaReponseEtUnImportantJusquASaLecture()
        {
            BaseDeTest.CreerPartie();
            DateTime date = new DateTime(2021, 3, 1);
            Messagerie_DAO messagerie = new Messagerie_DAO();
            messagerie.envoyerEmail(date, "Fédération", "Sélection", 10005, "", 50001, 0, 0, 0, 0, 0, 0, 0);
            messagerie.envoyerEmail(date, "Dirigeant", "Fin de contrat", 5016, "", 7, 0, 0, 0, 0, 0, 0, 0);
            messagerie.envoyerEmail(date.AddDays(-90), "Dirigeant", "Prime", 79, "12", 3, 0, 0, 0, 0, 0, 0, 0);

            List<MessageEmail> bloquants = Messagerie_DAO.RechercherLesMessagesQuiStoppentLaSimulation(true, true);
            Assert.Equal(2, bloquants.Count);
            MessageEmail selection = Assert.Single(bloquants.OfType<MessageEmailBloquant>());
            MessageEmail contrat = Assert.Single(bloquants.OfType<MessageEmailImportant>());
            Assert.Equal(50001, selection.Info2);

            messagerie.UpdateInteractionEmail(selection.Id, true);
            messagerie.UpdateLuEmail(contrat.Id, 1);
            Assert.Equal(0, Messagerie_DAO.RechercherLeNombreDeMessagesQuiBloquentLaSimulation());
            Assert.Empty(Messagerie_DAO.RechercherLesMessagesQuiStoppentLaSimulation(true, true));

            contrat.Info9 = 1;
            Messagerie_DAO.UpdateArgsEmail(contrat);
            Assert.Equal(1, Messagerie_DAO.RechercherLesMessagesParTypeEtInfo2(5016, 7).Single().Info9);

            messagerie.supprimerEmails(date.AddDays(-60));
            Assert.Equal(2, Messagerie_DAO.RechercherTousLesEmails().Count);
        }

        [Fact]
        public void LeBudgetEtLaBanqueDUnClubSeSuiventMoisParMois()
        {
            BaseDeTest.CreerPartie("INSERT INTO DYN_equipe (id_equipe, nom_equipe, nom_court_equipe, championnat_id, budget, masse_salariale) VALUES (3, 'Club', 'Club', 1, 900, 400);");
            Assert.Equal(new[] { 900, 400 }, Budget_DAO.RechercheBugdetFromDYNEquipe(3));

            Budget budget = new Budget(3) { Budget_init = 1000, Budget_actuel = 1000, Masse_salariale = 430, Sponsor = 450 };
            Budget_DAO.InsererUnObjectBudget(budget);
            budget.Budget_actuel -= 250;
            Budget_DAO.UpdateUnObjectBudget(budget);
            Budget_DAO.MiseAJourDYNEquipeETDYNBudget(3, budget.Budget_actuel, budget.Masse_salariale);
            Assert.Equal(750, Budget_DAO.RechercheBudgetActuelByEquipe(3));
            Assert.Equal(1000, Budget_DAO.RechercheBudgetInitByEquipe(3));
            Assert.Equal(new[] { 750, 430 }, Budget_DAO.RechercheBugdetFromDYNEquipe(3));

            Budget_DAO.InsertionBudgetMensuel(new BudgetMois(3, 1000, 1, 2021));
            Budget_DAO.InsertionBudgetMensuel(new BudgetMois(3, 800, 2, 2021));
            Budget_DAO.InsertionBudgetMensuel(new BudgetMois(3, 750, 2, 2021));
            Assert.Equal(new[] { 1000, 750 }, Budget_DAO.RechercherTousLesBudgetsMensuelsDUneEquipe(3).Select(u => u.Budget));

            Banque_DAO.addTransactionBancaire(new Banque(3, 13, 120, 5, 2, 2021, false, 44));
            Banque_DAO.addTransactionBancaire(new Banque(3, 3, -300, 28, 2, 2021, false, 9));
            Banque_DAO.addTransactionBancaire(new Banque(3, 3, -300, 28, 3, 2021, false, 9));
            Assert.Equal(-180, Banque_DAO.RechercheTransactionsBancairesMensuelNonPayeeByIdEquipe(3, 2, 2021).Sum(u => u.Prix));
            Banque_DAO.ValidationTransactionBancaireDuMoisByEquipe(3, 2, 2021);
            Assert.Empty(Banque_DAO.RechercheTransactionsBancairesMensuelNonPayeeByIdEquipe(3, 2, 2021));
            Assert.Equal(44, Banque_DAO.RechercheToutesTransactionsBancairesPositivesByIdEquipe(3, true).Single().Complement);
            Assert.Equal(2, Banque_DAO.RechercheToutesTransactionsBancairesPositivesByIdEquipe(3, false).Count);
        }

        [Fact]
        public void LeStaffDUnClubSeRelitAvecSesMembres()
        {
            BaseDeTest.CreerPartie();
            DateTime date = new DateTime(2021, 7, 1);
            Scout scout1 = new Scout(40, 0, 0, date, "Nom1", "Prenom1", 1, 2, 1980, 0, 5, 0, 0, 1, 1, 1, 0);
            Scout scout2 = new Scout(75, 0, 0, date, "Nom2", "Prenom2", 1, 2, 1985, 0, 5, 0, 1, 1, 1, 1, 0);
            Kine kine = new Kine(50, 0, 0, date, "Nom3", "Prenom3", 1, 2, 1975, 0, 5, 0, 0, 1, 1, 1, 2);
            Staff_DAO.InsererScout(scout1);
            Staff_DAO.InsererScout(scout2);
            Staff_DAO.InsererKine(kine);

            Staff staff = new Staff(3) { Scout1 = scout1, Scout2 = scout2, KineObjet = kine };
            scout2.EquipeId = 3;
            scout2.SalaireMensuel = 7500;
            scout2.IdPaysVisite = 12;
            Staff_DAO.UpdateScoutEquipe(scout2);
            Staff_DAO.InsererObjetStaff(staff);

            Staff relu = Staff_DAO.RechercheObjetStaffByIdEquipe(3, date);
            Assert.Equal(scout2.Id, relu.GetMeilleurScout().IdScout);
            Assert.Equal(7500, relu.Scout2.SalaireMensuel);
            Assert.Equal(12, relu.Scout2.IdPaysVisite);
            Assert.Equal(36, relu.Scout2.Age);
            Assert.Equal("Prenom3 Nom3", relu.KineObjet.NomComplet);
            Assert.Null(relu.Entraineur);

            Staff_DAO.RetourPaysPourUnScout(scout2.Id);
            Assert.Equal(-1, Staff_DAO.RechercherScoutParId(scout2.Id, date).IdPaysVisite);
        }

        [Fact]
        public void LesResultatsDUneEquipeDonnentSaSerieEnCours()
        {
            BaseDeTest.CreerPartie(
                "INSERT INTO DYN_calendrier (match_id, date, equipe_home, equipe_away, id_competition, pays_id, type_competition) VALUES" +
                " (1, 100, 3, 4, 1, 0, 1), (2, 200, 5, 3, 1, 0, 1), (3, 300, 3, 6, 1, 0, 1), (4, 400, 7, 3, 1, 0, 1), (5, 500, 3, 8, 2, 0, 1);");
            Matchs_DAO.InsererResultat(new ResultatMatch(1, 80, 70, 0, 10, 0, null));
            Matchs_DAO.InsererResultat(new ResultatMatch(2, 90, 70, 0, 20, 0, null));
            Matchs_DAO.InsererResultat(new ResultatMatch(3, 75, 77, 0, 0, 2, null));
            Matchs_DAO.InsererResultat(new ResultatMatch(4, 62, 61, 0, 1, 0, null));
            Matchs_DAO.InsererResultat(new ResultatMatch(5, 50, 99, 0, 0, 49, null));

            Assert.Equal(-3, Equipe_DAO.SerieEnCours(1, 3, 1, 0));
            Assert.Equal(1, Equipe_DAO.SerieEnCours(1, 7, 1, 0));
            Assert.Equal(new[] { 90, 70 }, Matchs_DAO.RechercherResultatMatch(2));
            Assert.Equal(0, Matchs_DAO.RechercherCountResultat(6));
        }
    }
}
