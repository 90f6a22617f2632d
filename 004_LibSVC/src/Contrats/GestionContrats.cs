using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using System;
using LibMETIER.Evenements;
using LibDAO.Contrats;
using LibSVC.Competitions;
using LibSVC.Joueurs;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibMETIER.Joueurs;
using LibSVC.Contrats.ContratChoix;
using LibLOCA;
using LibSVC.Equipes;
using LibMETIER.Equipes.Clubs;
using LibSVC.Messageries;
using LibSVC.Evenements;
using LibMETIER.Contrats.RaisonsRefus;
using LibMEMOIRE.Contrats;
using LibSVC.Design;
using LibCONSTANTES.Concurrents;
using LibCONSTANTES.Contrats;
using LibMETIER.Equipes;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        private const string nomClasse = "GestionContrats";

        /// <summary>
        /// Makes the player decide among his pending offers. He signs the best acceptable offer,
        /// and otherwise every offer is refused, closed or kept. Any exception is logged and
        /// swallowed, so writes done before the failure stay in place.
        /// </summary>
        public static void Choisir_contrat(int idj, int id_transfert)
        {

            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);

                // Offers already marked as lost are left out. The own-team refusal branch below
                // marks offers this way, so they are never weighed again.
                List<ContratJoueur> contrats = Contrats_SVC.rechercherContratsPendingsJoueur(idj).Where(u => u.TypeNegociation != (byte)TypeNegociation.NegociationPerdue).ToList();

                /*1. Vérif de la date de début pour les anciens*/
                for (int i = 0; i < contrats.Count; i++)
                    if (contrats[i].DateDebutContrat < Partie_Memoire.DateActuelle)
                        contrats[i].DateDebutContrat = Partie_Memoire.DateActuelle;


                /*2. Supprimer les contrats dont besoinequipe est rempli, et supprimer aussi les offres dont le besoin n'a pas été ouvert (ex : offre loisir, défaut de cap sur le poste)*/
                Contrats_SVC.SupprimerLesContratsDontLeBesoinNExistePlus(joueur, contrats);

                // Nothing is decided if the player already has a signed contract. In that case the
                // choisir_contrat event is not removed, because its deletion happens only inside
                // this branch.
                if (contrats.Count > 0 && Contrats_SVC.rechercherContratSigneJoueur(idj) == null)
                {
                    // 2. On regarde la liste contrats qu'il reste. Même si le joueur était libre étant donné que l'offre va expirer on considère ca comme s'il était sous contrat
                    int idEquipeGagnante = 0;

                    var listContratsChoixJoueur = new List<ContratChoixJoueur>();
                    var listeContratsValides = new List<ContratChoixJoueur>();
                    // The value -1 means no offer from the managed team. Since i never equals -1,
                    // the end-of-purchase mail at the fourth refusal is then never sent.
                    var meilleur_contrat_pour_mon_equipe = -1;
                    ContratChoixJoueur contratChoixJoueur = null;
                    var InteretGlobalChoisi = 0.0;
                    var nbOffreJeunes = 0;

                    // With more than 8 offers and Statut 1, only the 8 offers from the clubs with
                    // the highest national renown are kept. The others are not weighed, not
                    // notified and not registered for update.
                    if (contrats.Count > 8 && joueur.Statut == 1)
                        contrats = contrats.OrderByDescending(u => EquipesClubs_SVC.RechercherEquipeParId(u.Id_equipe).RenomeeNationale).Take(8).ToList();


                    // Exactly one choice object is added per contract on each pass. This keeps
                    // listContratsChoixJoueur[i] aligned with contrats[i], and both the test below
                    // and the refusal loop depend on that index match.
                    for (int i = 0; i < contrats.Count; i++)
                    {
                        // The specific contract types are tested first. Any other type is cast to
                        // ContratJoueurSimple, and that cast throws if the contract is not one.
                        if (contrats[i] is ContratJoueurMELTANIA)
                            listContratsChoixJoueur.Add(new ContratChoixJoueurMELTANIA((ContratJoueurMELTANIA)contrats[i]));
                        else if (contrats[i] is ContratJoueurEspoir)
                        {
                            nbOffreJeunes++;
                            listContratsChoixJoueur.Add(new ContratChoixJoueurJeune((ContratJoueurEspoir)contrats[i]));
                        }
                        else if (contrats[i] is ContratJoueurPigisteMedical)
                            listContratsChoixJoueur.Add(new ContratChoixJoueurPigisteMedical((ContratJoueurPigisteMedical)contrats[i]));
                        else
                            listContratsChoixJoueur.Add(new ContratChoixJoueurSimple((ContratJoueurSimple)contrats[i], true));

                        if (Partie_Memoire.Equipe_id == contrats[i].Id_equipe)
                            meilleur_contrat_pour_mon_equipe = i;

                        // InteretGlobalChoisi stays at 0, so an offer is valid when its interest
                        // is above zero and at least its CoeffTemporel. For example, an interest
                        // of 55 against a coefficient of 60 is not valid.
                        if (listContratsChoixJoueur[i].InteretGlobal > InteretGlobalChoisi && listContratsChoixJoueur[i].InteretGlobal >= CoeffTemporel(contrats[i]))
                            listeContratsValides.Add(listContratsChoixJoueur[i]);

                        // Every club that made a weighed offer is registered for update, the
                        // losing clubs included.
                        Contrats_Memoire.AddDistinctMAJequipeJoueur(contrats[i].Id_equipe);
                    }

                    // The filter uses InteretGlobal, but the ranking uses the unrounded value.
                    // OrderByDescending is stable, so on an exact tie the earlier offer in the
                    // list wins.
                    if (listeContratsValides.Count != 0)
                        contratChoixJoueur = listeContratsValides.OrderByDescending(u => u.InteretGlobalNonArrondi).FirstOrDefault();

                    if (contratChoixJoueur != null)
                    {
                        ChosirSonContrat_Gagnant(joueur, id_transfert, contratChoixJoueur, meilleur_contrat_pour_mon_equipe);
                        idEquipeGagnante = contratChoixJoueur.Equipe.IdEquipe;

                        // The winning team is cast to EquipeClub here, so a team of another type
                        // throws and ends up in the catch below.
                        if (((EquipeClub)contratChoixJoueur.Equipe).TypeRecrutement != (byte)TypeRecrutement.PigisteQuiTombe)
                            BesoinJoueurEquipe_SVC.AjouterUneAnalyse(idEquipeGagnante);
                    }
                    else
                    {
                        // The refused clubs are mailed once, before each offer is processed.
                        MailsPourEquipeRefusee(joueur, listContratsChoixJoueur);

                        for (int i = 0; i < listContratsChoixJoueur.Count; i++)
                        {
                            int idt_reception = 0;

                            // The transfer path applies only when the player is under contract and
                            // a transfer id was given. Free players go to the branches below.
                            if (joueur.EtatCivil.IdEquipe > 0 && id_transfert > 0)
                            {
                                Transfert objetTransfert = Transfert_DAO.RechercheTransfertEnCoursByIdjEtEmisParIdt(joueur.EtatCivil.IdJoueur, listContratsChoixJoueur[i].Equipe.IdEquipe);

                                // Accepte counts refusals on the transfer. It is incremented
                                // before the test, so the fourth refusal closes the transfer.
                                objetTransfert.Accepte++;                                                       //On maj le nbr de refus

                                if (objetTransfert.Accepte == 4)             //Si tout est refusé
                                {
                                    if (i == meilleur_contrat_pour_mon_equipe)
                                    {
                                        string titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                                        string message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");

                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 41, joueur.EtatCivil.IdJoueur, joueur.EtatCivil.IdEquipe);
                                    }

                                    // Older transfers, then this club's pending offers, then this
                                    // offer are removed, and finally the pending end-of-offers
                                    // event is dropped. After this, nothing from this club remains
                                    // open for the player.
                                    Transfert_DAO.DeleteAllTransfertExceptAncienByIdJoueur(joueur.EtatCivil.IdJoueur, listContratsChoixJoueur[i].Equipe.IdEquipe);   //On supprime tous les anciennes offres
                                    Contrats_SVC.supprimerContratsPendingsJoueurEquipe(joueur.EtatCivil.IdJoueur, listContratsChoixJoueur[i].Equipe.IdEquipe);        //On supprime toutes les offres de contrat (last team)
                                    Contrats_SVC.supprimerContratPending(listContratsChoixJoueur[i].Contrat);                                                     //On supprime cette offre de contrat


                                    Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("fin_envoi_offres_transfert", objetTransfert.Id_Joueur, objetTransfert.Idt_Reception);
                                }
                                else if (objetTransfert.Accepte > 0)
                                {
                                    if (listContratsChoixJoueur[i].Equipe.IdEquipe == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)      //Si c'est mon équipe
                                    {
                                        // When the managed team is the player's own club, the
                                        // refusal is a failed renewal and gets its own mail, 5034.
                                        // This branch sets no new deadline.
                                        if (joueur.EtatCivil.IdEquipe > 0 && joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)    //Joueur sous contrat avec ma team ==> traitement différent
                                        {
                                            string titreRefusContratPourequipe = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                                            string messageRefusContratPourequipe = Localisation.GetStringFromResources("SUJET_MESSAGE_5034");
                                            messageRefusContratPourequipe = messageRefusContratPourequipe.Replace("#j1", joueur.EtatCivil.NomCourt);

                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titreRefusContratPourequipe, messageRefusContratPourequipe, 5034, String_Utils.SerializeObject(listContratsChoixJoueur[i].RaisonsDuRefus), idj, joueur.EtatCivil.IdEquipe);
                                        }
                                        else
                                        {
                                            string titre_refus_contrat_equipe = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                                            string message_refus_contrat_equipe = Localisation.GetStringFromResources("MESSAGE_REFUS_CONTRAT");
                                            message_refus_contrat_equipe = message_refus_contrat_equipe.Replace("#j1", joueur.EtatCivil.NomCourt);

                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre_refus_contrat_equipe, message_refus_contrat_equipe, 46, String_Utils.SerializeObject(listContratsChoixJoueur[i].RaisonsDuRefus), idj);


                                            Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("fin_envoi_offres_transfert", objetTransfert.Id_Joueur, objetTransfert.Idt_Reception);
                                            // The managed team gets 10 more days to send a
                                            // contract. An existing limite_envoi_contrat event is
                                            // moved to the new date rather than duplicated.
                                            DateTime dateFin = Partie_Memoire.DateActuelle.AddDays(10);

                                            List<IEvenement> listEvt = Evenement.rechercherEvenementsParArgIdEtFonction("limite_envoi_contrat", joueur.EtatCivil.IdJoueur);
                                            if (listEvt != null && listEvt.Count > 0)
                                            {
                                                listEvt[0].Date = dateFin;
                                                Evenements_SVC.UpdateDateEvenement(listEvt[0]);
                                            }
                                            else
                                            {
                                                Evenements_SVC.AjouterEvenement(0, dateFin, new LimiteEnvoiContrat(), joueur.EtatCivil.IdJoueur);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Transfert transfert = objetTransfert;
                                        EnvoyerOffreTransfert(transfert);
                                    }
                                }

                                // The refusal count is saved on every pass through the transfer
                                // path, including when the transfer was closed above.
                                Transfert_SVC.UpdateObjetTransfert(objetTransfert);
                            }
                            else if (listContratsChoixJoueur[i].Equipe.IdEquipe == Partie_Memoire.Equipe_id && listContratsChoixJoueur[i].Equipe is EquipeClub && ((EquipeClub)listContratsChoixJoueur[i].Equipe).TypeRecrutement == (byte)TypeRecrutement.PigisteQuiTombe)
                            {
                                //cas ou on refuse un contrat de pigiste
                                string titreRefusContratPourequipe = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                                // A refused offer from the managed team in PigisteQuiTombe mode is
                                // simply deleted. No deadline is set.
                                string messageRefusContratPourequipe = Localisation.GetStringFromResources("SUJET_MESSAGE_44");
                                messageRefusContratPourequipe = messageRefusContratPourequipe.Replace("#j1", joueur.EtatCivil.NomCourt);
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titreRefusContratPourequipe, messageRefusContratPourequipe, 44, idj, listContratsChoixJoueur[i].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0);
                                Contrats_SVC.supprimerContratPending(listContratsChoixJoueur[i].Contrat);
                            }
                            else
                            {
                                if (listContratsChoixJoueur[i].Equipe.IdEquipe == Partie_Memoire.Equipe_id) //Joueur proposé et refusé par une de nos équipes
                                {
                                    string titre_refus_contrat_equipe = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                                    string message_refus_contrat_equipe = Localisation.GetStringFromResources("MESSAGE_REFUS_CONTRAT");
                                    message_refus_contrat_equipe = message_refus_contrat_equipe.Replace("#j1", joueur.EtatCivil.NomCourt);

                                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre_refus_contrat_equipe, message_refus_contrat_equipe, 46, String_Utils.SerializeObject(listContratsChoixJoueur[i].RaisonsDuRefus), idj);


                                    //virer l'offre de radicalement
                                    listContratsChoixJoueur[i].Contrat.TypeNegociation = (byte)TypeNegociation.NegociationPerdue;
                                    Contrats_SVC.PersistContratJoueur(listContratsChoixJoueur[i].Contrat);

                                    // This sets the same 10-day deadline rule as in the transfer
                                    // path.
                                    DateTime dateFin = Partie_Memoire.DateActuelle.AddDays(10);

                                    List<IEvenement> listEvt = Evenement.rechercherEvenementsParArgIdEtFonction("limite_envoi_contrat", joueur.EtatCivil.IdJoueur);
                                    if (listEvt != null && listEvt.Count > 0)
                                    {
                                        listEvt[0].Date = dateFin;
                                        Evenements_SVC.UpdateDateEvenement(listEvt[0]);
                                    }
                                    else
                                    {
                                        Evenements_SVC.AjouterEvenement(0, dateFin, new LimiteEnvoiContrat(), joueur.EtatCivil.IdJoueur);
                                    }
                                }
                                else if (listContratsChoixJoueur[i].InteretGlobal < 30)
                                {
                                    // An offer from another club with interest below 30 is kept
                                    // with Accepte 5 instead of being deleted. Offers at 30 or
                                    // more are deleted.
                                    listContratsChoixJoueur[i].Contrat.Accepte = 5;

                                    Contrats_SVC.PersistContratJoueur(listContratsChoixJoueur[i].Contrat);
                                }
                                else
                                {
                                    Contrats_SVC.supprimerContratPending(listContratsChoixJoueur[i].Contrat);
                                }

                                // The following notices apply only when the refusing club is the
                                // player's current club, meaning a renewal he turned down.
                                if (listContratsChoixJoueur[i].Equipe.IdEquipe == joueur.EtatCivil.IdEquipe && joueur.EtatCivil.IdEquipe > 0)
                                {
                                    string genre = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                    var isSuiviParMonClub = JoueursSuivis_SVC.isJoueurSuivi(joueur.EtatCivil.IdJoueur);

                                    // && binds tighter than ||, so this means either a simple
                                    // offer whose competition level fits the player's average or
                                    // an MELTANIA offer whose level fits. Other choice types never
                                    // reach the league notice.
                                    if (listContratsChoixJoueur[i] is ContratChoixJoueurSimple && ((ContratChoixJoueurSimple)listContratsChoixJoueur[i]).niveauMoyenCompetitionDeLEquipe.Min_star <= joueur.EtatCivil.Moyenne || listContratsChoixJoueur[i] is ContratChoixJoueurMELTANIA && ((ContratChoixJoueurMELTANIA)listContratsChoixJoueur[i]).niveauCompetition.Min_star <= joueur.EtatCivil.Moyenne)
                                    {
                                        if (listContratsChoixJoueur[i].Equipe is EquipeClub && ((EquipeClub)listContratsChoixJoueur[i].Equipe).ChampionnatId > 0)
                                        {
                                            //c'est en championnat : on regarde la raison du refus
                                            if (listContratsChoixJoueur[i].RaisonsDuRefus.Where(u => u is RenouvellementRefusePourTesterLeMarche).Count() > 0)
                                            {
                                                string TitreRefusContrat = Localisation.GetStringFromResources("TITRE_INFO_COMPETITION_32" + genre).Replace("#j1", joueur.EtatCivil.NomComplet);
                                                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, ((EquipeClub)listContratsChoixJoueur[i].Equipe).ChampionnatId, TitreRefusContrat, 32, joueur.EtatCivil.IdJoueur, listContratsChoixJoueur[i].Equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, String_Utils.SerializeObject(listContratsChoixJoueur[i].RaisonsDuRefus));
                                            }
                                        }
                                    }

                                    // The manager is told only about a followed player who refused
                                    // another club. A refusal of the manager's own offer was
                                    // already mailed above.
                                    if (isSuiviParMonClub && listContratsChoixJoueur[i].Equipe.IdEquipe != Partie_Memoire.Equipe_id)
                                    {
                                        string MsgRefusContrat = string.Empty;

                                        //c'est en championnat : on regarde la raison du refus
                                        if (listContratsChoixJoueur[i].Equipe is EquipeClub && ((EquipeClub)listContratsChoixJoueur[i].Equipe).ChampionnatId > 0)
                                        {
                                            if (listContratsChoixJoueur[i].RaisonsDuRefus.Where(u => u is RenouvellementRefusePourTesterLeMarche).Count() > 0)
                                            {
                                                //si il a refuse car il teste le marche : message standard
                                                MsgRefusContrat = Localisation.GetStringFromResources("TITRE_INFO_COMPETITION_32" + genre).Replace("#j1", joueur.EtatCivil.NomComplet);
                                            }
                                            else
                                            {
                                                MsgRefusContrat = Localisation.GetStringFromResources("SUJET_MESSAGE_142" + genre).Replace("#j1", joueur.EtatCivil.NomCourt);
                                            }
                                        }
                                        else
                                        {
                                            MsgRefusContrat = Localisation.GetStringFromResources("SUJET_MESSAGE_142" + genre).Replace("#j1", joueur.EtatCivil.NomCourt);
                                        }

                                        string titreRefusContrat = Localisation.GetStringFromResources("TITRE_DIRIGEANT");

                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titreRefusContrat, MsgRefusContrat, 142, String_Utils.SerializeObject(listContratsChoixJoueur[i].RaisonsDuRefus), joueur.EtatCivil.IdJoueur, listContratsChoixJoueur[i].Equipe.IdEquipe);
                                    }
                                }
                            }
                        }
                    }

                    // idEquipeGagnante is still 0 here when no offer was chosen.
                    BesoinJoueurEquipe_SVC.UpdateApresChoixJoueur(idj, idEquipeGagnante);

                    // The decision event is removed so the choice does not run again for this
                    // player.
                    Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the class and method name and is not rethrown.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Choisir_contrat"));
            }
        }
    }
}
