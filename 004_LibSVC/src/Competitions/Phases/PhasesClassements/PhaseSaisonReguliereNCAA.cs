/*
 * Regular-season phase of a conference-based championship. CreerCalendrierPhase announces the
 * calendar and schedules a prognostic event a week before the start. It then initializes the
 * standings, persists twelve inter-conference days drawn by Phase1NCAAHelper, and follows them
 * with a round robin inside each conference. Finally it schedules the end-of-phase event after the
 * last match. Each scheduling step receives the previous step's date and returns the date the next
 * step builds on. Day numbers run 1 to 12 for inter-conference play and continue from 13 inside
 * conferences, consistent with the total given by RechercherLeNombreDeJourneesTotalesDansLaPhase.
 */
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibMEMOIRE.Partie;
using System.Data;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibDAO.Competitions.Clubs;
using LibDAO.Classements;
using LibDAO.Calendriers;
using LibMETIER.Calendrier;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhaseSaisonReguliereNCAA : PhaseClassementServices
    {
        public PhaseSaisonReguliereNCAA(SQLiteDataReader r) : base(r)
        {

        }

        public override void CreerCalendrierPhase(LibMETIER.Competitions.Competition competition)
        {
            try
            {
                // Direct cast: a competition of another type throws and is logged by the catch, so
                // the null test below only covers a null argument.
                CompetitionClub championnat = (CompetitionClub)competition;

                if (championnat != null)
                {
                    DateTime tmpDate = new DateTime();

                    //Recuperation des infos tres tot pour afficher entete en premier
                    int idChampionnat = championnat.Id;
                    int idPays = championnat.ChampionnatPays;
                    string message = Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER");
                    InformationsChampionnat_SVC.envoyerInformationLigue(
                        Partie_Memoire.DateActuelle, 
                        idChampionnat, 
                        message, 
                        5, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        "");

                    //Recuperation de la date approximative du debut de la saison ; l'etape de Pronostic a lieu
                    //une semaine avant le début des matchs
                    DateTime dateMercrediPronostic = new DateTime(Partie_Memoire.DateActuelle.Year, 9, 15);
                    while (dateMercrediPronostic.Year < Partie_Memoire.DateActuelle.Year) dateMercrediPronostic = dateMercrediPronostic.AddYears(1);

                    // Play starts on 15 September of the current game year, and the prognostic
                    // event is placed exactly one week earlier.
                    dateMercrediPronostic = dateMercrediPronostic.AddDays(-7);
                    Evenements_SVC.AjouterEvenement(
                        0, 
                        dateMercrediPronostic.Day, 
                        dateMercrediPronostic.Month, 
                        dateMercrediPronostic.Year, 
                        (FonctionEvenement)new Pronostic(), 
                        idChampionnat, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        0, 
                        "");                    

                    // Back to 15 September: the standings for the championship's team ids are
                    // initialized on the start date.
                    dateMercrediPronostic = dateMercrediPronostic.AddDays(7);
                    InitialiserLesClassements(competition, CompetitionsClubs_SVC.RechercherEquipesIdParChampionnat(championnat.Id), dateMercrediPronostic);

                    tmpDate = dateMercrediPronostic;

                    //Calendrier saison réguliere en matchs aller
                    tmpDate = CreerCalendrierSaisonReguliereNonConferences(dateMercrediPronostic, tmpDate, competition);
                    // Conference play starts from the date the inter-conference step returned.
                    // Both arguments are that date because the method resets its running maximum
                    // to its start.
                    tmpDate = CreerCalendrierSaisonReguliereConferences(tmpDate, tmpDate, competition);

                    // The end-of-phase event lands three days after the latest conference match
                    // and carries this phase's id. The championship's progress is then set to this
                    // phase's order.
                    tmpDate = tmpDate.AddDays(3);
                    Evenements_SVC.AjouterEvenement(0, tmpDate.Day, tmpDate.Month, tmpDate.Year, new FinPhase(), idChampionnat, _id, 0, 0, 0, 0, 0, 0, 0, "");
                    Competitions_SVC.UpdateAvancementChampionnat(idChampionnat, _ordre);

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }
       
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            // Passes the competition id, the starting year, the incoming ranking and this phase's
            // id to the DAO, and returns its list unchanged.
            return LibDAO.Classements.Classements_DAO.RechercherToutesLesEquipesNonIncluesConference(_idCompetition, Calculs.GetAnneeDebut(), classement, _id);
        }

        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            int nbEquipesPlusGrosseConference = ConferenceChampionnat_DAO.RechercherLeNombreDEquipesDeLaPlusGrosseConference(_idCompetition);
            // Twelve inter-conference days plus one round-robin length for the largest conference.
            // An even count n needs n-1 days; an odd count needs n, one bye per day. For example,
            // 14 teams give 12 + 13 = 25 and 15 teams give 12 + 15 = 27.
            return 12 + (nbEquipesPlusGrosseConference % 2 == 0 ? nbEquipesPlusGrosseConference - 1 : nbEquipesPlusGrosseConference);
        }

        private DateTime CreerCalendrierSaisonReguliereNonConferences(DateTime debut_phase, DateTime MaxDate, LibMETIER.Competitions.Competition competition)
        {
            try
            {
                Phase1NCAAHelper phaseNCAAHelper = new Phase1NCAAHelper(this._idCompetition);
                List<List<int[]>> listeMatchsParJournee = phaseNCAAHelper.RechercherLesMatchsParJournee();

                // A single date helper serves all inter-conference matches and is built with an
                // empty team list.
                DeterminerDateMatch determinerDateMatch = new DeterminerDateMatch(new List<int>() { }, -3, 7, false);

                // Play is laid out from the first Saturday on or after the start.
                while (debut_phase.DayOfWeek != DayOfWeek.Saturday)
                {
                    debut_phase = debut_phase.AddDays(1);
                }

                for (int i = 0; i < listeMatchsParJournee.Count; i++)
                {
                    // Because the cursor moves one day past each slot, days follow a Tuesday,
                    // Saturday, next-Saturday pattern. From Saturday S, day 1 falls on S+3, day 2
                    // on S+7, day 3 on S+14 and day 4 on S+17, so twelve days cover eight weeks.
                    if (i % 3 == 0)
                    {
                        while (debut_phase.DayOfWeek != DayOfWeek.Tuesday)
                        {
                            debut_phase = debut_phase.AddDays(1);
                        }
                    }
                    else
                    {
                        while (debut_phase.DayOfWeek != DayOfWeek.Saturday)
                        {
                            debut_phase = debut_phase.AddDays(1);
                        }
                    }


                    // Day numbers 1 to 12; conference days continue from 13.
                    byte bIdJournee = (byte)(i + 1);
                    for (int j = 0; j < listeMatchsParJournee[i].Count; j++)
                    {
                        // Every match of a day starts from the slot date, with the time stripped,
                        // before the date helper adjusts it.
                        DateTime tmpDate = new DateTime(debut_phase.Year, debut_phase.Month, debut_phase.Day);
                        int idEquipeDomicile = listeMatchsParJournee[i][j][0];
                        int idEquipeExterieur = listeMatchsParJournee[i][j][1];

                        EquipeClub equipeRecup = Equipes.EquipesClubs_SVC.RechercherEquipeParId(idEquipeDomicile);
                        // The first id of each pair is the home side, and its hall is used as the
                        // venue.
                        CalendrierMatch match = new CalendrierMatch(_idCompetition, idEquipeDomicile, idEquipeExterieur, equipeRecup.IdSalle, tmpDate, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, bIdJournee, 0, _id, 0);

                        // The helper may move the match date. The adjusted date is the one
                        // compared with MaxDate and saved.
                        determinerDateMatch.DeterminerDateDuMatch(match);

                        if (MaxDate.CompareTo(match.DateDuMatch) < 0)
                            MaxDate = match.DateDuMatch;

                        Calendrier_DAO.PersisterUnMatch(match);
                    }

                    debut_phase = debut_phase.AddDays(1);
                }

                // The returned date is three days after the cursor that follows the last slot.
                MaxDate = debut_phase.AddDays(3);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierSaisonReguliereNonConferences"));
            }
            return MaxDate;

        }

        private DateTime CreerCalendrierSaisonReguliereConferences(DateTime debut_phase, DateTime MaxDate, LibMETIER.Competitions.Competition competition)
        {
            try
            {
                Random rand = Partie_Memoire.random;


                DateTime tmpDate = new DateTime();
                // Every conference plays the same number of days, set by the largest one, so
                // smaller conferences repeat part of their cycle.
                int nbEquipesPlusGrosseConference = ConferenceChampionnat_DAO.RechercherLeNombreDEquipesDeLaPlusGrosseConference(competition.Id);
                int nbJournees = nbEquipesPlusGrosseConference % 2 == 0 ? nbEquipesPlusGrosseConference - 1 : nbEquipesPlusGrosseConference;

                //Les dates de la phase conference debutent apres la génération des dates du non-conference avec
                //les dates de fin de saison non-conf, puis les dates de fin de saison conf.
                MaxDate = debut_phase;

                // Each conference restarts from the same start date, so conferences play in
                // parallel. MaxDate keeps the latest match date across all of them.
                List<ConferenceChampionnat> conferencesChampionnat = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_idCompetition);

                for (int i = 0; i < conferencesChampionnat.Count; i++)
                {
                    List<int> listeIdEquipes = CompetitionsClubs_SVC.getEquipesByConferences(conferencesChampionnat[i].Id, _idCompetition);
                    // Each conference gets its own date helper, built with that conference's team
                    // ids.
                    DeterminerDateMatch determinerDateMatch = new DeterminerDateMatch(listeIdEquipes, -3, 7, false);

                    tmpDate = debut_phase;


                    while (tmpDate.DayOfWeek != DayOfWeek.Saturday)
                        tmpDate = tmpDate.AddDays(1);

                    #region Round-Robin
                    // Setup for the circle method. An odd count gets a bye slot: 5 teams give n 6,
                    // c 3 pairs per day and hn 5 days per cycle. Six teams give the same values
                    // without a bye.
                    int n = listeIdEquipes.Count;
                    int c = n / 2;
                    int hn = n - 1;
                    if (n % 2 != 0)
                    {
                        c++;
                        hn++;
                        n++;
                    }

                    List<int> newEquipeList = new List<int>();
                    // Shuffle, then put 0 at index 0 so team positions are 1-based. For an odd
                    // count, a trailing 0 becomes the bye, and any pairing with 0 is skipped. The
                    // list always has n + 1 entries.
                    newEquipeList = listeIdEquipes.OrderBy(q => rand.Next()).ToList();
                    newEquipeList.Insert(0, 0);

                    if ((n + 1) != newEquipeList.Count) { newEquipeList.Add(0); }

                    // c is zero only for an empty conference. A single team gets c 1 but is only
                    // ever paired with the bye, so it plays no match here.
                    if (c > 0)
                    {
                        int intFonctionnement = 1;
                        //Aller
                        DateTime midTmpDate = new DateTime(tmpDate.Year, tmpDate.Month, tmpDate.Day,1,0,0);
                        DateTime tmpDateLundi = new DateTime();

                        // Runs up to three cycles of hn days and stops once nbJournees days exist.
                        // With nbJournees 13 and a 10-team conference (hn 9), cycle 1 runs fully,
                        // then four days of cycle 2 repeat earlier pairings with swapped sides.
                        for (int g = 3, journeesGenerees = 0; intFonctionnement <= g && journeesGenerees < nbJournees; intFonctionnement++)//Nb fois ou le groupe va se croiser
                        {
                            short nb_adapted_jour = 1;
                            while (nb_adapted_jour <= hn && journeesGenerees < nbJournees)
                            {
                                // Because the cursor moves one day past each slot, days follow a
                                // Saturday, next-Saturday, Wednesday pattern. From Saturday D, day
                                // 1 falls on D, day 2 on D+7, day 3 on D+11 and day 4 on D+14. The
                                // pattern restarts with each cycle because nb_adapted_jour resets.
                                if(nb_adapted_jour % 3 == 0)
                                {
                                    midTmpDate = midTmpDate.AddDays(3);
                                }
                                else
                                {
                                    while (midTmpDate.DayOfWeek != DayOfWeek.Saturday)
                                        midTmpDate = midTmpDate.AddDays(1);
                                }

                                #region Generation des matchs
                                int[] journee = new int[c + 1];
                                journee[0] = 0;
                                int ti = 1;
                                int lastTi = 0;
                              
                                // Rotating half: positions 2 to n shift by one each day, wrapping
                                // by n-1, while position 1 stays fixed.
                                for (; ti <= c; ti++)
                                {
                                    int ind = ti + nb_adapted_jour;
                                    if (ind > n) { ind -= (n - 1); }

                                    journee[ti] = newEquipeList[ind];
                                    lastTi = ind;
                                }


                                int teamRetour = 1;
                                int ctLoop = c;

                                // Partners are counted onward from the last rotated index, and the
                                // pass with ctLoop 1 pairs the fixed team. With n 6, day 1 uses
                                // positions 2, 3, 4 (lastTi 4) and gives pairs 4-5, 3-6 and 1-2.
                                // Day 2 gives 5-6, 2-4 and 1-3.
                                for (; ctLoop >= 1; ctLoop--)
                                {
                                    teamRetour = c - ctLoop + 1;


                                    int iTeamA = 0;

                                    if (ctLoop == 1)
                                    {
                                        iTeamA = newEquipeList[1];//home
                                    }
                                    else
                                    {
                                        int tmpiIndex = 0;
                                        if (lastTi + teamRetour > n)
                                        {
                                            tmpiIndex = lastTi + teamRetour - (n - 1);
                                        }
                                        else
                                        {
                                            tmpiIndex = lastTi + teamRetour;
                                        }
                                        iTeamA = newEquipeList[tmpiIndex];
                                    }

                                    int iTeamB = journee[ctLoop];
                                    // A zero on either side is the bye or the index-0 placeholder,
                                    // so no match is created.
                                    if (iTeamB > 0 && iTeamA > 0)
                                    {

                                        int idEquipeDomicile = 0;
                                        int idEquipeExterieur = 0;

                                        //L'avantage du terrain alterne d'une journée à l'autre pour l'équipe fixe,
                                        //et selon le tour et la position pour les autres
                                        if (ctLoop == 1)
                                        {
                                            // The fixed team hosts on odd days of a cycle and
                                            // travels on even ones. Every other pair gives home to
                                            // the rotating-half team when ctLoop + cycle - 1 is
                                            // even, so those pairs swap sides from one cycle to
                                            // the next.
                                            if (nb_adapted_jour % 2 == 0)
                                            {
                                                idEquipeDomicile = iTeamB;
                                                idEquipeExterieur = iTeamA;
                                            }
                                            else
                                            {
                                                idEquipeDomicile = iTeamA;
                                                idEquipeExterieur = iTeamB;
                                            }
                                        }
                                        else if ((ctLoop + intFonctionnement - 1) % 2 == 0)
                                        {

                                            idEquipeDomicile = iTeamB;
                                            idEquipeExterieur = iTeamA;
                                        }
                                        else
                                        {
                                            idEquipeDomicile = iTeamA;
                                            idEquipeExterieur = iTeamB;
                                        }

                                        tmpDateLundi = new DateTime(midTmpDate.Year, midTmpDate.Month, midTmpDate.Day);

                                        // Day numbers continue after the twelve inter-conference
                                        // days and across cycles. For example, cycle 2, day 3 with
                                        // hn 9 gives 3 + 12 + 9 = 24.
                                        int idJournee = nb_adapted_jour + 12 + ((intFonctionnement - 1) * hn);

                                        EquipeClub equipeRecup = Equipes.EquipesClubs_SVC.RechercherEquipeParId(idEquipeDomicile);
                                        CalendrierMatch leMatch = new CalendrierMatch(_idCompetition, idEquipeDomicile, idEquipeExterieur, equipeRecup.IdSalle, tmpDateLundi, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, idJournee, 0, _id, 0);

                                        determinerDateMatch.DeterminerDateDuMatch(leMatch);
                                        Calendrier_DAO.PersisterUnMatch(leMatch);

                                        // Keeps the latest adjusted date across all conferences;
                                        // the caller places the end-of-phase event after it.
                                        if (MaxDate < leMatch.DateDuMatch)
                                        {
                                            MaxDate = leMatch.DateDuMatch;
                                        }

                                    }
                                }

                                nb_adapted_jour++;
                                journeesGenerees++;
                                midTmpDate = midTmpDate.AddDays(1);
                                #endregion
                            }

                        }
                    }
                    #endregion
                }


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierSaisonReguliereConferences"));
            }
            return MaxDate;

        }

        public override string NomPhase
        {
            get
            {
                return Localisation.GetStringFromResources("REGULIERE");
            }
        }

        public override string DescriptionPhase
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_NCAA_REGULIERE_DESCRIPTION");
            }
        }

        public override string DescriptionQualificationFin
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_NCAA_REGULIERE_QUALIFICATION_FIN");
            }
        }

        public override string DescriptionFormat
        {
            get
            {
                // The format text receives the fixed count of twelve inter-conference days in
                // place of #nb.
                return Localisation.GetStringFromResources("PHASE_NCAA_REGULIERE_FORMAT").Replace("#nb", 12.ToString());
            }
        }
    }
}
