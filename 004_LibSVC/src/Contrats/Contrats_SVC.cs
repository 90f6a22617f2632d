/*
 * Manages the lifecycle of player and coach contracts. It looks up and saves contracts through
 * Contrats_DAO, and moves players and coaches between teams when a contract is accepted, starts or
 * ends. At each of these points it keeps in-memory rosters, stored team ids, budgets, mails,
 * scheduled events and morale factors in step. The acceptance methods set a contract's Accepte
 * state and start date, then delete the remaining pending offers. MettreLesContratsFinissants
 * takes the contracts found for the current game date, frees each person from their team, then
 * applies the contract through DebutFinissantJoueur or DebutFinissantCoach. Shared state lives in
 * Partie_Memoire and in EquipesClubs_Memoire, whose team list at index 0 is the free-player pool,
 * and most methods log exceptions through Monitoring and return normally.
 */
#region

using System;

using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

using LibBDD;

using LibDAO.Contrats;

using LibLOCA;

using LibMEMOIRE.Coachs;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;


using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;

using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibMETIER.Geographie;

using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Messagerie;
using LibMETIER.Simulations;

using LibSVC.Achievements;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Regles;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Coachs;
using LibSVC.Design;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes.Staffs;
using LibSVC.Evenements;

using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Simulations;
using LibSVC.Tactiques;

using LibTRANSVERSE.Helper;

#endregion

namespace LibSVC.Contrats

{

    /// <summary>
    /// Static service with no instance state. Every member is static and works on the game state
    /// held in the memory classes and in storage, so callers never create an instance.
    /// </summary>
    public class Contrats_SVC
    {
        private const string nomClasse = "Contrats_SVC";

        /// <summary>
        /// Methode permettant de gerer le debut d'un nouveau contrat ou la fin d'un contrat pour un joueur.
        /// </summary>
        /// <param name="mc">le contrat joueuer concerne</param>
        public static void DebutFinissantJoueur(ContratJoueur mc)
        {
            try
            {
                // Called by MettreLesContratsFinissants after LibererJoueur has run, so the player
                // sits in the free pool at this point with team id 0. They are moved to the team
                // named in the contract.
                int idj = mc.Id_joueur;
                int id_equipe = mc.Id_equipe;

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);

                // Takes the player out of the free pool, which is the team list at index 0 that
                // LibererJoueur adds freed players to.
                EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);

                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipe);

                // The number is assigned while the player's id is not yet in equipe.ListeJoueurs.
                // The id is only added further down, after the team id change.
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur(equipe, joueur);

                // The in-memory civil status is changed before UpdateTeamId writes the new team id
                // to storage, and both receive the same id from the contract.
                joueur.EtatCivil.IdEquipe = id_equipe;
                Joueurs_SVC.UpdateTeamId(joueur, id_equipe);

                // Only a ContratJoueurSimple can carry the Voiture option. When it is set, the new
                // team is charged the fixed amount in PayerLaVoiture at the moment the contract
                // starts.
                if (mc is ContratJoueurSimple && ((ContratJoueurSimple)mc).Voiture)
                {
                    PayerLaVoiture((ContratJoueurSimple)mc);
                }

                // The player's id joins the new roster only after the number and team id are set.
                // The foreign-player count is then recomputed for this team.
                equipe.ListeJoueurs.Add(joueur.EtatCivil.IdJoueur);

                // Mise a jour pour la limitation des etrangers
                EquipesClubs_SVC.UpdateNbEtrangers(id_equipe);


                // Runs after the roster change, so the signature display and the arriving player's
                // satisfaction are computed against the new team.
                AfficherNotes_SVC.UpdateSignature(joueur);
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(joueur, equipe);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de gerer le debut d'un nouveau contrat ou la fin d'un contrat pour un coach.
        /// </summary>
        /// <param name="_mc">le contrat coach concerne</param>
        public static void DebutFinissantCoach(ContratCoach _mc)
        {
            // Applies a coach contract that is starting. It takes the coach off the free list,
            // stores the contract on the coach and the team id in storage, and sets the team's
            // CoachId. For the game's own coach (Partie_Memoire.Coach_id), it also refreshes the
            // game state and sends the arrival mail.
            try
            {

                int idc = _mc.Id_coach;
                int idt = _mc.Id_equipe;

                // LibererCoach puts a coach on this free list only when both team ids are 0 and
                // the coach is not retired. Signing any contract takes the coach off it.
                Coachs_Memoire.CoachsLibres.Remove(idc);

                // Equipes_SVC resolves both clubs and national teams because the contract may be
                // either kind. The casts to EquipeNationale further down depend on this lookup
                // returning the national team object for an international contract.
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(idt);

                // For the game's own coach, the new team's staff contracts are checked before the
                // coach is attached to that team.
                if (_mc.Id_coach == Partie_Memoire.Coach_id)
                    Staff_SVC.VerifierLaFinDeContratDesMembresDuStaff(equipe);

                Coach coach = Coachs_SVC.RechercherCoachParId(idc);

                // A club contract and an international contract are kept in separate fields, and a
                // coach may hold one of each. Each branch writes its team id to the database.
                if (_mc is ContratCoachClub)
                {
                    coach.ContratClub = (ContratCoachClub)_mc;

                    coach.EquipeId = idt;
                    Coachs_SVC.UpdateTeamIdClubCoach(coach, idt);
                }
                else if (_mc is ContratCoachInternational)
                {
                    coach.ContratInternational = (ContratCoachInternational)_mc;

                    coach.EquipeNationaleId = idt;
                    Coachs_SVC.UpdateTeamIdNationalCoach(coach, idt);
                }

                // The team's CoachId is set whatever the contract subclass, so even a contract
                // that matched neither branch links the team to the coach.
                equipe.CoachId = coach.IdCoach;

                EtatJoueurs_SVC.GererLaSatisfactionQuandCoachArriveDansUneNouvelleEquipe(coach, equipe);

                // The rest only concerns the game's own coach. It raises the interface refresh
                // flag and sends a type 88 mail tied to the contract's team, using the
                // TITRE_DIRIGEANT and MESSAGE_SUJET_88 texts.
                if (_mc.Id_coach == Partie_Memoire.Coach_id)
                {
                    Partie_Memoire.MiseAJourInterface = true;

                    string titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string message = Localisation.GetStringFromResources("MESSAGE_SUJET_88");

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 88, _mc.Id_equipe);

                    // An international contract records the national team id, grants
                    // LE_SELECTIONNEUR, unlocks the country's player ratings and checks whether a
                    // squad validation message is needed. Any other contract only stores the club
                    // id in Partie_Memoire.Equipe_id.
                    if (_mc is ContratCoachInternational)
                    {
                        Partie_Memoire.EquipeNationaleId = _mc.Id_equipe;

                        Achievements_SVC.AjouterAchievment("LE_SELECTIONNEUR");

                        EquipesNationales_SVC.DebloquerLesNotesDesJoueursDuPays((EquipeNationale)equipe);
                        EquipesNationales_SVC.RegarderSiIlFautEnvoyerUnMessagePourValiderLaSelection((EquipeNationale)equipe);
                    }
                    else
                    {
                        Partie_Memoire.Equipe_id = _mc.Id_equipe;
                    }
                }

            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// methode permettant de mettre a jour les contrats qui arrive a leur debut ou a leur fin.
        /// </summary>
        public static void MettreLesContratsFinissants()
        {
            // Daily step. It takes the player contracts returned for the current game date, frees
            // each player from their present team, sets the contract's Accepte to 0, saves it and
            // applies it. The coach contracts for the same date are then processed the same way.
            try
            {
                // Filled from rechercherContratsJoueursSignesDate for today's date. Each entry is
                // then applied as the player's new contract through DebutFinissantJoueur.
                List<ContratJoueur> la_liste_des_contrats_qui_arrivent_a_leur_fin = rechercherContratsJoueursSignesDate(Partie_Memoire.DateActuelle);

                for (int i = 0; i < la_liste_des_contrats_qui_arrivent_a_leur_fin.Count; i++)
                {
                    Joueur j = Joueurs_SVC.RechercherJoueurParId(la_liste_des_contrats_qui_arrivent_a_leur_fin[i].Id_joueur);

                    // A contract whose player cannot be found is skipped and left unchanged in
                    // storage.
                    if (j != null)
                    {
                        // A loan is ended before any roster change. The loan check uses the team
                        // id of the contract being applied together with the player's id.
                        if (Pret_SVC.IsJoueurPrete(la_liste_des_contrats_qui_arrivent_a_leur_fin[i].Id_equipe, j.EtatCivil.IdJoueur))
                        {
                            Pret_SVC.FinPret(j.EtatCivil.IdJoueur);
                        }

                        // Both the team in the new contract and the team the player belongs to now
                        // are queued in Contrats_Memoire, but only when EstCeQuUneEquipeEstJouable
                        // accepts them.
                        if (Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_SVC.RechercherEquipeParId(la_liste_des_contrats_qui_arrivent_a_leur_fin[i].Id_equipe)))
                        {
                            Contrats_Memoire.AddDistinctMAJequipeJoueur(la_liste_des_contrats_qui_arrivent_a_leur_fin[i].Id_equipe);
                        }
                        // This check reads j.EtatCivil.IdEquipe, so it must stay before
                        // LibererJoueur. LibererJoueur resets that id to 0, and afterwards the
                        // team being left could no longer be queued.
                        if (Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_SVC.RechercherEquipeParId(j.EtatCivil.IdEquipe)))
                        {
                            Contrats_Memoire.AddDistinctMAJequipeJoueur(j.EtatCivil.IdEquipe);
                        }

                        // LibererJoueur(int) passes maj_besoins_equipe = true. The team being left
                        // therefore gets a needs analysis when playable, and the player's current
                        // contract, if any, is marked ACCEPTE_RESILIE with today's end date.
                        LibererJoueur(j.EtatCivil.IdJoueur);

                        // The new contract is saved with Accepte 0 before DebutFinissantJoueur
                        // attaches the player. That method catches and logs its own errors, so the
                        // stored state is kept even if attaching fails.
                        la_liste_des_contrats_qui_arrivent_a_leur_fin[i].Accepte = 0;

                        PersistContratJoueur(la_liste_des_contrats_qui_arrivent_a_leur_fin[i]);
                        DebutFinissantJoueur(la_liste_des_contrats_qui_arrivent_a_leur_fin[i]);
                    }
                }


                // Coach contracts follow the same pattern. Coaches that cannot be found are
                // skipped.
                List<ContratCoach> la_liste_contratcoach = rechercherContratsCoachsSignesDate(Partie_Memoire.DateActuelle);



                for (int i = 0; i < la_liste_contratcoach.Count; i++)
                {
                    Coach c = Coachs_SVC.RechercherCoachParId(la_liste_contratcoach[i].Id_coach);

                    if (c != null)
                    {
                        // LibererCoach is given the team of the contract being applied. If that
                        // team is the coach's current club or national team, the old contract on
                        // that side is ended first. Otherwise neither side matches, and only that
                        // team's line-up and CoachId are cleared before DebutFinissantCoach sets
                        // CoachId again.
                        LibererCoach(c, la_liste_contratcoach[i].Id_equipe);

                        la_liste_contratcoach[i].Accepte = 0;
                        PersistContratCoach(la_liste_contratcoach[i]);

                        DebutFinissantCoach(la_liste_contratcoach[i]);
                    }
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de mettre a jour et d'archiver les anciens contrats d'un joueur.
        /// </summary>
        /// <param name="contrat_actuel">l'ancien contrat</param>
        /// <param name="futur_contrat">le nouveau contrat</param>
        public static void EffectuerLeRenouvellementDUnJoueur(ContratJoueur contrat_actuel, ContratJoueur futur_contrat)
        {
            // Only contract states change: the current contract becomes ACCEPTE_RESILIE and the
            // next one ACCEPTE, each saved straight away. Dates, rosters and team ids are left as
            // they are. The old contract is saved first.
            try
            {
                contrat_actuel.Accepte = (int)Acceptation.ACCEPTE_RESILIE;
                PersistContratJoueur(contrat_actuel);

                futur_contrat.Accepte = (int)Acceptation.ACCEPTE;
                PersistContratJoueur(futur_contrat);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de rechercher les meilleures offres raisonnables que le joueur peut recevoir des equipes de la competition
        /// </summary>
        /// <param name="joueur">joueur concerne</param>
        /// <param name="id_competition">competition</param>
        /// <param name="anciensContratsJoueur">anciens contrats du joueur</param>
        /// <param name="contratEnCours">contrat en cours du joueur</param>
        /// <returns>la liste des int[like <type contrat, salaire>] des meilleures offres de chaque equipe</returns>
        public static List<int[]> RechercherLesMeilleuresOffresRaisonablesQueLeJoueurPeutAvoirDansLaCompetition(Joueur joueur, int id_competition, List<ContratJoueur> anciensContratsJoueur, ContratJoueur contratEnCours)
        {
            // Each entry is an int array, with the contract type at index 0 and the salary at
            // index 1 per the doc. Offers are only gathered for the MELTANIA championship id. Any
            // other competition returns an empty list, although its teams, competition and average
            // level are still looked up.
            List<int[]> lesContratsPossibles = new List<int[]>();

            List<EquipeClub> equipes = EquipesClubs_SVC.RechercherEquipeParChampionnat(id_competition);
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            // The average professional level is chosen by the competition's reputation and sex. It
            // is passed unchanged to each team's offer calculation.
            CompetitionNiveauMoyenPro niveauMoyen = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(competition.Reputation, competition.Sexe);

            if (id_competition == Competition.Championnat_MELTANIA_ID)
            {
                for (int i = 0; i < equipes.Count; i++)
                {
                    int[] meilleurContrat = ContratMELTANIA_SVC.RechercherLaMeilleureOffreRaisonablePossiblePourCeJoueur(joueur, equipes[i], niveauMoyen, anciensContratsJoueur, contratEnCours);

                    // A null result or a salary of 0 or less means the team has nothing reasonable
                    // to offer, so nothing is added. For example [type, 0] is dropped and [type,
                    // 120000] is kept, one entry per team at most.
                    if (meilleurContrat != null && meilleurContrat[1] > 0)
                    {
                        lesContratsPossibles.Add(meilleurContrat);
                    }
                }
            }

            return lesContratsPossibles;
        }

        /// <summary>
        /// Methode permettant de rechercher la somme des salaires dans une equipe
        /// </summary>
        /// <param name="id_equipe">equipe concernee</param>
        /// <returns>la somme</returns>
        public static int RechercherSommeSalaireParEquipe(int id_equipe)
        {
            // Delegates to the DAO, with no in-memory cache and no exception handling in this
            // method.
            return Contrats_DAO.RechercherSommeSalaireParEquipe(id_equipe);
        }

        /// <summary>
        /// Methode permettant de rechercher le nom de l'exception associe a ce type
        /// </summary>
        /// <param name="type_exception">type exception</param>
        /// <returns>le nom associe</returns>
        public static String RechercherLeNomDeLException(byte type_exception)
        {
            String nom_contrat = "";
            // Types 1 and 20 to 28 share one lookup path. Type 0 is set to an empty string
            // explicitly.
            switch (type_exception)
            {
                case 0:
                    nom_contrat = "";
                    break;
                case 1:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                    // The name from the database is preferred. When it comes back empty, the
                    // localized key MELTANIA_EXCEPTION_<type>_0 is used instead. Types outside this
                    // list return an empty string.
                    nom_contrat = ContratsMELTANIA_DAO.RechercherLeNomDeLException(type_exception);
                    // Example: type 23 with an empty stored name looks up the resource key
                    // MELTANIA_EXCEPTION_23_0. The DAO result is read through Length without a
                    // null check, and this method has no try block, so a null result would reach
                    // the caller as an exception.
                    if (nom_contrat.Length == 0)
                        nom_contrat = Localisation.GetStringFromResources("MELTANIA_EXCEPTION_" + type_exception + "_0");

                    break;
            }

            return nom_contrat;
        }

        /// <summary>
        /// Methode permettant de rechercher le nom d'un contrat join type contrat
        /// </summary>
        /// <param name="type_contrat">type de contrat</param>
        /// <returns>le nom associe</returns>
        public static String RechercherLeNomDuTypeDeContrat(byte type_contrat)
        {
            // Without a contract, the PIGISTE_MEDICAL case cannot name the injured player and uses
            // the generic CONTRAT_TYPE_PIGISTE_GENERIC label instead.
            return RechercherLeNomDuTypeDeContrat(type_contrat, null);
        }

        /// <summary>
        /// Methode permettant de rechercher le nom d'un contrat join type contrat
        /// </summary>
        /// <param name="type_contrat">type de contrat</param>
        /// <returns>le nom associe</returns>
        public static String RechercherLeNomDuTypeDeContrat(ContratJoueur contrat)
        {
            // Passes the contract so the PIGISTE_MEDICAL label can include the injured player's
            // name. contrat must not be null, because TypeContrat is read before the private
            // overload is reached.
            return RechercherLeNomDuTypeDeContrat(contrat.TypeContrat, contrat);
        }

        /// <summary>
        /// Shared by both public overloads. Only the PIGISTE_MEDICAL case uses the contract; NORMAL
        /// and TRANSFERT read fixed resources, and codes 30 to 35 go to storage first.
        /// </summary>
        private static String RechercherLeNomDuTypeDeContrat(byte type_contrat, ContratJoueur contrat = null)
        {
            String nom_contrat = "";

            switch (type_contrat)
            {
                case (byte)Contrat.NORMAL:
                    nom_contrat = Localisation.GetStringFromResources("CONTRAT_TYPE_NORMAL");
                    break;
                case (byte)Contrat.TRANSFERT:
                    nom_contrat = Localisation.GetStringFromResources("ENVOYER_TRANSFERT_PRET");
                    break;
                case (byte)Contrat.PIGISTE_MEDICAL:
                    // The contract is cast to ContratJoueurPigisteMedical here. A contract with
                    // this type code must therefore be of that class, or the cast throws.
                    if (contrat != null)
                    {
                        Joueur j = Joueurs_SVC.RechercherJoueurParId(((ContratJoueurPigisteMedical)contrat).IdJoueurBlesse);
                        // If the injured player cannot be found, break leaves the name empty
                        // instead of falling back to the generic label.
                        if (j == null)
                        {
                            break;
                        }

                        string sexe = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
                        // The resource key gets the sex suffix from Design_SVC, and #j1 in the
                        // text is replaced by the injured player's short name.
                        nom_contrat = Localisation.GetStringFromResources("CONTRAT_TYPE_PIGISTE" + sexe).Replace("#j1", j.EtatCivil.NomCourt);
                    }
                    else
                    {
                        nom_contrat = Localisation.GetStringFromResources("CONTRAT_TYPE_PIGISTE_GENERIC");
                    }
                    break;
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                    // These contract types look their name up in the database first, then fall
                    // back to MELTANIA_CONTRAT_<type>_0. Any type not listed returns an empty string.
                    nom_contrat = ContratsMELTANIA_DAO.RechercherLeNomDuTypeDeContrat(type_contrat);
                    // Example: type 32 with no stored name falls back to the key
                    // MELTANIA_CONTRAT_32_0.
                    if (nom_contrat.Length == 0)
                        nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_" + type_contrat + "_0");
                    break;
            }

            return nom_contrat;
        }

        /// <summary>
        /// Methode permettant de savoir si ce contrat est un contrat finissant
        /// </summary>
        /// <param name="cj">le contrat concerne</param>
        /// <returns>true si ce contrat est finissant</returns>
        public static bool EstCeQueCestUnContratFinissant(ContratJoueur cj)
        {
            // A contract counts as ending when fewer than 90 days remain, including one already
            // past its end, since that gives a negative span. Example: with 80 days left it
            // returns true. With exactly 90 or 95 days left it returns false.
            if (cj.DateFinContrat - Partie_Memoire.DateActuelle < TimeSpan.FromDays(90))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Methode permettant de rechercher la description d'un contrat join type contrat
        /// </summary>
        /// <param name="idc">contrat en question</param>
        /// <returns>la description associe</returns>
        public static String RechercherLaDescriptionDuTypeDeContrat(byte type_contrat)
        {
            // Only the MELTANIA DESIGNATED, SUPERSTAR, ROSE and ROOKIE types have a description,
            // read from their _1 resource keys. AUCUN, PIGISTE_MEDICAL, MELTANIA_NORMAL and any
            // type not listed return an empty string.
            String nom_contrat = "";

            switch (type_contrat)
            {
                case (byte)Contrat.MELTANIA_DESIGNATED:
                    nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_DESIGNED_1");
                    break;
                case (byte)Contrat.AUCUN:
                case (byte)Contrat.PIGISTE_MEDICAL:
                    break;
                case (byte)Contrat.MELTANIA_NORMAL:
                    break;
                case (byte)Contrat.MELTANIA_SUPERSTAR:
                    nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_SUPERSTAR_1");
                    break;
                case (byte)Contrat.MELTANIA_ROSE:
                    nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_ROSE_1");
                    break;
                case (byte)Contrat.MELTANIA_ROOKIE:
                    nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_ROOKIE_1");
                    break;
            }

            return nom_contrat;
        }

        /// <summary>
        /// Methode permettant de rechercher le conseil d'un contrat join type contrat
        /// </summary>
        /// <param name="idc">contrat en question</param>
        /// <returns>la description associe</returns>
        public static String RechercherLeConseilDuTypeDeContrat(byte type_contrat)
        {
            // Same four types as RechercherLaDescriptionDuTypeDeContrat, read from the _2 resource
            // keys. Every other type, listed or not, returns an empty string.
            String nom_contrat = "";

            switch (type_contrat)
            {
                case (byte)Contrat.MELTANIA_DESIGNATED:
                    nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_DESIGNED_2");
                    break;
                case (byte)Contrat.AUCUN:
                case (byte)Contrat.PIGISTE_MEDICAL:
                    break;
                case (byte)Contrat.MELTANIA_NORMAL:
                    break;
                case (byte)Contrat.MELTANIA_SUPERSTAR:
                    nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_SUPERSTAR_2");
                    break;
                case (byte)Contrat.MELTANIA_ROSE:
                    nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_ROSE_2");
                    break;
                case (byte)Contrat.MELTANIA_ROOKIE:
                    nom_contrat = Localisation.GetStringFromResources("MELTANIA_CONTRAT_ROOKIE_2");
                    break;
            }

            return nom_contrat;
        }

        #region outil SVC des contrats

        /// <summary>
        /// Methode permettant de rechercher un contrat joueur en memoire par son ID associe
        /// </summary>
        /// <param name="idc">l'id du contrat</param>
        /// <returns>le contrat poptentiellement nul</returns>
        public static ContratJoueur RechercherContratJoueurParId(int id_contrat)
        {
            // Reads through Contrats_DAO on every call; nothing is cached in this class.
            return Contrats_DAO.RechercherContratJoueurById(id_contrat);
        }

        /// <summary>
        /// Methode permettant de rechercher un contrat coach en memoire par son ID associe
        /// </summary>
        /// <param name="idc">l'id du contrat</param>
        /// <returns>le contrat poptentiellement nul</returns>
        public static ContratCoach RechercherContratCoachParId(int id_contrat)
        {
            return Contrats_DAO.RechercherContratCoachById(id_contrat);
        }

        /// <summary>
        /// Methode permettant de rechercher un contrat joueur en cours en memoire par son ID joueur associe
        /// </summary>
        /// <param name="id_joueur">le joueur concerne</param>
        /// <returns>le contrat ppotentiellement nul</returns>
        public static ContratJoueur RechercherContratJoueurEnCours(int id_joueur)
        {
            // Used by LibererJoueur and AccepterContratJoueurTransfert to find the contract to
            // end. AccepterContratJoueurTransfert reads the result without a null check.
            return Contrats_DAO.RechercherContratJoueurEnCours(id_joueur);
        }

        /// <summary>
		/// Methode permettant de rechercher le dernier contrat effectif d'un joueur
		/// </summary>
		/// <param name="id_joueur">joueur concerne</param>
		/// <returns>le dernier contrat effectif, null si erreur</returns>
		public static ContratJoueur RechercherDernierContratEffectif(int id_joueur)
        {
            return Contrats_DAO.RechercherDernierContratEffectif(id_joueur);
        }

        /// <summary>
        /// Methode permettant de rechercher le contrat coach en cours rattache a ce coach
        /// </summary>
        /// <param name="idc">le coach concerne</param>
        /// <returns>le contrat coach en cours</returns>
        public static ContratCoach RechercherContratCoachEnCours(int id_coach, byte type_contrat)
        {
            // type_contrat selects club or national contracts, using the same 0 and 1 values as
            // the pending-offer helpers further down.
            return Contrats_DAO.RechercherContratCoachEnCours(id_coach, type_contrat);
        }

        /// <summary>
        /// Methode permettant d'archiver le contrat en cours du joueur
        /// </summary>
        /// <param name="id_joueur">id du joueur concerne</param>
        public static void ArchiverContratJoueur(int id_joueur, DateTime date)
        {
            // Archives only the current contract, using the date given by the caller.
            // ArchiverTousLesContratsDuJoueur further down always uses today's date.
            Contrats_DAO.ArchiverContratJoueur(id_joueur, date);
        }

        /// <summary>
        /// Methode permettant de rechercher les contrats à augmenter
        /// </summary>
        /// <returns>la liste des contrats à augmenter</returns>
        public static List<ContratJoueur> RechercherContratsAugmentationSalaire()
        {
            return Contrats_DAO.RechercherContratsAugmentationSalaire();
        }

        /// <summary>
        /// Methode permettant de rechercher les contrats finis
        /// </summary>
        /// <param name="DateTime">la date aulatoire de référence</param>
        /// <returns>la liste des contrats finis</returns>
        public static List<ContratJoueur> RechercherContratsFinis(DateTime dateTime)
        {
            return Contrats_DAO.RechercherContratsFinis(dateTime);
        }

        /// <summary>
        /// Methode permettant de rechercher la liste de tous les contrats appartenant a une equipe joueur
        /// </summary>
        /// <param name="id_equipe">id de l'equipe</param>
        /// <returns>la liste des contrats joueur</returns>
        public static List<ContratJoueur> RechercherContratsEquipe(int id_equipe)
        {
            return Contrats_DAO.RechercherContratsEquipe(id_equipe);
        }

        public static List<ContratJoueur> RechercherContratsEquipeEffectifsEtDejaSignes(int id_equipe)
        {
            return Contrats_DAO.RechercherContratsEquipeEffectifsEtDejaSignes(id_equipe);
        }

        /// <summary>
        /// Methode permettant de rechercher la liste de tous les contrats appartenant a une equipe joueur
        /// </summary>
        /// <param name="dateTime">date aulatoire de reference</param>
        /// <param name="id_equipe">id de l'equipe</param>
        /// <returns>la liste des contrats joueur</returns>
        public static List<ContratJoueur> RechercherContratsJoueursFinissants(int id_equipe, DateTime dateTime, int nb_jours)
        {

            // Only contracts from RechercherContratsEquipeNonSignes are considered, and both
            // bounds are strict. Example with nb_jours = 30 from the first of a month: an end on
            // the 15th is kept, while an end exactly 30 days later or exactly at dateTime is left
            // out.
            return Contrats_DAO.RechercherContratsEquipeNonSignes(id_equipe)
                .Where(u => dateTime < u.DateFinContrat && u.DateFinContrat < dateTime.AddDays(nb_jours)).ToList();
        }

        /// <summary>
        /// Methode permettant de rechercher la liste de tous les contrats appartenant a un coach
        /// </summary>
        /// <param name="id_coach">id du coach</param>
        /// <returns>la liste des contrats</returns>
        public static List<ContratCoach> RechercherHistoriqueEquipesCoach(int id_coach)
        {
            // Returns every contract stored for the coach; no filtering by state is done here.
            return Contrats_DAO.RechercherHistoriqueEquipesCoach(id_coach);
        }

        /// <summary>
        /// Methode permettant de rechercher depuis quand le coach est dans une equipe
        /// </summary>
        /// <param name="id_coach">coach</param>
        /// <param name="id_equipe">equipe</param>
        /// <returns></returns>
        public static DateTime RechercherDepuisQuandLeCoachEstDansLEquipe(int id_coach, int id_equipe)
        {
            // The current date is the result when no contract matches, when the newest contract is
            // with another team, or when an exception is logged.
            DateTime ndt = Partie_Memoire.DateActuelle;

            try
            {
                byte type_contrat = 0;

                // Team ids above 50000 switch the lookup to contract type 1, the value
                // AccepterContratCoachNonLibre uses for international contracts. Lower ids use
                // type 0.
                if (id_equipe > 50000)
                    type_contrat = 1;

                // Only contracts with Accepte 0 or 4 are kept, sorted newest start first, so the
                // loop begins with the most recent spell.
                List<ContratCoach> lcc = Contrats_DAO.RechercherTousLesContratsDuCoach(id_coach, type_contrat)
                    .Where(u => u.Accepte == 0 || u.Accepte == 4).OrderByDescending(u => u.DateDebutContrat).ToList();

                // Walks back through consecutive contracts with this team and stops at the first
                // one with another team, giving the start of the current unbroken spell. Example:
                // starts S3 (team 5), S2 (team 5), S1 (team 8), newest first, give S2 for team 5.
                for (int i = 0; i < lcc.Count; i++)
                {
                    if (lcc[i].Id_equipe != id_equipe)
                        break;

                    ndt = lcc[i].DateDebutContrat;
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }

            return ndt;
        }

        /// <summary>
        /// Methode permettant de rechercher le salaire d'un joueur optimise par rapport a la DB
        /// </summary>
        /// <param name="id_joueur">id du joueur</param>
        /// <returns>le salaire du joueur</returns>
        public static int RechercherSalaireEnCoursJoueur(int id_joueur)
        {
            // Reads the salary from storage, not from the in-memory player, so it does not reflect
            // SetSalaireDuJoueurEnMemoire.
            return Contrats_DAO.RechercherSalaireEnCoursJoueur(id_joueur);
        }

        /// <summary>
        /// Methode permettant de mettre à jour le salaire en memoire
        /// </summary>
        /// <param name="id_joueur">id du joueur concerne</param>
        /// <param name="salaire">Salaire à mettre à jour</param>
        private static void SetSalaireDuJoueurEnMemoire(int id_joueur, int salaire)
        {
            // Writes only the in-memory salary and saves nothing. A missing player is ignored.
            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                if (joueur != null)
                {
                    joueur.ContratDuJoueur.Salaire = salaire;
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Renvoie le slaire d'un joueur en memoire
        /// </summary>
        /// <param name="id_joueur">Joueur</param>
        /// <returns></returns>
        private static int RechercherSalaireDuJoueurEnMemoire(int id_joueur)
        {
            // Returns 0 both for a missing player and when the lookup throws, so a 0 result does
            // not prove the salary is zero.
            int res = 0;
            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                if (joueur != null)
                {
                    res = joueur.ContratDuJoueur.Salaire;
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
            return res;
        }

        /// <summary>
        /// Recherche tous les pigistes d'une équipe
        /// </summary>
        /// <param name="id_equipe">Equipe visée</param>
        /// <returns>Liste de contrats des pigistes de l'équipe</returns>
        public static List<ContratJoueurPigisteMedical> RechercherTousLesPigistesDeLEquipe(int id_equipe)
        {
            return Contrats_DAO.RechercherLaListeDesPigistesMedicauxDeLEquipe(id_equipe);
        }

        /// <summary>
        /// Methode permettant de rechercher la liste des contrats coach en cours
        /// </summary>
        /// <param name="id_coach">id du coach</param>
        /// <returns>la liste des contrats</returns>
        public static List<ContratCoach> RechercherTousLesContratsCoachEnCours(int id_coach)
        {
            return Contrats_DAO.RechercherTousLesContratsDuCoachEnCours(id_coach);
        }

        public static List<ContratJoueur> RechercherToutesLesAnciensContratsJoueur(int idj, int limite = 50)
        {
            // limite caps how many past contracts are requested, 50 by default.
            return Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(idj, limite);
        }

        /// <summary>
        /// Builds a draft contract without saving it, chosen by the team's recruitment type. Type 2
        /// gives a ContratJoueurEspoir only for players with Statut 1. Type 1 gives a MELTANIA
        /// new-player contract and type 0 a simple contract, both only for Statut 0. Every other
        /// combination returns null.
        /// </summary>
        public static LibSVC.Contrats.ContratChoix.ContratChoix SimulerLEnvoiDUnContrat(Joueur joueur, EquipeClub equipe)
        {
            ContratJoueur contrat = null;

            switch (equipe.TypeRecrutement)
            {
                case 2:
                    if (joueur.Statut == 1)
                    {
                        // The espoir draft starts today and is built with 5000 and the other fixed
                        // arguments, with no explicit end date.
                        contrat = new ContratJoueurEspoir(joueur.EtatCivil.IdJoueur, equipe.IdEquipe,
                        0, Partie_Memoire.DateActuelle, 5000,
                        7, 6, 0, 0, Partie_Memoire.DateActuelle, 0, 2);
                    }
                    break;

                case 1:
                    if (joueur.Statut == 0)
                    {
                        // The MELTANIA draft uses today for all three of its date arguments, with
                        // 1000000 as its amount argument.
                        contrat = new LibMETIER.Contrats.ContratsMELTANIA.Contrat_Normal_NouveauJoueur(joueur.EtatCivil.IdJoueur, equipe.IdEquipe,
                        0, Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle, 1000000,
                        7, 6, 0, 0, 0, 0, 0f, 1
                        );
                    }
                    break;

                case 0:
                    if (joueur.Statut == 0)
                    {
                        // The simple draft starts today, ends one year later and uses 5000 as its
                        // amount, with both of its boolean options off.
                        contrat = new ContratJoueurSimple(joueur.EtatCivil.IdJoueur, equipe.IdEquipe, 0,
                        Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle.AddYears(1), 5000, false, false,
                        7, 6, 0, 0, Partie_Memoire.DateActuelle, 0, 0, 0, 0, false, false, 0f, 0);
                    }
                    break;
            }

            if (contrat != null)
            {
                // The draft is only wrapped for display through
                // RetournerUneInstanceDeContratChoix. It gets no id from storage and no pending
                // state here.
                return LibSVC.Contrats.ContratChoix.ContratChoix.RetournerUneInstanceDeContratChoix(contrat);
            }

            return null;
        }

        public static void ArchiverTousLesContratsDuJoueur(int idj)
        {
            // Archives every contract of the player with the current game date.
            Contrats_DAO.ArchiverTousLesContratsDuJoueur(idj, Partie_Memoire.DateActuelle);
        }

        public static void AccepterContratJoueurLibre(LibSVC.Contrats.ContratChoix.ContratChoixJoueur _contratChoix)
        {
            // Unwraps the choice and signs the player with its contract.
            AccepterContratJoueurLibreContrat(_contratChoix.Joueur, _contratChoix.Contrat);
        }

        public static void AccepterContratJoueurLibreContrat(Joueur joueur, ContratJoueur contrat)
        {
            try
            {
                EquipeClub eq = EquipesClubs_SVC.RechercherEquipeParId(contrat.Id_equipe);
                bool saison_entamee = joueur.EtatCivil.IdEquipe == contrat.Id_equipe; // memoriser si il etait dans l'equipe

                // LibererJoueur resets IdEquipe to 0 and ends the current contract, which is why
                // saison_entamee is captured just above. Passing true also queues a needs analysis
                // for the team being left when it is playable.
                LibererJoueur(joueur, true);

                // LibererJoueur has just put the player into the free pool, and this removes them
                // again so the pool no longer lists a player who is signing.
                EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur(eq, joueur);
                Joueurs_SVC.AjouterJoueurDansEquipe(contrat.Id_equipe, joueur);

                #region gestion Simulation_Information

                // Statuses 0, 1 and 2 record a SimulationInformation entry. Its last argument is
                // 10 when the signing club plays in Partie_Memoire.LigueJoueur and 5 otherwise,
                // and other statuses record nothing.
                switch (contrat.Statut)
                {
                    case 0:
                    case 1:
                    case 2:
                        SimulationInformations_SVC.AjouterInformation(new SimulationInformation(contrat, saison_entamee, (byte)(eq.ChampionnatId == Partie_Memoire.LigueJoueur ? 10 : 5)));
                        break;
                }
                #endregion

                Joueurs_SVC.UpdateTeamId(joueur, contrat.Id_equipe);

                // The contract starts today whatever start date the offer carried. If its end date
                // now falls before that start, it is moved to one year after today. Example: an
                // offer due to end last week ends one year from today instead.
                contrat.DateDebutContrat = Partie_Memoire.DateActuelle;

                contrat.Accepte = (byte)Acceptation.ACCEPTE;
                if (contrat.DateDebutContrat > contrat.DateFinContrat)
                {
                    contrat.DateFinContrat = contrat.DateDebutContrat.AddYears(1);
                }
                // The accepted contract is saved with its new state before the player's remaining
                // pending offers are deleted.
                PersistContratJoueur(contrat);

                supprimerContratsPendingsJoueur(joueur.EtatCivil.IdJoueur);

                if (contrat is ContratJoueurSimple && ((ContratJoueurSimple)contrat).Voiture)
                {
                    PayerLaVoiture((ContratJoueurSimple)contrat);
                }

                // The car charge, signature display and satisfaction updates run after the
                // contract is saved and the offers are cleared.
                AfficherNotes_SVC.UpdateSignature(joueur);
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(joueur, eq);
                
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Used for a player still under contract. The new contract is not applied now: it is saved
        /// as ATTENTE_DEBUT, starting the day after the current contract ends, and all other
        /// pending offers are deleted.
        /// </summary>
        public static void AccepterContratJoueurNonLibre(int idj, LibSVC.Contrats.ContratChoix.ContratChoixJoueur _contratChoix, ContratJoueur contrat_joueur_en_cours)
        {
            try
            {

                // determiner la date de debut à accorder
                if (contrat_joueur_en_cours != null && _contratChoix.Contrat.TypeException != 1 && _contratChoix.Contrat.TypeException != 0 &&
                    contrat_joueur_en_cours.Id_equipe == _contratChoix.Contrat.Id_equipe)
                {
                    // When the renewal is with the same team, the exception type is neither 0 nor
                    // 1, and the new contract's stored start month is 7, the current contract's
                    // start is moved one month later and saved.
                    if (_contratChoix.Contrat.DateDebutContrat.Month == 7)
                    {
                        contrat_joueur_en_cours.DateDebutContrat = contrat_joueur_en_cours.DateDebutContrat.AddMonths(1);

                        PersistContratJoueur(contrat_joueur_en_cours);
                    }
                }

                if (contrat_joueur_en_cours != null)
                {
                    // Example: a current contract ending on day D makes the new one start on day D
                    // + 1. Without a current contract, the offer keeps the start date it already
                    // carries.
                    _contratChoix.Contrat.DateDebutContrat = contrat_joueur_en_cours.DateFinContrat.AddDays(1);
                }

                _contratChoix.Contrat.Accepte = (byte)Acceptation.ATTENTE_DEBUT;
                PersistContratJoueur(_contratChoix.Contrat);

                // All of the player's pending offers are deleted once the chosen one is stored.
                supprimerContratsPendingsJoueur(idj);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// A transfer takes effect immediately. The current contract is ended today as
        /// ACCEPTE_RESILIE, the player leaves through LibererJoueur and joins the buying team, and
        /// the new contract starts today as ACCEPTE. The current contract is read without a null
        /// check, so a player without one makes this throw and the exception is logged before
        /// anything else changes.
        /// </summary>
        public static void AccepterContratJoueurTransfert(int idj, LibSVC.Contrats.ContratChoix.ContratChoixJoueur _contratChoix)
        {
            try
            {
                // recherche le contrat en cours et le resilie apres
                ContratJoueur cj = RechercherContratJoueurEnCours(idj);
                cj.DateFinContrat = Partie_Memoire.DateActuelle;
                cj.Accepte = (byte)Acceptation.ACCEPTE_RESILIE;
                PersistContratJoueur(cj);

                // Impact sur la satisfaction
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(_contratChoix.Joueur, _contratChoix.Equipe);
                // LibererJoueur(int) looks the player up again by id and frees them, queuing a
                // needs analysis for the old team when it is playable.
                LibererJoueur(idj);

                // The number, stored team id and roster entry are set in that order for the buying
                // team. The cast requires that team to be an EquipeClub.
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur((EquipeClub)_contratChoix.Equipe, _contratChoix.Joueur);
                Joueurs_SVC.UpdateTeamId(_contratChoix.Joueur, _contratChoix.Equipe.IdEquipe);
                Joueurs_SVC.AjouterJoueurDansEquipe(_contratChoix.Equipe.IdEquipe, _contratChoix.Joueur);

                if (_contratChoix.Contrat is ContratJoueurSimple && ((ContratJoueurSimple)_contratChoix.Contrat).Voiture)
                {
                    PayerLaVoiture((ContratJoueurSimple)_contratChoix.Contrat);
                }

                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(_contratChoix.Joueur, _contratChoix.Equipe);

                // The new contract is saved last, after the roster move, with today as its start.
                _contratChoix.Contrat.DateDebutContrat = Partie_Memoire.DateActuelle;

                _contratChoix.Contrat.Accepte = (byte)Acceptation.ACCEPTE;
                PersistContratJoueur(_contratChoix.Contrat);

                AfficherNotes_SVC.UpdateSignature(idj);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Moves a player straight into another club under a ContratJoueurEspoir that starts today
        /// and is accepted at once. LibererJoueur is called with false, so no needs analysis is
        /// queued for the team being left.
        /// </summary>
        public static void FaireChangerUnJoueurDEquipeEspoir(Joueur joueur, EquipeClub nouvelle_equipe)
        {
            try
            {

                LibererJoueur(joueur, false);

                EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);
                EquipesClubs_SVC.AssignerUnNumeroAuJoueur(nouvelle_equipe, joueur);
                Joueurs_SVC.AjouterJoueurDansEquipe(nouvelle_equipe.IdEquipe, joueur);

                Joueurs_SVC.UpdateTeamId(joueur, nouvelle_equipe.IdEquipe);

                DateTime debut = Partie_Memoire.DateActuelle;
                debut = Partie_Memoire.DateActuelle;

                // Built from today's date with fixed arguments, just as in SimulerLEnvoiDUnContrat
                // for the espoir case.
                ContratJoueurEspoir contrat = new ContratJoueurEspoir(joueur.EtatCivil.IdJoueur, nouvelle_equipe.IdEquipe,
                    0, debut, 0,
                    7, 6, 0, 2, Partie_Memoire.DateActuelle, 0, 2);

                contrat.Accepte = (byte)Acceptation.ACCEPTE;
                // If the constructed end date falls before today, it becomes one year after today.
                if (contrat.DateDebutContrat > contrat.DateFinContrat)
                {
                    contrat.DateFinContrat = contrat.DateDebutContrat.AddYears(1);
                }

                PersistContratJoueur(contrat);

                supprimerContratsPendingsJoueur(joueur.EtatCivil.IdJoueur);

                // The car charge applies only when the constructed contract reports Voiture.
                if (contrat != null && contrat.Voiture)
                {
                    PayerLaVoiture(contrat);
                }

                AfficherNotes_SVC.UpdateSignature(joueur);
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(joueur, nouvelle_equipe);
               
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Signs a coach who has no current contract of this kind. For the game's own coach, the
        /// game state, achievements and mails are updated first. Then the coach is attached to the
        /// team, the contract starts today as ACCEPTE, and competing offers on both sides are
        /// deleted.
        /// </summary>
        public static void AccepterContratCoachLibre(int id_coach, LibSVC.Contrats.ContratChoix.ContratChoixCoach _contratChoix)
        {
            try
            {
                Coach coach = Coachs_SVC.RechercherCoachParId(id_coach);

                if (id_coach == Partie_Memoire.Coach_id)
                {
                    int id_equipe = 0;

                    // For a club, the game's club id and league come from the contract's team. For
                    // a national team, the national id is stored and the country's player ratings
                    // are unlocked.
                    if (_contratChoix.Equipe is EquipeClub)
                    {
                        id_equipe = (_contratChoix.Equipe).IdEquipe;

                        Partie_Memoire.Equipe_id = _contratChoix.Contrat.Id_equipe;
                        Partie_Memoire.LigueJoueur = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(_contratChoix.Contrat.Id_equipe);
                    }
                    else if (_contratChoix.Equipe is EquipeNationale)
                    {
                        id_equipe = (_contratChoix.Equipe).IdEquipe;

                        Partie_Memoire.EquipeNationaleId = _contratChoix.Contrat.Id_equipe;

                        Achievements_SVC.AjouterAchievment("LE_SELECTIONNEUR");

                        EquipesNationales_SVC.DebloquerLesNotesDesJoueursDuPays((EquipeNationale)_contratChoix.Equipe);
                        EquipesNationales_SVC.RegarderSiIlFautEnvoyerUnMessagePourValiderLaSelection((EquipeNationale)_contratChoix.Equipe);
                    }

                    // Staff contract checks run for both clubs and national teams, before the
                    // coach is attached.
                    Staff_SVC.VerifierLaFinDeContratDesMembresDuStaff(_contratChoix.Equipe);

                    Partie_Memoire.MiseAJourInterface = true;

                    string titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string message = Localisation.GetStringFromResources("MESSAGE_SUJET_88");

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 88, id_equipe);

                    // Once the game's own coach signs, mails of types 10003, 10001 and 91 are
                    // removed.
                    Messagerie_SVC.SupprimerEmailsParType(10003);
                    Messagerie_SVC.SupprimerEmailsParType(10001);
                    Messagerie_SVC.SupprimerEmailsParType(91);
                }

                Coachs_SVC.AjouterCoachDansEquipe(_contratChoix.Equipe.IdEquipe, _contratChoix.coach);

                // type_equipe stays 0 for clubs and becomes 1 for national teams. It selects which
                // pending offers and postulation events are removed further down.
                byte type_equipe = 0;

                if (_contratChoix.Equipe is EquipeClub)
                {
                    Coachs_SVC.UpdateTeamIdClubCoach(coach, _contratChoix.Equipe.IdEquipe);
                }
                else if (_contratChoix.Equipe is EquipeNationale)
                {
                    type_equipe = 1;
                    Coachs_SVC.UpdateTeamIdNationalCoach(coach, _contratChoix.Equipe.IdEquipe);
                }

                // Coach contracts store their start date as separate day, month and year fields,
                // filled here from today's date.
                _contratChoix.Contrat.Debut_jour = Convert.ToByte(Partie_Memoire.DateActuelle.Day);
                _contratChoix.Contrat.Debut_mois = Convert.ToByte(Partie_Memoire.DateActuelle.Month);
                _contratChoix.Contrat.Debut_annee = Convert.ToInt16(Partie_Memoire.DateActuelle.Year);

                _contratChoix.Contrat.Accepte = (byte)Acceptation.ACCEPTE;
                PersistContratCoach(_contratChoix.Contrat);

                EtatJoueurs_SVC.GererLaSatisfactionQuandCoachArriveDansUneNouvelleEquipe(coach, _contratChoix.Equipe);

                // Removes the coach's other pending offers of this kind and every offer this team
                // made to coaches for this kind of post, then the coach's envoyer_postulation
                // events.
                supprimerContratsPendingsCoach(id_coach, type_equipe);
                supprimerContratsPendingsEquipeCoach(_contratChoix.Equipe.IdEquipe, type_equipe);

                Evenement.supprimerEvenementsParArgId13EtFonction("envoyer_postulation", id_coach, type_equipe);

                // SetContrat is called last, after the contract has been saved with ACCEPTE and
                // today's start.
                coach.SetContrat(_contratChoix.Contrat);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }

        }

        /// <summary>
        /// Handles a coach who already holds a contract of the offered kind. If the offer comes
        /// from the coach's current club, its terms are merged into the existing contract.
        /// Otherwise the offer is saved as ATTENTE_DEBUT to start the day after the current
        /// contract ends.
        /// </summary>
        public static void AccepterContratCoachNonLibre(int id_coach, LibSVC.Contrats.ContratChoix.ContratChoixCoach _contratChoix)
        {
            try
            {
                Coach coach = Coachs_SVC.RechercherCoachParId(id_coach);

                byte type_equipe = 0;

                // type_equipe is 1 only for an international offer. It selects which existing
                // contract is read from the coach and which pending offers are cleared.
                if (_contratChoix.Contrat is ContratCoachInternational)
                {
                    type_equipe = 1;
                }

                if (coach.EquipeId == _contratChoix.Equipe.IdEquipe)
                {
                    // This state is only set in memory on the offer. When an existing contract is
                    // found, the offer record is deleted after its terms are copied.
                    _contratChoix.Contrat.Accepte = (byte)Acceptation.ACCEPTE_RESILIE;

                    ContratCoach mc = coach.RechercherContratFromType(type_equipe);

                    if (mc != null)
                    {
                        // The existing contract keeps its id and start date. Only the end date
                        // fields, salary and prime are replaced, plus the championship and cup win
                        // bonuses for club contracts.
                        mc.Id_equipe = coach.EquipeId;
                        mc.Fin_jour = _contratChoix.Contrat.Fin_jour;
                        mc.Fin_mois = _contratChoix.Contrat.Fin_mois;
                        mc.Fin_annee = _contratChoix.Contrat.Fin_annee;
                        mc.Salaire = _contratChoix.Contrat.Salaire;

                        if (mc is ContratCoachClub)
                        {
                            ((ContratCoachClub)mc).Victoire_championnat = ((ContratCoachClub)_contratChoix.Contrat).Victoire_championnat;
                            ((ContratCoachClub)mc).Victoire_coupe = ((ContratCoachClub)_contratChoix.Contrat).Victoire_coupe;
                        }

                        mc.Prime = _contratChoix.Contrat.Prime;

                        coach.SetContrat(mc);

                        PersistContratCoach(mc);

                        Contrats_DAO.SupprimerContratCoach(_contratChoix.Contrat.Id);
                    }

                    // Satisfaction is handled as a renewal even when no existing contract was
                    // found to merge into.
                    EtatJoueurs_SVC.GererLaSatisfactionQuandCoachRenouvelle(coach, _contratChoix.Equipe);
                }
                else
                {
                    // The end of the coach's current contract of this kind is read directly. If
                    // there is none, this throws, the exception is logged, and the offer is
                    // neither saved nor followed by the cleanup.
                    DateTime debut = coach.RechercherContratFromType(type_equipe).DateFinContrat;
                    // Example: a current contract ending on day D gives a start of day D + 1,
                    // split into the three start fields.
                    debut = debut.AddDays(1);

                    _contratChoix.Contrat.Debut_jour = Convert.ToByte(debut.Day);
                    _contratChoix.Contrat.Debut_mois = Convert.ToByte(debut.Month);
                    _contratChoix.Contrat.Debut_annee = Convert.ToInt16(debut.Year);

                    _contratChoix.Contrat.Accepte = (byte)Acceptation.ATTENTE_DEBUT;

                    PersistContratCoach(_contratChoix.Contrat);
                }

                if (id_coach == Partie_Memoire.Coach_id)
                {
                    Messagerie_SVC.SupprimerEmailsParType(10003);
                    Messagerie_SVC.SupprimerEmailsParType(10001);
                    Messagerie_SVC.SupprimerEmailsParType(91);
                }

                // The cleanup runs for both branches, whether the offer was merged or stored to
                // start later.
                supprimerContratsPendingsCoach(id_coach, type_equipe);
                supprimerContratsPendingsEquipeCoach(_contratChoix.Equipe.IdEquipe, type_equipe);
                Evenement.supprimerEvenementsParArgId13EtFonction("envoyer_postulation", id_coach, type_equipe);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }

        }

        /// <summary>
        /// Methode permettant de prelever l'equipe du club jouer pour paye la voiture d'un joueur
        /// </summary>
        /// <param name="contratJoueurSimple">le contrat du joueur concerne</param>
        private static void PayerLaVoiture(ContratJoueur contratJoueurSimple)
        {
            // Charges a fixed 10000 to the contract's team. The budget is lowered and a bank
            // transaction of category 33 is recorded against the player, both with the negative
            // amount.
            try
            {
                int montant = 10000;

                Budgets_SVC.MiseAJourBudgetActuelEquipe(contratJoueurSimple.Id_equipe, -montant);

                Banque_SVC.addTransaction(contratJoueurSimple.Id_equipe, 33, Partie_Memoire.DateActuelle, -montant, true, contratJoueurSimple.Id_joueur);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de prelever l'equipe du club jouer pour paye le logement
        /// </summary>
        /// <param name="contratJoueurSimple">le contrat du joueur concerne</param>
        public static int PayerLeLogement(ContratJoueurSimple contratJoueurSimple)
        {
            // Unlike the car charge, only a bank transaction of category 34 is recorded, and the
            // team budget is not changed here. Returns the computed rent, or 0 if an exception
            // occurs before the rent is computed.
            int montant = 0;
            try
            {
                montant = RechercherPrixLoyerMensuel(EquipesClubs_SVC.RechercherEquipeParId(contratJoueurSimple.Id_equipe));

                Banque_SVC.addTransaction(contratJoueurSimple.Id_equipe, 34, Partie_Memoire.DateActuelle, -montant, true, contratJoueurSimple.Id_joueur);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
            return montant;
        }

        /// <summary>
        /// Methode permettant de rechercher le loyer à payer dans xx temps
        /// </summary>
        /// <param name="equipeClub">Equipe visée</param>
        /// <returns>Prix du loyer mensuel</returns>
        public static int RechercherPrixLoyerMensuel(EquipeClub equipeClub)
        {
            // Base rent of 1000, scaled by the country's rent coefficient and rounded. Example: a
            // coefficient of 1.35 gives 1350. A team with PaysId 0 or less, or whose country
            // lookup throws, pays 1000. Math.Round rounds halves to even, so 1000.5 becomes 1000.
            double loyer = 1000;
            try
            {
                // cherche le pays de l'equipe
                if (equipeClub.PaysId > 0)
                {
                    Pays pays = Pays_SVC.RechercherPaysParId(equipeClub.PaysId);
                    loyer *= pays.CoefficientCoutLoyer;
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
            return Convert.ToInt32(Math.Round(loyer));

        }

        /// <summary>
        /// Methode permettant de liberer un joueur d'une equipe sans avoir un retour d'echec
        /// </summary>
        /// <param name="idj">id du joueur concerne</param>
        public static void LibererJoueur(int idj)
        {
            // Looks the player up by id and always asks for the needs update. If the player is not
            // found, the overload does nothing.
            LibererJoueur(Joueurs_SVC.RechercherJoueurParId(idj), true);
        }

        /// <summary>
        /// Methode permettant de liberer un joueur d'une equipe sans avoir un retour d'echec
        /// </summary>
        /// <param name="joueur">joueur concerne</param>
        public static void LibererJoueur(Joueur joueur, bool maj_besoins_equipe = true)
        {

            // Frees a player from their club inside one SQLite transaction. It clears the number
            // and team id in memory, removes the player from the old roster and ends the current
            // contract today. It then zeroes the salary, puts the player back in the free pool,
            // writes availability, team id and number to storage, and clears their line-ups.
            try
            {
                if (joueur != null)
                {
                    // The transaction is committed only at the end. If any step throws, the catch
                    // logs the exception and CommiterTransaction is not reached.
                    SQLiteTransaction sqt = Connexion_Bdd.CommencerTransaction();

                    // The previous team id must be read before it is reset to 0 further down. It
                    // drives the needs analysis, roster removal, foreign-player recount and
                    // contract lookup.
                    int id_equipe_precedente = joueur.EtatCivil.IdEquipe;


                    // The number is reset to byte.MaxValue (255) here, and UpdateNumeroMaillot
                    // writes it to storage near the end.
                    joueur.EtatCivil.NumeroActuelEnClub = byte.MaxValue;

                    EquipeClub eq = EquipesClubs_SVC.RechercherEquipeParId(id_equipe_precedente);
                    // A needs analysis is queued only when requested and when the old team passes
                    // EstCeQuUneEquipeEstJouable.
                    if (maj_besoins_equipe && Equipes_SVC.EstCeQuUneEquipeEstJouable(eq))
                    {
                        BesoinJoueurEquipe_SVC.AjouterUneAnalyse(id_equipe_precedente);
                    }

                    joueur.EtatCivil.IdEquipe = 0;

                    // Removal goes through the team's indexOfIdj lookup. A result of -1 means the
                    // player is not listed and nothing is removed.
                    int indexOf_idj_in_ListejoueurEtabloreCircuit = eq.indexOfIdj(joueur.EtatCivil.IdJoueur);
                    if (indexOf_idj_in_ListejoueurEtabloreCircuit > -1)
                    {
                        eq.ListeJoueurs.RemoveAt(indexOf_idj_in_ListejoueurEtabloreCircuit);
                    }

                    // A player who already had team id 0 skips the foreign-player recount and the
                    // contract resiliation.
                    if (id_equipe_precedente > 0)
                    {
                        EquipesClubs_SVC.UpdateNbEtrangers(id_equipe_precedente);

                        ContratJoueur loc = RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);
                        if (loc != null)
                        {
                            loc.Accepte = (int)Acceptation.ACCEPTE_RESILIE;
                            loc.DateFinContrat = Partie_Memoire.DateActuelle;
                            PersistContratJoueur(loc);
                        }
                    }

                    // The in-memory salary is zeroed for every freed player, even when no current
                    // contract was found.
                    joueur.ContratDuJoueur.Salaire = 0;
                    EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Add(joueur.EtatCivil.IdJoueur);

                    Joueurs_SVC.UpdateDisponibiliteJoueur(joueur, 0);

                    Joueurs_SVC.UpdateTeamId(joueur, 0);

                    Joueurs_SVC.UpdateNumeroMaillot(joueur);

                    // Clears the player from line-ups, with 0 as the second argument.
                    Tactiques_SVC.SupprimerLaCompositionPourUnJoueur(joueur.EtatCivil.IdJoueur, 0);

                    Connexion_Bdd.CommiterTransaction(sqt);
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// methode permettant d'annuler une offre de contrat
        /// </summary>
        /// <param name="idj">le joueur destinataire</param>
        /// <param name="idt">l'equipe qui confirme</param>
        public static void AnnulerUneOffreDeContratAUnJoueur(int idj, int id_equipe)
        {
            // Withdraws a team's pending offer to a player. The offer and the player's
            // limite_envoi_contrat events are removed, and so is the choisir_contrat event once no
            // offer remains. Nothing happens if the team has no pending offer for the player.
            try
            {
                ContratJoueur cj = rechercherContratsPendingsJoueurEquipe(idj, id_equipe);
                if (cj != null)
                {
                    supprimerContratsPendingsJoueurEquipe(idj, id_equipe);
                    Evenement.supprimerEvenementsParArgIdEtFonction("limite_envoi_contrat", idj);

                    // Counted after the deletion, so the choice event is dropped only when this
                    // was the player's last offer.
                    if (rechercherContratsPendingsJoueur(idj).Count == 0)
                    {
                        Evenement.supprimerEvenementsParArgIdEtFonction("choisir_contrat", idj);
                    }

                    // For an espoir offer, the proposal count in the player's interest for this
                    // team is lowered by one and saved. The interest is used without a null check.
                    if (cj is ContratJoueurEspoir)
                    {
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
                        JoueurInteret ji = Interets_Equipes_SVC.RechercherLInteretDuJoueurPourUneEquipe(joueur, id_equipe);
                        ji.NombrePropositionsContrat--;
                        Interets_Equipes_SVC.PersisterInteretJoueur(joueur, ji);
                    }
                    // When the withdrawn offer had Accepte 3, the team's transfer for this player
                    // is deleted with all its offers and its choisir_transfert event. The player's
                    // fin_envoi_offres_transfert events are removed as well.
                    if (cj.Accepte == 3)
                    {
                        Transfert t = Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(idj, id_equipe);
                        if (t != null)
                        {
                            Transfert_SVC.SupprimerTransfertParId(t.Id);
                            Transfert_SVC.SupprimerToutesLesOffres(idj, id_equipe);
                            Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("choisir_transfert", t.Id, idj);
                        }
                        Evenement.supprimerEvenementsParArgIdEtFonction("fin_envoi_offres_transfert", idj);
                    }
                }


            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant d'un contrat un nouveau contrat à un joueur
        /// </summary>
        /// <param name="cj">contrat a sauvegarder</param>
        /// <param name="id_transfert">transfert associe (si besoin)</param>
        public static void EnvoyerUnContratAuJoueur(ContratJoueur cj, int id_transfert)
        {
            // Saves the offer and keeps a single choisir_contrat event for the player. A new event
            // is scheduled 4 to 6 days ahead when none exists; otherwise the first existing one is
            // pushed back by two days. The player's limite_envoi_contrat events are removed in
            // both cases.
            try
            {
                PersistContratJoueur(cj);

                if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", cj.Id_joueur).Count == 0)
                {
                    // Uses the game's shared Random, so the scheduling follows the game's random
                    // sequence.
                    Random rdm = Partie_Memoire.random;
                    DateTime ndt = Partie_Memoire.DateActuelle;
                    // Random.Next excludes its upper bound, so the delay is 4, 5 or 6 days.
                    ndt = ndt.AddDays(rdm.Next(4, 7));

                    Evenements_SVC.AjouterEvenement(0, ndt.Day, ndt.Month, ndt.Year, new ChoisirContrat(), cj.Id_joueur, id_transfert);
                }
                else
                {
                    List<IEvenement> levent = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", cj.Id_joueur);

                    if (levent.Count > 0)
                    {
                        // The event date is rebuilt from its year, month and day fields and moved
                        // two days later. If that is still before today, it becomes today plus
                        // two. Example: an event due 3 days ago becomes 1 day ago, which is reset
                        // to today + 2.
                        DateTime ndt = new DateTime((int)levent[0].Date_annee, (int)levent[0].Date_mois, (int)levent[0].Date_jour);
                        ndt = ndt.AddDays(2);

                        if (ndt < Partie_Memoire.DateActuelle)
                        {
                            ndt = Partie_Memoire.DateActuelle.AddDays(2);
                        }

                        levent[0].Date = ndt;
                        levent[0].Persist();
                    }
                    Evenement.supprimerEvenementsParArgIdEtFonction("limite_envoi_contrat", cj.Id_joueur);
                }

                // In the branch that schedules a new event, this loop is what removes the player's
                // limite_envoi_contrat events.
                List<IEvenement> levent2 = Evenement.rechercherEvenementsParArgIdEtFonction("limite_envoi_contrat", cj.Id_joueur);
                for (int i = 0; i < levent2.Count; i++)
                {
                    Evenements_SVC.SupprimerEvenement(levent2[i]);
                }

                // Only when the offer has a team and the game has a club. The newest mail of type
                // 46 whose Info2 matches the player is found, and it is updated only if one
                // exists.
                if (cj.Id_equipe > 0 && Partie_Memoire.Equipe_id > 0)
                {

                    MessageEmail e = Messagerie_SVC.RechercherLesMessagesParTypeEtInfo2(46, cj.Id_joueur).OrderByDescending(u => u.Date).FirstOrDefault();
                    if (e != null)
                    {
                        e.Info9 = 1; // remplir l'info9 pour les messages
                        Messagerie_SVC.UpdateArgsEmail(e);
                    }
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
		/// Methode permettant de liberer un coach en supprimant l'historique
		/// </summary>
		/// <param name="mc">memoire coach</param>
		/// <param name="id_equipe_qui_le_vire">l'equipe qui l'a viré</param>
        public static void LibererCoach(Coach mc, int id_equipe_qui_le_vire)
        {
            // Detaches a coach from the given team. It compares ids to tell the club post from the
            // national one, clears that id and the team's CoachId, and ends and drops the matching
            // contract. The coach returns to the free list when unattached and not retired, and
            // the team id is written to storage. For the game's own coach, it also resets game
            // state, training and certain mails.
            try
            {
                // If the id matches both fields, only the club side is cleared, because every
                // branch further down tests club first. If it matches neither, only the team's
                // line-up and CoachId are cleared.
                bool club = (mc.EquipeId == id_equipe_qui_le_vire) ? true : false;
                bool nationale = (mc.EquipeNationaleId == id_equipe_qui_le_vire) ? true : false;
                #region tactique

                // The team's line-up is removed whatever the match, and before any id is changed.
                Tactiques_SVC.SupprimerLaCompositionDUneEquipe(id_equipe_qui_le_vire);

                #endregion

                #region maj mém.
                if (club == true)
                {
                    mc.EquipeId = 0;
                }
                else if (nationale == true)
                {
                    mc.EquipeNationaleId = 0;
                }

                // Team id 0 skips the CoachId reset and the contract resiliation.
                if (id_equipe_qui_le_vire > 0)
                {
                    Equipes_SVC.RechercherEquipeParId(id_equipe_qui_le_vire).CoachId = 0;

                    if (club == true && mc.ContratClub != null)
                    {
                        mc.ContratClub.Accepte = (int)Acceptation.ACCEPTE_RESILIE;
                        mc.ContratClub.DateFinContrat = Partie_Memoire.DateActuelle;
                        Contrats_SVC.PersistContratCoach(mc.ContratClub);

                        mc.ContratClub = null;
                    }
                    else if (nationale == true && mc.ContratInternational != null)
                    {
                        mc.ContratInternational.Accepte = (int)Acceptation.ACCEPTE_RESILIE;
                        mc.ContratInternational.DateFinContrat = Partie_Memoire.DateActuelle;
                        Contrats_SVC.PersistContratCoach(mc.ContratInternational);

                        mc.ContratInternational = null;
                    }
                }

                // A coach still holding the other kind of post, or one whose Retraite is not 0,
                // stays off the free list.
                if (mc.EquipeId == 0 && mc.EquipeNationaleId == 0 && mc.Retraite == 0)
                    Coachs_Memoire.CoachsLibres.Add(mc.IdCoach);

                #endregion

                #region maj DB

                // Storage is updated only for the side that matched, with team id 0.
                if (club == true)
                {
                    Coachs_SVC.UpdateTeamIdClubCoach(mc, 0);
                }
                else if (nationale == true)
                {
                    Coachs_SVC.UpdateTeamIdNationalCoach(mc, 0);
                }

                #endregion

                if (mc.IdCoach == Partie_Memoire.Coach_id)
                {
                    // For a club, a needs analysis is queued for the team being left, and the
                    // game's club and league ids are reset to 0.
                    if (club == true)
                    {
                        BesoinJoueurEquipe_SVC.AjouterUneAnalyse(id_equipe_qui_le_vire);

                        Partie_Memoire.Equipe_id = 0;
                        Partie_Memoire.LigueJoueur = 0;
                    }

                    if (nationale == true)
                    {
                        Partie_Memoire.EquipeNationaleId = 0;
                    }

                    Partie_Memoire.MiseAJourInterface = true;

                    #region supprimer entrainements
                    // The left team's training sessions are deleted, then mails of types 10005,
                    // 10004 and 5005.
                    Entrainement_SVC.SupprimerEntrainementEquipe(id_equipe_qui_le_vire);
                    #endregion

                    Messagerie_SVC.SupprimerEmailsParType(10005);
                    Messagerie_SVC.SupprimerEmailsParType(10004);
                    Messagerie_SVC.SupprimerEmailsParType(5005);
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de licencier un coach
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="id_equipe_qui_licencie"></param>
        public static void LicencierCoach(Coach mc, int id_equipe_qui_licencie, int motif = 0)
        {
            // Dismissal builds on LibererCoach. It reads the league first and posts a league news
            // item. For the game's own coach, it also resets the club ids, grants LICENCIE, sends
            // a type 5007 mail carrying the motif, and removes type 10002 mails.
            try
            {
                #region info ligue
                int idc = 0;
                // Ids below 50000 are looked up as clubs to find their championship. Other ids
                // keep idc at 0, so no league news is posted.
                if (id_equipe_qui_licencie < 50000)
                {
                    idc = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(id_equipe_qui_licencie);
                }
                #endregion


                //maj mém. DB
                LibererCoach(mc, id_equipe_qui_licencie);

                #region info ligue

                if (idc > 0)
                {
                    string sexe = Design_SVC.RechercherStringSexe(mc.Sexe);

                    // The INFO_LIGUE_TITRE_25 key takes the coach's sex suffix, and #c1 is
                    // replaced by the coach's short name.
                    string text = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_25" + sexe).Replace("#c1", mc.NomCourt);

                    InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, idc, text, 25, mc.IdCoach, id_equipe_qui_licencie);
                }
                #endregion

                // si le coach virer est le coach manuel
                if (mc.IdCoach == Partie_Memoire.Coach_id)
                {
                    // These resets run whichever kind of team dismissed the coach, on top of those
                    // already made by LibererCoach.
                    Partie_Memoire.Equipe_id = 0;
                    Partie_Memoire.LigueJoueur = 0;

                    Partie_Memoire.MiseAJourInterface = true;

                    Achievements_SVC.AjouterAchievment("LICENCIE");

                    // envoyer un email pour prevenir que le coach a ete licencie
                    string titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    string message = Localisation.GetStringFromResources("MESSAGE_SUJET_86");

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 5007, mc.IdCoach, id_equipe_qui_licencie, motif);

                    Messagerie_SVC.SupprimerEmailsParType(10002);
                }

                // Satisfaction is handled last, after LibererCoach has cleared the team's CoachId.
                EtatJoueurs_SVC.GererLaSatisfactionQuandCoachQuiQuitteSonEquipe(mc, Equipes_SVC.RechercherEquipeParId(id_equipe_qui_licencie));
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de renouveller un coach
        /// </summary>
        /// <param name="memoire_coach">le coach concerné</param>
        /// <param name="equipe"></param>
        public static void renouvelerCoach(Coach memoire_coach, Equipe equipe)
        {
            try
            {
                // Picks the renewal offer by team kind. A team that is neither a club nor a
                // national team gets no offer.
                if (equipe is EquipeClub)
                {
                    GestionContrats.envoyerRenouvellementCoachClub(memoire_coach, equipe);
                }
                else if (equipe is EquipeNationale)
                {
                    GestionContrats.envoyerRenouvellementCoachInternational(memoire_coach, equipe);
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de rechercher la liste des contrats en attente d'un joueur
        /// </summary>
        /// <param name="id_joueur">id du joueur</param>
        /// <returns>la liste des contrats joueurs</returns>
        public static List<ContratJoueur> rechercherContratsPendingsJoueur(int id_joueur)
        {
            // Returns every pending offer made to the player, from all teams.
            return Contrats_DAO.RechercherToutesLesPropositionsContratsJoueur(id_joueur);
        }

        /// <summary>
        /// Methode permettant de rechercher la liste des contrats pendings de cette equipe defoninit
        /// </summary>
        /// <param name="id_equipe">id_equipe</param>
        /// <returns>la liste des contrats joueur</returns>
        public static List<ContratJoueur> rechercherContratsPendingsEquipe(int id_equipe)
        {
            return Contrats_DAO.RechercherToutesLesPropositionsContratsJoueurByEquipe(id_equipe);
        }

        /// <summary>
        /// Methode permettant de rechercher un contrats pendings pour un joueur de l'equipe
        /// </summary>
        /// <param name="idj">id du joueur</param>
        /// <param name="idt">equipe</param>
        /// <returns></returns>
        public static ContratJoueur rechercherContratsPendingsJoueurEquipe(int id_joueur, int id_equipe)
        {
            // Returns at most one offer, the one from this team, or null.
            return Contrats_DAO.RechercherPropositionEquipePourJoueur(id_joueur, id_equipe);
        }

        /// <summary>
        /// Methode permettant de rechercher un contrats pendings pour un coach de l'equipe
        /// </summary>
        /// <param name="id_coach">id du coach</param>
        /// <param name="id_equipe">id de L'equipe</param>
        /// <returns></returns>
        public static ContratCoach rechercherContratsPendingsCoachEquipe(int id_coach, int id_equipe)
        {
            // Same id rule as RechercherDepuisQuandLeCoachEstDansLEquipe: ids above 50000 use type
            // 1, all others type 0.
            byte type = 0;

            if (id_equipe > 50000)
                type = 1;

            return Contrats_DAO.RechercherPropositionEquipePourCoach(id_coach, id_equipe, type);
        }

        /// <summary>
        /// Methode permettant de rechercher les contrats envoyes par une equipe pour un poste donne
        /// </summary>
        /// <param name="idt">id de l'equipe</param>
        /// <param name="poste">poste</param>
        /// <returns></returns>
        public static List<ContratJoueur> rechercherContratsPendingsEquipeParPoste(int idt, int poste)
        {
            // Keeps the team's pending offers for players fit for one position. The aptitude
            // required is 80 for the chosen position and 0 for the others, and players with Blesse
            // above 1 are dropped. Example: poste 4 keeps a player with Aptitude_interieur 85,
            // whatever the other aptitudes. poste must be 0 to 5, and 0 sets no requirement
            // because index 0 is never compared.
            List<ContratJoueur> retour = new List<ContratJoueur>();
            int[] aptitudes = new int[6];
            aptitudes[poste] = 80;
            List<ContratJoueur> contrats_pendings = rechercherContratsPendingsEquipe(idt);
            for (int i = 0; i < contrats_pendings.Count; i++)
            {
                Joueur j = Joueurs_SVC.RechercherJoueurParId(contrats_pendings[i].Id_joueur);
                if (j != null && j.Blesse <= 1 && j.Aptitudes.Aptitude_meneur >= aptitudes[1] && j.Aptitudes.Aptitude_arriere >= aptitudes[2] &&
                   j.Aptitudes.Aptitude_ailier >= aptitudes[3] && j.Aptitudes.Aptitude_interieur >= aptitudes[4] &&
                   j.Aptitudes.Aptitude_pivot >= aptitudes[5])
                {
                    retour.Add(contrats_pendings[i]);
                }
            }
            return retour;
        }

        /// <summary>
        /// Methode permettant de rechercher un contrat joueur deja signe par joueur
        /// </summary>
        /// <param name="id_joueur">id du joueur</param>
        /// <returns>le contrat joueur</returns>
        public static ContratJoueur rechercherContratSigneJoueur(int id_joueur)
        {
            // Returns the player's next signed contract, if any; the overload taking a date is
            // used for the daily step.
            return Contrats_DAO.RechercherFuturContratJoueurSigne(id_joueur);
        }

        /// <summary>
        /// Methode permettant de rechercher la liste des contrats en attente d'un coach
        /// </summary>
        /// <param name="id_coach">id du coach</param>
        /// <returns>la liste des contrats coachs</returns>
        public static List<ContratCoach> rechercherContratsPendingsCoach(int id_coach)
        {
            return Contrats_DAO.RechercherToutesLesPropositionsContratsCoach(id_coach);
        }

        /// <summary>
        /// Methode permettant de rechercher la liste des contrats deja signes
        /// </summary>
        /// <param name="id_coach">id du coach</param>
        /// <returns>la liste des contrats coachs</returns>
        public static ContratCoach rechercherContratsSignesCoach(int id_coach, byte type_contrat)
        {
            return Contrats_DAO.RechercherFuturContratCoachSigne(id_coach, type_contrat);
        }

        /// <summary>
        /// Methode permettant de rechercher la liste des contrats deja prevus pour cette equipe defoninit
        /// </summary>
        /// <param name="id_equipe">id_equipe</param>
        /// <returns>la liste des contrats coachs</returns>
        public static List<ContratCoach> rechercherContratsPendingsEquipeParCoach(int id_equipe)
        {
            return Contrats_DAO.RechercherToutesLesPropositionsContratsCoachByEquipe(id_equipe);
        }

        /// <summary>
        /// Methode permettant de supprimer tous les contrats en attente d'un joueur
        /// </summary>
        /// <param name="idj">id du joueur concerne</param>
        public static void supprimerContratsPendingsJoueur(int idj)
        {
            // Each pending offer is deleted on its own through SupprimerContrat, which logs a
            // failure and lets the loop go on to the next.
            List<ContratJoueur> mcj = rechercherContratsPendingsJoueur(idj);
            for (int i = 0; i < mcj.Count; i++)
            {
                Contrats_SVC.SupprimerContrat(mcj[i]);
            }
        }

        /// <summary>
        /// Methode permettant de supprimer le contrat envers l'idt du idj s'il existe
        /// </summary>
        /// <param name="idj">joueur</param>
        /// <param name="idt">equipe</param>
        public static void supprimerContratsPendingsJoueurEquipe(int idj, int idt)
        {
            ContratJoueur mcj = rechercherContratsPendingsJoueurEquipe(idj, idt);
            if (mcj != null)
            {
                Contrats_SVC.SupprimerContrat(mcj);
            }
        }

        /// <summary>
        /// Methode permettant de supprimer tous les contrats en attente d'un coach pour un type d'equipe
        /// </summary>
        /// <param name="idc">id du coach concerne</param>
        /// <param name="type_contrat">0==club,1==nationale</param>
        public static void supprimerContratsPendingsCoach(int idc, byte type_contrat)
        {
            try
            {
                // Only offers whose TypeContrat equals the given kind are removed. A coach's club
                // offers therefore survive a national signing, and the reverse.
                List<ContratCoach> mcc = rechercherContratsPendingsCoach(idc).Where(u => u.TypeContrat == type_contrat).ToList();
                for (int i = 0; mcc != null && i < mcc.Count; i++)
                {
                    Contrats_SVC.SupprimerContrat(mcc[i]);
                }
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de supprimer les contrats en attente qu'une equipe a proposes a des coachs, pour un type d'equipe :
        /// l'equipe a signe son coach
        /// </summary>
        /// <param name="id_equipe">id de l'equipe concernee</param>
        /// <param name="type_contrat">0==club,1==nationale</param>
        public static void supprimerContratsPendingsEquipeCoach(int id_equipe, byte type_contrat)
        {
            try
            {
                // Deletes every offer this team made to any coach for this kind of post, once the
                // team has signed its coach.
                foreach (ContratCoach autre in rechercherContratsPendingsEquipeParCoach(id_equipe).Where(u => u.TypeContrat == type_contrat).ToList())
                    Contrats_SVC.SupprimerContrat(autre);
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// methode permettant de supprimer un des contrats en attente
        /// </summary>
        /// <param name="mc">cotnrats en attente</param>
        public static void supprimerContratPending(Contrat mc)
        {
            // A contract that is neither a player nor a coach contract is ignored.
            if (mc is ContratJoueur)
            {
                Contrats_SVC.SupprimerContrat((ContratJoueur)mc);
            }
            else if (mc is ContratCoach)
            {
                Contrats_SVC.SupprimerContrat((ContratCoach)mc);
            }
        }

        /// <summary>
        /// methode permettant de verifier s'il existe un contrat envoyé pour ce joueur et cette equipe
        /// </summary>
        /// <param name="idj">joueur</param>
        /// <param name="idt">equipe</param>
        /// <returns></returns>
        public static bool isContractSentBetweenPlayerTeam(int idj, int idt)
        {
            // True when the team has a pending offer for this player, as found by
            // rechercherContratsPendingsJoueurEquipe.
            ContratJoueur mc = rechercherContratsPendingsJoueurEquipe(idj, idt);
            if (mc != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// methode permettant de verifier s'il existe un contrat encours pour ce coach et cette equipe
        /// </summary>
        /// <param name="id_coach">le coach</param>
        /// <param name="id_equipe">l'equipe</param>
        /// <returns></returns>
        public static bool isContractSentBetweenCoachTeam(int id_coach, int id_equipe)
        {
            // The offer kind is derived from the team id by rechercherContratsPendingsCoachEquipe.
            ContratCoach mc = rechercherContratsPendingsCoachEquipe(id_coach, id_equipe);
            if (mc != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// methode permettant de rechercher les futurs contrats signes pour une date donnee
        /// </summary>
        /// <param name="date">date recherchee</param>
        /// <returns>le contrat joueur signe a cette periode</returns>
        public static List<ContratJoueur> rechercherContratsJoueursSignesDate(DateTime date)
        {
            // MettreLesContratsFinissants calls this with the current game date.
            return Contrats_DAO.RechercherFuturContratJoueurSigne(date);
        }

        /// <summary>
        /// methode permettant de rechercher les futurs contrats signes pour une date donnee
        /// </summary>
        /// <param name="date">date recherchee</param>
        /// <returns>le contrat coach signe a cette periode</returns>
        public static List<ContratCoach> rechercherContratsCoachsSignesDate(DateTime date)
        {
            // MettreLesContratsFinissants calls this with the current game date for coaches.
            return Contrats_DAO.RechercherFuturContratCoachSigne(date);
        }

        /// <summary>
        /// methode permettant de rechercher un contrat en attente par son id identifier
        /// </summary>
        /// <param name="idc">id du contrat</param>
        /// <returns>le contrat pending</returns>
        public static ContratCoach rechercherContratsPendingsCoachParId(int id_contrat)
        {
            // Same DAO call as RechercherContratCoachParId, with no check that the contract is
            // still pending.
            return Contrats_DAO.RechercherContratCoachById(id_contrat);
        }

        /// <summary>
        /// methode permettant de rechercher un contrat en attente par son id identifier
        /// </summary>
        /// <param name="idc">id du contrat</param>
        /// <returns>le contrat pending</returns>
        public static ContratJoueur rechercherContratsPendingsJoueurParId(int id_contrat)
        {
            // Same DAO call as RechercherContratJoueurParId, with no check that the contract is
            // still pending.
            return Contrats_DAO.RechercherContratJoueurById(id_contrat);
        }



        /// <summary>
        /// Methode permettant de sauvegarder le contrat d'un joueur
        /// </summary>
        /// <param name="cj">le contrat a sauvegarder</param>
        public static void PersistContratJoueur(ContratJoueur cj)
        {
            // Every player contract save in this class goes through here.
            Contrats_DAO.PersistContratJoueur(cj);
        }

        /// <summary>
        /// Methode permettant de sauvegarder le contrat d'un coach
        /// </summary>
        /// <param name="cj">le contrat a sauvegarder</param>
        public static void PersistContratCoach(ContratCoach cc)
        {
            // Every coach contract save in this class goes through here, including those made by
            // LibererCoach.
            Contrats_DAO.PersistContratCoach(cc);
        }

        /// <summary>
        /// Methode permettant de supprimer un contrat de la Memoire et de la DB
        /// </summary>
        /// <param name="cj">contrat à supprimer</param>
        public static void SupprimerContrat(ContratJoueur cj)
        {
            try
            {
                // Deletes the player contract by id. A failure is logged, so the bulk-delete
                // helpers go on to the next offer.
                Contrats_DAO.SupprimerContratJoueur(cj.Id);

                cj = null;
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de supprimer un contrat de la memoire et de la DB
        /// </summary>
        /// <param name="cj">contrat à supprimer</param>
        public static void SupprimerContrat(ContratCoach cj)
        {
            try
            {
                // Deletes the coach contract by id, logging any failure.
                Contrats_DAO.SupprimerContratCoach(cj.Id);

                cj = null;
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Methode permettant de supprimer les contrats dont le besoin n'existe plus
        /// </summary>
        /// <param name="joueur">Joueur concerné</param>
        /// <param name="contratspendings">Contrats Pendings</param>
        public static void SupprimerLesContratsDontLeBesoinNExistePlus(Joueur joueur, List<ContratJoueur> contratspendings)
        {
            // enlever les champs dont le besoin n'existe plus
            for (int j = contratspendings.Count - 1; j >= 0; j--)
            {
                // The loop runs from the last index down so that RemoveAt(j) never shifts offers
                // still to be checked. An offer is kept only when its need is unset (id 0 or less)
                // or still exists, the team may still sign the player, and the exception is still
                // available. Every other offer is deleted from storage and from the list.
                byte etat_besoin = 0;
                byte etat_contrat = 0;


                EquipeClub eq = EquipesClubs_SVC.RechercherEquipeParId(contratspendings[j].Id_equipe);

                if (contratspendings[j].IdBesoinAssocie <= 0 || BesoinJoueurEquipe_DAO.EstCeQueLeBesoinExisteToujours(contratspendings[j].IdBesoinAssocie) == true)
                {
                    // The assignments inside the conditions keep the failure codes, and a non-zero
                    // etat_besoin or etat_contrat becomes the reason sent in the refusal mail.
                    // When the need has gone, both stay 0 and no mail is sent.
                    if ((etat_besoin = PeriodesRecrutement_SVC.EstCeQueLEquipePeutFaireSignerCeContrat(eq, joueur, contratspendings[j])) == 0) // verification recrument classique
                    {
                        if ((etat_contrat = ContratMELTANIA_SVC.EstCeQueCetteExceptionEstToujoursDisponible(contratspendings[j].TypeException, contratspendings[j].SalaireAnnuel, eq)) == 0)
                        { // verification des exceptions
                            continue;
                        }
                    }
                }

                Contrats_DAO.SupprimerContratJoueur(contratspendings[j].Id);

                // Only the game's own club is told, and only when a check returned a code. The
                // recruitment code takes priority over the exception code.
                if ((etat_besoin != 0 || etat_contrat != 0) &&
                    contratspendings[j].Id_equipe > 0 && contratspendings[j].Id_equipe == Partie_Memoire.Equipe_id)
                {
                    // envoyer un email pour prevenir que le contrat est refuse
                    string titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");

                    string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                    string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_140" + sexe).Replace("#j1", joueur.EtatCivil.NomCourt);

                    byte id_message = 0;

                    if (etat_besoin != 0)
                    {
                        id_message = etat_besoin;
                    }
                    else if (etat_contrat != 0)
                    {
                        id_message = etat_contrat;
                    }

                    // The type 5031 mail carries the player, contract type, start date in seconds,
                    // the injured player for pigiste offers (otherwise 0), the league, the reason
                    // code and the exception type.
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, sujet, 5031, 0, joueur.EtatCivil.IdJoueur, contratspendings[j].TypeContrat
                        , DateMetier.RechercherNombreSecondesDansLaDate(contratspendings[j].DateDebutContrat)
                        , (contratspendings[j] is ContratJoueurPigisteMedical) ? ((ContratJoueurPigisteMedical)contratspendings[j]).IdJoueurBlesse : 0
                        , eq.ChampionnatId, id_message, contratspendings[j].TypeException);
                }


                // The caller's list is shrunk as well, so after the call it holds only the offers
                // that passed every check.
                contratspendings.RemoveAt(j);
            }
        }

        /// <summary>
        /// Methode permettant de savoir si un joueur a des bonus statuts suite a l'acceptation d'un contrat ou a l'application d'un
        /// tirrage au sort
        /// </summary>
        /// <param name="joueur">Joueur</param>
        /// <param name="_contratJoueur">contrat concerné</param>
        /// <param name="nouveau_statut">nouveau statut</param>
        /// <returns></returns>
        public static int FaireEvoluerLeStatutDUnJoueur(Joueur joueur, ContratJoueur _contratJoueur, byte nouveau_statut)
        {
            // Changes a contract's status and turns the change into a morale factor. A rise adds a
            // positive role factor and a fall a negative one, each first netted against an
            // existing factor of the opposite kind. Returns the evolution value, or 0 if anything
            // throws.
            int res = 0;
            try
            {

                int evo = RechercherEvolutionDuStatut(_contratJoueur.Statut, nouveau_statut);

                if (evo > 0)
                {
                    FacteurMoral positif = new FacteurMoralPositifAugmentationRole(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, evo, _contratJoueur);


                    // Only the first negative role factor found is netted; any others are left as
                    // they are.
                    FacteurMoral negatif = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralDiminutionRole).FirstOrDefault();
                    if (negatif != null)
                    {
                        // For example, a positive value of 7 against a negative value of 3 leaves
                        // a total of 4: the negative factor is removed and the positive factor is
                        // added with a value of 4.
                        int total = positif.ValeurFacteur - negatif.ValeurFacteur;

                        if (total > 0)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(negatif, joueur);
                            positif.ValeurFacteur -= negatif.ValeurFacteur;
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, positif);
                        }
                        else if (total < 0)
                        {
                            // When the negative factor is larger, it absorbs the rise and no
                            // positive factor is added. Example: negative 5 against positive 2
                            // leaves the negative at 3 with the later of the two end dates. Equal
                            // values remove the negative factor and add nothing.
                            negatif.ValeurFacteur -= positif.ValeurFacteur;

                            if (positif.DateFin > negatif.DateFin)
                            {
                                negatif.DateFin = positif.DateFin;
                            }

                            EtatJoueurs_SVC.PersisterFacteurMoral(negatif);
                        }
                        else
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(negatif, joueur);
                        }
                    }
                    else
                    {
                        EtatJoueurs_SVC.AjouterMoralJoueur(joueur, positif);
                    }
                }
                else if (evo < 0)
                {
                    // Falls mirror rises with the roles swapped. The first positive role factor is
                    // netted against the new negative one, the larger survives with the difference
                    // and the later end date, and equal values cancel.
                    FacteurMoral negatif = new FacteurMoralDiminutionRole(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, evo, _contratJoueur, joueur);

                    FacteurMoral positif = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralPositifAugmentationRole).FirstOrDefault();
                    if (positif != null)
                    {
                        int total = negatif.ValeurFacteur - positif.ValeurFacteur;

                        if (total > 0)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(positif, joueur);
                            negatif.ValeurFacteur -= positif.ValeurFacteur;
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, negatif);
                        }
                        else if (total < 0)
                        {
                            positif.ValeurFacteur -= negatif.ValeurFacteur;

                            if (negatif.DateFin > positif.DateFin)
                            {
                                positif.DateFin = negatif.DateFin;
                            }

                            EtatJoueurs_SVC.PersisterFacteurMoral(positif);
                        }
                        else
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(positif, joueur);
                        }
                    }
                    else
                    {
                        EtatJoueurs_SVC.AjouterMoralJoueur(joueur, negatif);
                    }
                }

                // The status and contract are saved whatever the evolution, including 0.
                _contratJoueur.Statut = nouveau_statut;

                PersistContratJoueur(_contratJoueur);

                res = evo;
            }
            catch (Exception e)
            { Monitoring.Exception(e, "Contrats_SVC > " + MethodInfoHelper.GetCurrentMethod()); }

            return res;
        }

        /// <summary>
        /// Methode permettant de savoir l'evolution qu'on passe de l'accien status au nouveau
        /// </summary>
        /// <param name="ancien_statut">ancien statut</param>
        /// <param name="nouveau_statut">nouveau status</param>
        /// <returns></returns>
        private static int RechercherEvolutionDuStatut(byte ancien_statut, byte nouveau_statut)
        {
            // Table of morale change from the old status to the new one. Examples: STAR to
            // ROTATION gives -10, TITULAIRE to STAR gives 2, ROOKIE to SIXIEME gives 5. Any pair
            // not listed, including a move to STATUT_AUCUN or from an unknown status, gives 0.
            int evo = 0;
            switch (ancien_statut)
            {
                //au depart = STATUT_AUCUN
                case Joueur.STATUT_AUCUN:
                    switch (nouveau_statut)
                    {
                        case Joueur.STATUT_STAR:
                            evo = 10;
                            break;
                        case Joueur.STATUT_TITULAIRE:
                            evo = 7;
                            break;
                        case Joueur.STATUT_SIXIEME:
                            evo = 5;
                            break;
                        case Joueur.STATUT_REMPLACANT:
                            evo = 3;
                            break;
                        case Joueur.STATUT_ESPOIR:
                            evo = 2;
                            break;
                        case Joueur.STATUT_ROOKIE:
                            evo = 1;
                            break;
                        case Joueur.STATUT_ROTATION:
                            evo = 0;
                            break;
                    }
                    break;
                //au depart = STATUT_STAR
                case Joueur.STATUT_STAR:
                    switch (nouveau_statut)
                    {
                        case Joueur.STATUT_STAR:
                            evo = 0;
                            break;
                        case Joueur.STATUT_TITULAIRE:
                            evo = -1;
                            break;
                        case Joueur.STATUT_SIXIEME:
                            evo = -2;
                            break;
                        case Joueur.STATUT_REMPLACANT:
                            evo = -3;
                            break;
                        case Joueur.STATUT_ESPOIR:
                            evo = -5;
                            break;
                        case Joueur.STATUT_ROOKIE:
                            evo = -7;
                            break;
                        case Joueur.STATUT_ROTATION:
                            evo = -10;
                            break;
                    }
                    break;
                //au depart = STATUT_TITULAIRE
                case Joueur.STATUT_TITULAIRE:
                    // From TITULAIRE, both SIXIEME and REMPLACANT give -1, and only STAR gives a
                    // gain.
                    switch (nouveau_statut)
                    {
                        case Joueur.STATUT_STAR:
                            evo = 2;
                            break;
                        case Joueur.STATUT_TITULAIRE:
                            evo = 0;
                            break;
                        case Joueur.STATUT_SIXIEME:
                            evo = -1;
                            break;
                        case Joueur.STATUT_REMPLACANT:
                            evo = -1;
                            break;
                        case Joueur.STATUT_ESPOIR:
                            evo = -3;
                            break;
                        case Joueur.STATUT_ROOKIE:
                            evo = -5;
                            break;
                        case Joueur.STATUT_ROTATION:
                            evo = -7;
                            break;
                    }
                    break;
                //au depart = STATUT_SIXIEME
                case Joueur.STATUT_SIXIEME:
                    switch (nouveau_statut)
                    {
                        case Joueur.STATUT_STAR:
                            evo = 3;
                            break;
                        case Joueur.STATUT_TITULAIRE:
                            evo = 2;
                            break;
                        case Joueur.STATUT_SIXIEME:
                            evo = 0;
                            break;
                        case Joueur.STATUT_REMPLACANT:
                            evo = 0;
                            break;
                        case Joueur.STATUT_ESPOIR:
                            evo = -1;
                            break;
                        case Joueur.STATUT_ROOKIE:
                            evo = -3;
                            break;
                        case Joueur.STATUT_ROTATION:
                            evo = -5;
                            break;
                    }
                    break;
                //au depart = STATUT_REMPLACANT
                case Joueur.STATUT_REMPLACANT:
                    switch (nouveau_statut)
                    {
                        case Joueur.STATUT_STAR:
                            evo = 3;
                            break;
                        case Joueur.STATUT_TITULAIRE:
                            evo = 2;
                            break;
                        case Joueur.STATUT_SIXIEME:
                            evo = 0;
                            break;
                        case Joueur.STATUT_REMPLACANT:
                            evo = 0;
                            break;
                        case Joueur.STATUT_ESPOIR:
                            evo = -1;
                            break;
                        case Joueur.STATUT_ROOKIE:
                            evo = -3;
                            break;
                        case Joueur.STATUT_ROTATION:
                            evo = -5;
                            break;
                    }
                    break;
                //au depart = STATUT_ESPOIR
                case Joueur.STATUT_ESPOIR:
                    // From ESPOIR, SIXIEME gives 3 and REMPLACANT 2, while from ROOKIE or ROTATION
                    // the same moves give 5 and 3.
                    switch (nouveau_statut)
                    {
                        case Joueur.STATUT_STAR:
                            evo = 10;
                            break;
                        case Joueur.STATUT_TITULAIRE:
                            evo = 7;
                            break;
                        case Joueur.STATUT_SIXIEME:
                            evo = 3;
                            break;
                        case Joueur.STATUT_REMPLACANT:
                            evo = 2;
                            break;
                        case Joueur.STATUT_ESPOIR:
                            evo = 0;
                            break;
                        case Joueur.STATUT_ROOKIE:
                            evo = 0;
                            break;
                        case Joueur.STATUT_ROTATION:
                            evo = -2;
                            break;
                    }
                    break;
                //au depart = STATUT_ROOKIE
                case Joueur.STATUT_ROOKIE:
                    switch (nouveau_statut)
                    {
                        case Joueur.STATUT_STAR:
                            evo = 10;
                            break;
                        case Joueur.STATUT_TITULAIRE:
                            evo = 7;
                            break;
                        case Joueur.STATUT_SIXIEME:
                            evo = 5;
                            break;
                        case Joueur.STATUT_REMPLACANT:
                            evo = 3;
                            break;
                        case Joueur.STATUT_ESPOIR:
                            evo = 2;
                            break;
                        case Joueur.STATUT_ROOKIE:
                            evo = 0;
                            break;
                        case Joueur.STATUT_ROTATION:
                            evo = 0;
                            break;
                    }
                    break;
                //au depart = STATUT_ROTATION
                case Joueur.STATUT_ROTATION:
                    switch (nouveau_statut)
                    {
                        case Joueur.STATUT_STAR:
                            evo = 10;
                            break;
                        case Joueur.STATUT_TITULAIRE:
                            evo = 7;
                            break;
                        case Joueur.STATUT_SIXIEME:
                            evo = 5;
                            break;
                        case Joueur.STATUT_REMPLACANT:
                            evo = 3;
                            break;
                        case Joueur.STATUT_ESPOIR:
                            evo = 2;
                            break;
                        case Joueur.STATUT_ROOKIE:
                            evo = 0;
                            break;
                        case Joueur.STATUT_ROTATION:
                            evo = 0;
                            break;
                    }
                    break;
            }
            return evo;
        }

        /// <summary>
        /// Methode permettnat de rechercher le nom associé a un statut élu
        /// </summary>
        /// <param name="statut">Statut élu</param>
        /// <param name="joueur">Joueur concerné</param>
        /// <returns>Chaine associée</returns>
        public static String RechercherLeNomDuStatut(byte statut, Joueur joueur)
        {
            // Each status is mapped to the resource key given in its case, with the player's sex
            // suffix added to every key except ROTATION's. Unknown statuses, STATUT_AUCUN
            // included, get the STATUT_AUCUN text. joueur must not be null, since the sex is read
            // before the switch.
            String chaine = string.Empty;

            string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            switch (statut)
            {
                case Joueur.STATUT_STAR:
                    chaine = Localisation.GetStringFromResources("COMBO_STAR" + sexe);
                    break;
                case Joueur.STATUT_TITULAIRE:
                    chaine = Localisation.GetStringFromResources("COMBO_TITULAIRE" + sexe);
                    break;
                case Joueur.STATUT_SIXIEME:
                    chaine = Localisation.GetStringFromResources("COMBO_TITU" + sexe);
                    break;
                case Joueur.STATUT_REMPLACANT:
                    chaine = Localisation.GetStringFromResources("COMBO_6" + sexe);
                    break;
                case Joueur.STATUT_ESPOIR:
                    chaine = Localisation.GetStringFromResources("COMBO_REMP" + sexe);
                    break;
                case Joueur.STATUT_ROOKIE:
                    chaine = Localisation.GetStringFromResources("COMBO_ESP" + sexe);
                    break;
                case Joueur.STATUT_ROTATION:
                    chaine = Localisation.GetStringFromResources("COMBO_ROT");
                    break;
                default:
                    chaine = Localisation.GetStringFromResources("STATUT_AUCUN");
                    break;
            }

            return chaine;
        }

        /// <summary>
        /// Methode permettant de supprimer les contrats refuses depuis un mois
        /// </summary>
        internal static void SupprimerLesContratsRefusesMoisPrecedent()
        {
            // Passes today's date; the DAO decides which refused contracts fall in the previous
            // month.
            Contrats_DAO.SupprimerLesContratsRefusesMoisPrecedent(Partie_Memoire.DateActuelle);
        }
        #endregion
    }
}
