/*
 * Wraps the transfer data access and handles the user's and the scheduled steps of a transfer
 * offer. A new offer saved through UpdateObjetTransfert schedules a ChoisirTransfert event 4 to 6
 * days later. When the user's team made an accepted offer, AccepterTransfert opens a 12-day
 * FinEnvoiOffresTransfert window and mails the user; otherwise it passes the offer to
 * GestionContrats. Refusals, deadlines and cancellation remove transfer rows and pending
 * contracts, along with events named by strings such as 'limite_reponse_transfert' and
 * 'choisir_transfert'. Most of these methods log exceptions to Monitoring instead of rethrowing
 * them.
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


namespace LibSVC.Contrats
{
    public class Transfert_SVC
    {
        #region variables

        /// <summary>
        /// Prefix of every Monitoring message written by this class, followed by the current method
        /// name.
        /// </summary>
        private const string nomClasse = "Transfert_SVC";

        #endregion

        #region méthodes static

        /// <summary>
        /// Finds the in-progress transfer for this player that team id_equipe sent; the next method
        /// looks at the receiving side.
        /// </summary>
        public static Transfert RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(int id_joueur, int id_equipe)
        {
            return Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(id_joueur, id_equipe);
        }

        /// <summary>
        /// Finds the in-progress transfer for this player that team id_equipe received.
        /// </summary>
        public static Transfert RechercherTransfertEnCoursParIdJoueurEtRecuEquipe(int id_joueur, int id_equipe)
        {
            return Transfert_DAO.RechercheTransfertEnCoursByIdjEtRecuParIdt(id_joueur, id_equipe);
        }

        public static List<Transfert> RechercherToutesLesOffresDeTransfertRecuesParLEquipe(int id_equipe)
        {
            return Transfert_DAO.RechercherToutesLesOffresDeTransfertRecuesParLEquipe(id_equipe);
        }

        public static List<Transfert> RechercherToutesLesOffresDeTransfertEnvoyeesParLEquipe(int id_equipe)
        {
            return Transfert_DAO.RechercherToutesLesOffresDeTransfertEnvoyeesParLEquipe(id_equipe);
        }
       
        public static Transfert RechercheObjetTransfertById(int id)
        {
            return Transfert_DAO.RechercheObjetTransfertById(id);
        }
        
        #region gestion backend


        #endregion

        #region gestion des actions user

        // Accepter un transfert
        // ---------------------
        public static void AccepterTransfertUser(int id_transfert)
        {
            // The transfer is loaded by id and its player is looked up by the transfer's Id_Joueur
            // before acceptance.
            Transfert ts = Transfert_DAO.RechercheObjetTransfertById(id_transfert);
            AccepterTransfert( ts, Joueurs_SVC.RechercherJoueurParId(ts.Id_Joueur));
            // Both deadline events are removed after acceptance: the one keyed by transfer id and
            // the one keyed by player id as second argument.
            Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_transfert", id_transfert);
            Evenement.supprimerEvenementsParArgId2EtFonction("limite_reponse_transfert", ts.Id_Joueur);
        }

        // Refuser un transfert
        // -------------------------
        public static void RefuserTransfertUser(int id_transfert)
        {
            try
            {
                // The deadline event goes first, then the limit mails keyed by the transfer id as
                // text, and then the transfer row.
                Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_transfert", id_transfert);
                Messagerie_SVC.SupprimerEmailsParType((byte)enumMessagerie.Dirigeant_prop_OA_LIMITE, id_transfert.ToString());
                Transfert_DAO.SupprimerTransfertParId(id_transfert);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());

            }
        }

        /// <summary>
        /// Accepter un transfert
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="_joueur"></param>
        public static void AccepterTransfert(Transfert ts, Joueur _joueur)
        {
            try
            {
                ts.Accepte = (byte)enumTransfertAccepte.Accepte;
                if (ts.Accepte < (byte)enumTransfertAccepte.Expire)
                {
                    // The accepted status set just above is persisted before any follow-up is
                    // scheduled.
                    Transfert_DAO.UpdateInsertObjetTransfert(ts);

                    // The follow-up depends on who made the offer: the user's team handles the
                    // next steps itself, while other clubs are handled by GestionContrats.
                    if (ts.Idt_Emission == Partie_Memoire.Equipe_id)
                    {
                        //le recruteur fait les démarches
                        //inutile de consulter le joueur s´il a accepté
                        Evenement.supprimerEvenementsParArgIdEtFonction("fin_envoi_offres_transfert", ts.Id_Joueur);

                        
                        // The deadline is 12 days after today; for example, 20 August gives 1
                        // September, passed below as day, month and year.
                        DateTime dd = Partie_Memoire.DateActuelle.AddDays(12);
                        // The window event carries the player id and the receiving team id.
                        Evenements_SVC.AjouterEvenement(0, dd.Day, dd.Month, dd.Year, new FinEnvoiOffresTransfert(), ts.Id_Joueur, ts.Idt_Reception);

                        //Mail envoye a l'utilisateur 
                        string lt_titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        string lt_message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_ACCEPTE");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, lt_titre, lt_message, (byte)enumMessagerie.Dirigeant_prop_OA_ACCEPTE, _joueur.EtatCivil.IdJoueur, ts.Idt_Reception);

                    }
                    else
                    {
                        // l´IA continue son oeuvre
                        GestionContrats.EnvoyerOffreTransfert(ts);
                    }
                }
                else
                {
                    if (ts.Idt_Emission == Partie_Memoire.Equipe_id)
                    {
                        //Mail envoye a l'utilisateur 
                        string lt_titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        string lt_message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, lt_titre, lt_message, (byte)enumMessagerie.Dirigeant_prop_OA_NONACCEPTE, _joueur.EtatCivil.IdJoueur, ts.Idt_Reception);
                    }

                    Transfert_DAO.SupprimerTransfertParId(ts.Id);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());

            }
        }

        /// <summary>
        /// date limite du premier processus d'achat d'un transfert
        /// </summary>
        /// <param name="id_joueur"></param>
        public static void DateButoireTransfert( int id_joueur, int idt , System.Data.SQLite.SQLiteConnection connev)
        {
            try
            {
                // At the deadline, the in-progress transfers for this player and team go first,
                // then that team's pending contracts for the player, and then the user is mailed.
                Transfert_DAO.DeleteTranfertByIdJIdtEnCours(id_joueur, idt);                
                Contrats_SVC.supprimerContratsPendingsJoueurEquipe(id_joueur, idt);
                string lt_titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                string lt_message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, lt_titre, lt_message, (byte)enumMessagerie.Dirigeant_prop_OA_FIN_SANS_REPONSE_JOUEUR, id_joueur, idt);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// date limite de réponse d'une offre de transfert
        /// </summary>
        /// <param name="id_transfert"></param>
        public static void DateButoireReponseTransfert(int id_transfert, int idj, int idt, System.Data.SQLite.SQLiteConnection connev)
        {
            try
            {
                Transfert ts = Transfert_DAO.RechercheObjetTransfertById(id_transfert);
                // An Accepte value of 0 means the offer was never answered; only then is the user
                // told that it lapsed.
                if (ts.Accepte == 0)
                {
                    string lt_titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string lt_message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, lt_titre, lt_message, (byte)enumMessagerie.Dirigeant_prop_transfert_FIN , idj, idt);
                }
                // The deadline event and the transfer row are removed whatever the answer was, so
                // the offer ends at its deadline.
                Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_transfert", ts.Id);
                Transfert_DAO.SupprimerTransfertParId(ts.Id);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Enregistre l'offre de transfert ; une nouvelle offre (celle qu'envoie l'écran des transferts) attend la décision
        /// du club du joueur, dans 4 à 6 jours comme la réponse d'un joueur à une offre de contrat
        /// </summary>
        public static void UpdateObjetTransfert(Transfert ts)
        {
            // The Id is tested before the save, because a zero Id marks a new offer; ts.Id is read
            // again afterwards as the event's argument.
            bool nouvelle = ts.Id == 0;
            Transfert_DAO.UpdateInsertObjetTransfert(ts);
            if (nouvelle)
                Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(Partie_Memoire.random.Next(4, 7)), new ChoisirTransfert(), ts.Id, ts.Id_Joueur);
        }

        public static void SupprimerToutesLesOffres(int id_joueur, int id_equipe)
        {
            // Uses the same DAO delete as DateButoireTransfert for in-progress transfers of this
            // player and team.
            Transfert_DAO.DeleteTranfertByIdJIdtEnCours(id_joueur, id_equipe);
        }

        public static void SupprimerTransfertParId(int id_transfert)
        {
            Transfert_DAO.SupprimerTransfertParId(id_transfert);
        }

        public static void AnnulerUneOffreDeTransfert(int idj, int id_equipe)
        {
            try
            {
                // Only a transfer sent by id_equipe is cancelled; if none is found, nothing is
                // removed.
                var _transfert = RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(idj, id_equipe);
                if (_transfert != null)
                {
                    // The team's pending contracts for the player and the contract-sending
                    // deadline event are removed first.
                    Contrats_SVC.supprimerContratsPendingsJoueurEquipe(idj, id_equipe);
                    Evenement.supprimerEvenementsParArgIdEtFonction("limite_envoi_contrat", idj);

                    // si le joueur n´a plus de contrat en attente
                    // on supprime l´evenement associé
                    if (Contrats_SVC.rechercherContratsPendingsJoueur(idj).Count == 0)
                    {
                        Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                    }

                    // The found row is deleted by id, then any other in-progress transfers of this
                    // player and team.
                    SupprimerTransfertParId(_transfert.Id);
                    SupprimerToutesLesOffres(idj, id_equipe);
                    // The choice event is matched on both the transfer id and the player id, and
                    // the offer window is removed by player id.
                    Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("choisir_transfert", _transfert.Id, idj);
                    Evenement.supprimerEvenementsParArgIdEtFonction("fin_envoi_offres_transfert", idj);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #endregion

    }
}
