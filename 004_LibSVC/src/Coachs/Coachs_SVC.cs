/*
 * Service layer for the coaches in a running game, built on the in-memory registry in
 * Coachs_Memoire (the coach list, an id-to-index map and the list of free coach ids), on Coach_DAO
 * for storage and on shared game state in Partie_Memoire. Several lookups take a bdd flag that
 * selects the database or the memory copy. Many updates change the in-memory Coach and also
 * persist it. A coach's application is a two-step flow: PostulerPourUneEquipe schedules an event,
 * and AnalyserPostulationCoach later sends either a contract or a refusal mail and removes that
 * pending event. Team ids below 50000 are treated as clubs and others as national teams, and every
 * random draw uses the shared Partie_Memoire.random.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

using LibBDD;
using LibDAO.Coachs;
using LibLOCA;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Objectifs;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using UnityEngine;

namespace LibSVC.Coachs
{
    /// <summary>
    /// Static methods only; all state they read or change lives in Coachs_Memoire, Partie_Memoire
    /// and the database.
    /// </summary>
    public class Coachs_SVC
    {
        /// <summary>
        /// Label put in front of monitoring messages; the other methods write the same kind of
        /// prefix as a literal string.
        /// </summary>
        private const string nomClasse = "Coach_SVC";
        /// <summary>
        /// Fills the coach's club and international contract slots from its current contracts,
        /// chosen by runtime type. If two current contracts share a type, the later one in the list
        /// wins, and contracts of any other type are ignored. Errors are logged, and any slots set
        /// before the error stay set.
        /// </summary>
        public static void InstancierCoach(Coach coach)
        {
            try
            {
                List<ContratCoach> list = Contrats_SVC.RechercherTousLesContratsCoachEnCours(coach.IdCoach);

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is ContratCoachClub)
                    {
                        coach.ContratClub = (ContratCoachClub)list[i];
                    }
                    else if (list[i] is ContratCoachInternational)
                    {
                        coach.ContratInternational = (ContratCoachInternational)list[i];
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Counts the loaded coaches in memory, retired ones included, since nothing here filters
        /// them.
        /// </summary>
        public static int RechercherCountCoachs()
        {
            return Coachs_Memoire.ListeCoachs.Count;
        }

        /// <summary>
        /// Returns a new list holding the same Coach objects, so callers may reorder or filter it
        /// without touching the registry, but changes to a coach are shared.
        /// </summary>
        public static List<Coach> RechercherTousLesCoachs()
        {
            List<Coach> list = new List<Coach>();

            for (int i = 0; i < Coachs_Memoire.ListeCoachs.Count; i++)
            {
                list.Add(Coachs_Memoire.ListeCoachs[i]);
            }

            return list;
        }

        /// <summary>
        /// With bdd true the name comes from the DAO; otherwise the coach must be loaded in memory,
        /// because an unknown or zero id yields null and reading NomComplet then throws to the
        /// caller.
        /// </summary>
        public static string RechercherNomCompletCoach(int id_coach, bool bdd)
        {
            if (bdd)
            {
                return Coach_DAO.RechercherNomCompletCoach(id_coach);
            }

            return RechercherCoachParId(id_coach).NomComplet;
        }

        public static int RechercherIdCoachJoueur(int id_joueur)
        {
            return Coach_DAO.RechercherIdCoachJoueur(id_joueur);
        }

        public static int RechercherCoachIdEquipe(int id_equipe)
        {
            return Coach_DAO.RechercherCoachIdEquipe(id_equipe);
        }

        /// <summary>
        /// Same bdd switch as above; the memory path returns the club team id only, not
        /// EquipeNationaleId.
        /// </summary>
        public static int RechercherEquipeIdCoach(int id_coach, bool bdd)
        {
            if (bdd)
            {
                return Coach_DAO.RechercherEquipeIdCoach(id_coach);
            }

            return RechercherCoachParId(id_coach).EquipeId;
        }

        /// <summary>
        /// The memory path goes coach, then club team, then its league id, so it needs a coach
        /// whose EquipeId names a loaded club team.
        /// </summary>
        public static int RechercherChampionnatCoach(int id_coach, bool bdd)
        {
            if (bdd)
            {
                return Coach_DAO.RechercherChampionnatCoach(id_coach);
            }
            return EquipesClubs_SVC.RechercherEquipeParId(RechercherCoachParId(id_coach).EquipeId).ChampionnatId;
        }

        /// <summary>
        /// Unlike the other bdd switches, this one defaults to the memory copy.
        /// </summary>
        public static byte RechercherSexeCoach(int id_coach, bool bdd = false)
        {
            if (bdd)
            {
                return Coach_DAO.RechercherSexeCoach(id_coach);
            }
            return RechercherCoachParId(id_coach).Sexe;
        }

        /// <summary>
        /// Resolves the team's CoachId; a team with CoachId 0 gives null through
        /// RechercherCoachParId.
        /// </summary>
        public static Coach RechercherCoachParEquipe(int idt)
        {
            return RechercherCoachParId(Equipes_SVC.RechercherEquipeParId(idt).CoachId);
        }

        /// <summary>
        /// Id 0 means "no coach" and gives null directly. Any other id is mapped to its index in
        /// ListeCoachs; if that lookup throws, for instance because the id has no entry, the catch
        /// also returns null, so callers must test for null.
        /// </summary>
        public static Coach RechercherCoachParId(int id_coach)
        {
            try
            {
                if (id_coach == 0)
                {
                    return null;
                }

                return Coachs_Memoire.ListeCoachs[(int)Coachs_Memoire.CorrespondanceIdCoachs[(object)id_coach]];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Picks a coach id for a club to recruit, or 0 if none is found. With 1 chance in 6, and
        /// only while the player's coach has no team and club offers are not ignored, the player's
        /// coach is returned at once. Otherwise the search starts at a random free coach and walks
        /// the free list in a ring for at most 30 + ChienMax steps. The value window [valmin,
        /// valmax] widens by 1000 on each side at every step.
        /// </summary>
        public static int RechercherCoachHasardPourRecrutementClub(int idt, double valmin, double valmax, int ChienMax)
        {
            int result = 0;

            try
            {
                System.Random random = Partie_Memoire.random;

                int cptgenerique = 0;

                bool trouv = false;

                EquipeClub ec = EquipesClubs_SVC.RechercherEquipeParId(idt);

                // Next(0, 6) < 1 is true for one value out of six.
                if (Partie_Memoire.Equipe_id == 0 && random.Next(0, 6) < 1 && !Partie_Memoire.IgnorerOffresClubs)
                {
                    result = Partie_Memoire.Coach_id;
                }
                else
                {
                    if (Coachs_Memoire.CoachsLibres.Count > 0)
                    {
                        // Random start so different clubs scanning the same free list do not all
                        // pick the first coach.
                        int coachIndex = random.Next(0, Coachs_Memoire.CoachsLibres.Count);

                        while (!trouv && cptgenerique < 30 + ChienMax)
                        {
                            Coach c = RechercherCoachParId(Coachs_Memoire.CoachsLibres[coachIndex]);

                            // A coach is taken if his value fits the current window; after 15
                            // misses any coach has 1 chance in 9, and a user-controlled coach has
                            // 1 chance in 10 after 4 misses. Example: valmin 5000 and valmax 8000
                            // on step 0 become 2000 and 11000 by step 3.
                            if (c != null && ((c.Valeur >= valmin && c.Valeur <= valmax) || (cptgenerique > 15 && random.Next(0, 9) == 1) || (c.Attribut_controle_user == 1 && cptgenerique > 4 && random.Next(0, 10) == 1)))
                            {
                                result = c.IdCoach;
                                trouv = true;
                            }
                            else
                            {
                                // On a miss only the index moves, wrapping to 0 at the end so the
                                // scan cycles through the list.
                                coachIndex++;

                                if (coachIndex == Coachs_Memoire.CoachsLibres.Count)
                                {
                                    coachIndex = 0;
                                }
                            }

                            // If the pick is the player's coach while club offers are ignored, the
                            // result is cleared, yet trouv stays true, so the loop ends and 0 is
                            // returned.
                            if (result == Partie_Memoire.Coach_id && Partie_Memoire.IgnorerOffresClubs)
                            {
                                result = 0;
                            }

                            cptgenerique++;
                            // The widening also runs on the step that found a coach, but the loop
                            // ends right after, so it has no effect then.
                            valmin -= 1000;
                            valmax += 1000;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }

            return result;
        }

        /// <summary>
        /// Same copy of every coach, then narrowed or ordered by Filtres_Coachs_SVC against the
        /// given words.
        /// </summary>
        public static List<Coach> RechercherTousLesCoachs(string[] mots)
        {
            List<Coach> list = RechercherTousLesCoachs();

            list = Filtres_Coachs_SVC.TrierSelonNom(mots, list);

            return list;
        }

        /// <summary>
        /// Always returns 100 whatever the coach.
        /// </summary>
        public static double GetMoralDuCoach(Coach coach)
        {
            return 100;
        }

        /// <summary>
        /// Le coach postule pour une équipe, un club ou une sélection (0 ou 1 en troisième argument) : elle étudie sa
        /// candidature et lui répond dans 2 à 4 jours, comme un coach répond à l'offre d'un club
        /// </summary>
        public static void PostulerPourUneEquipe(int id_coach, int idt)
        {
            // Schedules the answer for a random day 2 to 4 days ahead, since Next's upper bound is
            // exclusive. The coach id, the team id and the club/national flag are the event
            // arguments that the analysis methods later use to delete this event.
            try
            {
                Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(Partie_Memoire.random.Next(2, 5)), new EnvoyerPostulation(), id_coach, idt, idt < 50000 ? 0 : 1);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Entry point for the scheduled application; the 50000 split matches the flag chosen when
        /// it was queued.
        /// </summary>
        public static void AnalyserPostulationCoach(int idt, int id_coach)
        {
            if (idt < 50000)
            {
                AnalyserPostulationCoachClub(idt, id_coach);
            }
            else
            {
                AnalyserPostulationCoachInternational(idt, id_coach);
            }
        }

        /// <summary>
        /// Decides a club application: a club that already has a coach always refuses with mail 91.
        /// Otherwise the salary offer starts at MasseSalariale / 144 and is raised to a twelfth of
        /// what remains after twelve months of the team's salaries, if that is larger, with a floor
        /// of 1000. The pending application event is then removed with flag 0.
        /// </summary>
        public static void AnalyserPostulationCoachClub(int idt, int id_coach)
        {
            try
            {
                // Flag 0 matches the club value given to the event in PostulerPourUneEquipe, so
                // the delete finds it.
                byte yearadd = 0;
                EquipeClub eclub = EquipesClubs_SVC.RechercherEquipeParId(idt);

                Coach c = RechercherCoachParId(id_coach);

                if (eclub.CoachId == 0)
                {
                    // In the league with id Competition.Championnat_MELTANIA_ID, a coach must have
                    // experience above 10, or be user-controlled with 1 chance in 4, and then
                    // still passes only 1 time in 5; a coach who fails is refused in the last
                    // else.
                    if (eclub.ChampionnatId == Competition.Championnat_MELTANIA_ID && (c.AttributExperience > 10.0 || (c.Attribut_controle_user == 1 && Partie_Memoire.random.Next(0, 4) == 1)) && Partie_Memoire.random.Next(0, 5) == 1)
                    {
                        double val = eclub.MasseSalariale / 144.0;

                        long bonus = Budgets_SVC.RechercherSalaireParEquipe(eclub.IdEquipe, false, false);
                        // Example: payroll 1,440,000 gives 10,000; with salaries of 100,000 a
                        // month, 1,440,000 - 1,200,000 = 240,000 is above 120,000, so the offer
                        // becomes 240,000 / 12 = 20,000.
                        if (val * 12.0 < eclub.MasseSalariale - 12L * bonus)
                        {
                            val = (eclub.MasseSalariale - 12L * bonus) / 12.0;
                        }

                        if (val < 1000.0) 
                        { 
                            val = 1000.0; 
                        }

                        GestionContrats.EnvoyerContratCoach(val, c.IdCoach, idt);
                    }
                    else if (eclub.ChampionnatId != Competition.Championnat_MELTANIA_ID)
                    {
                        double val2 = eclub.MasseSalariale / 144.0;
                        long bonus2 = Budgets_SVC.RechercherSalaireParEquipe(eclub.IdEquipe, false, false);
                        if (val2 * 12.0 < eclub.MasseSalariale - 12L * bonus2)
                        {
                            val2 = (eclub.MasseSalariale - 12L * bonus2) / 12.0;
                        }
                        if (val2 < 1000.0) { val2 = 1000.0; }

                        // Accepted when the coach's value lies in (0.6 × offer, offer]: for an
                        // offer of 20,000, values above 12,000 up to 20,000. A user-controlled
                        // coach also has 1 chance in 4.
                        if ((val2 >= c.Valeur && val2 * 0.6 < c.Valeur) || (c.Attribut_controle_user == 1 && Partie_Memoire.random.Next(0, 4) == 1))
                        {
                            GestionContrats.EnvoyerContratCoach(val2, c.IdCoach, idt);
                        }
                        else if (Partie_Memoire.random.Next(0, 8) == 1)
                        {
                            if (val2 * 1.5 > c.Valeur) { val2 = c.Valeur; }
                            GestionContrats.EnvoyerContratCoach(val2, c.IdCoach, idt);
                        }
                        else
                        {
                            string from = eclub.NomCourtEquipe;
                            string mail = Localisation.GetStringFromResources("MESSAGE_SUJET_91");
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from, mail, 91, idt, 0, 0, 0, 0, 0, 0, 0, 0);
                        }
                    }
                    else
                    {
                        string from2 = eclub.NomCourtEquipe;
                        string mail2 = Localisation.GetStringFromResources("MESSAGE_SUJET_91");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from2, mail2, 91, idt, 0, 0, 0, 0, 0, 0, 0, 0);
                    }
                }
                else
                {
                    string from3 = eclub.NomCourtEquipe;
                    string mail3 = Localisation.GetStringFromResources("MESSAGE_SUJET_91");
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from3, mail3, 91, idt, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                Evenement.supprimerEvenementsParArgId123EtFonction("envoyer_postulation", id_coach, idt, yearadd);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Decides a national-team application: a team that already has a coach refuses, otherwise
        /// the offer is a fixed 10,000 and depends only on renown. The pending event is removed
        /// with flag 1, the national value used when it was queued.
        /// </summary>
        public static void AnalyserPostulationCoachInternational(int idt, int id_coach)
        {
            try
            {
                byte yearadd = 1;
                EquipeNationale en = EquipesNationales_SVC.RechercherEquipeNationaleParId(idt);

                Coach c = RechercherCoachParId(id_coach);

                if (en.CoachId == 0)
                {
                    double val = 10000.0;
                    // Example with team renown 50: a coach with renown above 40 (and above 2)
                    // always gets the offer, one above 30 gets it 1 time in 4, and a coach at 30
                    // or below is refused.
                    if ((c.Renomee > 2f && en.Renomee + -10f < c.Renomee) || ((en.Renomee - 20f < c.Renomee) && Partie_Memoire.random.Next(0, 4) == 1))
                    {
                        GestionContrats.EnvoyerContratCoach(val, c.IdCoach, idt);
                    }
                    else
                    {
                        string from = en.NomCourtEquipe;
                        string mail = Localisation.GetStringFromResources("MESSAGE_SUJET_91");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from, mail, 91, idt, 0, 0, 0, 0, 0, 0, 0, 0);
                    }
                }
                else
                {
                    string from2 = en.NomCourtEquipe;
                    string mail2 = Localisation.GetStringFromResources("MESSAGE_SUJET_91");
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from2, mail2, 91, idt, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                Evenement.supprimerEvenementsParArgId123EtFonction("envoyer_postulation", id_coach, idt, yearadd);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Resignation costs 2 renown, which is stored before the contract with the given team is
        /// released.
        /// </summary>
        public static void demissionCoach(Coach mc, int id_equipe)
        {
            try
            {
                Coach coach = mc;
                coach.Renomee -= 2f;
                PersisterRenomeeCoach(mc);
                Contrats_SVC.LibererCoach(mc, id_equipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Daily pass over every coach inside one transaction. The commit comes after the catch, so
        /// it also runs when the loop stops early on an exception, keeping the writes done before
        /// it.
        /// </summary>
        public static void FaireEvenementsQuotidiensCoachs()
        {
            SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

            try
            {
                List<Coach> entraineurs = RechercherTousLesCoachs();

                if (entraineurs != null)
                {
                    for (int i = 0; i < entraineurs.Count; i++)
                    {
                        // On the birthday the age goes up in the database and in memory so both
                        // stay the same.
                        if (entraineurs[i].JourNaissance == Partie_Memoire.DateActuelle.Day && entraineurs[i].MoisNaissance == Partie_Memoire.DateActuelle.Month)
                        {
                            Coach_DAO.AugmenterLAgeDuCoach(entraineurs[i].IdCoach);
                            entraineurs[i].Age += 1;
                        }

                        // && binds tighter than ||, so this reads: a club contract exists, is not
                        // accepted (Accepte == 0), and ends today or earlier.
                        if (entraineurs[i].ContratClub != null && (DateTime.Compare(entraineurs[i].ContratClub.DateFinContrat, Partie_Memoire.DateActuelle) == 0 && entraineurs[i].ContratClub.Accepte == 0 || entraineurs[i].ContratClub.Accepte == 0 && DateTime.Compare(entraineurs[i].ContratClub.DateFinContrat, Partie_Memoire.DateActuelle) < 0))
                        {
                            // Only the player's coach, while in a club, gets mail 5008, and only
                            // if no signed club contract (type 0) points to that same team.
                            if (entraineurs[i].IdCoach == Partie_Memoire.Coach_id && entraineurs[i].EquipeId > 0)
                            {
                                if (Contrats_SVC.rechercherContratsSignesCoach(entraineurs[i].IdCoach, 0) == null || Contrats_SVC.rechercherContratsSignesCoach(entraineurs[i].IdCoach, 0).Id_equipe != entraineurs[i].EquipeId)
                                {
                                    string from = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                                    string mail = Localisation.GetStringFromResources("MESSAGE_SUJET_87");
                                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from, mail, 5008, entraineurs[i].EquipeId, 0, 0, 0, 0, 0, 0, 0, 0);
                                }
                            }

                            // The team id is read from the expiring contract before the release,
                            // so the player satisfaction update afterwards is applied to that
                            // team.
                            int idEquipe = entraineurs[i].ContratClub.Id_equipe;

                            Contrats_SVC.LibererCoach(entraineurs[i], entraineurs[i].ContratClub.Id_equipe);
                            EtatJoueurs_SVC.GererLaSatisfactionQuandCoachQuiQuitteSonEquipe(entraineurs[i], Equipes_SVC.RechercherEquipeParId(idEquipe));
                        }
                        else
                        {
                            // Checked only when the club contract was not released, so at most one
                            // contract ends per coach per day and an expired international one
                            // waits for the next day.
                            if (entraineurs[i].ContratInternational != null && (DateTime.Compare(entraineurs[i].ContratInternational.DateFinContrat, Partie_Memoire.DateActuelle) == 0 && entraineurs[i].ContratInternational.Accepte == 0 || entraineurs[i].ContratInternational.Accepte == 0 && DateTime.Compare(entraineurs[i].ContratInternational.DateFinContrat, Partie_Memoire.DateActuelle) < 0))
                            {
                                if (entraineurs[i].IdCoach == Partie_Memoire.Coach_id && entraineurs[i].EquipeNationaleId > 0)
                                {
                                    if (Contrats_SVC.rechercherContratsSignesCoach(entraineurs[i].IdCoach, 1) == null || Contrats_SVC.rechercherContratsSignesCoach(entraineurs[i].IdCoach, 1).Id_equipe != entraineurs[i].EquipeNationaleId)
                                    {
                                        string from2 = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                                        string mail2 = Localisation.GetStringFromResources("MESSAGE_SUJET_87");
                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, from2, mail2, 5008, entraineurs[i].EquipeNationaleId, 0, 0, 0, 0, 0, 0, 0, 0);
                                    }
                                }

                                Contrats_SVC.LibererCoach(entraineurs[i], entraineurs[i].ContratInternational.Id_equipe);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(transaction);
        }

        /// <summary>
        /// Progression pass over every coach; the trophy window starts at the year from
        /// Calculs.GetAnneeDebut.
        /// </summary>
        public static void FaireProgresserTousLesEntraineurs()
        {
            try
            {
                short anneeDebut = Calculs.GetAnneeDebut();

                List<Coach> entraineurs = RechercherTousLesCoachs();

                for (int i = 0; i < entraineurs.Count; i++)
                {
                    FaireProgresserUnEntraineur(entraineurs[i], anneeDebut);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Adds 1 experience, then 1 point to a random attribute for each trophy won since
        /// annee_debut. Three more age-based draws follow, and the coach's attributes are then
        /// saved in the database.
        /// </summary>
        private static void FaireProgresserUnEntraineur(Coach coach, short annee_debut)
        {
            try
            {
                coach.AttributExperience += 1.0;

                List<Trophee> list = Trophee_SVC.RechercherTropheesParCoach(coach.IdCoach, annee_debut);

                for (int i = 0; i < list.Count; i++)
                {
                    byte result2 = (byte)Partie_Memoire.random.Next(0, 9);

                    // Redrawing zero makes the attribute type uniform over 1 to 8.
                    while (result2 == 0)
                    {
                        result2 = (byte)Partie_Memoire.random.Next(0, 9);
                    }

                    coach.SetAttributFromType(result2, coach.GetAttributFromType(result2) + 1.0);
                }

                // Under 60, three draws add 0, 0.3 and 0.6 (j × 0.3), so 0.9 points are spread
                // over up to two attributes, since the first draw adds nothing.
                if (coach.Age < 60)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        byte result2 = (byte)Partie_Memoire.random.Next(0, 9);

                        while (result2 == 0)
                        {
                            result2 = (byte)Partie_Memoire.random.Next(0, 9);
                        }

                        coach.SetAttributFromType(result2, coach.GetAttributFromType(result2) + (double)j * 0.3);
                    }
                }
                else
                {
                    // From 60 on, two draws with k × 0.5: the first subtracts 0 and the second
                    // takes 0.5 from one attribute.
                    for (int k = 0; k < 2; k++)
                    {
                        byte result2 = (byte)Partie_Memoire.random.Next(0, 9);
                        while (result2 == 0)
                        {
                            result2 = (byte)Partie_Memoire.random.Next(0, 9);
                        }

                        coach.SetAttributFromType(result2, coach.GetAttributFromType(result2) - (double)k * 0.5);
                    }
                }
                Coach_DAO.UpdateTousLesAttributsDuCoach(coach);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// With a positive team id, the coach leaves the free list, becomes the team's coach and
        /// gets that id as club or national team by the 50000 split. A coach who then has neither
        /// team, for example when idt is 0, goes onto the free list.
        /// </summary>
        public static void AjouterCoachDansEquipe(int idt, Coach c)
        {
            try
            {
                if (idt > 0)
                {
                    Coachs_Memoire.CoachsLibres.Remove(c.IdCoach);
                    Equipes_SVC.RechercherEquipeParId(idt).CoachId = c.IdCoach;

                    if (idt < 50000)
                    {
                        c.EquipeId = idt;
                    }
                    else
                    {
                        c.EquipeNationaleId = idt;
                    }
                }

                if (c.EquipeNationaleId == 0 && c.EquipeId == 0)
                {
                    Coachs_Memoire.CoachsLibres.Add(c.IdCoach);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// For the coach's club, refreshes the displayed ratings of every team in its league and of
        /// each associated team. The coach's EquipeId must name a club team for the cast to work;
        /// errors are logged.
        /// </summary>
        public static void updateAffichageNotesSignatureCoach(Coach _mc)
        {
            try
            {
                Equipe equipe = null;
                if (_mc.EquipeId != 0 && (equipe = Equipes_SVC.RechercherEquipeParId(_mc.EquipeId)) != null)
                {
                    EquipeClub equipeClub = (EquipeClub)equipe;
                    CompetitionClub competitionClub = CompetitionsClubs_SVC.RechercherCompetitionParId(equipeClub.ChampionnatId);

                    if (competitionClub != null)
                    {
                        for (int i = 0; i < competitionClub.ListEquipes.Count; i++)
                        {
                            AfficherNotes_SVC.UpdateEquipeSelonReputation(competitionClub.ListEquipes[i]);
                        }
                    }

                    List<EquipeAssociee> equipesAssociees = equipeClub.EquipesAssociees;
                    if (equipesAssociees.Count > 0)
                    {
                        for (int j = 0; j < equipesAssociees.Count; j++)
                        {
                            AfficherNotes_SVC.UpdateEquipeSelonReputation(equipesAssociees[j].IdEquipe);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Changes the club team in memory and in the database. For the player's coach it also
        /// refreshes the displayed ratings and adds team training. The directors' satisfaction of a
        /// real team (id above 0) is reset.
        /// </summary>
        public static void UpdateTeamIdClubCoach(Coach _mj, int id_equipe)
        {
            try
            {
                _mj.UpdateTeamIdClub(id_equipe);
                Coach_DAO.MAJEquipeClub(_mj.IdCoach, id_equipe);

                if (_mj.IdCoach == Partie_Memoire.Coach_id)
                {
                    Coachs_SVC.updateAffichageNotesSignatureCoach(_mj);
                    Entrainement_SVC.AjouterEntrainementEquipe(id_equipe);
                }
                if (id_equipe > 0)
                {
                    Satisfaction_SVC.ResetSatisfactionDiriSignature(id_equipe);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// National-team version of the method above, with the same steps and the same order.
        /// </summary>
        public static void UpdateTeamIdNationalCoach(Coach _mj, int id_equipe)
        {
            try
            {
                _mj.UpdateTeamIdNationale(id_equipe);
                Coach_DAO.MAJEquipeNationale(_mj.IdCoach, id_equipe);

                if (_mj.IdCoach == Partie_Memoire.Coach_id)
                {
                    Coachs_SVC.updateAffichageNotesSignatureCoach(_mj);
                    Entrainement_SVC.AjouterEntrainementEquipe(id_equipe);
                }
                if (id_equipe > 0)
                {
                    Satisfaction_SVC.ResetSatisfactionDiriSignature(id_equipe);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void PersisterRenomeeCoach(Coach coach)
        {
            Coach_DAO.PersisterRenomeeCoach(coach);
        }

        /// <summary>
        /// Marks the coach retired, releases both club and national contracts if held, and takes
        /// him off the free list, so RechercherCoachHasardPourRecrutementClub can no longer return
        /// him. The retired state is then saved.
        /// </summary>
        public static void PasserUnCoachALaRetraite(Coach coach)
        {
            try
            {
                coach.Retraite = 1;

                if (coach.EquipeId > 0)
                {
                    Contrats_SVC.LibererCoach(coach, coach.EquipeId);
                }
                if (coach.EquipeNationaleId > 0)
                {
                    Contrats_SVC.LibererCoach(coach, coach.EquipeNationaleId);
                }
                Coachs_Memoire.CoachsLibres.Remove(coach.IdCoach);
                Coach_DAO.PasserUnCoachALaRetraite(coach);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The new id is the highest stored id plus one; on an empty table ExecuteScalar returns
        /// null and Convert.ToInt32 gives 0, so the first id is 1. The coach is saved and then
        /// added to memory as a free coach.
        /// </summary>
        public static void AjouterCoach(Coach nouveauCoach)
        {
            DatabaseInfos ci = Connexion_Bdd.getCurrentSQLiteConnection();

            using (SQLiteCommand c = new SQLiteCommand("SELECT id_coach FROM DYN_coach ORDER BY id_coach DESC LIMIT 1", ci.Item1))
            {
                nouveauCoach.IdCoach = Convert.ToInt32(c.ExecuteScalar()) + 1;
            }

            Coach_DAO.AjouterUnCoach(nouveauCoach);

            Coachs_Memoire.ListeCoachs.Add(nouveauCoach);
            Coachs_Memoire.CoachsLibres.Add(nouveauCoach.IdCoach);
            // Must follow the Add to the list: the map stores the new last index, Count - 1.
            Coachs_Memoire.CorrespondanceIdCoachs.Add(nouveauCoach.IdCoach, Coachs_Memoire.ListeCoachs.Count - 1);

            // The connection is closed only when the second item of the returned pair is true.
            if (ci.Item2)
            {
                ci.Item1.Close();
            }
        }

        /// <summary>
        /// Only a club team can be refused, and only while the coach's national team is in its
        /// selection period. On an error the coach counts as available.
        /// </summary>
        public static bool EstCeQueLeCoachEstDisponiblePourEntrainer(int id_coach, Equipe equipe)
        {
            bool result = true;

            try
            {
                if (equipe is EquipeClub && EstCeQueLeCoachEstEnSelection(id_coach))
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }

            return result;
        }

        /// <summary>
        /// True only for a loaded coach with a national team that exists and reports
        /// EstEnSelection; unknown coaches and errors give false.
        /// </summary>
        public static bool EstCeQueLeCoachEstEnSelection(int id_coach)
        {
            bool result = false;

            try
            {
                Coach coach = RechercherCoachParId(id_coach);
                if (coach != null && coach.EquipeNationaleId > 0)
                {
                    EquipeNationale en = EquipesNationales_SVC.RechercherEquipeNationaleParId(coach.EquipeNationaleId);
                    if (en != null && en.EstEnSelection)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Coach_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }

            return result;
        }

        /// <summary>
        /// A file "&lt;id&gt;.png" in the coach_faces folder of the modding folder overrides the
        /// face, but only when a modding path is set and the file exists. Otherwise the face comes
        /// from Humains_SVC.
        /// </summary>
        public static Texture2D GetLinkImage(Coach coach)
        {
            string text = System.IO.Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "coach_faces", coach.IdCoach + ".png");

            if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0 && System.IO.File.Exists(text))
            {
                return ImageExtensions.LoadImage(text);
            }
            return Humains_SVC.RechercherLaFaceDeLaPersonne(coach);
        }
    }
}
