/*
 * Wraps the loan data access and runs each step of a loan's life. A new offer is saved and a
 * ChoisirPret event is scheduled a few days later. Acceptance goes through DebutPret, which
 * rewrites the player's contracts, moves him into the borrowing squad and posts league news and
 * manager mails. FinPret marks the loan expired and posts the matching news. Deadline and refusal
 * handlers remove the 'limite_reponse_pret' events and the loan row. The backend steps catch
 * exceptions and report them to Monitoring, so anything persisted before a failure stays in place.
 */
using System;
using LibMETIER.Equipes.Clubs;
using System.Collections.Generic;
using LibSVC.Evenements;
using LibLOCA;
using LibCONSTANTES.Concurrents;
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using LibSVC.Equipes;
using LibMETIER.Joueurs;
using LibSVC.Design;
using LibMETIER.Contrats;
using LibDAO.Contrats;
using LibSVC.Joueurs;
using LibSVC.Competitions;


namespace LibSVC.Contrats
{
    public class Pret_SVC
    {
        #region variables

        /// <summary>
        /// Prefix of every Monitoring message written by this class, followed by the current method
        /// name.
        /// </summary>
        private const string nomClasse = "Pret_SVC";

        #endregion

        #region méthodes static

        /// <summary>
        /// Looks for the loan proposal that team id_equipe has made for player id_joueur; the
        /// received-side counterpart follows.
        /// </summary>
        public static Pret RecherchePropositionPretFaitParEquipe(int id_joueur, int id_equipe)
        {
            return Pret_DAO.RecherchePropositionPretFaitParEquipe(id_joueur, id_equipe);
        }

        /// <summary>
        /// Same lookup from the other side: the proposal for id_joueur that team id_equipe has
        /// received.
        /// </summary>
        public static Pret RecherchePropositionPretRecueParEquipe(int id_joueur, int id_equipe)
        {
            return Pret_DAO.RecherchePropositionPretRecueParEquipe(id_joueur, id_equipe);
        }
        
        //recherche l'id du club quiprete un joueur
        public static int GetEquipeQuiPrete(int id_joueur)
        {
           // Reads IdtReception straight off the loan in progress, so it is meant only for a
           // player who is currently on loan.
           return Pret_DAO.RecherchePretEnCours(id_joueur).IdtReception;
        }


        public static Pret RechercherPretDuJoueur(int id_joueur)
        {
            // Single-argument lookup of the loan in progress, whichever teams are involved, unlike
            // the two-argument form used by IsJoueurPrete.
            return Pret_DAO.RecherchePretEnCours(id_joueur);
        }

        public static List <Pret> RechercherToutesLesOffresDePretRecues(int id_equipe)
        {
            return Pret_DAO.RechercherToutesLesOffresDePretRecues(id_equipe);
        }

        public static List<Pret> RechercherToutesLesOffresDePretEnvoyees(int id_equipe)
        {
            return Pret_DAO.RechercherToutesLesOffresDePretEnvoyees(id_equipe);
        }

        public static bool IsJoueurPrete(int id_equipe, int id_joueur)
        { 
            // Any non-null loan in progress for this player and team counts as loaned; the loan's
            // state is not inspected further.
            if(Pret_DAO.RecherchePretEnCours(id_joueur, id_equipe)!= null)
                return true;
            return false;
        }

        /// <summary>
        /// Enregistre le prêt ; une nouvelle proposition (celle qu'envoie l'écran des prêts) attend la décision du club
        /// du joueur, dans 4 à 6 jours comme la réponse d'un joueur à une offre de contrat
        /// </summary>
        public static void InsertOrUpdate(Pret t)
        {
            // The Id is tested before the save, because a zero Id is what marks the loan as new;
            // t.Id is then read again as the event's argument.
            bool nouveau = t.Id == 0;
            Pret_DAO.InsertOrupdate(t);
            if (nouveau)
                Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(Partie_Memoire.random.Next(4, 7)), new ChoisirPret(), t.Id, t.Id_Joueur);
        }

        public static void SupprimerToutesLesOffres(int idj, int idt)
        {
            // Delegates to the DAO's delete for player idj and team idt, which the DAO name says
            // spares the older loans.
            Pret_DAO.DeleteAllPretExceptAncienByIdJoueur(idj , idt);
        }

        public static void SupprimerPretParId(int id_pret)
        {
            Pret_DAO.SupprimerPret(id_pret);
        }

        #region gestion backend
        
        /// <summary>
        /// fin du prêt
        /// </summary>
        /// <param name="idj"></param>
        public static void FinPret(int idj)
        {
            try
            {
                var _joueur = Joueurs_SVC.RechercherJoueurParId(idj);
                // Both the player and the loan in progress are loaded before anything changes,
                // because the loan lookup only finds loans still in progress.
                var _pret = Pret_DAO.RecherchePretEnCours(idj);

                // The loan is marked expired and saved, so it is no longer the one in progress.
                _pret.Accepte = (byte)enumAccepte.Expire;
                Pret_DAO.InsertOrupdate(_pret);
                // The receiving team is the one whose championship receives the end-of-loan news
                // and whose short name fills the text.
                int idt = _pret.IdtReception;
                // The returned suffix selects the gendered variant of the resource key, which is
                // the base key followed by that suffix.
                string terminaison = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
                EquipeClub _equipe = EquipesClubs_SVC.RechercherEquipeParId(idt);
                // #j1 becomes the player's short name and #t1 becomes the team's short name in the
                // localised text.
                string c = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_13" + terminaison).Replace("#j1", _joueur.EtatCivil.NomCourt).Replace("#t1", _equipe.NomCourtEquipe);
                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt),
                    c, (int)enumTitreInformation._13, idj, idt); 

                // The manager is mailed only when the user's team is the borrowing team, which the
                // end of its contract may already have released him from today.
                if (Partie_Memoire.Equipe_id == _pret.IdtEmission)
                {
                    string lt_titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string lt_message = Localisation.GetStringFromResources("MESSAGE_FIN_PRET");
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, lt_titre, lt_message, (byte)enumMessagerie.Dirigeant_pret_FIN, idj);
                }

            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, so the loan may already be saved as expired
                // even if the news or the mail was never sent.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());

            }
        }

        /// <summary>
        /// début du prêt
        /// </summary>
        /// <param name="idj"></param>
        public static void DebutPret(int idj, int idt, Pret ps , Joueur _joueur)
        {
            try
            {
                // The running contract is the template for both contracts written below; it must
                // be read before anything else changes it.
                var objetContrat = (ContratJoueurSimple)Contrats_SVC.RechercherContratJoueurEnCours(idj);

                // The first new contract binds the player to ps.IdtReception from ps.Date to the
                // old end date. It is already accepted and copies pay and clauses, keeping the old
                // contract type.
                Contrats_SVC.PersistContratJoueur(new ContratJoueurSimple(idj, ps.IdtReception, 0, ps.Date, objetContrat.DateFinContrat, objetContrat.Salaire, objetContrat.Voiture, objetContrat.Logement, objetContrat.Statut, objetContrat.Responsabilite, objetContrat.Promesse, (byte)enumContratAccepte.Accepte, Partie_Memoire.DateActuelle, objetContrat.Prime, objetContrat.Victoire_championnat, objetContrat.Victoire_coupe, objetContrat.Clause_liberatoire, objetContrat.Liberation_non_qualification_europe, objetContrat.Liberation_relegation, objetContrat.Augmentation_annuelle, objetContrat.TypeContrat));

                // The old contract is closed today as Termine only after its values have been
                // copied into the new contract above.
                objetContrat.DateFinContrat = Partie_Memoire.DateActuelle;
                objetContrat.Accepte = (byte)enumContratAccepte.Termine;
                Contrats_SVC.PersistContratJoueur(objetContrat);

                
                // maj satisfaction du joueur qui quitte son club
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(_joueur, EquipesClubs_SVC.RechercherEquipeParId(_joueur.EtatCivil.IdEquipe));

                var _equipe = EquipesClubs_SVC.RechercherEquipeParId(idt);
                // Ends the contract that is running when this is called.
                Contrats_SVC.LibererJoueur(idj);
                // Written after the release, which ends the running contract, so that it stays running.
                // The IdtEmission contract runs from today until ps.Date. It is pending (Attente)
                // and always professional. For example, today 1 Sept, ps.Date 1 Jan and an old end
                // of 30 June give IdtEmission 1 Sept–1 Jan and IdtReception 1 Jan–30 June.
                Contrats_SVC.PersistContratJoueur(new ContratJoueurSimple(idj, ps.IdtEmission, 0, Partie_Memoire.DateActuelle, ps.Date, objetContrat.Salaire, objetContrat.Voiture, objetContrat.Logement, objetContrat.Statut, objetContrat.Responsabilite, objetContrat.Promesse, (byte)enumContratAccepte.Attente, Partie_Memoire.DateActuelle, objetContrat.Prime, objetContrat.Victoire_championnat, objetContrat.Victoire_coupe, objetContrat.Clause_liberatoire, objetContrat.Liberation_non_qualification_europe, objetContrat.Liberation_relegation, objetContrat.Augmentation_annuelle , (byte)enumTypeContrat.JoueurProfessionnel));
                // The shirt number is taken within the team passed as idt.
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur(_equipe, _joueur);

                // The player is added to the IdtEmission squad while his team id is set to idt;
                // from AccepterPretUser both are the same team.
                Joueurs_SVC.AjouterJoueurDansEquipe(ps.IdtEmission, _joueur);
                Joueurs_SVC.UpdateTeamId(_joueur, idt);

                // maj satisfaction du joueur
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(_joueur, _equipe);

                var terminaison = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);

                var c = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_12" + terminaison).Replace("#j1", _joueur.EtatCivil.NomCourt).Replace("#t1", _equipe.NomCourtEquipe);
                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt),
                    c, (int)enumTitreInformation._12, idj, idt);

                // The loan is marked accepted and saved only after the player has moved, so a
                // failure above leaves it unaccepted.
                ps.Accepte = (byte)enumAccepte.Accepte;
                Pret_DAO.InsertOrupdate(ps);

                // The manager mail goes to the user when the user's team is idt, the team the
                // player joins.
                if (Partie_Memoire.Equipe_id == idt)
                {
                    string lt_titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string lt_message = Localisation.GetStringFromResources("MESSAGE_DEBUT_PRET").Replace("#j1", _joueur.EtatCivil.NomComplet); ;
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, lt_titre, lt_message, (byte)enumMessagerie.Dirigeant_pret_DEBUT, idj, ps.IdtReception);

                }
                // A separate gendered mail goes to the user when the user's team is the loan's
                // IdtReception; the mail is tied to IdtEmission.
                if (ps.IdtReception == Partie_Memoire.Equipe_id)
                {
                    string lt_titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string lt_message = Localisation.GetStringFromResources("MESSAGE_TITRE_DEBUT_PRET" + terminaison).Replace("#j1", _joueur.EtatCivil.NomComplet); ;
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, lt_titre, lt_message, (byte)enumMessagerie.Dirigeant_pret_PROP_DEBUT, ps.Id_Joueur, ps.IdtEmission);

                }

                // il faut changer la signature du joueur
                AfficherNotes_SVC.UpdateSignature(_joueur.EtatCivil.IdJoueur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());

            }
        }
                
        /// <summary>
        /// date limite de rèponse d'une offre de prêt
        /// </summary>
        /// <param name="id_pret"></param>
        public static void DateButoireReponsePret(int id_pret, int idj, int idt)
        {
            try
            {
                // An Accepte value of 0 means no decision was recorded yet; only that case gets
                // the expired-offer mail.
                Pret ps = Pret_DAO.RecherchePretById(id_pret);
                if (ps.Accepte == 0)
                {
                    string lt_titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string lt_message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, lt_titre, lt_message, (byte)enumMessagerie.Dirigeant_prop_pret_FIN, idj, idt);
                }

                // The deadline event and the loan row are removed whatever the loan's state, so
                // the offer disappears once its deadline handler runs.
                Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_pret", ps.Id);
                Pret_DAO.SupprimerPret(ps.Id);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #region gestion des actions user

        // Accepter un prêt
        // ---------------------
        public static void AccepterPretUser(int id_pret)
        {
            // The borrowing team IdtEmission is passed as idt, so DebutPret moves the player
            // there.
            var ps = Pret_DAO.RecherchePretById(id_pret);
            DebutPret(ps.Id_Joueur, ps.IdtEmission, ps , Joueurs_SVC.RechercherJoueurParId(ps.Id_Joueur));
            // The deadline events are removed after DebutPret, both those keyed by loan id and
            // those keyed by player id as second argument.
            Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_pret", id_pret);
            Evenement.supprimerEvenementsParArgId2EtFonction("limite_reponse_pret", ps.Id_Joueur);

        }

        public static void AccepterPretUser(int idj, int idt)
        {
            // This overload finds the loan through the proposal that team idt made for player idj,
            // instead of through a loan id.
            Pret ps = Pret_DAO.RecherchePropositionPretFaitParEquipe(idj, idt);
            DebutPret(ps.Id_Joueur, ps.IdtEmission, ps, Joueurs_SVC.RechercherJoueurParId(ps.Id_Joueur));
            Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_pret", ps.Id);
            Evenement.supprimerEvenementsParArgId2EtFonction("limite_reponse_pret", ps.Id_Joueur);

        }

        // Refuser un prêt
        // -------------------------
        public static void RefuserPretUser(int id_pret)
        {

            // On refusal, the deadline event is removed first, then the limit mails whose key is
            // the loan id as text, then the loan itself.
            Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_pret", id_pret);
            Messagerie_SVC.SupprimerEmailsParType((byte)enumMessagerie.Dirigeant_prop_pret_LIMITE, id_pret.ToString());
            Pret_DAO.SupprimerPret(id_pret);
        }

        #endregion

        #endregion

    }
}
