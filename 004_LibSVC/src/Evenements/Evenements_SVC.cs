/*
 * Runs a season through dated events. Each Evenement carries a FonctionEvenement, which
 * GererJourSuivant starts and then deletes. AjouterEvenement stores new events both in the
 * database and in Evenements_Memoire.ListeEvenements, and the two must stay in step.
 * creer_calendrier builds a season in stages, committing a transaction after each one: youth
 * league placement, national and club calendars, drafts and friendlies. It then schedules the next
 * CreerCalendrier event on 1 July, so the cycle repeats each year. routineThread27Juin runs the
 * end-of-season work, including retirements, objectives, promotions and youth generation. Other
 * methods settle transfer and loan offers, injuries, title bonuses and stand works, drawing on the
 * shared random generator in Partie_Memoire. Most methods catch exceptions and log them to
 * Monitoring, so a failure ends only the method it occurs in.
 */
using LibBDD;
using LibCONSTANTES;
using LibCONSTANTES.Achievements;
using LibCONSTANTES.Equipes;
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibDAO.Competitions;
using LibDAO.Contrats;
using LibDAO.Evenements;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Achievements;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibMETIER.Evenements;
using LibMETIER.Evenements.Enumeration;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibSVC.Achievements;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Coachs;
using LibSVC.Comparaisons;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Competitions.Regles;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes.Staffs;
using LibSVC.Evenements;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Objectifs;
using LibSVC.Partie;
using LibSVC.Statistiques;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
namespace LibSVC.Evenements
{
    /// <summary>
    /// Every member is static, so the class keeps no per-instance state; the state it reads and
    /// writes lives in Evenements_Memoire, Partie_Memoire, IHM_Memoire and the database.
    /// </summary>
    public class Evenements_SVC
    {
        /// <summary>
        /// Prefix used in every Monitoring message, joined to the method name as "class &gt;
        /// method".
        /// </summary>
        const string nomClasse = "Evenements_SVC";



        /// <summary>
        /// Static thread that CreerCalendrierChamps configures for RoutineCreerCalendrierChamp;
        /// being static, it is shared by every caller.
        /// </summary>
        static Thread calendrier1;




        #region Evenement avec FonctionEvenement


        /// <summary>
        /// Starts the event's function with a request that carries the open connection and the
        /// event itself, then deletes the event. The deletion only follows a Start call that
        /// returns normally: an exception thrown by Start propagates from here, and the event stays
        /// stored.
        /// </summary>
        public static void GererJourSuivant(SQLiteConnection connev, IEvenement evt)
        {
            evt.Fonction.Start(new ReqEvenement
            {
                SQLiteConnection = connev,
                Evenement = evt
            });
            SupprimerEvenement(evt);
        }


        /// <summary>
        /// Deletes from the database first and then from the in-memory list, so both views lose the
        /// event; List.Remove leaves the list as it was if the event is not in it.
        /// </summary>
        public static void SupprimerEvenement(IEvenement evenement)
        {
            var ev = new Evenements_DAO();
            ev.SupprimerEvenement(evenement);
            Evenements_Memoire.ListeEvenements.Remove(evenement);
        }


        /// <summary>
        /// Builds an event from separate day, month and year values and stores it in the database
        /// and the in-memory list. The day and month are cast to byte and the year to short without
        /// any check, so they must already be valid calendar values. Arguments left out are 0, and
        /// the text argument is empty.
        /// </summary>
        public static void AjouterEvenement(int _id, int _date_jour, int _date_mois, int _date_annee, FonctionEvenement _fonction, int _arg_id = 0, int _arg_id2 = 0, int _arg_id3 = 0, int _arg_id4 = 0, int _arg_id5 = 0, int _arg_id6 = 0, int _arg_id7 = 0, int _arg_id8 = 0, int _arg_id9 = 0, String _arg_id10 = "")
        {
            // Any failure is logged and swallowed. Because the memory Add comes after the database
            // insert, an insert that throws leaves the event out of the in-memory list as well.
            try
            {
                Evenement ev = new Evenement(_id, (byte)_date_jour, (byte)_date_mois, (short)_date_annee, _fonction, _arg_id, _arg_id2, _arg_id3, _arg_id4, _arg_id5, _arg_id6, _arg_id7, _arg_id8, _arg_id9, _arg_id10);
                Evenements_DAO.AjouterEvenement(ev);
                Evenements_Memoire.ListeEvenements.Add(ev);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEvenement"));
            }
        }


        /// <summary>
        /// Same as the overload with separate parts, but the day, month and year are taken from a
        /// DateTime, so they are already valid calendar values. DateTime years run from 1 to 9999,
        /// so the year fits in a short.
        /// </summary>
        public static void AjouterEvenement(int _id, DateTime date, FonctionEvenement _fonction, int _arg_id = 0, int _arg_id2 = 0, int _arg_id3 = 0, int _arg_id4 = 0, int _arg_id5 = 0, int _arg_id6 = 0, int _arg_id7 = 0, int _arg_id8 = 0, int _arg_id9 = 0, String _arg_id10 = "")
        {
            try
            {
                Evenement ev = new Evenement(_id, (byte)date.Day, (byte)date.Month, (short)date.Year, _fonction, _arg_id, _arg_id2, _arg_id3, _arg_id4, _arg_id5, _arg_id6, _arg_id7, _arg_id8, _arg_id9, _arg_id10);
                Evenements_DAO.AjouterEvenement(ev);
                Evenements_Memoire.ListeEvenements.Add(ev);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEvenement"));
            }
        }


        /// <summary>
        /// Writes the new date to the database, then updates the in-memory copy. If the database
        /// call throws, the memory copy keeps its old date and the error is only logged.
        /// </summary>
        public static void UpdateDateEvenement(IEvenement evt)
        {
            try
            {
                Evenements_DAO evenement_dao = new Evenements_DAO();
                evenement_dao.UpdateDateEvenement(evt);
                Evenements_Memoire.UpdateEvenement(evt);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateDateEvenement"));
            }
        }


        /// <summary>
        /// Purges every event dated before three days ahead of the given date, in the database and
        /// in memory. Example: a date on the 10th of a month gives a cutoff on the 7th. There is no
        /// try block here, so errors reach the caller.
        /// </summary>
        public static void SupprimerEvenements(DateTime dateTime)
        {
            Evenements_DAO evenement_dao = new Evenements_DAO();
            evenement_dao.SupprimerEvenements(dateTime.AddDays(-3));
            // The memory purge is keyed by this method name and uses the same cutoff, so memory
            // ends up matching what the database call removed.
            Evenement.supprimerEvenementsParDateAntérieure("SupprimerEvenements", dateTime.AddDays(-3));
        }


        /// <summary>
        /// Schedules twelve purge events, one per month, each on the 2nd day. The first is in the
        /// current month. Example: a current date in August gives events on the 2nd of August
        /// through the 2nd of the following July.
        /// </summary>
        public static void CreerEvenementsSuppressionMensuel(DateTime date_actuelle)
        {
            try
            {
                // The day is fixed at 2, so AddMonths never has to clamp it for short months and
                // every event keeps the same day.
                DateTime d = new DateTime(date_actuelle.Year, date_actuelle.Month, 2);
                for (int i = 0; i < 12; i++)
                {
                    Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new SupprimerEvenements(), 0, 0, 0, 0, 0, 0, 0, 0, 0, "");
                    d = d.AddMonths(1);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerEvenementsSuppressionMensuel"));
            }
        }



        #endregion


        /// <summary>
        /// methode qui cree tous les calendriers en debut de partie
        /// </summary>
        /// <param name="param"></param>
        public static void creer_calendrier(object param)
        {
            // Builds a whole season in stages, committing a transaction after each group of steps.
            // It ends by scheduling a CreerCalendrier event for 1 July of the next start year,
            // which makes the routine run again each season.
            try
            {
                // Taken before any step changes the game state, so the next CreerCalendrier event
                // uses the start year as it was when this routine began.
                int annee_suivante_debut = Calculs.GetAnneeDebut() + 1;

                // The tuple's second item says whether the connection must be closed at the end;
                // it is checked after the final commit.
                DatabaseInfos con = Connexion_Bdd.getCurrentSQLiteConnection();

                // Statistics are deleted before the first transaction opens, so this deletion is
                // not part of the staged commits that follow.
                Statistiques_SVC.SupprimerToutesLesStatistiques();

                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                // Purge events start from the current game date, so the monthly clean-up covers
                // the season being built.
                CreerEvenementsSuppressionMensuel(Partie_Memoire.DateActuelle);

                // Runs before any calendar is created, so the youth championships already list
                // their teams when their calendars are built.
                AffecterLesEquipesEspoirsDansLeurChampionnat();

                CompetitionsNationales_SVC.CreerCalendriersNationaux();


                // Club competitions are processed by division, then from highest to lowest
                // reputation within the same division.
                List<Competition> compets = CompetitionsClubs_SVC.RechercherToutesLesCompetitionsSansPays(true).OrderBy(u => u.Division).ThenByDescending(u => u.Reputation).ToList();

                for (int i = 0; i < compets.Count; i++)
                {
                    Competitions_SVC.CreerCalendrierCompetition(compets[i].Id);
                }

                // Each commit is followed at once by a new transaction, so every later stage
                // writes inside an open transaction.
                Connexion_Bdd.CommiterTransaction(transaction);
                transaction = Connexion_Bdd.CommencerTransaction();

                Connexion_Bdd.CommiterTransaction(transaction);
                transaction = Connexion_Bdd.CommencerTransaction();


                // League calendars are built after the other competitions and committed together
                // with the draft events that follow.
                CreerCalendrierChamps();


                // On 24 June of next year, the final standings are filled in for the leagues whose
                // matches are not played.
                AjouterEvenement(0, 24, 06, Partie_Memoire.DateActuelle.Year + 1, new AjouterLesClassementsNonJouables(), 0, 0, 0, 0, 0, 0, 0, 0, 0, "");

                ManageDrafts();

                Connexion_Bdd.CommiterTransaction(transaction);
                transaction = Connexion_Bdd.CommencerTransaction();

                // Flags read by the interface layer to tell it that the calendar and the standings
                // have changed.
                IHM_Memoire.Calendrier_a_change = 1;
                IHM_Memoire.Classement_a_change = 1;


                // The CreerCalendrier event is what restarts this routine for the following season
                // on 1 July.
                AjouterEvenement(0, 1, 7, annee_suivante_debut, new CreerCalendrier(), 0, 0, 0, 0, 0, 0, 0, 0, 0, "");
                Connexion_Bdd.CommiterTransaction(transaction);
                transaction = Connexion_Bdd.CommencerTransaction();
                // Friendlies are generated after the calendars are committed, because they are
                // placed around the matches already stored.
                GenererMatchAmicaux();

                Connexion_Bdd.CommiterTransaction(transaction);

                // These two steps run after the last commit, outside any transaction opened here.
                GererAchievementsFinDeSaison();

                Retraite_SVC.VerifierVolonteDepartRetraiteJoueursDebutSaison();


                // The connection is closed only when the tuple marks it as opened for this call;
                // otherwise it belongs to the caller.
                if (con.Item2) con.Item1.Close();

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("creer_calendrier"));
            }
        }


        /// <summary>
        /// Schedules the draft events for the competition with id 44, all in the draft year.
        /// Registration is on 15 June, the lottery on 20 June, a message about likely draftees
        /// three months before the draft, and the draft itself on the draft date. A base without
        /// that league has no draft to schedule.
        /// </summary>
        private static void ManageDrafts()
        {
            try
            {
                Competition competitionDraft = Competitions_SVC.RechercherCompetitionParId(Competition.Championnat_MELTANIA_ID);
                // Without a draft competition, no draft event is scheduled.
                if (competitionDraft == null) return;
                DateTime date_draft = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(competitionDraft);
                AjouterEvenement(0, 20, 06, date_draft.Year, new GenererTirageAuSortDraft(), competitionDraft.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
                AjouterEvenement(0, 15, 06, date_draft.Year, new GenererJoueursInscritsALaDraft(), competitionDraft.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
                // AddMonths clamps the day to the target month, so a draft on the 31st puts the
                // message on the last day of the month three months earlier.
                DateTime date_messages = date_draft.AddMonths(-3);
                AjouterEvenement(0, date_messages.Day, date_messages.Month, date_messages.Year, new EnvoyerDesMessagesSurLesJoueursProbablesALaDraftMilieuDeSaison(), competitionDraft.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
                AjouterEvenement(0, date_draft.Day, date_draft.Month, date_draft.Year, new SimulerLaDraft(), competitionDraft.Id, 0, 0, 0, 0, 0, 0, 0, 0, "");
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ManageDrafts"));
            }
        }


        /// <summary>
        /// Grants the achievement for the number of seasons played so far. Example: a game started
        /// in year Y and now in year Y+2 gives season 2; season 0 grants nothing.
        /// </summary>
        private static void GererAchievementsFinDeSaison()
        {
            try
            {
                int saison = Partie_Memoire.DateActuelle.Year - NouvellePartie_SVC.RechercherDateDebutPartie();
                if (saison > 0) Achievements_SVC.AjouterAchievment(Achievements_CONSTANTES.GetAchievementSaison(saison));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GererAchievementsFinDeSaison"));
            }
        }


        /// <summary>
        /// Moves each youth team into the youth championship linked to its pro team's championship.
        /// A pro team with no matching youth team is logged, and the loop goes on to the next team.
        /// </summary>
        public static void AffecterLesEquipesEspoirsDansLeurChampionnat()
        {
            try
            {
                List<CompetitionClub> competitions = CompetitionsClubs_SVC.RechercherToutesLesCompetitionsEspoirsAssocieesAUneCompetitionPro(false, 100);

                for (int i = 0; i < competitions.Count; i++)
                {
                    // The youth competition points to its pro competition through
                    // IdCompetitionAssociee; the pro teams are read from there.
                    CompetitionClub compet = CompetitionsClubs_SVC.RechercherCompetitionParId(competitions[i].IdCompetitionAssociee);
                    if (compet != null)
                    {
                        for (int j = 0; j < compet.ListEquipes.Count; j++)
                        {
                            EquipeClub equipe_pro = EquipesClubs_SVC.RechercherEquipeParId(compet.ListEquipes[j]);

                            // Keeps only youth links whose age cap fits the competition's maximum
                            // and whose minimum is 0 (no minimum) or at least the competition's
                            // minimum, then takes the one with the highest cap. Example: with
                            // limits 18 to 21 and linked teams capped at 19 and 21, the team
                            // capped at 21 is chosen.
                            EquipeAssociee eqAs = equipe_pro.EquipesAssociees
                                .Where(u => u.TypeAssociation == (int)TypeLienEquipe.Espoirs
                                    && u.AgeMax <= competitions[i].Regles.AgeMaxEspoirs
                                    && (u.AgeMin == 0 || u.AgeMin >= competitions[i].Regles.AgeMinEspoirs)).OrderByDescending(u => u.AgeMax).FirstOrDefault();

                            if (eqAs != null)
                            {
                                EquipeClub equipe_espoir = EquipesClubs_SVC.RechercherEquipeParId(eqAs.IdEquipe);
                                // The team's current championship id is passed with the new one,
                                // so the move knows which championship it leaves.
                                EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipe_espoir.IdEquipe, competitions[i].Id, equipe_espoir.ChampionnatId);
                            }
                            else
                            {
                                Monitoring.Exception(null, "No youth team found, " + competitions[i].Id + ", " + equipe_pro.IdEquipe);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AffecterLesEquipesEspoirsDansLeurChampionnat"));
            }
        }



        /// <summary>
        /// Collects the id of every competition tied to a country (ChampionnatPays above 0) and
        /// builds their calendars. The list is passed straight to RoutineCreerCalendrierChamp,
        /// which runs on the calling thread.
        /// </summary>
        private static void CreerCalendrierChamps()
        {
            try
            {
                calendrier1 = new Thread(RoutineCreerCalendrierChamp);
                calendrier1.Name = "calendrier 1";
                calendrier1.IsBackground = false;
                calendrier1.Priority = ThreadPriority.AboveNormal;




                List<int> tousLesChampionnats = new List<int>();
                List<CompetitionClub> champs = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(true)
                    .Where(u => u.ChampionnatPays > 0).ToList();

                for (int i = 0; i < champs.Count; i++)
                {
                    int idc = champs[i].Id;

                    tousLesChampionnats.Add(idc);
                }

                // With no country championships, the routine is not called at all.
                if (tousLesChampionnats.Count > 0)
                {
                    RoutineCreerCalendrierChamp(tousLesChampionnats);
                }




            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierChamps"));
            }
        }


        /// <summary>
        /// Takes object because that is the parameter type a thread start routine receives; the
        /// caller must pass a List&lt;int&gt; of competition ids. A single try wraps the whole
        /// loop, so a failure on one league skips all the leagues after it.
        /// </summary>
        private static void RoutineCreerCalendrierChamp(object param)
        {
            List<int> toutesLesCompetitions = (List<int>)param;
            try
            {
                for (int i = 0; i < toutesLesCompetitions.Count; i++)
                {
                    int ligue1 = toutesLesCompetitions[i];
                    CompetitionsClubs_SVC.CreerCalendrier(ligue1);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RoutineCreerCalendrierChamp"));
            }
        }


        /// <summary>
        /// Returns true when idt appears anywhere in the list, false for an empty list. The loop
        /// does not stop at the first match, so every element is always visited.
        /// </summary>
        public static bool IsEquipePresente(List<int> list, int idt)
        {
            bool isPresent = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == idt)
                {
                    isPresent = true;
                }
            }
            return isPresent;
        }


        /// <summary>
        /// Tops up pre-season friendlies to four per team for the player's league, when that
        /// league's rules allow them. Each new friendly is stored directly as a match of type
        /// amical in the competition's calendar.
        /// </summary>
        public static void GenererMatchAmicaux()
        {
            int iRencontre = 0;
            int iEquipeExt = 0;
            try
            {
                int idCompetPlayer = Partie_Memoire.LigueJoueur;

                // A league id of 0 or less means the player has no league, and nothing is
                // generated.
                if (idCompetPlayer > 0)
                {
                    CompetitionClub compet = CompetitionsClubs_SVC.RechercherCompetitionParId(idCompetPlayer);
                    if (compet.Regles.MatchsAmicauxPresaison)
                    {
                        Random r = Partie_Memoire.random;

                        // The championship start date is moved forward one year at a time until
                        // its year equals the current game year; friendlies are counted and placed
                        // relative to this date.
                        DateTime db_amicaux = compet.Regles.DateDebutChampionnat;

                        while (db_amicaux.Year != Partie_Memoire.DateActuelle.Year)
                        {
                            db_amicaux = db_amicaux.AddYears(1);
                        }

                        for (int i = 0; i < compet.ListEquipes.Count; i++)
                        {
                            iRencontre = i;
                            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(compet.ListEquipes[i]);
                            if (equipe != null)
                            {
                                int nb = 0;
                                // Counts the team's friendlies dated before the season start. The
                                // loop ends at the first match on or after that date, by setting
                                // the index to the list length, so it treats the list as ordered
                                // by date.
                                List<CalendrierMatch> matchsPackEquipe = Calendrier_SVC.RechercherMatchPlusVieuxEquipe(Partie_Memoire.DateActuelle, equipe.IdEquipe);
                                for (int im = 0; im < matchsPackEquipe.Count; im++)
                                {
                                    if (matchsPackEquipe[im].DateDuMatch.CompareTo(db_amicaux) < 0)
                                    {
                                        if (matchsPackEquipe[im].Type_competition == (int)TypeCompetition.amical)
                                        {
                                            nb++;
                                        }
                                    }
                                    else
                                    {
                                        im = matchsPackEquipe.Count;
                                    }
                                }



                                // Friendlies already in the calendar count toward the four, so
                                // running this again does not add extra matches.
                                while (nb < 4)
                                {
                                    // Each new friendly first tries 11 days before the season
                                    // start, then moves back two days at a time while either team
                                    // already plays that day. Example: with a start on the 30th,
                                    // it tries the 19th, then the 17th, and so on.
                                    DateTime j = db_amicaux.AddDays(-11);
                                    int e2 = 0;
                                    int iEssai = 0;
                                    // The opponent is drawn at random, then moved to the next
                                    // index, wrapping around the list, whenever it lands on the
                                    // team itself. The search gives up after 30 failed tries,
                                    // leaving e2 at 0.
                                    iEquipeExt = r.Next(0, compet.ListEquipes.Count);
                                    while (e2 == 0 && iEssai < 30)
                                    {
                                        //blocs for en autant de d'essai de choisir une adversaire
                                        if (iEquipeExt >= compet.ListEquipes.Count) iEquipeExt = 0;
                                        if (iEquipeExt == iRencontre) iEquipeExt = (iEquipeExt + 1) % compet.ListEquipes.Count;
                                        if (iEquipeExt >= compet.ListEquipes.Count) iEquipeExt = 0;

                                        if (iRencontre != iEquipeExt)
                                        {
                                            e2 = compet.ListEquipes[iEquipeExt];
                                        }
                                        else
                                        {
                                            iEquipeExt = (iEquipeExt + 1) % compet.ListEquipes.Count;
                                            if (iEquipeExt >= compet.ListEquipes.Count) iEquipeExt = 0;
                                            if (iEquipeExt == iRencontre) iEquipeExt = (iEquipeExt + 1) % compet.ListEquipes.Count;
                                            if (iEquipeExt >= compet.ListEquipes.Count) iEquipeExt = 0;
                                            iEssai++;
                                        }

                                    }
                                    if (iEquipeExt == iRencontre) iEquipeExt = (iEquipeExt + 1) % compet.ListEquipes.Count;
                                    int eqdom = 0;
                                    int eqext = 0;
                                    if (e2 > 0)
                                    {
                                        // Ten values from 0 to 9, five of them below 5, so each
                                        // side gets the home match with equal chance.
                                        if (r.Next(0, 10) < 5)
                                        {
                                            eqdom = compet.ListEquipes[iRencontre];
                                            eqext = e2;
                                        }
                                        else
                                        {
                                            eqdom = e2;
                                            eqext = compet.ListEquipes[iRencontre];
                                        }

                                        while (Calendrier_SVC.IsMatchEnFctDuJour(j, eqext) || Calendrier_SVC.IsMatchEnFctDuJour(j, eqdom))
                                        {
                                            j = j.AddDays(-2);
                                        }

                                        if (eqdom > 0 && eqext > 0)
                                        {
                                            Equipe equipedom = Equipes_SVC.RechercherEquipeParId(eqdom);
                                            // The match is held in the home team's arena; a home
                                            // team that is not a club gets arena 0.
                                            int idSalle = equipedom is EquipeClub ? ((EquipeClub)equipedom).IdSalle : 0;
                                            Calendrier_DAO.PersisterUnMatch(new CalendrierMatch(compet.Id, eqdom, eqext, idSalle, j, 0, 0, 0, (byte)TypeCompetition.amical, 0, 0, 0, 0));
                                            nb++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererMatchAmicaux"));
            }
        }


        /// <summary>
        /// Met toutes les equipes des championnats avec matchsJouables a false dans le classement final
        /// </summary>
        public static void AjouterLesClassementsNonJouables()
        {
            try
            {
                List<CompetitionClub> ligues = CompetitionsClubs_SVC.RechercherTousLesChampionnatsNonJouables();
                short saison = Calculs.GetAnneeDebut();
                for (int iLigue = 0; iLigue < ligues.Count; iLigue++)
                {
                    int idLigue = ligues[iLigue].Id;
                    int idPays = ligues[iLigue].ChampionnatPays;

                    Classements_DAO.SupprimerClassementFinal(idLigue, saison);

                    List<EquipeClub> equipesLigue = EquipesClubs_SVC.RechercherEquipeParChampionnat(idLigue);
                    // A league with no teams of its own, whose first phase already has its full
                    // list of qualified teams, takes its teams from that phase.
                    if (equipesLigue.Count == 0
                        && ligues[iLigue].Regles.ListePhases.Count > 0
                        && ligues[iLigue].Regles.ListePhases[0].ListeEquipesQualifiees.Count == ligues[iLigue].Regles.ListePhases[0].NombreEquipesTotal)
                    {
                        equipesLigue = ligues[iLigue].Regles.ListePhases[0].RechercherLesEquipesQualifieesAuDebut(ligues[iLigue], equipesLigue.Select(u => u.IdEquipe).ToList(), saison).Select(u => EquipesClubs_SVC.RechercherEquipeParId(u)).ToList();
                    }
                    // Teams are ranked by average from best to worst: the best gets position 1,
                    // and positions 1 and 2 also receive a trophy for the season running from
                    // saison to saison+1.
                    equipesLigue.Sort(ComparaisonEquipes.TrierEquipesParMoyenneDesc);
                    for (int iEqLigue = 0; iEqLigue < equipesLigue.Count; iEqLigue++)
                    {
                        int idEqLigue = equipesLigue[iEqLigue].IdEquipe;
                        int classement = iEqLigue + 1;

                        Classements_SVC.AjouterClassementEquipeFinal(idLigue, idEqLigue, saison, (short)classement, 0);

                        if (classement <= 2)
                        {
                            Trophee_SVC.AjouterUnNouveauTrophe(idEqLigue, idLigue, classement, idPays, saison, (saison + 1), Coachs_SVC.RechercherCoachIdEquipe(idEqLigue), new List<int>());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesClassementsNonJouables"));
            }
        }


        /// <summary>
        /// For every team ranked first in a final standing of the current year, pays the title
        /// bonuses from its budget. Teams with recruitment type 2 are skipped. Example: players
        /// with bonuses 100, 200 and 0 plus a coach bonus of 50 take 350 from the budget.
        /// </summary>
        public static void DonnerPrimes()
        {
            try
            {
                int annee_classement = Partie_Memoire.DateActuelle.Year;

                List<int> equipes = Classements_DAO.RechercherClassementFinalParPositionEtAnnee(1, annee_classement);

                for (int i = 0; i < equipes.Count; i++)
                {

                    int idEquipe = equipes[i];
                    EquipeClub e = EquipesClubs_SVC.RechercherEquipeParId(idEquipe);
                    if (e.TypeRecrutement != 2)
                    {
                        List<Joueur> joueurs = Joueurs_SVC.RechercherJoueursEquipe(idEquipe);

                        int prime2 = 0;
                        for (int j = 0; j < joueurs.Count; j++)
                        {
                            ContratJoueur cont = Contrats_SVC.RechercherContratJoueurEnCours(joueurs[j].EtatCivil.IdJoueur);

                            // A player with no current contract has no bonus.
                            if (cont != null) prime2 += cont.Victoire_championnat;
                        }

                        // A CoachId of 0 or less means the team has no coach, so no coach bonus is
                        // added.
                        if (e.CoachId > 0)
                        {
                            ContratCoachClub contratCoach = Coachs_SVC.RechercherCoachParId(e.CoachId).ContratClub;
                            if (contratCoach.Victoire_championnat > 0) prime2 += Convert.ToInt32(contratCoach.Victoire_championnat);
                        }

                        Budgets_SVC.MiseAJourBudgetActuelEquipe(idEquipe, -prime2);


                        // The budget change applies to every team, but only the player's own team
                        // gets a bank line for it.
                        if (idEquipe == Partie_Memoire.Equipe_id)
                        {
                            Banque_SVC.addTransaction(idEquipe, (int)BudgetGenre.PrimeVictoireChampionnat, Partie_Memoire.DateActuelle, -prime2, true, 0);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DonnerPrimes"));
            }
        }


        /// <summary>
        /// Archive les rencontres de l annees, supprime les calendriers, les corresp des playoffs, et avancements de competition
        /// </summary>
        public static void ArchiverMatchs()
        {
            // Steps run in this order: matches before the current date, playoff links, results,
            // then competition progress. A failure stops the steps that follow it.
            try
            {
                Calendrier_DAO.SupprimerTousLesMatchsAnterieurs(Partie_Memoire.DateActuelle);
                Calendrier_DAO.SupprimerCorrespondancePlayoffs();
                Calendrier_DAO.SupprimerLesResultats();
                Competitions_SVC.ViderLesAvancements();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ArchiverMatchs"));
            }
        }


        /// <summary>
        /// methode qui met les joueurs a la retraite
        /// </summary>
        public static void Retraites()
        {
            try
            {
                // Club retirements run first, then international retirements, then coach
                // retirements; a failure skips the steps after it.
                Retraite_SVC.MettreDesJoueursALaRetraite();
                Retraite_SVC.MettreDesJoueursALaRetraiteInternationale();
                Retraite_SVC.MettreVieuxCoachsALaRetraite();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Retraites"));
            }
        }


        public static void AjouterStatsMoyennes(SQLiteConnection connev)
        {
        }


        /// <summary>
        /// finit les objectifs et calcule la satisfaction de fin de saison, verse les primes
        /// </summary>
        public static void FinirObjectifsSaison()
        {
            // Bonuses are paid before the satisfaction update, and the objectives table is cleared
            // before DefinirObjectifs runs. That call receives 0, so none of the new-game setup in
            // it runs.
            try
            {
                DonnerPrimes();
                Satisfaction_SVC.SatisfactionFinSaison();
                Objectifs_SVC.ViderLaTableObjectifEtMAJSatisfaction();
                DefinirObjectifs(0);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinirObjectifsSaison"));
            }
        }


        /// <summary>
        /// With nouvellepartie at 1, generates youth players, assigns the youth teams and sets up
        /// every team with players. Each club gets a staff (only when playable), a budget, an arena
        /// and jersey numbers, and every team gets its starting satisfaction. Any other value runs
        /// none of this. The commit sits after the catch, so work done before a failure is still
        /// committed.
        /// </summary>
        public static void DefinirObjectifs(int nouvellepartie)
        {
            SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
            try
            {
                if (nouvellepartie == 1)
                {
                    Generations_Joueurs_SVC.GenererTousLesJoueursJeunesEnDebutDeSaison(false, null);
                    GestionContrats.FaireLAffectationDesEquipesDeJeunes(true, true, null);
                }
                List<Equipe> lequipe = Equipes_SVC.RechercherToutesLesEquipes((int)Engagement.Equipes_avec_Joueurs, true, false);
                for (int i = 0; i < lequipe.Count; i++)
                {
                    if (lequipe[i] is EquipeClub && nouvellepartie == 1)
                    {
                        if (Equipes_SVC.EstCeQuUneEquipeEstJouable(lequipe[i])) Staff_SVC.CreerLeStaffDUneEquipe((EquipeClub)lequipe[i]);
                        Budgets_SVC.CreerLeBudgetAuDebutDeLaPartie((EquipeClub)lequipe[i]);
                        SalleDataFactory.InitialiserLaSalleDeLEquipe((EquipeClub)lequipe[i]);
                        EquipesClubs_SVC.AssignerDesNumerosDeMaillotAChaqueJoueur((EquipeClub)lequipe[i]);
                    }
                    if (nouvellepartie == 1) Satisfaction_SVC.MAJSatisfactionDebutJeu(lequipe[i]);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DefinirObjectifs"));
            }
            Connexion_Bdd.CommiterTransaction(transaction);
        }


        /// <summary>
        /// Runs the youth generation, youth assignment and staff creation for the given teams only.
        /// An empty list opens no transaction; as in DefinirObjectifs, the commit follows the
        /// catch.
        /// </summary>
        public static void DefinirObjectifsNouvellesEquipesJouables(List<Equipe> equipesForcees)
        {
            if (equipesForcees.Count > 0)
            {
                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
                try
                {
                    Generations_Joueurs_SVC.GenererTousLesJoueursJeunesEnDebutDeSaison(false, equipesForcees);
                    GestionContrats.FaireLAffectationDesEquipesDeJeunes(true, true, equipesForcees);
                    for (int i = 0; i < equipesForcees.Count; i++)
                    {
                        if (equipesForcees[i] is EquipeClub) Staff_SVC.CreerLeStaffDUneEquipe((EquipeClub)equipesForcees[i]);
                    }
                }
                catch (Exception e)
                {
                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DefinirObjectifsNouvellesEquipesJouables"));
                }
                Connexion_Bdd.CommiterTransaction(transaction);
            }
        }


        /// <summary>
        /// methode qui calcule les blessures d'un joueur 
        /// </summary>
        /// <param name="fatigue"></param>
        /// <param name="forme"></param>
        /// <param name="preparateur"></param>
        /// <param name="frequenceblessure"></param>
        /// <param name="q"></param>
        /// <returns></returns>
        static int[] calculBlessures(int fatigue, int forme, int preparateur, int frequenceblessure, Random q)
        {
            int[] res = new int[2];
            try
            {
                q.Next(0, 10);
                if (q.Next(0, 60) == 40)
                {
                    if (Partie_Memoire.DateActuelle.Month != 7)
                    {
                        if (Partie_Memoire.DateActuelle.Month != 8)
                        {
                            // A player with form 65 or higher escapes injury unless a 1-in-5 roll
                            // hits; only then are the frequency tests below evaluated.
                            if (forme >= 65 && q.Next(0, 5) != 1)
                            {

                            }
                            else if (((frequenceblessure > 16) && (q.Next(0, 8) == 1)) ||
                                     ((frequenceblessure > 12) && (q.Next(0, 6) == 1)) ||
                                     ((frequenceblessure > 7) && (q.Next(0, 5) == 1)) ||
                                     q.Next(0, 4) == 1)
                            {

                                int idblesse = 5;

                                // A 1-in-8 roll picks the first table, otherwise the second; an
                                // entry is drawn uniformly and used as the id passed to
                                // RetournerUneblessure.
                                if (q.Next(0, 8) == 7)
                                {
                                    int[] d = { 14, 14, 14, 14, 14, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 15, 15, 15, 15, 15, 16, 16, 16, 16, 16, 17, 17, 17, 18, 18, 18, 19, 19, 20, 20, 22, 22, 23, 25, 25, 25, 26, 26, 28, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 40, 40, 40, 40, 30, 35, 35, 35, 35, 35, 40, 50, 50, 50, 60, 60, 60, 60, 70, 90, 100, 120, 140, 150, 200, 220, 260, 280, 350 };
                                    idblesse = d[q.Next(0, d.Length)];
                                }
                                else
                                {
                                    int[] d = { 1, 1, 1, 1, 1, 3, 7, 7, 7, 7, 7, 7, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 2, 2, 2, 3, 3, 3, 3, 4, 5, 5, 5, 5, 6, 6, 6, 6, 7, 7, 7, 7, 7, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 7, 7, 7, 7, 7, 9, 9, 9, 10, 10, 10, 10, 11, 12, 12, 13, 13, 14, 14, 15, 15, 15, 15, 15, 15, 16, 16, 16, 16, 16, 17, 17, 17, 18, 18, 18, 19, 19, 20, 20 };
                                    idblesse = d[q.Next(0, d.Length)];
                                }


                                Blessure b = Blessures_SVC.RetournerUneblessure(idblesse);

                                // The share of the injury range removed grows with the preparer
                                // level from 1 to 6; any other level keeps 0.2. A random shift of
                                // -30 to +30 points follows. Example: level 3 gives 40, plus a
                                // roll of 10 gives 50, so the share is 0.5. The share stays
                                // between -0.1 and 0.9.
                                double pourc = 0.2;
                                if (preparateur == 1)
                                {
                                    pourc = 0.3;
                                }
                                else if (preparateur == 2)
                                {
                                    pourc = 0.35;
                                }
                                else if (preparateur == 3)
                                {
                                    pourc = 0.4;
                                }
                                else if (preparateur == 4)
                                {
                                    pourc = 0.45;
                                }
                                else if (preparateur == 5)
                                {
                                    pourc = 0.5;
                                }
                                else if (preparateur == 6)
                                {
                                    pourc = 0.6;
                                }
                                pourc *= 100;
                                pourc += q.Next(-30, 31);
                                pourc /= 100;

                                double joursRetires = pourc * (b.JourMax - b.JourMini);
                                // The number of days out is the maximum minus the share times the
                                // range. Example: with a minimum of 10, a maximum of 20 and a share
                                // of 0.5, the player is out 20-5=15 days.
                                idblesse = b.JourMax - System.Convert.ToInt32(Math.Round(joursRetires, 0));

                                res[0] = b.id;
                                res[1] = idblesse;


                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("calculBlessures"));
            }
            return res;
        }


        #region Evenements Transfert

        /// <summary>
        /// methode qui traite les offres de transfert recues pour un joueur
        /// </summary>
        /// <param name="id_transfert"></param>
        /// <param name="id_joueur"></param>
        public static void ChoisirTransfert(int id_transfert, int id_joueur)
        {
            try
            {
                Joueur j = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                List<Transfert> l = Transfert_DAO.RechercheObjetTransfertByIdJoueurEtAccepte(id_joueur, 0);
                l.Sort(Transfert.TrierTransfertsParMontantDesc);
                Random r = Partie_Memoire.random;

                if (j.EtatCivil.IdEquipe > 0)
                {
                    if (l.Count > 0)
                    {
                        if (j.EtatCivil.IdEquipe == l[0].Idt_Reception)
                        {
                            // The club's asking price is the player's value plus a random 0 to 14
                            // percent of it. Example: value 1000 and a roll of 10 give 1000 + 100
                            // = 1100.
                            long aptitudej = j.Aptitudes.Valeur + System.Convert.ToInt32(Math.Round(System.Convert.ToDouble(r.Next(0, 15) * (double)j.Aptitudes.Valeur / 100)));
                            EquipeClub e = EquipesClubs_SVC.RechercherEquipeParId(j.EtatCivil.IdEquipe);
                            ContratJoueurSimple cjs = (ContratJoueurSimple)Contrats_SVC.RechercherContratJoueurEnCours(id_joueur);
                            for (int i = 0; i < l.Count; i++)
                            {
                                int montanttransf = l[i].Montant;
                                // An offer that meets a positive release clause is accepted at
                                // once, whatever the asking price.
                                if (cjs != null && cjs.Clause_liberatoire > 0 && cjs.Clause_liberatoire <= montanttransf)
                                {
                                    Transfert_SVC.AccepterTransfert(l[i], j);
                                    l[i].raison_refus = 0;
                                }
                                else
                                {
                                    // Reason 1 means the offer is below the asking price; the loop
                                    // then ends, since the offers after it are lower still.
                                    if (montanttransf < aptitudej)
                                    {
                                        l[i].raison_refus = 1;
                                        i = l.Count;
                                    }
                                    else
                                    {
                                        l[i].raison_refus = 2;
                                        // An offer of at least 120 percent of the asking price is
                                        // accepted on a 1-in-3 roll. Example: with an asking price
                                        // of 1100, offers of 1320 or more qualify.
                                        if (aptitudej + ((20L * aptitudej) / 100d) <= montanttransf)
                                        {
                                            if (r.Next(0, 3) == 1)
                                            {
                                                Transfert_SVC.AccepterTransfert(l[i], j);
                                                l[i].raison_refus = 0;
                                            }
                                        }
                                        else if (e.ListeJoueurs.Count > 8 || r.Next(0, 6) == 1)
                                        {
                                            if (EquipesClubs_SVC.GetMoyenneEquipe(e.IdEquipe) + 1 > j.Moyenne)
                                            {
                                                if (r.Next(0, 3) == 1)
                                                {
                                                    Transfert_SVC.AccepterTransfert(l[i], j);
                                                    l[i].raison_refus = 0;
                                                }
                                            }
                                            else if (r.Next(0, 5) == 1 && r.Next(0, 3) == 1)
                                            {
                                                Transfert_SVC.AccepterTransfert(l[i], j);
                                                l[i].raison_refus = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].raison_refus > 0 && l[i].Idt_Emission == Partie_Memoire.Equipe_id)
                    {
                        String titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        String message = Localisation.GetStringFromResources("MESSAGE_OFFRE_ACHAT_REFUSE");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 40, j.EtatCivil.IdJoueur, l[i].Idt_Reception, (int)l[i].raison_refus, 0, 0, 0, 0, 0, 0);
                    }
                    if (l[i].raison_refus > 0)
                    {
                        Transfert_DAO.SupprimerTransfertParId(l[i].Id);
                    }
                }
                // Deletes the pending events stored under the choisir_transfert function with this
                // transfer id as argument, so the offers are not processed again.
                Evenement.supprimerEvenementsParArgIdEtFonction("choisir_transfert", id_transfert);

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirTransfert"));
            }
        }

        #endregion

        /// <summary>
        /// methode qui choisit au hasard une proposition de pret pour un joueur et refuse les autres
        /// </summary>
        /// <param name="id_pret"></param>
        /// <param name="idj"></param>
        public static void ChoisirPret(int id_pret, int idj)
        {
            try
            {
                Joueur j = Joueurs_SVC.RechercherJoueurParId(idj);
                List<Pret> l = Pret_DAO.RechercheToutesPropositionsDePretByIdJoueur(idj);

                Random r = Partie_Memoire.random;

                // Loans are only chosen from July to November, as the loan offers are made.
                if (Partie_Memoire.DateActuelle.Month <= 11 && Partie_Memoire.DateActuelle.Month >= 7)
                {
                    if (j.EtatCivil.IdEquipe > 0)
                    {
                        if (l.Count > 0)
                        {
                            // The lending club considers a loan only when it has more than 8
                            // players, or on a 1-in-6 roll.
                            if (EquipesClubs_SVC.RechercherNbJoueursDansEquipe(j.EtatCivil.IdEquipe) > 8 || r.Next(0, 6) == 1)
                            {
                                // When the team's average beats the player's, a 1-in-3 roll picks
                                // one offer at random. Otherwise, or when that roll fails, a
                                // 1-in-15 roll still can. The chosen offer is taken out of the
                                // list, so it is not deleted below.
                                if (Equipes_SVC.RechercherMoyenneEquipe(j.EtatCivil.IdEquipe) > j.Moyenne && r.Next(0, 3) == 1)
                                {
                                    int idp = r.Next(0, l.Count);
                                    Pret_SVC.DebutPret(idj, l[idp].IdtEmission, l[idp], j);
                                    l.RemoveAt(idp);
                                }
                                else if (r.Next(0, 15) == 1)
                                {
                                    int idp = r.Next(0, l.Count);
                                    Pret_SVC.DebutPret(idj, l[idp].IdtEmission, l[idp], j);
                                    l.RemoveAt(idp);
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].IdtEmission == Partie_Memoire.Equipe_id)
                    {
                        String titre = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        String message = Localisation.GetStringFromResources("MESSAGE_REFUSE_PRET");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 39, idj, l[i].IdtReception, 0, 0, 0, 0, 0, 0, 0);

                    }
                    Pret_DAO.SupprimerPret(l[i].Id);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirPret"));
            }
        }




        /// <summary>
        /// Closes the works on one stand, given by its ring and side: the works flag is cleared,
        /// the time is set to 0 and the start date to year 1, day 1. A stand not yet built is
        /// marked as built; an existing one takes the new capacity and comfort.
        /// </summary>
        public static void FinirDesTravaux(int idEquipe, int couronne, int capacite, int confort, String direction)
        {
            try
            {
                SalleXML salle = EquipesClubs_SVC.RechercherEquipeParId(idEquipe).Salle;
                salle.setEtatTravauxTribune(couronne, direction, false);
                salle.setTempsTravauxTribune(couronne, direction, 0);
                salle.setDateDebutTravauxTribune(couronne, direction, new DateTime(1, 1, 1));

                if (!salle.getEtatConstructionTribune(couronne, direction))
                {
                    salle.setEtatConstructionTribune(couronne, direction, true);
                }
                else
                {
                    salle.setTribuneCapacite(couronne, direction, capacite);
                    salle.setTribuneConfort(couronne, direction, confort);
                }
                // The arena leaves its works state before its properties are saved, so the saved
                // record no longer shows works.
                Salle_SVC.setEnTravaux(salle.IdEquipe, salle.IdSalle, false);
                Salle_SVC.UpdateProprietes(salle);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinirDesTravaux"));
            }
        }


        /// <summary>
        /// End-of-season routine. The steps run in a fixed order: retirements, yearly progress,
        /// staff renewal, course updates, objectives and bonuses, promotions and relegations, youth
        /// promotion and removal of over-age youth. These are committed together, then youth
        /// generation and coach progress each run in their own transaction.
        /// </summary>
        public static void routineThread27Juin()
        {
            try
            {
                DatabaseInfos con = Connexion_Bdd.getCurrentSQLiteConnection();

                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                Retraites();
                Joueurs_SVC.FaireProgresserTousLesJoueursNonJouablesAnnuellementLanguesEtAffinites();
                Staff_SVC.RenouvelerStaff();
                Competitions_SVC.IncrementerLesCursusEnFinDeSaison();
                FinirObjectifsSaison();
                MonteesDescentes_SVC.EffectuerLesMonteesDescentesPourToutesLesCompetitionsClubs();
                Espoirs_SVC.FairePasserLesEspoirsPros();
                Joueurs_SVC.SupprimerTousLesEspoirsTropVieux();

                Connexion_Bdd.CommiterTransaction(transaction);
                transaction = Connexion_Bdd.CommencerTransaction();

                // New young players are generated only after the over-age youth players have been
                // removed and the remaining youth promoted, in a separate committed transaction.
                Generations_Joueurs_SVC.GenererTousLesJoueursJeunesEnDebutDeSaison(true, null);


                Connexion_Bdd.CommiterTransaction(transaction);
                transaction = Connexion_Bdd.CommencerTransaction();

                Coachs_SVC.FaireProgresserTousLesEntraineurs();
                Connexion_Bdd.CommiterTransaction(transaction);


                // The season clean-up runs after the last commit, outside any transaction opened
                // here; the connection is closed afterwards only when it was opened for this call.
                Partie_SVC.NettoyerLaSaison();

                if (con.Item2) con.Item1.Close();

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("routineThread27Juin"));
            }
        }






    }
}
