/*
 * Builds, persists and announces club offers to players: simple contracts and medical replacement
 * contracts for free agents, trade proposals, star-level transfer salary offers and offers to
 * young players. Each sender first checks that the player is still available, then fills the offer
 * from the team's need, budget or an injured player's contract and persists it. It then schedules
 * a "choisir_contrat" or ChoisirTrade event so the player or team decides later, and may send a
 * rumour or an email to followers. Persisted contracts, needs, trades and events are the only link
 * between these methods and the later decision step. All randomness comes from the shared
 * Partie_Memoire.random, and the current date comes from Partie_Memoire.DateActuelle. Exceptions
 * are logged through Monitoring and swallowed, so callers only see the returned flag or nothing.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using LibCONSTANTES.Parties;
using LibDAO.Contrats;
using LibDAO.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Design;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        /// <summary>
        /// Sends a simple contract offer for a need and returns true once the offer has been
        /// persisted. The offer's salary starts at the need's yearly price divided by twelve and is
        /// then tuned against the player's computed interest. The competition and niveau parameters
        /// are not read here.
        /// </summary>
        private static bool Send_Contrat_Simple(BesoinJoueurEquipe bje, EquipeClub equipe, int idj, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau)
        {
            bool envoi = false;
            try
            {
                // Proceeds only for a positive player id, a team that has not already sent this
                // player a contract and a player without a signed contract. Otherwise the method
                // returns false without touching anything.
                if (idj > 0 && !Contrats_SVC.isContractSentBetweenPlayerTeam(idj, bje.Id_equipe) && Contrats_SVC.rechercherContratSigneJoueur(idj) == null)
                {
                    ContratJoueurSimple ctj = new ContratJoueurSimple
                    {
                        TypeContrat = EnumTypeContratJoueur.TYPE_CONTRAT_SIMPLE
                    };
                    ctj.IdBesoinAssocie = bje.Id;
                    // Only players with no team (IdEquipe 0) receive an offer; a player under
                    // contract leaves envoi false.
                    var joueur = Joueurs_SVC.RechercherJoueurParId(idj);
                    if (joueur.EtatCivil.IdEquipe == 0)
                    {
                        var date = Partie_Memoire.DateActuelle;
                        var random = Partie_Memoire.random;
                        // nbAnnees is drawn in 1..14, and it only chooses the contract length
                        // bracket below.
                        int nbAnnees = random.Next(1, 15);
                        int duree = 0;
                        int chance_prolongation = 0;
                        ctj.Prime = 0;
                        ctj.Victoire_coupe = 0;
                        // The title bonus is 0.25% of the team's initial budget; for example, a
                        // budget of 2,000,000 gives 5,000.
                        ctj.Victoire_championnat = (int)(Budget_DAO.RechercheBudgetInitByEquipe(bje.Id_equipe) * 0.0025);
                        ctj.Id_equipe = bje.Id_equipe;
                        ctj.Id_joueur = idj;
                        // Convert.ToInt32 rounds to the nearest even integer on .5, so a price of
                        // 120,000 gives a monthly salary of 10,000.
                        ctj.Salaire = Convert.ToInt32(bje.Prix / 12d);
                        ctj.Accepte = EnumTypeOffre.ATTENTE_REPONSE;
                        // A RETOUR_BLESSE need is offered as DEMI_TITULAIRE; every other need
                        // status is used as the contract status directly.
                        ctj.Statut = bje.Status == EnumBesoinEquipeStatus.RETOUR_BLESSE ? EnumJoueurStatut.DEMI_TITULAIRE : bje.Status;
                        // These four urgent need statuses get perks, a possible raise and release
                        // clause, and a rumour chance of 1 in 4; all other statuses get a plain
                        // contract with higher responsibility and a rumour chance of 1 in 10.
                        if (bje.Status == EnumBesoinEquipeStatus.TITULAIRE_INDISPONIBLE || bje.Status == EnumBesoinEquipeStatus.BESOIN_RECRUTEMENT ||
                            bje.Status == EnumBesoinEquipeStatus.BESOIN_RENFORT || bje.Status == EnumBesoinEquipeStatus.REMPLACANT_INDISPONIBLE)
                        {
                            ctj.Responsabilite = (byte)random.Next(1, 4);
                            ctj.Voiture = random.Next(0, 2) == 1;
                            ctj.Logement = random.Next(0, 2) == 0 ? true : false;
                            ctj.Liberation_non_qualification_europe = random.Next(0, 1) == 0 ? true : false;
                            ctj.Liberation_relegation = random.Next(0, 2) == 1;
                            // Maps nbAnnees to a contract length in years: 1..10 gives 1, 11..13
                            // gives 2 and 14 gives 3.
                            if (nbAnnees <= 10)
                                chance_prolongation = 1;
                            else if (nbAnnees <= 13)
                                chance_prolongation = 2;
                            else
                                chance_prolongation = 3;
                            // Only two-year contracts can carry an annual raise, with a 1 in 3
                            // chance, drawn as 0.0 to 0.9 in steps of 0.1.
                            if (chance_prolongation == 2 && random.Next(0, 3) == 0)
                                ctj.Augmentation_annuelle = (float)(random.Next(0, 10) / 10f);
                            // There is a 1 in 4 chance of a release clause set at 70% of the
                            // player's value, so a value of 1,000,000 gives 700,000.
                            if (random.Next(0, 4) == 0)
                                ctj.Clause_liberatoire = (int)(joueur.Valeur * 0.7);
                            if (bje.Status == EnumBesoinEquipeStatus.REMPLACANT_INDISPONIBLE)
                                ctj.Promesse = (byte)random.Next(1, 5);
                            else
                                ctj.Promesse = (byte)random.Next(2, 6);
                            duree = 4;
                        }
                        else
                        {
                            ctj.Responsabilite = (byte)random.Next(4, 7);
                            ctj.Voiture = false;
                            ctj.Logement = false;
                            ctj.Liberation_non_qualification_europe = false;
                            ctj.Liberation_relegation = false;
                            // In this branch, nbAnnees 1..8 gives a one-year contract and 9..14
                            // gives a two-year contract.
                            if (nbAnnees <= 8)
                                chance_prolongation = 1;
                            else
                                chance_prolongation = 2;
                            ctj.Augmentation_annuelle = 0;
                            ctj.Promesse = (byte)random.Next(0, 1);
                            duree = 10;
                        }
                        // The contract ends on 1 July of the current year plus the chosen length,
                        // so a two-year offer made in year Y ends on 1 July of Y+2.
                        ctj.DateFinContrat = new DateTime(date.AddYears(chance_prolongation).Year, 7, 1);
                        // The start date is never earlier than the recruitment period's signature
                        // opening.
                        ctj.DateDebutContrat = (date < periode.DateDebutSignature ? periode.DateDebutSignature : date);
                        ctj.DateEmissionContrat = date;
                        // ccj wraps the offer with the player's interest score. Its InteretGlobal
                        // is recalculated after every salary change below.
                        ContratChoixJoueur ccj = (ContratChoixJoueur)ContratChoix.ContratChoix.RetournerUneInstanceDeContratChoix(ctj);
                        // When the user's team has not contacted this player, an AI team lowers
                        // its salary by 1,000 per step while interest stays above 75 and the
                        // salary is above 1,500. In that case it does not overpay a player nobody
                        // is competing for.
                        if (!EstCeQueLUtilisateurAContacteCeJoueur(joueur))
                        {
                            while (ccj.InteretGlobal > 75 && ctj.Salaire > 1500)
                            {
                                ctj.Salaire -= 1000;
                                ccj.ReCalculerPointsApresChangementSalaire();
                            }
                        }
                        // If interest is below 50, the salary rises by 1,000 steps until interest
                        // reaches 50. Because the check is "<= sal_max", the salary can end up to
                        // 6,000 above its start: for example, 20,000 can rise to 26,000.
                        if (ccj.InteretGlobal < 50)
                        {
                            var sal_max = ctj.Salaire + 5000;
                            while (ccj.InteretGlobal < 50 && ctj.Salaire <= sal_max)
                            {
                                ctj.Salaire += 1000;
                                ccj.ReCalculerPointsApresChangementSalaire();
                            }
                        }
                        Contrats_SVC.PersistContratJoueur(ctj);
                        envoi = true;
                        // Records the player as a candidate on the need and updates the need's
                        // nationality from the player's two nationalities. This uses the in-memory
                        // need and does not persist it here.
                        bje.Joueurs.Add(idj);
                        bje.Nationalite = BesoinJoueurEquipe_SVC.DonneNationalite(bje, joueur.EtatCivil.Nationalite, joueur.EtatCivil.Nationalite_bis);
                        // A player has at most one pending "choisir_contrat" event, so several
                        // offers share one decision, scheduled 2 to 4 days ahead.
                        if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", idj).Count == 0)
                        {
                            var dateEv = Partie_Memoire.DateActuelle.AddDays(random.Next(2, 5));
                            Evenements_SVC.AjouterEvenement(0, dateEv, new ChoisirContrat(), idj, 0, 0, 0, 0, 0, 0, 0, 0, "");
                        }
                        if (random.Next(0, duree) == 0)
                            Messagerie_SVC.EnvoyerRumeurDeSignature(joueur, equipe, ccj.Contrat, bje);
                        // Followers of the player get an email whose subject comes from a resource
                        // chosen by the player's sex, with #j1 and #t1 replaced by the player and
                        // team short names.
                        if (JoueursSuivis_SVC.isJoueurSuivi(idj))
                        {
                            var expediteur = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            var sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                            var sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_11_0" + sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", equipe.NomCourtEquipe);
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, (int)EnumMessageType.JOUEUR_A_SIGNER_CONTRAT_SIMPLE, 0, idj, bje.Id_equipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed. If the failure happens after the persist, the
                // method still returns true.
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("Send_Contrat_Simple"));
            }
            return envoi;
        }

        /// <summary>
        ///     Verifie si l'utilisateur a contacté ce joueur ou non
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        private static bool EstCeQueLUtilisateurAContacteCeJoueur(Joueur joueur)
        {
            // Returns false when no user team is set (Equipe_id <= 0). Otherwise it is true only
            // if the user's team has already sent this player a contract.
            return Partie_Memoire.Equipe_id > 0 &&
                Contrats_SVC.isContractSentBetweenPlayerTeam(joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
        }

        /// <summary>
        /// Builds a trade that sends the need's team players of similar value in exchange for the
        /// target player. Draft picks are added to balance the gap between the average ratings of
        /// both sides. Returns true only when a valid trade was persisted.
        /// </summary>
        private static bool Send_Trade(BesoinJoueurEquipe bje, EquipeClub equipe, int idj, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau)
        {
            bool envoi = false;
            try
            {
                var joueur = Joueurs_SVC.RechercherJoueurParId(idj);
                var random = Partie_Memoire.random;
                // An empty list means the team has no one to swap for this position and value, so
                // no trade is built and false is returned.
                var idjes = BesoinJoueurEquipe_SVC.RechercheTradeJoueurAEchange(bje.Id_equipe, bje.Poste, joueur.Valeur);
                if (idjes.Count != 0)
                {
                    Trade_MELTANIA trade = new Trade_MELTANIA();
                    trade.IdBesoin = bje.Id;
                    trade.Date = Partie_Memoire.DateActuelle;
                    trade.Idt1 = bje.Id_equipe;
                    trade.Idt2 = joueur.EtatCivil.IdEquipe;
                    // The target is listed with its current team (Idt2) first and the requesting
                    // team (Idt1) second. Each offered player and pick below follows the same
                    // owner-then-receiver order.
                    trade.AjouterJoueur(idj, trade.Idt2, trade.Idt1);
                    var contrat = Contrats_SVC.RechercherContratJoueurEnCours(idj);
                    if (contrat != null)
                    {
                        double salJoueur = contrat.SalaireAnnuel;
                        double moyenne_cible = joueur.EtatCivil.Moyenne;
                        double moyenne_echange = 0, salaire_echange = 0, diff_moyenne;
                        // Adds every swappable player to the trade and sums their ratings to get
                        // an average; for example, ratings of 3.4 and 3.8 average 3.6.
                        for (int i = 0; i < idjes.Count; i++)
                        {
                            trade.AjouterJoueur(idjes[i], trade.Idt1, trade.Idt2);
                            salaire_echange += Contrats_SVC.RechercherContratJoueurEnCours(idjes[i]).SalaireAnnuel;
                            moyenne_echange += Joueurs_SVC.RechercherJoueurEtatCivil(idjes[i]).Moyenne;
                        }
                        moyenne_echange /= idjes.Count;
                        // A positive diff means the requesting team offers better players than it
                        // receives, so the target's team owes compensation.
                        diff_moyenne = moyenne_echange - moyenne_cible;
                        // Idt2 adds picks from its next three seasons when diff exceeds 0.2, or
                        // with a 1 in 6 chance anyway. A diff above 0.51 with at least two picks
                        // available gives two picks; otherwise one pick is added if any exist.
                        if (diff_moyenne > 0.2 || random.Next(0, 6) == 1)
                        {
                            var draft = Drafts_SVC.rechercherDraftPickFromIdt(trade.Idt2, (int)Calculs.GetAnneeDebut(), (int)Calculs.GetAnneeDebut() + 3);
                            if (diff_moyenne > 0.51 && draft.Count > 1)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    var drid = draft[random.Next(0, draft.Count)].id;
                                    // Redraws until the pick is not already in the trade, so the
                                    // two-pick case never lists the same pick twice.
                                    while (trade.ListeJoueurs.FindIndex(u => u.IdDraft == drid) > -1)
                                        drid = draft[random.Next(0, draft.Count)].id;
                                    trade.AjouterDraft(drid, trade.Idt2, trade.Idt1);
                                }
                            }
                            else
                            {
                                if (draft.Count > 0)
                                {
                                    var drid = draft[random.Next(0, draft.Count)].id;
                                    while (trade.ListeJoueurs.FindIndex(u => u.IdDraft == drid) > -1)
                                        drid = draft[random.Next(0, draft.Count)].id;
                                    trade.AjouterDraft(drid, trade.Idt2, trade.Idt1);
                                }
                            }
                        }
                        // The mirror case: Idt1 adds picks from a two-season window when diff is
                        // below -0.2, or by a 1 in 6 chance. Two picks are added below -0.47. Both
                        // blocks can run, so a trade may carry picks from both sides.
                        if (diff_moyenne < -0.2 || random.Next(0, 6) == 1)
                        {
                            var draft = Drafts_SVC.rechercherDraftPickFromIdt(trade.Idt1, (int)Calculs.GetAnneeDebut(), (int)Calculs.GetAnneeDebut() + 2);
                            if (diff_moyenne < -0.47 && draft.Count > 1)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    var drid = draft[random.Next(0, draft.Count)].id;
                                    while (trade.ListeJoueurs.FindIndex(u => u.IdDraft == drid) > -1)
                                        drid = draft[random.Next(0, draft.Count)].id;
                                    trade.AjouterDraft(drid, trade.Idt1, trade.Idt2);
                                }
                            }
                            else
                            {
                                if (draft.Count > 0)
                                {
                                    var drid = draft[random.Next(0, draft.Count)].id;
                                    while (trade.ListeJoueurs.FindIndex(u => u.IdDraft == drid) > -1)
                                        drid = draft[random.Next(0, draft.Count)].id;
                                    trade.AjouterDraft(drid, trade.Idt1, trade.Idt2);
                                }
                            }
                        }
                        // A valid trade is stored awaiting signature and gets a ChoisirTrade event
                        // four days later keyed by trade.Id. That id is read only after the trade
                        // is persisted.
                        if (ContratMELTANIA_SVC.isTradeValide(trade))
                        {
                            trade.Etat = EnumTrade_MELTANIA.ATTENTE_SIGNATURE;
                            ContratMELTANIA_SVC.PersisterUnTrade(trade);
                            envoi = true;
                            if (random.Next(0, 3) == 0)
                                Messagerie_SVC.EnvoyerRumeurDeTrade(trade);
                            var date = Partie_Memoire.DateActuelle.AddDays(4);
                            Evenements_SVC.AjouterEvenement(0, date.Day, date.Month, date.Year, new ChoisirTrade(), trade.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
                            // The need returns to the player search phase with the target
                            // recorded, and is persisted here, unlike in the simple contract path.
                            bje.Joueurs.Add(idj);
                            bje.Phase = EnumBesoinPhase.RECHERCHE_JOUEURS;
                            BesoinJoueurEquipe_DAO.PersistBesoinJoueurEquipe(bje);
                        }
                        else
                        {
                            // An invalid trade, or a target without a current contract, is
                            // reported to the need through UpdateBesoinEquipeTrade with false.
                            BesoinJoueurEquipe_DAO.UpdateBesoinEquipeTrade(trade, false);
                        }
                    }
                    else
                    {
                        BesoinJoueurEquipe_DAO.UpdateBesoinEquipeTrade(trade, false);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("Send_Trade"));
            }
            return envoi;
        }

        /// <summary>
        /// Offers a free agent a medical replacement contract that copies the injured player's
        /// salary, status, responsibility and promise. It has no bonuses or perks and runs to 1
        /// July three years ahead.
        /// </summary>
        public static bool Send_Contrat_Pigiste(BesoinJoueurEquipe bje, EquipeClub equipe, Joueur joueur_blesse, int id_joueur)
        {
            bool envoi = false;
            try
            {
                // Uses the same availability checks as the simple contract, but against
                // equipe.IdEquipe rather than the need's team id.
                if (id_joueur > 0 && !Contrats_SVC.isContractSentBetweenPlayerTeam(id_joueur, equipe.IdEquipe) && Contrats_SVC.rechercherContratSigneJoueur(id_joueur) == null)
                {
                    ContratJoueurPigisteMedical ctj = new ContratJoueurPigisteMedical();
                    var joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                    if (joueur.EtatCivil.IdEquipe == 0)
                    {
                        var date = Partie_Memoire.DateActuelle;
                        var random = Partie_Memoire.random;
                        int nbAnnees = random.Next(1, 15);
                        int duree = 0;
                        // If this lookup yields null, the reads below throw before anything is
                        // persisted. The catch then logs the error and the method returns false.
                        var contrat_joueur_blesse = Contrats_SVC.RechercherContratJoueurEnCours(joueur_blesse.EtatCivil.IdJoueur);
                        ctj.Prime = 0;
                        ctj.Victoire_coupe = 0;
                        ctj.Victoire_championnat = 0;
                        ctj.Id_equipe = equipe.IdEquipe;
                        ctj.Id_joueur = id_joueur;
                        ctj.Salaire = contrat_joueur_blesse.Salaire;
                        ctj.Accepte = EnumTypeOffre.ATTENTE_REPONSE;
                        ctj.Statut = contrat_joueur_blesse.Statut;
                        ctj.IdBesoinAssocie = bje.Id;
                        ctj.Responsabilite = contrat_joueur_blesse.Responsabilite;
                        ctj.Voiture = false;
                        ctj.Logement = false;
                        ctj.Liberation_non_qualification_europe = false;
                        ctj.Liberation_relegation = false;
                        ctj.Augmentation_annuelle = 0;
                        ctj.Promesse = contrat_joueur_blesse.Promesse;
                        ctj.IdJoueurBlesse = joueur_blesse.EtatCivil.IdJoueur;
                        duree = 6;
                        ctj.DateFinContrat = new DateTime(date.AddYears(3).Year, 7, 1);
                        // The start date is the current date, with no recruitment period clamp,
                        // unlike the simple contract.
                        ctj.DateDebutContrat = date;
                        ctj.DateEmissionContrat = date;
                        // ctj is persisted before envoi is set, so the choice event below always
                        // refers to an existing offer.
                        Contrats_SVC.PersistContratJoueur(ctj);
                        envoi = true;
                        if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", id_joueur).Count == 0)
                        {
                            var dateEv = Partie_Memoire.DateActuelle.AddDays(random.Next(2, 5));
                            Evenements_SVC.AjouterEvenement(0, dateEv, new ChoisirContrat(), id_joueur, 0, 0, 0, 0, 0, 0, 0, 0, "");
                        }
                        // There is a 1 in 6 chance of a signing rumour.
                        if (random.Next(0, duree) == 0)
                            Messagerie_SVC.EnvoyerRumeurDeSignature(joueur, equipe, ctj, bje);
                        if (JoueursSuivis_SVC.isJoueurSuivi(id_joueur))
                        {
                            var expediteur = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                            var sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                            var sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_11_0" + sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", equipe.NomCourtEquipe);
                            // Reuses the simple contract message type for followers.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, (int)EnumMessageType.JOUEUR_A_SIGNER_CONTRAT_SIMPLE, 0, id_joueur, equipe.IdEquipe, 0, 0, 0, 0, 0, 0);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("Send_Contrat_Pigiste"));
            }
            return envoi;
        }

        /// <summary>
        /// Computes a salary ceiling for the transfer's target from the issuing team's payroll and
        /// passes it to EnvoyerContratJoueur5Majeur along with a derived value and the transfer id.
        /// </summary>
        public static void EnvoyerOffreTransfert(Transfert ts)
        {
            try
            {
                var equipe = EquipesClubs_SVC.RechercherEquipeParId(ts.Idt_Emission);
                int salaire_max = 0;
                int nbTours;
                // On regarde le nombre de stars que peut avoir l'équipe
                var nb_joueur_salaires_inf = 0;
                try
                {
                    // Any failure in this budget lookup falls back to 0, so the deduction below
                    // has no effect.
                    nb_joueur_salaires_inf = Budgets_SVC.RechercherSalaireParEquipe(equipe.IdEquipe, true, false);
                }
                catch
                {
                    nb_joueur_salaires_inf = 0;
                }
                // Example: a payroll of 3,200,000 with a lookup result of 50,000 gives SMax =
                // 3,200,000 - 600,000 = 2,600,000.
                var SMax = equipe.MasseSalariale - 12 * nb_joueur_salaires_inf;

                // This first star count (0 to 3 by payroll) only sizes the roster target and is
                // reset to 0 right after the average is computed.
                var nbStars1 = 0;
                if (equipe.MasseSalariale > 3500000)
                    nbStars1 = 3;
                else if (equipe.MasseSalariale > 3000000)
                    nbStars1 = 2;
                else if (equipe.MasseSalariale > 2000000)
                    nbStars1 = 1;
                // The roster target is 10 minus current players plus the first star count, and at
                // least 1, so a team of ten or more players shares the room over one place.
                var effectif_cible = Math.Max(1, 10 - equipe.ListeJoueurs.Count + nbStars1);
                var salaireMoyenStar = Math.Round(Convert.ToDouble(SMax / effectif_cible), 0);
                nbStars1 = 0;
                var random = Partie_Memoire.random;
                // Outside the MELTANIA league, the second star count goes from 0 to 8 in 500,000
                // payroll steps above 1,500,000; MELTANIA teams always get 0.
                if (equipe.ChampionnatId != Competition.Championnat_MELTANIA_ID)
                {
                    if (equipe.MasseSalariale > 5000000)
                    {
                        nbStars1 = 8;
                    }
                    else if (equipe.MasseSalariale > 4500000)
                    {
                        nbStars1 = 7;
                    }
                    else if (equipe.MasseSalariale > 4000000)
                    {
                        nbStars1 = 6;
                    }
                    else
                    {
                        if (equipe.MasseSalariale > 3500000)
                        {
                            nbStars1 = 5;
                        }
                        else
                        {
                            if (equipe.MasseSalariale > 3000000)
                            {
                                nbStars1 = 4;
                            }
                            else
                            {
                                if (equipe.MasseSalariale > 2500000)
                                {
                                    nbStars1 = 3;
                                }
                                else
                                {
                                    if (equipe.MasseSalariale > 2000000)
                                    {
                                        nbStars1 = 2;
                                    }
                                    else
                                    {
                                        if (equipe.MasseSalariale > 1500000)
                                        {
                                            nbStars1 = 1;
                                        }
                                        else
                                        {
                                            nbStars1 = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    nbStars1 = 0;
                }
                // The ceiling is the average plus 0 to 9,999 plus n(n+1) times 13,000 to 27,999.
                // For example, n = 4 adds 20 times that draw, which is 260,000 to 559,980.
                salaire_max = Convert.ToInt32(Math.Round(Convert.ToDouble(salaireMoyenStar + random.Next(0, 10000) + nbStars1 * (nbStars1 + 1) * random.Next(13000, 28000)), 0));
                // Example: a ceiling of 900,000 gives 13 × 924,000 = 12,012,000.
                nbTours = 13 * (salaire_max + 24000);
                EnvoyerContratJoueur5Majeur(salaire_max, ts.Id_Joueur, ts.Idt_Emission, nbTours, ts.Id);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("EnvoyerOffreTransfert"));
            }
        }

        public static void Espoir_choix(SQLiteConnection connev, int argid)
        {
            try
            {
                var sql1 = "SELECT COUNT(*) FROM DYN_contrat_espoir WHERE id_joueur=@argid AND accepte=2";
                using (SQLiteCommand cmdev1 = new SQLiteCommand(sql1, connev))
                {
                    cmdev1.Parameters.AddWithValue("@argid", argid);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("Espoir_choix"));
            }
        }

        /// <summary>
        ///     Se charge de traiter l'approche d'un joueur.
        ///     Cet attouchement se fait lorsque l'équipe cherche un joueur pour son besoin actuel.
        /// </summary>
        public static void ProposerAUnJeuneDeVenirDansLEquipe(Joueur joueur, int id_besoin, int id_equipe)
        {
            try
            {
                var contratEnvoye =
                    Contrats_SVC.rechercherContratsPendingsJoueurEquipe(joueur.EtatCivil.IdJoueur, id_equipe);
                var dateDebut = Partie_Memoire.DateActuelle;
                // The current date is immediately replaced, so the start is always 1 July of the
                // year after GetAnneeDebut.
                dateDebut = new DateTime(Calculs.GetAnneeDebut() + 1, 7, 1);

                // 1) Persistence de la proposition
                if (contratEnvoye == null)
                {
                    Contrats_SVC.PersistContratJoueur(new ContratJoueurEspoir(joueur.EtatCivil.IdJoueur,
                        id_equipe, id_besoin, dateDebut, 0, 7, 6, 0, 2, Partie_Memoire.DateActuelle, 0, 2));
                }
                else
                {
                    // An existing pending offer keeps its terms and only gets the new start date
                    // and need before being persisted again.
                    contratEnvoye.DateDebutContrat = dateDebut;
                    contratEnvoye.IdBesoinAssocie = id_besoin;
                    Contrats_SVC.PersistContratJoueur(contratEnvoye);
                }

                // 2) Persistence des intérets pour le joueur
                var interet = joueur.Mental.ListeInterets.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
                // A missing interest is created as POSSIBLE, with an end date at the season end of
                // the next year built from DATE_FIN_SAISON's month and day.
                if (interet == null)
                {
                    interet = new JoueurInteret(joueur.EtatCivil.IdJoueur, id_equipe,
                        EnumInteretStatut.POSSIBLE, 0,
                        new DateTime(Calculs.GetAnneeDebut() + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month,
                            Partie_CONSTANTES.DATE_FIN_SAISON.Day));
                }
                interet.NombrePropositionsContrat++;
                // Each call adds one proposal and sets the approach count to 4 instead of adding
                // to it.
                interet.NombreApprochesEquipe = 4;
                Interets_Equipes_SVC.PersisterInteretJoueur(joueur, interet);

                // The recursive calls use teams other than the user's, so this branch runs again
                // in none of them and the recursion is only one level deep.
                if (id_equipe == Partie_Memoire.Equipe_id)
                {
                    var listeIntJ = joueur.Mental.ListeInterets.Where(u => u.IdEquipe != id_equipe).ToList();
                    for (int e = 0; e < listeIntJ.Count; e++)
                    {
                        // a) On cherche l'id du besoin pour l'équipe donnée
                        int id_besoin2 = BesoinJoueurEquipe_DAO.RechercherLIdDuBesoin(listeIntJ[e].IdEquipe,
                            listeIntJ[e].IdJoueur);

                        ProposerAUnJeuneDeVenirDansLEquipe(joueur, id_besoin2, listeIntJ[e].IdEquipe);
                    }
                }

                var liste = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat",
                    joueur.EtatCivil.IdJoueur);
                // Only the first matching event is examined. If it falls due within one day, it is
                // pushed back two days so the new offer is not settled immediately.
                if (liste.Count > 0)
                {
                    if (Partie_Memoire.DateActuelle.AddDays(1) >= liste[0].Date)
                    {
                        liste[0].Date = liste[0].Date.AddDays(2);
                        liste[0].Persist();
                    }
                }
                else
                {
                    // Without a pending decision event, a new one is set three days ahead.
                    Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(3),
                        new ChoisirContrat(), joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0, 0, "");
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("ProposerAUnJeuneDeVenirDansLEquipe"));
            }
        }
    }
}
