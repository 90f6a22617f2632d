using System;
using System.Linq;
using LibDAO.Contrats;
using LibDAO.Entrainements;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Contrats;
using LibMETIER.Entrainements;
using Xunit;

namespace Tests
{
    public class ContratsTests
    {
        [Fact]
        public void UnContratArchiveQuitteLesContratsEnCoursEtEmporteLesOffresDuJoueur()
        {
            BaseDeTest.CreerPartie();
            DateTime debut = new DateTime(2020, 7, 1);
            ContratJoueurSimple enCours = new ContratJoueurSimple(7, 3, 0, debut, debut.AddYears(2), 5000, false, false, 0, 0, 0, 0, debut, 0, 0, 0, 0, false, false);
            ContratJoueurEspoir offre = new ContratJoueurEspoir(7, 4, 0, debut.AddYears(1), 800, 0, 0, 0, 2, debut, 0, 2);
            Contrats_DAO.PersistContratJoueur(enCours);
            Contrats_DAO.PersistContratJoueur(offre);

            Assert.NotEqual(enCours.Id, offre.Id);
            Assert.IsType<ContratJoueurEspoir>(Contrats_DAO.RechercherPropositionEquipePourJoueur(7, 4));
            Assert.Equal(5000, Contrats_DAO.RechercherSalaireEnCoursJoueur(7));

            DateTime fin = new DateTime(2021, 3, 15);
            Contrats_DAO.ArchiverTousLesContratsDuJoueur(7, fin);
            Assert.Null(Contrats_DAO.RechercherContratJoueurEnCours(7));
            Assert.Empty(Contrats_DAO.RechercherToutesLesPropositionsContratsJoueur(7));
            Assert.Equal(fin, Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(7, 50).Single().DateFinContrat);
            Assert.Equal(enCours.Id, Contrats_DAO.RechercherDernierContratEffectif(7).Id);
        }

        [Fact]
        public void LesTransfertsPretsEtEchangesDUnJoueurSeRelisentSelonLeurEtat()
        {
            BaseDeTest.CreerPartie();
            DateTime date = new DateTime(2021, 1, 10);
            Transfert ancien = new Transfert(7, 4, 3, 100000, date.AddYears(-1));
            Transfert offre = new Transfert(7, 5, 4, 200000, date);
            Transfert_DAO.UpdateInsertObjetTransfert(ancien);
            Transfert_DAO.ValiderUnTransfert(ancien.Id);
            Transfert_DAO.UpdateInsertObjetTransfert(offre);
            Assert.Equal(offre.Id, Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(7, 5).Id);
            Transfert_DAO.DeleteAllTransfertExceptAncienByIdJoueur(7);
            Assert.Null(Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(7, 5));
            Assert.NotNull(Transfert_DAO.RechercheObjetTransfertById(ancien.Id));

            Pret pret = new Pret(7, 5, 4, date.AddMonths(5));
            Pret_DAO.InsertOrupdate(pret);
            Assert.Null(Pret_DAO.RecherchePretEnCours(7));
            pret.Accepte = 1;
            Pret_DAO.InsertOrupdate(pret);
            Assert.Equal(pret.Id, Pret_DAO.RecherchePretEnCours(7, 5).Id);
            Assert.Null(Pret_DAO.RecherchePretEnCours(7, 4));

            Trade_MELTANIA trade = new Trade_MELTANIA { IdBesoin = 9, Date = date, Idt1 = 3, Idt2 = 4, Etat = EnumTrade_MELTANIA.ATTENTE_SIGNATURE };
            trade.AjouterJoueur(7, 4, 3);
            trade.AjouterJoueur(8, 3, 4);
            trade.AjouterDraft(12, 3, 4);
            Trade_MELTANIA_DAO.AjouterTrade(trade);
            Trade_MELTANIA lu = Trade_MELTANIA_DAO.RechercherTradeParId(trade.Id);
            Assert.Equal(new[] { 7, 8 }, lu.ListeJoueurs.Where(u => u.EstChoix == 0).Select(u => u.Idj));
            Assert.Equal(3, lu.ListeJoueurs.Single(u => u.EstChoix == 1).IdtOrigine);
            lu.Etat = EnumTrade_MELTANIA.REFUSE;
            Trade_MELTANIA_DAO.ModifierEtatTrade(lu);
            Assert.Equal(EnumTrade_MELTANIA.REFUSE, Trade_MELTANIA_DAO.RechercherTradeParId(trade.Id).Etat);
        }

        [Fact]
        public void UnProgrammeDEntrainementSeLitParJourEtUnTypeSeFaitParProfil()
        {
            BaseDeTest.CreerPartie("INSERT INTO STA_profil_joueur (id, attributs_principaux, attributs_secondaires, attributs_tertiaires) VALUES (1, '6;7', '8', '9');");
            DateTime lundi = new DateTime(2021, 3, 1);
            Entrainements_DAO.AjouterEntrainementEquipe(new Entrainement(3));
            Entrainement entrainement = Entrainements_DAO.RechercherEntrainementEquipe(3, lundi);
            entrainement.Intensite = 4;
            Entrainements_DAO.ModifierIntensiteEntrainementEquipe(entrainement);
            Assert.Equal(4, Entrainements_DAO.RechercherEntrainementEquipe(3, lundi).Intensite);
            Assert.Equal(2, Entrainements_DAO.RechercherEntrainementEquipe(3, lundi.AddDays(1)).Intensite);

            EntrainementsIndividuels_DAO.AjouterEntrainementIndividuelJoueur(new EntrainementIndividuel(7, 3) { IDProfil = 1 });
            EntrainementIndividuel individuel = Entrainements_DAO.RechercherEntrainementEquipe(3, lundi).EntrainementsIndividuels.Single();
            Assert.Equal(1, EntrainementsIndividuels_DAO.RechercherInformationsProfil(individuel).RechercherAttribut(7));

            Entrainements_DAO.CreerEntrainementPourChaqueProfil();
            InformationEntrainement type = Entrainements_DAO.RechercherInformationsSurTousLesTypesEntrainements().Single();
            Assert.Equal(new[] { 2f, 1.5f, 1.25f, 0f }, new byte[] { 6, 8, 9, 10 }.Select(u => type.GetCoefficientAttribut(u)));
            Entrainements_DAO.SupprimerEntrainementUtilisantDesProfils();
            Assert.Empty(Entrainements_DAO.RechercherInformationsSurTousLesTypesEntrainements());

            Entrainements_DAO.SupprimerEntrainementEquipe(3);
            Assert.Empty(Entrainements_DAO.RechercherEntrainementEquipe(3, lundi).EntrainementsIndividuels);
        }
    }
}
