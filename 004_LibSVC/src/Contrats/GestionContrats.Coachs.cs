/*
 * Creates, renews and settles coach contracts, and also handles yearly player salary raises and
 * the end of a player negotiation. A recruiting team first picks a random coach through
 * recruterCoach. EnvoyerContratCoach then stores an offer for that coach. If the coach is the
 * human player's coach, an email is sent; any other coach gets a deferred "choisir_contrat_coach"
 * event instead. When that event runs, Choisir_contrat_coach groups the coach's pending offers by
 * type, scores them, accepts at most one per type and deletes the rest. All methods share
 * Partie_Memoire: its random generator, current date, and the player's coach and team ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using LibSVC.Messageries;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibBDD;
using System.Data.SQLite;
using LibSVC.Joueurs;
using LibMETIER.Equipes.Clubs;
using LibSVC.Equipes;
using LibLOCA;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Evenements;
using LibMETIER.Coachs;
using LibSVC.Coachs;
using LibDAO.Contrats;
using LibDAO.Joueurs;
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions;
using LibDAO.Coachs;
using LibDAO.Equipes.Nationales;
using LibMETIER.Statistiques;
using LibDAO.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {

        /// <summary>
        /// Offers the coach a new international contract with the given team, based on the coach's
        /// current international contract; it does nothing when that contract is null.
        /// </summary>
        public static void envoyerRenouvellementCoachInternational(Coach mc, LibMETIER.Equipes.Equipe equipe)
        {
            try
            {
                var alea = Partie_Memoire.random;
                var contrat = mc.ContratInternational;
                if (contrat != null)
                {
                    // The salary is the old salary plus a random 0 to 799, with a floor of 1000;
                    // for example, an old salary of 300 plus a draw of 500 gives 800, which is
                    // raised to 1000.
                    var salaire = contrat.Salaire + alea.Next(0, 800);
                    if (salaire < 1000)
                    {
                        salaire = 1000;
                    }
                    // For a team in the MELTANIA league the salary is redrawn from 70000 to 89999,
                    // whatever the old contract paid.
                    if (Equipes.EquipesClubs_SVC.EquipeAppartenantAuChampMELTANIA(contrat.Id_equipe))
                    {
                        salaire = alea.Next(70000, 90000);
                    }

                    // Next(1, 3) yields 1 or 2, so the offer ends on 1 July of the old end year
                    // plus one or two; for example, an old end in year Y with a draw of 2 ends on
                    // 1 July of Y+2.
                    var nb_annees = alea.Next(1, 3);
                    var date_fin_contrat = new DateTime(contrat.DateFinContrat.AddYears(nb_annees).Year, 7, 1);

                    var contratt = new ContratCoachInternational(mc.IdCoach, equipe.IdEquipe, Partie_Memoire.DateActuelle, date_fin_contrat, salaire, 2, Partie_Memoire.DateActuelle, 0);
                    Contrats_SVC.PersistContratCoach(contratt);

                    // The player's coach receives an email with code 10002 that points to the new
                    // contract id; any other coach is handled through the scheduled choice event.
                    if (Partie_Memoire.Coach_id == mc.IdCoach)
                    {
                        var admin = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        var message = Localisation.GetStringFromResources("MESSAGE_SUJET_89");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, admin, message, 10002, contratt.Id, 0, 0, 0, 0, 0, 0, 0, 0);
                    }
                    else
                    {
                        // This date, two to four days ahead, is used only when a new event has to
                        // be created.
                        var dateEvenement = Partie_Memoire.DateActuelle.AddDays(alea.Next(2, 5));
                        var evenement = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach);
                        // With exactly one pending choice event, its date is shifted two days
                        // later instead of adding a second one; with none, or with several, a new
                        // event is added.
                        if (evenement.Count == 1)
                        {
                            evenement[0].Date = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0].Date.AddDays(2);
                            Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0].Persist();
                        }
                        else
                            Evenements_SVC.AjouterEvenement(0, dateEvenement.Day, dateEvenement.Month, dateEvenement.Year, new ChoisirContratCoach(), mc.IdCoach);
                    }
                }
            }
            catch (Exception err)
            {
                // Failures are logged and swallowed, so callers keep running with whatever was
                // persisted before the error.
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Drops the coach's pending offers of the given type (0 club, 1 international); it is
        /// called after a choice has been retained.
        /// </summary>
        private static void SupprimerContratsCoach(int idc, byte type_contrat)
        {
            Contrats_SVC.supprimerContratsPendingsCoach(idc, type_contrat);
        }


        /// <summary>
        /// Méthode permettant de choisir le contrat à retenir pour un coach sans contrat.
        /// </summary>
        public static void Choisir_contrat_coach(int idc)
        {

            // Resolves each contract type separately, so a coach can end up with both a club and
            // an international contract in one call.
            try
            {
                // Groups the pending offers by TypeContrat; type 0 goes to the club path and type
                // 1 to the international path, and any other type is ignored. No pending offers
                // means nothing happens.
                var lstGroup = Contrats_SVC.rechercherContratsPendingsCoach(idc).GroupBy(u => u.TypeContrat).Select(u => new { TypeContrat = u.Key, ListeContrats = u.ToList() }).ToList();

                for (int i = 0; i < lstGroup.Count; i++)
                {
                    if (lstGroup[i].TypeContrat == 0)
                        Choisir_contrat_coach_club(idc, lstGroup[i].ListeContrats);
                    else if (lstGroup[i].TypeContrat == 1)
                        Choisir_contrat_coach_international(idc, lstGroup[i].ListeContrats);
                }
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Chooses among pending club offers, but only when the coach has no signed club contract;
        /// rechercherContratsSignesCoach returns null in that case.
        /// </summary>
        private static void Choisir_contrat_coach_club(int idc, List<ContratCoach> contratspendings)
        {
            try
            {
                byte typeContratRecherche = 0;
                if (Contrats_SVC.rechercherContratsSignesCoach(idc, typeContratRecherche) == null)
                {
                    var cj = Coachs_SVC.RechercherCoachParId(idc);
                    // LE CALCUL DU CONTRAT RETENU

                    var tab = new ContratChoixCoachClub[contratspendings.Count];
                    int nb_my_teams = 0;
                    int nb = 0;

                    for (int j = 0; j < contratspendings.Count; j++)
                    {
                        // Each pending offer is wrapped in a ContratChoixCoachClub, which exposes
                        // the score (Calcul), the refusal flag and the overall interest used
                        // below; nb advances in step with j.
                        tab[nb] = new ContratChoixCoachClub(contratspendings[j]);

                        if (Partie_Memoire.Equipe_id == contratspendings[j].Id_equipe)
                            nb_my_teams++;

                        int id_eq = tab[nb].Equipe.IdEquipe;

                        nb++;
                    }

                    // The retained offer has the highest Calcul strictly above zero. An offer with
                    // a non-zero Refus qualifies only when its InteretGlobal is at least 50, and
                    // ties keep the earliest offer. For example, scores 12 (not refused), 20
                    // (refused, interest 40) and 15 (not refused) give index 2: 12 is taken first,
                    // 20 is skipped, then 15 beats 12.
                    int indice_contrat_retenu = -1;
                    double max = 0;
                    int k;
                    for (k = 0; k < tab.Length; k++)
                    {
                        if (tab[k].Calcul > max)
                        {
                            if (tab[k].Refus == 0 || tab[k].Refus != 0 && tab[k].InteretGlobal >= 50)
                            {
                                indice_contrat_retenu = k;
                                max = tab[k].Calcul;
                            }
                        }
                    }

                    k = indice_contrat_retenu;
                    // When no offer qualifies, nothing is accepted or deleted, so the pending
                    // offers and the choice event stay for a later pass.
                    if (k >= 0)
                    {
                        // An EquipeId of 0 means the coach is free, so the offer is accepted as a
                        // free coach. A league news item of type 23 is sent, with a sex-suffixed
                        // message key, and the choice event is removed.
                        int idt = cj.EquipeId;
                        if (idt == 0 && k >= 0)
                        {
                            Contrats_SVC.AccepterContratCoachLibre(idc, tab[k]);

                            var ch_id = Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(tab[k].Equipe.IdEquipe);
                            var sexe = Design.Design_SVC.RechercherStringSexe(cj.Sexe);
                            var message = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_23_0" + sexe).Replace("#c1", cj.NomCourt).Replace("#t1", tab[k].Equipe.NomCourtEquipe);
                            InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, ch_id, message, 23, idc, tab[k].Equipe.IdEquipe);
                            // supprimer l'événement - le grand tout
                            Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);
                        }
                        else if (k >= 0 && idt > 0)
                        {
                            // A coach who already has a club is moved only if the offer is still
                            // at status 2. Otherwise nothing is accepted and the choice event is
                            // kept, while the pending offers are still deleted below.
                            if (tab[k].Contrat.Accepte == 2)
                            {
                                // l'équipe retenue est encore disponible (pas de coach embauché dans l'intervalle
                                Contrats_SVC.AccepterContratCoachNonLibre(idc, tab[k]);
                                // This branch uses the message key without a sex suffix and sends
                                // the league item as type 24.
                                var message = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_23_0").Replace("#c1", cj.NomCourt).Replace("#t1", tab[k].Equipe.NomCourtEquipe);
                                var ch_id = Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(tab[k].Equipe.IdEquipe);
                                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, ch_id, message, 24, idc, tab[k].Equipe.IdEquipe);
                                Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);
                            }
                        }
                        else
                        {
                            // This branch is reached only when EquipeId is negative.
                            Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);
                        }
                        // Once an offer has been retained, every pending club offer of the coach
                        // is cleared, whether or not it was accepted.
                        SupprimerContratsCoach(idc, typeContratRecherche);
                    }
                }
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Mirrors the club choice for offers of type 1, using the coach's national team id. No
        /// league news is sent here, and the event is not removed when a coach who already has a
        /// national team accepts.
        /// </summary>
        private static void Choisir_contrat_coach_international(int idc, List<ContratCoach> contratspendings)
        {
            try
            {
                byte typeContratRecherche = 1;
                if (Contrats_SVC.rechercherContratsSignesCoach(idc, typeContratRecherche) == null)
                {
                    var cj = Coachs_SVC.RechercherCoachParId(idc);
                    // LE CALCUL DU CONTRAT RETENU

                    var tab = new ContratChoixCoachInternational[contratspendings.Count];
                    int nb_my_teams = 0;
                    int nb = 0;

                    for (int j = 0; j < contratspendings.Count; j++)
                    {
                        tab[nb] = new ContratChoixCoachInternational(contratspendings[j]);

                        if (Partie_Memoire.Equipe_id == contratspendings[j].Id_equipe)
                            nb_my_teams++;

                        int id_eq = tab[nb].Equipe.IdEquipe;

                        nb++;
                    }

                    int indice_contrat_retenu = -1;
                    double max = 0;
                    int k;
                    for (k = 0; k < tab.Length; k++)
                    {
                        if (tab[k].Calcul > max)
                        {
                            if (tab[k].Refus == 0 || tab[k].Refus != 0 && tab[k].InteretGlobal >= 50)
                            {
                                indice_contrat_retenu = k;
                                max = tab[k].Calcul;
                            }
                        }
                    }

                    k = indice_contrat_retenu;

                    if (k >= 0)
                    {
                        // An EquipeNationaleId of 0 means the coach has no national team; a
                        // negative id falls to the last branch, which only removes the event.
                        int idt = cj.EquipeNationaleId;
                        if (idt == 0 && k >= 0)
                        {
                            Contrats_SVC.AccepterContratCoachLibre(idc, tab[k]);
                            Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);
                        }
                        else if (k >= 0 && idt > 0)
                        {
                            // The offer is accepted only while it is still at status 2; the choice
                            // event remains either way.
                            if (tab[k].Contrat.Accepte == 2)
                            {
                                // l'équipe retenue est encore disponible (pas de coach embauché dans l'intervalle
                                Contrats_SVC.AccepterContratCoachNonLibre(idc, tab[k]);
                            }
                        }
                        else
                        {
                            Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat_coach", idc);
                        }
                        SupprimerContratsCoach(idc, typeContratRecherche);
                    }
                }
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// A club looks for a coach only while it has no pending coach offer of its own, which
        /// prevents two offers from the same club at once.
        /// </summary>
        public static void recruterCoach(EquipeClub _me, double salaire_max)
        {
            try
            {
                var id_equipe = _me.IdEquipe;
                var idChampionnat = _me.ChampionnatId;
                if (Contrats_SVC.rechercherContratsPendingsEquipeParCoach(id_equipe).Count == 0)
                {
                    var alea = Partie_Memoire.random;

                    double sal_max = 0;
                    double sal_min = 0;
                    var age = 0;

                    // The MELTANIA league uses a fixed range from 500000 to 10000000 with an age
                    // argument of 30. Other leagues use salaire_max plus or minus up to 4999; for
                    // example, 20000 with draws of 3000 and 1200 gives a range from 18800 to
                    // 23000.
                    if (idChampionnat == Competition.Championnat_MELTANIA_ID)
                    {
                        sal_max = 10000000;
                        sal_min = 500000;
                        age = 30;
                    }
                    else
                    {
                        sal_max = salaire_max + alea.Next(0, 5000);
                        sal_min = salaire_max - alea.Next(0, 5000);
                    }

                    var idc = Coachs_SVC.RechercherCoachHasardPourRecrutementClub(id_equipe, sal_min, sal_max, age);
                    if (idc <= 0)
                    {
                        // When the first search finds nobody, a second search doubles the upper
                        // salary and raises the age argument by 20.
                        idc = Coachs_SVC.RechercherCoachHasardPourRecrutementClub(id_equipe, sal_min, sal_max * 2, age + 20);
                    }

                    if (idc > 0)
                    {
                        // The human player's coach is approached only when the club's league is
                        // playable.
                        if (idc != Partie_Memoire.Coach_id || Competitions_SVC.EstCeQueLeChampionnatEstJouable(_me.ChampionnatId))
                        {
                            // An offer is sent only if none exists yet between this coach and this
                            // club, and only to a coach without a signed club contract.
                            if (!Contrats_SVC.isContractSentBetweenCoachTeam(idc, id_equipe))
                            {
                                if (Contrats_SVC.rechercherContratsSignesCoach(idc, 0) == null)
                                {
                                    // The salaire_max argument is passed on rather than the drawn
                                    // range, and EnvoyerContratCoach adds its own random amount.
                                    EnvoyerContratCoach(salaire_max, idc, id_equipe);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Picks a random coach for a national team with at least the given renown and sends an
        /// offer, but only when the team has no pending coach offer.
        /// </summary>
        public static void recruterCoach(LibMETIER.Equipes.Nationales.EquipeNationale _me, float renomee_min, double salaire_max)
        {
            try
            {
                var id_equipe = _me.IdEquipe;

                if (Contrats_SVC.rechercherContratsPendingsEquipeParCoach(id_equipe).Count == 0)
                {

                    var idc = Coach_DAO.RechercherCoachHasardEquipeNationale(_me.IdEquipe, renomee_min);
                    if (idc <= 0)
                    {
                        if (renomee_min > 0)
                        {
                            // On a failed search, a positive minimum renown is lowered by 10, with
                            // a floor of 3. For example, 25 becomes 15 and 8 becomes 3; a minimum
                            // of 0 is never retried.
                            renomee_min = (renomee_min - 10) < 3 ? 3 : (renomee_min - 10);
                            idc = Coach_DAO.RechercherCoachHasardEquipeNationale(_me.IdEquipe, renomee_min);
                        }
                    }


                    // The player's coach is skipped in four cases: national teams are not playable
                    // in this game version, the player ignores international offers, the team has
                    // no next match, or the coach already holds 7 or more pending international
                    // offers.
                    if (idc == Partie_Memoire.Coach_id)
                    {
                        // le coach correspond au joueur
                        if (!Options_Memoire.AutorisationsVersionsDuJeu.IsSelectionNationaleJouables || Partie_Memoire.IgnorerOffresInternationales || Calendrier_SVC.RechercherProchainMatchEquipe(_me.IdEquipe) == null || Contrats_SVC.rechercherContratsPendingsCoach(idc).Count(u => u.TypeContrat == 1) >= 7)
                        {
                            int nb_essai = 0;
                            // Redraws up to four times; if the player's coach is still drawn, idc
                            // becomes 0 and no offer is sent.
                            while (idc == Partie_Memoire.Coach_id && nb_essai < 4)
                            {
                                idc = Coach_DAO.RechercherCoachHasardEquipeNationale(_me.IdEquipe, renomee_min);
                                nb_essai++;
                            }
                            if (idc == Partie_Memoire.Coach_id)
                                idc = 0;
                        }
                    }


                    if (idc > 0)
                    {
                        if (!Contrats_SVC.isContractSentBetweenCoachTeam(idc, id_equipe))
                        {
                            // As with clubs, an offer goes only to a coach without a signed
                            // international contract, and never twice to the same team.
                            if (Contrats_SVC.rechercherContratsSignesCoach(idc, 1) == null)
                            {
                                EnvoyerContratCoach(salaire_max, idc, id_equipe);
                            }
                        }
                    }

                }
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Routes the offer by the team's runtime type, club or national. Any other team type sends
        /// nothing, and there is no exception handling here, so lookup errors reach the caller.
        /// </summary>
        public static void EnvoyerContratCoach(double salaire, int id_coach, int id_team)
        {
            var equipe = Equipes_SVC.RechercherEquipeParId(id_team);
            if (equipe is EquipeClub)
                EnvoyerContratCoachClub(salaire, id_coach, equipe);
            else if (equipe is LibMETIER.Equipes.Nationales.EquipeNationale)
                EnvoyerContratCoachInternational(salaire, id_coach, equipe);

        }

        /// <summary>
        /// Méthode permettant d'envoyer un Contrat de coach à une équipe
        /// </summary>
        private static void EnvoyerContratCoachClub(double salaire, int id_coach, LibMETIER.Equipes.Equipe equipe)
        {
            try
            {
                var date_jour = Partie_Memoire.DateActuelle;
                var alea = Partie_Memoire.random;
                // The salary is salaire plus a random amount from -1000 to 1499, rounded, with a
                // floor of 1000; for example, 1500 with a draw of -800 gives 700, which becomes
                // 1000.
                var sal = Convert.ToInt32(Math.Round(salaire + alea.Next(-1000, 1500), 0));
                if (sal < 1000)
                {
                    sal = 1000;
                }

                // Clubs of the MELTANIA league override that amount with a draw from 70000 to
                // 89999.
                if (Equipes.EquipesClubs_SVC.EquipeAppartenantAuChampMELTANIA(equipe.IdEquipe))
                {
                    sal = alea.Next(70000, 90000);
                }

                // Contracts last one or two years and end on 1 July.
                var date_fin_contrat = new DateTime(date_jour.AddYears(alea.Next(1, 3)).Year, 7, 1);

                // Two extra random values from 0 to 9999 are stored in the club contract.
                var rat = alea.Next(0, 10000);
                var relation = alea.Next(0, 10000);
                var contrat = new ContratCoachClub(id_coach, equipe.IdEquipe, date_jour, date_fin_contrat, sal, 2, date_jour, 0, rat, relation);
                Contrats_SVC.PersistContratCoach(contrat);
                // The player's coach gets email code 10001. Other coaches get a choice event two
                // to four days ahead, created only if none exists yet; an existing event is left
                // unchanged, unlike in the renewal path.
                if (Partie_Memoire.Coach_id == id_coach)
                {
                    var admin = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    var message = Localisation.GetStringFromResources("MESSAGE_TITRE_81").Replace("#t1", Equipes_SVC.RechercherNomCourtEquipe(contrat.Id_equipe));
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, admin, message, 10001, contrat.Id, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                else
                {
                    if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", id_coach).Count == 0)
                    {
                        var dateEvenement = date_jour.AddDays(alea.Next(2, 5));
                        Evenements_SVC.AjouterEvenement(0, dateEvenement.Day, dateEvenement.Month, dateEvenement.Year, new ChoisirContratCoach(), id_coach);
                    }
                }

                // Next(0, 4) == 1 gives a one-in-four chance of a league news item. One of ten
                // message variants is chosen, and that same index is sent with the item.
                if (alea.Next(0, 4) == 1)
                {
                    var id_ch = Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(equipe.IdEquipe);
                    var ind = alea.Next(0, 10);
                    var cj = Coachs_SVC.RechercherCoachParId(id_coach);
                    var sexe = Design.Design_SVC.RechercherStringSexe(cj.Sexe);
                    var message = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_22_" + ind + sexe).Replace("#c1", cj.NomCourt).Replace("#t1", equipe.NomCourtEquipe);
                    InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_ch, message, 22, id_coach, equipe.IdEquipe, ind);
                }
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Méthode permettant d'envoyer un Contrat de coach à une sélection
        /// </summary>
        private static void EnvoyerContratCoachInternational(double salaire, int id_coach, LibMETIER.Equipes.Equipe equipe)
        {
            try
            {
                var date_jour = Partie_Memoire.DateActuelle;
                var alea = Partie_Memoire.random;
                var sal = Convert.ToInt32(Math.Round(salaire + alea.Next(-1000, 1500), 0));
                if (sal < 1000)
                {
                    sal = 1000;
                }

                // International offers last one to three years, and their choice event comes one
                // to three days ahead. There is no league salary override and no news item.
                var date_fin_contrat = new DateTime(date_jour.AddYears(alea.Next(1, 4)).Year, 7, 1);
                var contrat = new ContratCoachInternational(id_coach, equipe.IdEquipe, date_jour, date_fin_contrat, sal, 2, date_jour, 0);
                Contrats_SVC.PersistContratCoach(contrat);
                if (Partie_Memoire.Coach_id == id_coach)
                {
                    var admin = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                    var message = Localisation.GetStringFromResources("MESSAGE_TITRE_81").Replace("#t1", Equipes_SVC.RechercherNomCourtEquipe(contrat.Id_equipe));
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, admin, message, 10001, contrat.Id, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                else
                {
                    if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", id_coach).Count == 0)
                    {
                        var dateEvenement = date_jour.AddDays(alea.Next(1, 4));
                        Evenements_SVC.AjouterEvenement(0, dateEvenement.Day, dateEvenement.Month, dateEvenement.Year, new ChoisirContratCoach(), id_coach);
                    }
                }
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// MEthode permettant le geston de l'augmentation des salaires en fonction de l'augmentation annuelle du contrat
        /// </summary>
        public static void AugmenterSalaire()
        {
            // The transaction is committed after the catch block, so updates persisted before an
            // exception are still committed.
            var transac = Connexion_Bdd.CommencerTransaction();
            try
            {
                var contrats_update = Contrats_SVC.RechercherContratsAugmentationSalaire();

                for (int i = 0; i < contrats_update.Count; i++)
                {
                    // Only contracts with a positive yearly raise are handled, and null entries
                    // are skipped.
                    if (contrats_update[i] != null && contrats_update[i].Augmentation_annuelle > 0)
                    {
                        if (contrats_update[i] is Contrat_Rookie_scale)
                        {
                            var year = contrats_update[i].DateDebutContrat.Year;
                            // The season number is the current year minus the contract's start
                            // year. Rookie-scale salaries come from the first-round draft table,
                            // but only for seasons 1 to 3 and only when the player has a
                            // first-round position (not -1).
                            var numSaison = Partie_Memoire.DateActuelle.Year - year;

                            if (numSaison > 0)
                            {
                                var hasardId = Drafts_SVC.PositionAuPremierTourDraft(contrats_update[i].Id_joueur, year, Competition.Championnat_MELTANIA_ID);
                                if (hasardId != -1 && numSaison < 4)
                                {
                                    contrats_update[i].SalaireAnnuel = MELTANIA_DAO.RechercherSalairePremierTourDraft(hasardId, numSaison);
                                }
                            }
                        }
                        else
                        {
                            // Other contracts grow by their percentage and are rounded to a whole
                            // number; for example, 50000 at 5 gives 52500.
                            var sal = contrats_update[i].Salaire + ((contrats_update[i].Salaire * (double)contrats_update[i].Augmentation_annuelle) / 100.00);
                            contrats_update[i].Salaire = Convert.ToInt32(Math.Round(sal, 0));
                        }
                        // Every selected contract is persisted, including rookie-scale contracts
                        // whose salary did not change.
                        Contrats_SVC.PersistContratJoueur(contrats_update[i]);
                    }
                }
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(transac);
        }


        /// <summary>
        /// Closes a player negotiation at its deadline: it sends any closing email, then removes
        /// the player's deadline events and the pending contracts between the player and the user's
        /// team.
        /// </summary>
        public static void DateButoireNegocierContrat(int idj)
        {
            try
            {
                // recup info
                var idt = Joueurs_SVC.RechercherEquipeIdJoueur(idj);
                // The transfer object is looked up by the player id. An unaccepted transfer
                // (Accepte 0) produces email 49 that names the receiving team.
                var ot = Transfert_DAO.RechercheObjetTransfertById(idj);
                if (ot != null && ot.Accepte == 0)
                {
                    string admin = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, admin, message, 49, idj, ot.Idt_Reception, 0, 0, 0, 0, 0, 0, 0);
                }
                else if (ot == null)
                {
                    // Without a transfer object, the email is sent only when the player is not in
                    // the user's team and the user manages a team. If a transfer object exists
                    // with a non-zero Accepte, no email is sent, but the cleanup below still runs.
                    if (idt != Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
                    {
                        string admin = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        string message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_FIN");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, admin, message, 49, idj, 0, 0, 0, 0, 0, 0, 0, 0);
                    }
                }

                Evenement.supprimerEvenementsParArgIdEtFonction("limite_envoi_contrat", idj);
                Contrats_SVC.supprimerContratsPendingsJoueurEquipe(idj, Partie_Memoire.Equipe_id);
            }
            catch (Exception err)
            {
                Monitoring.Exception(err, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Clears every pending contract of the player, then the transfer and loan records that the
        /// two DAO calls select for deletion.
        /// </summary>
        private static void SupprimerToutesLesOffresContratsJoueur(int idj)
        {
            Contrats_SVC.supprimerContratsPendingsJoueur(idj);
            Transfert_DAO.DeleteAllTransfertExceptAncienByIdJoueur(idj);
            Pret_DAO.DeleteAllPretExceptAncienByIdJoueur(idj);
        }
    }
}
