/*
 * Settles a player's choice of contract offer and the moves, money and messages that follow from
 * it, and refreshes the clubs' recruitment needs. ChosirSonContrat_Gagnant picks one acceptance
 * path from the contract type, the player's status, the former team and the contract's Accepte
 * value. It then posts league news and sends inbox mail that depends on whether the signing team
 * is Partie_Memoire.Equipe_id, and finally deletes the player's "choisir_contrat" events and
 * contract offers. Transfer acceptances (Accepte == 3) go through
 * ChoisirSonContrat_Gagnant_transfert, which also moves the transfer amount in the user's bank and
 * budget and validates the transfer record. MAJBesoinEquipe runs need analysis and player search
 * for every club except the user's, in two database transactions. Each method reports exceptions
 * to Monitoring and swallows them.
 */
using LibMEMOIRE.Partie;
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibLOCA;
using LibMETIER.Dates;
using LibSVC.Design;
using LibSVC.Evenements;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Competitions;
using LibMETIER;
using LibSVC.Achievements;
using LibSVC.Joueurs;
using LibMEMOIRE.Contrats;
using System.Data.SQLite;
using LibBDD;
using LibSVC.Competitions.Clubs;
using LibDAO.Contrats;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Competitions.Clubs;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        #region Méthodes privées

        /// <summary>
        /// Chosir le contrat et traiter l'accepation ou le refus aux corrélations
        /// </summary>
        private static void ChosirSonContrat_Gagnant(
            LibMETIER.Joueurs.Joueur joueur,
            int id_transfert,
            ContratChoix.ContratChoixJoueur contrat,
            int index_eq)
        {
            // An exception in any branch is reported at the catch and not rethrown, so steps
            // already done, such as accepting the contract, stay in effect, while the event and
            // offer clean-up at the end of the try block is skipped.
            try
            {
                //récupération du sexe pour les noms de champs et databases
                string champ_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // Read before any acceptance call. A value of 0 selects the free-player branch and
                // a positive value selects the renewal or transfer branches. It is compared again
                // in the closing block to decide whether the RECRUTEMENT achievement is granted.
                int id_ancienne_equipe = joueur.EtatCivil.IdEquipe;
                // Serves both as the message type passed to envoyerEmail and as a flag. It stays 0
                // unless a branch prepared a message for the user's team, and the closing block
                // only sends that message when it is above 0.
                int id_eq_messagerie = 0;
                int id_ancienne_equipe_mess = 0;
                // May be replaced on the status 1 path by the id that EspoirToPro returns, so the
                // league news, mail and final clean-up then use that returned id.
                int idj = joueur.EtatCivil.IdJoueur;
                string sujet_mess = string.Empty;
                string desc_mess = string.Empty;
                // The contract's IdBesoinAssocie is cleared before any of the acceptance calls
                // below receive the contract.
                contrat.Contrat.IdBesoinAssocie = 0;
                // The youth contract test comes first, so a ContratJoueurEspoir takes this path
                // whatever the player's status, former team or Accepte value.
                if (contrat.Contrat is ContratJoueurEspoir)
                {
                    // A start date after the current game date means the player still has a
                    // running contract, so the contract is accepted as non-free together with the
                    // contract currently in force.
                    if (contrat.Contrat.DateDebutContrat > Partie_Memoire.DateActuelle)
                    {
                        ContratJoueur ContratActuel = Contrats_SVC.RechercherContratJoueurEnCours(contrat.Joueur.EtatCivil.IdJoueur);
                        Contrats_SVC.AccepterContratJoueurNonLibre(idj, contrat, ContratActuel);
                        // Only the user's team gets the message 135 here, and id_eq_messagerie
                        // stays 0, so the closing block does not send a second message to that
                        // team.
                        if (contrat.Equipe.IdEquipe == Partie_Memoire.Equipe_id)
                        {
                            string presidentName = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            string sujet = Localisation.GetStringFromResources("TITRE_MESSAGE_135_0" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt);
                            // The start date, converted by DateMetier to a number of seconds, is
                            // passed as text in the mail's id argument. The free-player variant
                            // below passes 0 in that position.
                            string send_date_for_id = DateMetier.RechercherNombreSecondesDansLaDate(contrat.Contrat.DateDebutContrat).ToString();
                            Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, presidentName, sujet, 135, send_date_for_id, idj, contrat.Contrat.Id_equipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                    else
                    {
                        // The start date has arrived or passed, so the youth contract is accepted
                        // as a free-player contract.
                        Contrats_SVC.AccepterContratJoueurLibre(contrat);
                        if (contrat.Equipe.IdEquipe == Partie_Memoire.Equipe_id)
                        {
                            string presidentName = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            string sujet = Localisation.GetStringFromResources("TITRE_MESSAGE_135_0" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt);
                            Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, presidentName, sujet, 135, 0, idj, contrat.Contrat.Id_equipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                }
                else if (joueur.Statut == 1)
                {
                    // A status 1 player is converted from youth to pro before the contract is
                    // accepted. The returned id replaces idj for every later call in this method.
                    idj = Espoirs_SVC.EspoirToPro(joueur, 1);
                    Contrats_SVC.AccepterContratJoueurLibre(contrat);
                    // Next(0, 5) returns 0 to 4, so the title is one of five resource variants.
                    // For example, a draw of 3 with the sex suffix builds "TITRE_INFO_LIGUE_6_3"
                    // followed by that suffix, and #t1 and #j1 are then replaced by the team and
                    // player names.
                    string sujet = Localisation.GetStringFromResources("TITRE_INFO_LIGUE_6_" + Partie_Memoire.random.Next(0, 5) + champ_sexe).Replace("#t1", contrat.Equipe.NomCourtEquipe).Replace("#j1", contrat.Joueur.EtatCivil.NomCourt);
                    int IdChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrat.Equipe.IdEquipe);
                    LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, IdChampionnat, sujet, 1, idj, contrat.Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, "");
                    // This branch mails the user's team directly with type 5022 and leaves
                    // id_eq_messagerie at 0. The closing block can therefore still fall through to
                    // the refusal or followed-player messages.
                    if (contrat.Equipe.IdEquipe == Partie_Memoire.Equipe_id)
                    {
                        string presidentName = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        string sujet_admin = Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomComplet);
                        Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, presidentName, sujet_admin, 5022, idj, 0, contrat.Equipe.IdEquipe, 0, 0, 0, 0, 0, 0);
                    }
                }
                else if (id_ancienne_equipe == 0)
                {
                    // A player with no former team is accepted as free. The admin message of type
                    // 5022 is only prepared here and is sent by the closing block when the signing
                    // team is the user's.
                    Contrats_SVC.AccepterContratJoueurLibre(contrat);
                    // With no former team, the signing team's id fills the former-team argument of
                    // the closing mail.
                    id_ancienne_equipe_mess = contrat.Equipe.IdEquipe;
                    int IdChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrat.Equipe.IdEquipe);
                    string titre_msg = Localisation.GetStringFromResources("TITRE_INFO_LIGUE_6_" + Partie_Memoire.random.Next(0, 5) + champ_sexe).Replace("#t1", contrat.Equipe.NomCourtEquipe).Replace("#j1", contrat.Joueur.EtatCivil.NomCourt);
                    LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, IdChampionnat, titre_msg, 1, idj, contrat.Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, "");
                    sujet_mess = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    desc_mess = Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt);
                    id_eq_messagerie = 5022;
                }
                else if (id_ancienne_equipe > 0 && contrat.Contrat.Accepte == 2)
                {
                    //Expiration de transfert
                    ContratJoueur ContratActuel = Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);
                    //Si le joueur est libre
                    if (ContratActuel == null)
                    {
                        Contrats_SVC.AccepterContratJoueurLibre(contrat);
                        id_ancienne_equipe_mess = contrat.Equipe.IdEquipe;
                        int IdChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrat.Equipe.IdEquipe);
                        string titre_msg = Localisation.GetStringFromResources("TITRE_INFO_LIGUE_6_" + Partie_Memoire.random.Next(0, 5) + champ_sexe).Replace("#t1", contrat.Equipe.NomCourtEquipe).Replace("#j1", contrat.Joueur.EtatCivil.NomCourt);
                        LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, IdChampionnat, titre_msg, 1, idj, contrat.Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, "");
                        sujet_mess = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        desc_mess = Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt);
                        id_eq_messagerie = 5022;
                    }
                    //C'est son équipe ou c'est un contrat qui finit
                    else if (ContratActuel.Id_equipe == joueur.EtatCivil.IdEquipe || Contrats_SVC.EstCeQueCestUnContratFinissant(ContratActuel))
                    {
                        Contrats_SVC.AccepterContratJoueurNonLibre(idj, contrat, ContratActuel);
                        int IdChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(contrat.Equipe.IdEquipe);
                        string text_msg = string.Empty;
                        // The running contract is with the signing team, so this is a renewal. The
                        // #year placeholder takes the new contract's end year, for example 2027
                        // from an end date in June 2027.
                        if (ContratActuel.Id_equipe == contrat.Equipe.IdEquipe)
                        {
                            desc_mess = Localisation.GetStringFromResources("SUJET_MESSAGE_5023" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#year", contrat.Contrat.DateFinContrat.Year.ToString());
                            text_msg = Localisation.GetStringFromResources("SUJET_INFO_LIGUE_2" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", contrat.Equipe.NomCourtEquipe).Replace("#year", contrat.Contrat.DateFinContrat.Year.ToString());
                        }
                        else
                        {
                            text_msg = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_14" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", contrat.Equipe.NomCourtEquipe);
                            desc_mess = Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt);
                        }
                        // The news carries the type 2, the signing team, the player's current team
                        // and the new contract's id, and it is posted whether or not the user's
                        // team is involved.
                        LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, IdChampionnat, text_msg, 2, idj, contrat.Equipe.IdEquipe, joueur.EtatCivil.IdEquipe, contrat.Contrat.Id, 0, 0, 0, 0, 0, "");
                        sujet_mess = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        id_eq_messagerie = 5023;
                    }
                }
                else if (id_ancienne_equipe > 0 && contrat.Contrat.Accepte == 3)
                {
                    // Transfer acceptance, league news and budget moves are done by the transfer
                    // method. This branch only prepares the 5024 message, with the player's
                    // current team as the former team.
                    ChoisirSonContrat_Gagnant_transfert(idj, joueur.EtatCivil.IdEquipe, contrat, id_transfert);
                    sujet_mess = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    desc_mess = Localisation.GetStringFromResources("MESSAGE_NOUVEAU_JOUEUR" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt);
                    id_eq_messagerie = 5024;
                    id_ancienne_equipe_mess = joueur.EtatCivil.IdEquipe;
                }
                // The closing block is a chain, so at most one message is sent. The user's team
                // takes precedence when a branch prepared a message, then the index_eq refusal
                // case, then a followed player.
                if (contrat.Equipe.IdEquipe == Partie_Memoire.Equipe_id && id_eq_messagerie > 0)
                {
                    // The achievement is skipped when the player was already in the user's team
                    // before this call, so a renewal does not count as a recruitment.
                    if (id_ancienne_equipe != contrat.Equipe.IdEquipe)
                        Achievements_SVC.AjouterAchievment("RECRUTEMENT");
                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet_mess, desc_mess, id_eq_messagerie, idj, id_eq_messagerie, id_ancienne_equipe_mess, joueur.EtatCivil.IdEquipe, contrat.Contrat.Id, 0, 0, 0, 0);
                }
                else if (index_eq != -1 && contrat.Equipe.IdEquipe != Partie_Memoire.Equipe_id)
                {
                    sujet_mess = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    desc_mess = Localisation.GetStringFromResources("TITRE_CONTRAT_REFUSE" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt);
                    id_eq_messagerie = 7;
                    Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet_mess, desc_mess, id_eq_messagerie, idj, contrat.Equipe.IdEquipe, (int)contrat.Refus, 0, 0, 0, 0, 0, 0);
                }
                else if (JoueursSuivis_SVC.isJoueurSuivi(idj) && contrat.Equipe.IdEquipe != Partie_Memoire.Equipe_id)
                {
                    if (joueur.EtatCivil.IdEquipe != contrat.Equipe.IdEquipe)
                    {
                        sujet_mess = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        desc_mess = Localisation.GetStringFromResources("TITRE_MESSAGE_134_1" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", contrat.Equipe.NomCourtEquipe);
                        id_eq_messagerie = 134;
                        Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet_mess, desc_mess, id_eq_messagerie, "", idj, contrat.Equipe.IdEquipe, joueur.EtatCivil.IdEquipe, 0, 0, 0, 0, 0);
                    }
                    else
                    {
                        sujet_mess = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        desc_mess = Localisation.GetStringFromResources("TITRE_MESSAGE_134_0" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", contrat.Equipe.NomCourtEquipe);
                        id_eq_messagerie = 134;
                        Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet_mess, desc_mess, id_eq_messagerie, "", idj, contrat.Equipe.IdEquipe, joueur.EtatCivil.IdEquipe, 0, 0, 0, 0, 0);
                    }

                }
                // Runs on every path that did not throw, including those where no contract was
                // accepted. It uses idj, which may be the id returned by EspoirToPro.
                LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                SupprimerToutesLesOffresContratsJoueur(idj);

            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChosirSonContrat_Gagnant"));
            }
        }

        /// <summary>
        /// Chosir le contrat transfert et traiter l'accepation ou le refus aux corrélations
        /// </summary>
        private static void ChoisirSonContrat_Gagnant_transfert(int idj, int ancienne_equipe, ContratChoix.ContratChoixJoueur ccj, int id_transfert)
        {
            try
            {
                // The transfer is accepted first. The in-progress transfer is then looked up by
                // player and by the buying team, because its Montant drives the budget updates
                // below.
                Contrats_SVC.AccepterContratJoueurTransfert(idj, ccj);
                Transfert transfert = LibDAO.Contrats.Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(idj, ccj.Equipe.IdEquipe);
                int IdChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(ccj.Equipe.IdEquipe);
                //récupération du sexe pour les noms de champs et databases
                string champ_sexe = Design_SVC.RechercherStringSexe(ccj.Joueur.EtatCivil.Sexe);
                string titre_msg = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_14" + champ_sexe).Replace("#j1", ccj.Joueur.EtatCivil.NomCourt).Replace("#t1", ccj.Equipe.NomCourtEquipe);
                // The league news of type 14 names the buying team and the selling team, given
                // here as ancienne_equipe.
                LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, IdChampionnat, titre_msg, 14, idj, ccj.Equipe.IdEquipe, ancienne_equipe, 0, 0, 0, 0, 0, 0, "");
                //mise à jour du budget
                if (Partie_Memoire.Equipe_id == ccj.Equipe.IdEquipe)//Le montant du transfert est déduit au budget de l'équipe
                {
                    Banque_SVC.addTransaction(Partie_Memoire.Equipe_id, 12, Partie_Memoire.DateActuelle, -transfert.Montant, false, 0);
                    Budgets_SVC.MiseAJourBudgetActuelEquipe(ccj.Equipe.IdEquipe, -transfert.Montant);
                }
                if (Partie_Memoire.Equipe_id == ancienne_equipe)//Le montant du transfert est ajouté au budget de l'équipe
                {
                    Banque_SVC.addTransaction(Partie_Memoire.Equipe_id, 12, Partie_Memoire.DateActuelle, transfert.Montant, false, 0);
                    Budgets_SVC.MiseAJourBudgetActuelEquipe(ancienne_equipe, transfert.Montant);
                }
                // Both the contract-choice events and the transfer-offer-end events of this player
                // are removed before the transfer records are changed.
                LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("fin_envoi_offres_transfert", idj);
                // The accepted transfer is validated by its id first. The player's other transfer
                // records are then deleted through DeleteAllTransfertExceptAncienByIdJoueur, which
                // is given the buying team.
                Transfert_DAO.ValiderUnTransfert(id_transfert);
                Transfert_DAO.DeleteAllTransfertExceptAncienByIdJoueur(idj, ccj.Equipe.IdEquipe);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChoisirSonContrat_Gagnant_transfert"));
            }
        }

        /// <summary>
        /// Envoi d'un mail si une équipe à refuser une offre
        /// </summary>
        private static void MailsPourEquipeRefusee(LibMETIER.Joueurs.Joueur joueur, List<ContratChoix.ContratChoixJoueur> Contrats)
        {
            try
            {
                // Runs only when the player belongs to the user's team. Equipe_id 0, which means
                // no controlled team, sends nothing.
                if (joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
                {
                    for (int i = 0; i < Contrats.Count; i++)
                    {
                        // Each offer from another club produces one mail of type 45 naming that
                        // club. The user's team's own offer in the list is skipped.
                        if (Contrats[i].Equipe.IdEquipe != Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
                        {
                            //récupération du sexe pour les noms de champs et databases
                            string champ_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                            string presidentName = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            string sujet = Localisation.GetStringFromResources("MESSAGE_JOUEUR_REFUS_OFFRE" + champ_sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", Equipes_SVC.RechercherNomCourtEquipe(Contrats[i].Equipe.IdEquipe));
                            Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, presidentName, sujet, 45, 0, joueur.EtatCivil.IdJoueur, Contrats[i].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MailsPourEquipeRefusee"));
            }
        }

        /// <summary>
        /// Calcul le coefficient temporèle pour le contrat
        /// </summary>
        private static int CoeffTemporel(ContratJoueur contrat)
        {
            // Returns a percentage-like weight chosen from the current game date. The youth and
            // senior contracts use different calendars.
            int Coefftemporel = 0;
            DateTime AuJourdHui = Partie_Memoire.DateActuelle;
            if (contrat is ContratJoueurEspoir)
            {
                // The youth windows are anchored on the season start year from
                // Calculs.GetAnneeDebut, not on the year of the current date.
                short AnneeDebut = Calculs.GetAnneeDebut();
                // After 15 June and before 1 August of the start year gives 90. From 1 August to
                // 12 October gives 70. From 13 October through 1 January of the next year gives
                // 60. Any other date falls to the month tests: 20 March gives 45, and 15 June of
                // the start year gives 30 because the first test is strict.
                if (AuJourdHui > new DateTime(AnneeDebut, 6, 15) && new DateTime(AnneeDebut, 8, 1) > AuJourdHui)
                    Coefftemporel = 90;
                else if (new DateTime(AnneeDebut, 8, 1) <= AuJourdHui && AuJourdHui < new DateTime(AnneeDebut, 10, 13))
                    Coefftemporel = 70;
                else if (new DateTime(AnneeDebut, 10, 13) <= AuJourdHui && new DateTime(AnneeDebut + 1, 1, 1) >= AuJourdHui)
                    Coefftemporel = 60;
                else if (AuJourdHui.Month <= 2)
                    Coefftemporel = 50;
                else if (AuJourdHui.Month <= 4)
                    Coefftemporel = 45;
                else if (AuJourdHui.Month <= 5)
                    Coefftemporel = 40;
                else
                    Coefftemporel = 30;
            }
            else
            {
                // The senior windows use the current year. Boundary dates take the earlier branch,
                // so 3 July gives 60 and 13 July gives 65. Further examples: 10 July gives 65, 5
                // September gives 40, and 1 October or any date before 1 June gives the default of
                // 35.
                if (AuJourdHui >= new DateTime(AuJourdHui.Year, 6, 1) && AuJourdHui <= new DateTime(AuJourdHui.Year, 7, 3))
                    Coefftemporel = 60;
                else if (AuJourdHui >= new DateTime(AuJourdHui.Year, 7, 3) && AuJourdHui <= new DateTime(AuJourdHui.Year, 7, 13))
                    Coefftemporel = 65;
                else if (AuJourdHui >= new DateTime(AuJourdHui.Year, 7, 13) && AuJourdHui <= new DateTime(AuJourdHui.Year, 7, 25))
                    Coefftemporel = 60;
                else if (AuJourdHui >= new DateTime(AuJourdHui.Year, 7, 25) && AuJourdHui <= new DateTime(AuJourdHui.Year, 8, 4))
                    Coefftemporel = 55;
                else if (AuJourdHui >= new DateTime(AuJourdHui.Year, 8, 4) && AuJourdHui <= new DateTime(AuJourdHui.Year, 8, 15))
                    Coefftemporel = 50;
                else if (AuJourdHui >= new DateTime(AuJourdHui.Year, 8, 16) && AuJourdHui <= new DateTime(AuJourdHui.Year, 9, 1))
                    Coefftemporel = 45;
                else if (AuJourdHui >= new DateTime(AuJourdHui.Year, 9, 1) && AuJourdHui <= new DateTime(AuJourdHui.Year, 9, 30))
                    Coefftemporel = 40;
                else
                    Coefftemporel = 35;
            }
            return Coefftemporel;
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Runs the clubs' recruitment cycle in two committed transactions. First it analyses
        /// needs, then it searches for players, queues further analyses and recruits coaches.
        /// </summary>
        public static void MAJBesoinEquipe()
        {
            try
            {
                // The first transaction covers only the analysis phase and is committed before the
                // search phase begins.
                SQLiteTransaction transaction1 = Connexion_Bdd.CommencerTransaction();
                // Maps team ids to a ForcerRecrutement flag. Every team from the DAO starts at
                // false, and the dictionary is handed to the generators below before it is read.
                Dictionary<int, bool> dictAnalyseToMake = new Dictionary<int, bool>();
                List<int> listIdEquipeBesoin = LibDAO.Contrats.BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnBesoinDAnalyse();
                for (int i = 0; i < listIdEquipeBesoin.Count; i++)
                {
                    dictAnalyseToMake.Add(listIdEquipeBesoin[i], false);
                }
                GenererLesAnalysesPourLesPeriodesDebutantes(dictAnalyseToMake);
                // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the free-agent generator runs
                // on Sunday (0), Wednesday (3) and Saturday (6).
                if ((int)Partie_Memoire.DateActuelle.DayOfWeek % 3 == 0)
                {
                    GenererLesAnalysesPourLesGrosFreeAgents(dictAnalyseToMake);
                }
                // The user's team is removed after the generators have run, so the automatic
                // analysis never handles the controlled team.
                if (Partie_Memoire.Equipe_id > 0 && dictAnalyseToMake.ContainsKey(Partie_Memoire.Equipe_id))
                {
                    dictAnalyseToMake.Remove(Partie_Memoire.Equipe_id);
                }
                //On fait les analyses
                var equipesAAnalyserParCompetition = dictAnalyseToMake.Select(u => new { EquipeObjet = EquipesClubs_SVC.RechercherEquipeParId(u.Key), ForcerRecrutement = u.Value }).GroupBy(u => u.EquipeObjet.ChampionnatId).Select(u => new { IdCompetition = u.Key, Liste = u.ToList() }).ToList();
                for (int i = 0; i < equipesAAnalyserParCompetition.Count; i++)
                {
                    PeriodeRecrutement periode = null;
                    bool isJouable = false;
                    // A group whose championship id is 0 or less keeps isJouable false, so its
                    // teams are not analysed.
                    if (equipesAAnalyserParCompetition[i].IdCompetition > 0)
                    {
                        Competition comp = Competitions_SVC.RechercherCompetitionParId(equipesAAnalyserParCompetition[i].IdCompetition);
                        periode = comp.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                        isJouable = Competitions_SVC.EstCeQueLeChampionnatEstJouable(comp);
                    }
                    if (isJouable)
                    {
                        for (int j = 0; j < equipesAAnalyserParCompetition[i].Liste.Count; j++)
                        {
                            // Each team is analysed with its own ForcerRecrutement flag and the
                            // recruitment period in force in its competition on the current date.
                            BesoinJoueurEquipe_SVC.AnalyseBesoinEnJoueur(equipesAAnalyserParCompetition[i].Liste[j].EquipeObjet, periode, equipesAAnalyserParCompetition[i].Liste[j].ForcerRecrutement);
                        }
                    }

                }
                Connexion_Bdd.CommiterTransaction(transaction1);
                // The search phase opens a new transaction only after the analysis transaction has
                // been committed.
                SQLiteTransaction transaction2 = Connexion_Bdd.CommencerTransaction();
                List<int> listRechercheDeJoueur = LibDAO.Contrats.BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnRechercheDeJoueurs();
                // The user's club is removed from the search list so that it never recruits
                // players automatically.
                if (Partie_Memoire.Equipe_id > 0)
                    listRechercheDeJoueur.RemoveAll(u => u == Partie_Memoire.Equipe_id);
                //On fait la recherche de joueur
                var equipesEnRechercheParCompetition = listRechercheDeJoueur.Select(u => EquipesClubs_SVC.RechercherEquipeParId(u)).GroupBy(u => u.ChampionnatId)
                    .Select(u => new { IdCompetition = u.Key, Liste = u.ToList() }).ToList();
                for (int i = 0; i < equipesEnRechercheParCompetition.Count; i++)
                {
                    PeriodeRecrutement periodeRecrutement = null;
                    Competition comp = null;
                    CompetitionNiveauMoyen compNvMoy = null;
                    // For a championship id of 0 or less, comp, periodeRecrutement and compNvMoy
                    // stay null and are passed as null to the search calls.
                    if (equipesEnRechercheParCompetition[i].IdCompetition > 0)
                    {
                        comp = Competitions_SVC.RechercherCompetitionParId(equipesEnRechercheParCompetition[i].IdCompetition);
                        periodeRecrutement = comp.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                        compNvMoy = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(comp);
                    }
                    // Type 0 runs the pro search; type 1 runs the MELTANIA search, which needs the
                    // level cast to CompetitionNiveauMoyenPro. Other types are ignored.
                    for (int j = 0; j < equipesEnRechercheParCompetition[i].Liste.Count; j++)
                    {
                        switch (equipesEnRechercheParCompetition[i].Liste[j].TypeRecrutement)
                        {
                            case 0:
                                BesoinJoueurEquipe_SVC.RechercheJoueurParEquipePro(equipesEnRechercheParCompetition[i].Liste[j], periodeRecrutement, comp, compNvMoy);
                                break;
                            case 1:
                                BesoinJoueurEquipe_SVC.RechercheJoueurParEquipeMELTANIA(equipesEnRechercheParCompetition[i].Liste[j], periodeRecrutement, comp, (CompetitionNiveauMoyenPro)compNvMoy);
                                break;
                        }
                    }
                }
                // Every team queued in the shared ListeDesEquipesQuiOntBesoinDUneAnalyse gets an
                // analysis added inside the second transaction.
                foreach (var item in LibMEMOIRE.Contrats.Contrats_Memoire.ListeDesEquipesQuiOntBesoinDUneAnalyse)
                {
                    BesoinJoueurEquipe_SVC.AjouterUneAnalyse(item);
                }
                // The shared list is cleared after the loop, so a team queued now is not added
                // again on the next run unless it is queued again.
                LibMEMOIRE.Contrats.Contrats_Memoire.ListeDesEquipesQuiOntBesoinDUneAnalyse.Clear();
                // Les clubs sans coach en cherchent un, au salaire qu'un club offre à un coach qui postule
                foreach (EquipeClub equipe in EquipesClubs_SVC.RechercherEquipeSansCoachs())
                    recruterCoach(equipe, equipe.MasseSalariale / 144.0);
                Connexion_Bdd.CommiterTransaction(transaction2);
            }
            catch (Exception e)
            {
                // Errors are reported to Monitoring with the method name and are not rethrown to
                // the caller.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MAJBesoinEquipe"));
            }
        }
        #endregion
    }
}
