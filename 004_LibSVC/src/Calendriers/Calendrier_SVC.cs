/*
 * Static service layer for the match calendar. Most methods forward to Calendrier_DAO or
 * Matchs_DAO, filling in the current game date from Partie_Memoire.DateActuelle or the season
 * start year from Calculs.GetAnneeDebut() where the caller does not pass them. The methods that
 * change the schedule do more work. DecalerUnMatch moves a match and then moves the later games of
 * its playoff series and the dependent fin_phase and fin_tour_phase events. SupprimerUnMatch
 * deletes a match and sends a message when the player's club or national team plays in it.
 * calculerLesCotesDuMatch stores per-side odds values, which CalculerLesCotesDeTousLesMatchs runs
 * in bulk inside one transaction and RechercherAffichageCote formats for display.
 */
using LibDAO.Calendriers;
using LibDAO.Equipes;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibMETIER.Matchs;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using LibSVC.Competitions.Nationales;
using LibSVC.Evenements;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibSVC.Joueurs;
using System.Data.SQLite;
using LibSVC.Messageries;
using LibMETIER.Competitions.Phases;
using LibMETIER.Joueurs;
using LibDAO.Matchs;

namespace LibSVC.Calendriers
{
    /// <summary>
    /// Holds no instance state; every member is static. Several writing methods catch exceptions
    /// and log them through Monitoring instead of rethrowing, so callers get no failure signal from
    /// them.
    /// </summary>
    public class Calendrier_SVC
    {
        /// <summary>
        /// Prefix for the context string passed to Monitoring.Exception, in the form
        /// "Calendrier_SVC &gt; method name".
        /// </summary>
        private const String nomClasse = "Calendrier_SVC";

        /// <summary>
        /// Recherche un match à partir de son ID
        /// </summary>
        /// <param name="id_match"></param>
        /// <returns></returns>
        public static CalendrierMatch RechercherMatchParId(int id_match)
        {
            // Uses an instance of Calendrier_DAO, whereas most other lookups here call static DAO
            // methods.
            return new Calendrier_DAO().RechercherMatchFromId(id_match);
        }

        /// <summary>
        /// Rechercher les matchs à partir des IDs passés en paramètre
        /// </summary>
        /// <param name="ids_matchs"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchsParId(List<int> ids_matchs)
        {
            return new Calendrier_DAO().RechercherMatchsFromId(ids_matchs);
        }

        public static List<CalendrierMatch> RechercherTousLesMatchsNonJouesDesEquipes(List<int> id_equipes)
        {
            // "Not played" is judged against the current in-game date, not the system clock.
            return Calendrier_DAO.RechercherTousLesMatchsNonJouesDesEquipes(id_equipes, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Recherche les matchs d'un championnat
        /// </summary>
        /// <param name="cm"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherMatchParChampionnat(CalendrierMatch cm)
        {
            return Calendrier_DAO.RechercherMatchParChampionnat(cm);
        }

        /// <summary>
        /// Retourne la journée actuelle
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static int RechercherJourneeActuelleDUnChampionnat(int id_competition, DateTime dateActuelle, int id_phase)
        {
            return Calendrier_DAO.RechercherJourneeActuelleDUnChampionnat(id_competition, dateActuelle, id_phase);
        }

        /// <summary>
        /// Retourne les matchs terminés d'une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static List<CalendrierMatch> RechercherTousLesMatchsFinisDUneEquipe(int id_equipe, Int16 annee)
        {
            return Calendrier_DAO.RechercherTousLesMatchsFinisDUneEquipe(id_equipe, annee);
        }

        /// <summary>
        /// Retourne les matchs terminés d'une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<TupleGameAndResult> RechercherTousLesMatchsFinisDUneCompetition(int id_competition)
        {
            return Calendrier_DAO.RechercherTousLesMatchsFinisDUneCompetition(id_competition);
        }

        public static List<CalendrierMatch> RechercherMatchPasses(int _idt)
        {
            // Overload that uses the in-game current date as the cut-off; the overload further
            // down takes an explicit date instead.
            return Calendrier_DAO.RechercherMatchPasses(_idt, Partie_Memoire.DateActuelle);
        }

        public static List<CalendrierMatch> RechercherMatchPasses(int id_competition, Byte type_competition, int pays_id)
        {
            // Filters by competition, competition type and country, with the in-game current date
            // as the cut-off.
            return Calendrier_DAO.RechercherMatchPasses(id_competition, type_competition, pays_id, Partie_Memoire.DateActuelle);
        }

        public static List<CalendrierMatch> RechercherMatchPasses(int _idt, DateTime d)
        {
            return Calendrier_DAO.RechercherMatchPasses(_idt, d);
        }

        public static List<CalendrierMatch> RechercherMatchPassesJoueur(int _idj)
        {
            // The player overloads follow the same pattern as the team overloads: this one uses
            // the in-game date, and the next one takes the date from the caller.
            return Calendrier_DAO.RechercherMatchPassesJoueur(_idj, Partie_Memoire.DateActuelle);
        }

        public static List<CalendrierMatch> RechercherMatchPassesJoueur(int _idj, DateTime d)
        {
            return Calendrier_DAO.RechercherMatchPassesJoueur(_idj, d);
        }

        public static int[] RechercherResultatMatch(int _id_match)
        {
            return Matchs_DAO.RechercherResultatMatch(_id_match);
        }

        /// <summary>
        /// Retourne le résultat complet d'un match (scores, tirs, csc, eject, etc)
        /// </summary>
        /// <param name="_id_match"></param>
        /// <returns></returns>
        public static ResultatMatch RechercherResultatCompletMatch(int _id_match)
        {
            return Matchs_DAO.RechercherResultatCompletMatch(_id_match);
        }

        /// <summary>
        /// Retourne les résultats complets de matchs en fonction de la liste des matchs passée en paramètre
        /// </summary>
        /// <param name="matchs"></param>
        /// <returns></returns>
        public static List<ResultatMatch> RechercherResultatsDesMatchs(List<CalendrierMatch> matchs)
        {
            return Matchs_DAO.RechercherResultatCompletMatchs(matchs);
        }

        public static int RechercherCountResultat(int id_match)
        {
            return Matchs_DAO.RechercherCountResultat(id_match);
        }

        /// <summary>
        /// Vérifie si le match donné est un match en playoffs
        /// </summary>
        /// <returns></returns>
        public static bool RechercherMatchIsPlayoff(int id_match)
        {
            // True only when the DAO count is exactly 1; a count of 0, or of 2 or more, gives
            // false. DecalerUnMatch relies on this test to decide whether to move the rest of a
            // series.
            return Calendrier_DAO.RechercherCountMatchPlayoffs(id_match) == 1;
        }

        public static List<CalendrierMatch> RechercherMatchParDate(DateTime date)
        {
            // Passes 0 as the team argument, which is the only difference from
            // RechercherMatchParDateSimulation below; both call the same DAO overload.
            return Calendrier_DAO.RechercherMatchParDate(date, 0);
        }

        public static List<CalendrierMatch> RechercherMatchParDateEtEquipe(DateTime date, int id_equipe)
        {
            return Calendrier_DAO.RechercherMatchParDateEtEquipe(date, id_equipe);
        }

        public static List<CalendrierMatch> RechercherMatchParDateSimulation(DateTime date, int id_equipe)
        {
            // Same DAO call as RechercherMatchParDate, but with the caller's team id in place of
            // 0.
            return Calendrier_DAO.RechercherMatchParDate(date, id_equipe);
        }

        public static List<CalendrierMatch> RechercherMatchParDateEtCompetition(DateTime date, int id_competition)
        {
            return Calendrier_DAO.RechercherMatchParDateEtCompetition(date, id_competition);
        }

        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl, int journee, int id_phase)
        {
            // Uses the current season start year and the in-game date. Use the next overload to
            // query another season.
            return Calendrier_DAO.RechercherMatchParChampionnat(idl, journee, Calculs.GetAnneeDebut(), Partie_Memoire.DateActuelle, id_phase);
        }

        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl, int journee, int annee_debut, int id_phase)
        {
            return Calendrier_DAO.RechercherMatchParChampionnat(idl, journee, annee_debut, Partie_Memoire.DateActuelle, id_phase);
        }

        public static CalendrierMatch RechercherLeDernierMatchJoueParLEquipeDansLaCompetition(Equipe equipe, Competition competition)
        {
            return Calendrier_DAO.RechercherLeDernierMatchJoueParLEquipeDansLaCompetition(equipe, competition);
        }

        public static CalendrierMatch RechercherLeProchainMatchDeLEquipeDansLaCompetition(Equipe equipe, Competition competition)
        {
            return Calendrier_DAO.RechercherLeProchainMatchDeLEquipeDansLaCompetition(equipe, competition);
        }

        public static CalendrierMatch RechercherLeDernierMatchJoueParLEquipe(Equipe _equipe)
        {
            return Calendrier_DAO.RechercherLeDernierMatchJoueParLEquipe(_equipe);
        }

        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl, int journee, int annee_debut, int id_phase, Byte groupe)
        {
            // Adds a group filter to the season and phase query; the in-game date is still taken
            // from Partie_Memoire.
            return Calendrier_DAO.RechercherMatchParChampionnat(idl, journee, annee_debut, Partie_Memoire.DateActuelle, id_phase, groupe);
        }

        public static List<CalendrierMatch> RechercherMatchParChampionnat(int idl)
        {
            return Calendrier_DAO.RechercherMatchParChampionnat(idl);
        }

        public static List<CalendrierMatch> RechercherMatchParChampionnatDate(int idl, DateTime d)
        {
            return Calendrier_DAO.RechercherMatchParChampionnatDate(idl, d);
        }

        public static List<CalendrierMatch> RechercherMatchSelonPlage(int id_competition, DateTime d1, DateTime d2)
        {
            return Calendrier_DAO.RechercherMatchSelonPlage(id_competition, d1, d2);
        }

        public static List<CalendrierMatch> RechercherMatchSelonPlageEquipe(DateTime d1, DateTime d2, int id_equipe)
        {
            return Calendrier_DAO.RechercherMatchSelonPlageEquipe(d1, d2, id_equipe);
        }

        public static List<TupleGameAndResult> RechercherMatchSelonCompetitionEquipe(int id_equipe, int id_competition, int id_phase, Byte archive = 0)
        {
            return Calendrier_DAO.RechercherMatchSelonCompetitionEquipe(id_equipe, id_competition, id_phase, archive);
        }

        public static List<TupleGameAndResult> RechercherMatchSelonCompetition(int id_competition, int id_phase, Byte archive = 0)
        {
            return Calendrier_DAO.RechercherMatchSelonCompetition(id_competition, id_phase, archive);
        }

        public static List<CalendrierMatch> RechercherMatchPlusVieuxEquipe(DateTime date, int idt)
        {
            List<CalendrierMatch> tmp = new Calendrier_DAO().RechercherMatchAVenirEquipe(date, idt);
            // RechercherMatchAVenirEquipe fills the list, which is then sorted in place by
            // ascending date, so callers get the earliest upcoming match first.
            tmp.Sort(Comparaisons.ComparaisonCalendriers.TrierMatchsParDateAsc);
            return tmp;
        }

        public static CalendrierMatch RechercherProchainMatchEquipe(int id_equipe)
        {
            return Calendrier_DAO.RechercherProchainMatchEquipe(id_equipe, Partie_Memoire.DateActuelle);
        }

        public static List<LibMETIER.Journal.JournalResultat> RechercherResultatsMatchs(int id_championnat, DateTime dateDebut, DateTime dateFin)
        {
            return Calendrier_DAO.RechercherResultatsMatchs(id_championnat, dateDebut, dateFin);
        }

        public static List<CalendrierMatch> RechercherMatchAArchiver()
        {
            // A match is offered for archiving according to the in-game current date;
            // ArchiverMatch then flags the chosen matches one by one.
            return Calendrier_DAO.RechercherMatchNonArchives(Partie_Memoire.DateActuelle);
        }

        public static CalendrierMatch MatchEnFctDuJour(DateTime date, int idt)
        {
            return new Calendrier_DAO().MatchEnFctDuJour(date, idt);
        }

        public static int RechercherJourneeMaxDUnChampionnat(int id_competition, int id_phase, Int16 annee)
        {
            return Calendrier_DAO.RechercherJourneeMaxDUnChampionnat(id_competition, id_phase, annee);
        }

        public static int[] RechercherResultatsMatchsADomicile(int id_competition, int id_equipe, int id_phase)
        {
            return Calendrier_DAO.RechercherResultatsMatchsADomicile(id_competition, id_equipe, id_phase);
        }

        public static int[] RechercherResultatsMatchsALExterieur(int id_competition, int id_equipe, int id_phase)
        {
            return Calendrier_DAO.RechercherResultatsMatchsALExterieur(id_competition, id_equipe, id_phase);
        }

        public static int[] RechercherResultatsMatchsConference(int id_competition, int id_equipe, int id_phase, int conference)
        {
            return Calendrier_DAO.RechercherResultatsMatchsConference(id_competition, id_equipe, id_phase, conference);
        }

        public static int[] RechercherResultatsMatchsDivision(int id_competition, int id_equipe, int id_phase, short division)
        {
            return Calendrier_DAO.RechercherResultatsMatchsDivision(id_competition, id_equipe, id_phase, division);
        }

        public static int[] RechercherLesResultatsSurLes10DerniersMatchs(int id_equipe, int id_competition, int id_pays, Byte type_competition, int id_phase)
        {
            return Calendrier_DAO.RechercherLesResultatsSurLes10DerniersMatchs(id_equipe, id_competition, id_pays, type_competition, id_phase);
        }

        public static int[] RechercherResultatsMatchsSurLaSaison(int id_equipe)
        {
            return Calendrier_DAO.RechercherResultatsMatchsSurLaSaison(id_equipe);
        }

        public static int[] RechercherLesResultatsSurLesMatchs(int id_equipe, List<CalendrierMatch> _matchs)
        {
            return Calendrier_DAO.RechercherLesResultatsSurLesMatchs(id_equipe, _matchs);
        }

        public static List<int> RechercherToutesLesEquipesDUnePhaseAElimination(PhaseCompetition phase)
        {
            short annee = Calculs.GetAnneeDebut();
            // The elimination phase is always read for the current season start year.
            return Calendrier_DAO.RechercherToutesLesEquipesDUnePhaseAElimination(phase, annee);
        }

        public static CalendrierMatch RechercherLeProchainMatchDeLaCompetition(int id_competition, int pays_id, Byte type_competition, int id_equipe)
        {
            return Calendrier_DAO.RechercherLeProchainMatchDeLaCompetition(id_competition, pays_id, type_competition, id_equipe);
        }

        public static List<CalendrierMatch> RechercherLesProchainsMatchsDesEquipes(List<int> _equipes)
        {
            return Calendrier_DAO.RechercherLesProchainsMatchsDesEquipes(_equipes);
        }

        /// <summary>
        /// Rechercher l'équipe qui joue à domicile dans les matchs internationaux
        /// </summary>
        /// <param name="cm"></param>
        /// <param name="competition"></param>
        /// <returns></returns>
        public static int RechercherLEquipeQuiJoueADomicile(CalendrierMatch cm, Competition competition)
        {
            // Club competitions always treat the listed home team as the home side, with no
            // lookup.
            if (competition is LibMETIER.Competitions.Clubs.CompetitionClub)
                return cm.EquipeHome;

            else
                if (cm.EquipeHome <= 50000)
                    return cm.EquipeHome;

                else
                    if (competition is CompetitionInternationale)
                    {
                        // The host country of the competition is read for the current season start
                        // year.
                        Int32 lieu_id = CompetitionsNationales_SVC.RechercherLeLieuDeLaCompetition(cm.IdCompetition, Calculs.GetAnneeDebut());

                        Equipe equipe_home = Equipes_SVC.RechercherEquipeParId(cm.EquipeHome);
                        Equipe equipe_away = Equipes_SVC.RechercherEquipeParId(cm.EquipeAway);

                        // Both casts require the looked-up teams to be EquipeNationale instances.
                        // The home team is tested first, so if both countries contain the host,
                        // the listed home team wins.
                        if (((EquipeNationale)equipe_home).PaysAssocie.EstCeQueLaNationaliteEstContenue(lieu_id))
                            return cm.EquipeHome;

                        // The listed away team becomes the home side when only its country
                        // contains the host country.
                        if (((EquipeNationale)equipe_away).PaysAssocie.EstCeQueLaNationaliteEstContenue(lieu_id))
                            return cm.EquipeAway;
                    }

            // 0 means no side plays at home. calculerLesCotesDuMatch then gives the 0.2 home bonus
            // to neither side, unless a team's IdEquipe is itself 0.
            return 0;
        }

        public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsEnFonctionDuTour(int id_competition, byte tour, Int16 annee, int id_phase, int id_conference = 0)
        {
            // The DAO takes the conference before the phase, so the arguments are reordered here.
            // Swapping them would query the wrong phase without any error.
            return Calendrier_DAO.RechercherMatchsPlayoffsEnFonctionDuTour(id_competition, tour, annee, id_conference, id_phase);
        }

        public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsTriesParTour(int id_competition, int id_phase, Int16 annee)
        {
            return Calendrier_DAO.RechercherMatchsPlayoffsTriesParTour(id_competition, id_phase, annee);
        }

        public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsTriesParTour(int id_competition, int id_phase, Int16 annee, int conference, int id_groupe)
        {
            return Calendrier_DAO.RechercherMatchsPlayoffsTriesParTour(id_competition, id_phase, annee, conference, id_groupe);
        }

        public static PlayoffsCorrespondance RechercherPlayoffsCorrespondance(int id_match)
        {
            return Calendrier_DAO.RechercherMatchPlayoffsParId(id_match);
        }

        public static int RechercherCountMatchsPlayoffsParTour(int id_competition, int id_phase, Byte tour, Int16 annee, int id_conference = 0)
        {
            return Calendrier_DAO.RechercherCountMatchPlayoffsParTour(id_competition, id_phase, tour, annee, id_conference);
        }

        public static int RechercherCountMatchsPlayoffs(int id_competition, int id_phase, Int16 annee, int id_conference = 0)
        {
            return Calendrier_DAO.RechercherCountMatchPlayoffs(id_competition, id_phase, annee, id_conference);
        }

        /// <summary>
        /// Recherche les matchs de playoffs d'une "série en 7 matchs" antérieur à ce match
        /// </summary>
        /// <param name="cm"></param>
        /// <returns></returns>
        private static List<CalendrierMatch> RechercherMatchsPlayoffsDeLaSerieAnterieurACeMatch(CalendrierMatch cm)
        {
            List<CalendrierMatch> tmp = new List<CalendrierMatch>();
            try
            {
                // Loads this match's series record (round, series index, game number) so that its
                // sibling games can be found.
                PlayoffsCorrespondance pc = RechercherPlayoffsCorrespondance(cm.IdMatch);

                // The games of one series share Tour and IndexMatch within the same competition,
                // season, conference and phase. Sorting by MatchNb puts them in game order.
                List<PlayoffsCorrespondance> correspondances = RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(pc.Tour, pc.IndexMatch, pc.IdCompetition, pc.Annee, pc.Conference, pc.IdPhase)
                                                                .OrderBy(u => u.MatchNb).ToList();

                for (int i = 0; i < correspondances.Count; i++)
                {
                    // Only games numbered after this one are kept. Game 3 of a series with games 1
                    // to 5, for example, yields games 4 and 5 in that order.
                    if (correspondances[i].MatchNb > pc.MatchNb)
                        tmp.Add(RechercherMatchParId(correspondances[i].IdMatch));
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            // If any lookup throws, the exception is logged and the games collected so far are
            // returned, possibly none.
            return tmp;
        }

        public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(byte tour, byte index_match, int id_competition, Int16 annee, int id_conference, int id_phase)
        {
            // The DAO expects the phase second and the series index third, unlike this method's
            // own parameter order.
            return Calendrier_DAO.RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(tour, id_phase, index_match, id_competition, annee, id_conference);
        }

        public static int[] GetAvancement(int idl, DateTime d)
        {
            // Returns the journée and phase of the first match, in the order the DAO returns them,
            // dated on or after d.
            List<CalendrierMatch> tmp = RechercherMatchParChampionnat(idl);
            for (int i = 0; i < tmp.Count; i++)
            {
                if (tmp[i].DateDuMatch >= d)
                    return new int[] { tmp[i].Journee, tmp[i].IdPhase };
            }

            // {0, 0} when no match is dated on or after d, including when the championship has no
            // matches.
            return new int[2];
        }

        public static int[] GetAvancementFini(int idl, DateTime d)
        {
            List<CalendrierMatch> matchs = RechercherMatchParChampionnat(idl);
            if (matchs.Count > 0)
            {
                // Starts from the first match so that a championship whose first match is already
                // at or after d reports that match's journée and phase.
                int[] journee = new int[3]
                {
                    matchs[0].Journee,
                    matchs[0].IdPhase,
                    0
                };

                for (int i = 0; i < matchs.Count; i++)
                {
                    // When a match dated on or after d is reached, the journée of the previous
                    // match is returned with a third value of 0. Example: matches on 1, 8 and 15
                    // September with d on 10 September return the journée of the 8 September
                    // match.
                    if (matchs[i].DateDuMatch >= d)
                        return journee;

                    // Remembers the journée and phase of the latest match seen before d.
                    journee = new int[3]
                        {
                            matchs[i].Journee,
                            matchs[i].IdPhase,
                            0
                        };
                }

                // A third value of -1 marks that every match is dated before d; the journée and
                // phase are those of the last match. An empty championship gives {0, 0, -1}.
                journee[2] = -1;
                return journee;
            }
            else
                return new int[3] { 0, 0, -1 };
        }

        public static DateTime RechercherDateDebutSaison(int id_equipe)
        {
            // The result depends only on the season start year: 1 July of Calculs.GetAnneeDebut().
            return new DateTime(Calculs.GetAnneeDebut(), 7, 01);
        }

        /// <summary>
        /// Decale un match jusqu'à une certaine date
        /// </summary>
        /// <param name="match"></param>
        /// <param name="nouvelle_date"></param>
        public static void DecalerUnMatch(CalendrierMatch match, DateTime nouvelle_date, CalendrierMatch match_fautif)
        {
            try
            {
                // diff is the shift in whole days, rounded by Convert.ToInt32. It must be read
                // before the match date is overwritten on the next line.
                int i, diff = Convert.ToInt32((nouvelle_date - match.DateDuMatch).TotalDays);

                match.DateDuMatch = nouvelle_date;

                // Starts at the new date; the series loop raises it to the latest date of any
                // moved game. The phase and round events below are compared with it.
                DateTime derniere_date = match.DateDuMatch;

                if (RechercherMatchIsPlayoff(match.IdMatch))
                {
                    // Despite the method name, these are the games of the same series numbered
                    // after this one, in game order.
                    List<CalendrierMatch> matchs_avant = RechercherMatchsPlayoffsDeLaSerieAnterieurACeMatch(match);

                    for (i = 0; i < matchs_avant.Count; i++)
                    {
                        DateTime temp_date;

                        // When moving forward, each later game keeps its gap and is shifted by
                        // diff days. Otherwise the games are packed one per day after the new
                        // date. Example: a match moved from the 10th to the 8th puts the next two
                        // games on the 9th and 10th.
                        if (diff > 0)
                            temp_date = matchs_avant[i].DateDuMatch.AddDays(diff);
                        else
                            temp_date = nouvelle_date.AddDays(i + 1);

                        // Pushes the game forward one day at a time while either team already has
                        // a match that day according to the DAO, so a team never gets two matches
                        // on one day.
                        while (IsMatchEnFctDuJour(temp_date, matchs_avant[i].EquipeHome) || IsMatchEnFctDuJour(temp_date, matchs_avant[i].EquipeAway))
                            temp_date = temp_date.AddDays(1);

                        matchs_avant[i].DateDuMatch = temp_date;
                        // Each moved game is saved right away, so the clash check for the next
                        // game sees its new date.
                        Calendrier_DAO.PersisterUnMatch(matchs_avant[i]);

                        // Modifier l'évènement vérification playoffs s'il y en a un
                        List<IEvenement> evts = Evenement.rechercherEvenementsParArgId4EtFonction("verifyplayoff", matchs_avant[i].IdMatch);
                        // Only the first verifyplayoff event found for the game is moved.
                        if (evts != null && evts.Count > 0)
                        {
                            evts[0].Date = matchs_avant[i].DateDuMatch;
                            Evenements_SVC.UpdateDateEvenement(evts[0]);
                        }

                        // derniere_date tracks the latest date in the series. It is used below
                        // for the end-of-phase and end-of-round events.
                        if (matchs_avant[i].DateDuMatch > derniere_date)
                            derniere_date = matchs_avant[i].DateDuMatch;
                    }

                    // The moved match's own verifyplayoff events are set to the new date when they
                    // fall on or before it; later ones are left alone.
                    List<IEvenement> evt = Evenement.rechercherEvenementsParArgId4EtFonction("verifyplayoff", match.IdMatch);
                    for (i = 0; i < evt.Count; i++)
                    {
                        if (evt[i].Date <= match.DateDuMatch)
                        {
                            evt[i].Date = nouvelle_date;
                            Evenements_SVC.UpdateDateEvenement(evt[i]);
                        }
                    }
                }

                // fin_phase events are looked up by the competition and phase of the moved match.
                List<IEvenement> evts_finphase = Evenement.rechercherEvenementsParArgId12EtFonction("fin_phase", match.IdCompetition, match.IdPhase);
                for (i = 0; i < evts_finphase.Count; i++)
                {
                    // End-of-phase and end-of-round events are moved to the day after the latest series date
                    // only if they now fall on or before it, so a later phase end is left alone.
                    if (evts_finphase[i].Date <= derniere_date)
                    {
                        evts_finphase[i].Date = derniere_date.AddDays(1);
                        Evenements_SVC.UpdateDateEvenement(evts_finphase[i]);
                    }
                }

                // fin_tour_phase events are keyed by competition, journée and phase, so only the
                // end of this match's round is moved.
                List<IEvenement> evts_tour_finphase = Evenement.rechercherEvenementsParArgId123EtFonction("fin_tour_phase", match.IdCompetition, match.Journee, match.IdPhase);
                for (i = 0; i < evts_tour_finphase.Count; i++)
                {
                    if (evts_tour_finphase[i].Date <= derniere_date)
                    {
                        evts_tour_finphase[i].Date = derniere_date.AddDays(1);
                        // The moved match itself is saved only after every dependent game and
                        // event is updated. An exception before then leaves the new date set on
                        // the object but not saved.
                        Evenements_SVC.UpdateDateEvenement(evts_tour_finphase[i]);
                    }
                }

                /* Enregistration du match */
                Calendrier_DAO.PersisterUnMatch(match);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        public static void AjouterPlayoffsCorrespondance(int id_competition, int id_match, byte match_nb, byte index_match, byte tour, Int16 annee, int conference, byte groupe, int id_phase)
        {
            // MatchNb is the game's number inside its series, and IndexMatch together with Tour
            // identifies the series. These are the keys the series lookups above use.
            Calendrier_DAO.PersisterCorrespondancePlayoffs(new PlayoffsCorrespondance { Annee = annee, IdCompetition = id_competition, IdMatch = id_match, MatchNb = match_nb, IndexMatch = index_match, Tour = tour, Conference = conference, Groupe = groupe, IdPhase = id_phase });
        }

        /// <summary>
        /// Supprime un match à la date donnée
        /// </summary>
        /// <param name="match"></param>
        /// <param name="matchQuiCauseLaSuppression"></param>
        public static void SupprimerUnMatch(CalendrierMatch match, CalendrierMatch matchQuiCauseLaSuppression)
        {
            try
            {
                // The row is deleted before the message is built; the message uses only values
                // from the match object in memory.
                Calendrier_DAO.SupprimerUnMatch(match.IdMatch);

                // The > 0 checks stop a team id of 0 from counting as the player's team, even when
                // one of the Partie_Memoire ids is 0.
                if ((match.EquipeHome > 0 && (match.EquipeHome == Partie_Memoire.Equipe_id || match.EquipeHome == Partie_Memoire.EquipeNationaleId))
                    ||
                    (match.EquipeAway > 0 && (match.EquipeAway == Partie_Memoire.Equipe_id || match.EquipeAway == Partie_Memoire.EquipeNationaleId)))
                {

                    Equipe e;
                    if (match.EquipeHome != Partie_Memoire.Equipe_id && match.EquipeHome != Partie_Memoire.EquipeNationaleId)
                        e = Equipes_SVC.RechercherEquipeParId(match.EquipeHome);
                    else
                        e = Equipes_SVC.RechercherEquipeParId(match.EquipeAway);

                    // Message 5030 carries the match date as seconds, both team ids, and the id of
                    // the match that caused the deletion, or 0 when none is given.
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("MESSAGE_5030_SUJET"), 5030, match.DateDuMatch.RechercherNombreSecondesDansLaDate(), match.EquipeHome, match.EquipeAway, matchQuiCauseLaSuppression != null ? matchQuiCauseLaSuppression.IdMatch : 0);
                }

                match = null;
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Vérifie que tous les matchs sont terminés
        /// </summary>
        /// <param name="listMatch"></param>
        public static Boolean isMatchsTermines(List<CalendrierMatch> listMatch)
        {
            // True only when the DAO's count of finished matches equals the number of entries in
            // the list.
            int nb = Calendrier_DAO.RechercherLeNombreDeMatchsTermines(listMatch);

            if (nb == listMatch.Count)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Recherche le nombre de matchs terminés
        /// </summary>
        /// <param name="listMatch"></param>
        /// <returns></returns>
        public static int RechercherLeNombreDeMatchsTermines(List<CalendrierMatch> listMatch)
        {
            return Calendrier_DAO.RechercherLeNombreDeMatchsTermines(listMatch);
        }

        public static Boolean IsMatchEnFctDuJour(DateTime date, int idt)
        {
            return new Calendrier_DAO().IsMatchEnFctDuJour(date, idt);
        }

        /// <summary>
        /// Retourne le nb de matchs dans et hors le championnat
        /// </summary>
        /// <param name="id_eq"></param>
        /// <param name="idChamp"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static int[] nbMatchExterieurMensuel(int id_eq, int idChamp, DateTime d1, DateTime d2)
        {
            int[] tmp = new int[2];
            // Each returned match falls into exactly one of the two counters: index 0 for the
            // championship idChamp, index 1 for any other competition.
            List<CalendrierMatch> matchs = Calendrier_DAO.RechercherMatchExterieurSelonPlage(id_eq, d1, d2);

            //Rechercher le nb de matchs dans le mois
            for (int i = 0; i < matchs.Count; i++)
            {
                if (matchs[i].IdCompetition == idChamp)
                    tmp[0]++;
                else
                    tmp[1]++;
            }
            return tmp;
        }

        public static void ArchiverMatch(int id_match, Boolean save_changes)
        {
            try
            {
                CalendrierMatch m = RechercherMatchParId(id_match);
                // Archives = 1 flags the match, and the whole match record is saved again. If the
                // lookup returns null, the exception is logged and nothing is saved.
                m.Archives = 1;
                Calendrier_DAO.PersisterUnMatch(m);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        public static List<List<int>> CreerLesGroupes(List<int> equipes, Byte nb_equipes_par_groupe)
        {
            List<List<int>> groupesCompetitions = new List<List<int>>();
            try
            {
                List<List<int>> _groupesCompetitions = new List<List<int>>();

                int nb_groupes = 0;
                // Starts with one open group; teams are added in list order, and a new group opens
                // each time the current one reaches nb_equipes_par_groupe.
                _groupesCompetitions.Add(new List<int>());

                for (int j = 0; j < equipes.Count; j++)
                {
                    _groupesCompetitions[nb_groupes].Add(equipes[j]);
                    // Because a new group opens as soon as one is full, an exact multiple leaves
                    // an empty last group. Eight teams in groups of 4 give [4, 4, 0], and the
                    // merge step below removes the empty group.
                    if (_groupesCompetitions[nb_groupes].Count == nb_equipes_par_groupe)
                    {
                        _groupesCompetitions.Add(new List<int>());
                        nb_groupes++;
                    }
                }

                /* On check pour le cas où le dernier groupe n'a pas assez d'équipes, il integrera l'avant dernier */
                /* On integrera que les groupes étant petits par rapport à leur taille max */
                if (_groupesCompetitions.Count > 1 && _groupesCompetitions[_groupesCompetitions.Count - 1].Count < nb_equipes_par_groupe / 2d)
                {
                    // A last group with fewer than half the target size is spread one team at a
                    // time over the other groups, in round-robin order. Nine teams in groups of 4
                    // give [4, 4, 1], which becomes [5, 4].
                    int id_group = 0;
                    while (_groupesCompetitions[_groupesCompetitions.Count - 1].Count > 0)
                    {
                        _groupesCompetitions[id_group].Add(_groupesCompetitions[_groupesCompetitions.Count - 1][0]);
                        _groupesCompetitions[_groupesCompetitions.Count - 1].RemoveAt(0);
                        id_group++;
                        // Wraps before reaching the last group, which is the one being emptied.
                        if (id_group > _groupesCompetitions.Count - 2)
                            id_group = 0;
                    }

                    // The emptied last group is removed. A last group holding at least half the
                    // target size is kept as it is: ten teams in groups of 4 stay [4, 4, 2].
                    _groupesCompetitions.RemoveAt(_groupesCompetitions.Count - 1);
                }

                groupesCompetitions = new List<List<int>>();
                // Copies the groups into the returned list. An empty input gives one empty group,
                // and a size of 0 never closes a group, so every team lands in one group.
                for (int k = 0; k < _groupesCompetitions.Count; k++)
                {
                    groupesCompetitions.Add(new List<int>());
                    for (int l = 0; l < _groupesCompetitions[k].Count; l++)
                        groupesCompetitions[k].Add(_groupesCompetitions[k][l]);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return groupesCompetitions;
        }

        /// <summary>
        /// Calculer les cotes du match
        /// </summary>
        /// <param name="calendrierMatch"></param>
        /// <param name="equipeHome"></param>
        /// <param name="equipeAway"></param>
        public static void calculerLesCotesDuMatch(CalendrierMatch calendrierMatch, Equipe equipeHome, Equipe equipeAway, Competition competition)
        {
            try
            {
                //On fait la moyenne global des joueurs pour trouver une différence de niveau entre les deux équipes
                double moyenneEquipeHome = (equipeHome.ListeJoueurs.Count > 0 ? Joueurs_SVC.RechercherJoueursEquipe(equipeHome).Where(u => u.Blesse == 0).OrderByDescending(u => u.Moyenne).Take(7)
                                                            .Select(x => x.Moyenne).Average() : 0);
                // Each side's strength is the average Moyenne of its seven best uninjured players,
                // or 0 when ListeJoueurs is empty. If every player is injured, Average throws and
                // the catch logs it, so no odds are stored.
                double moyenneEquipeAway = (equipeAway.ListeJoueurs.Count > 0 ? Joueurs_SVC.RechercherJoueursEquipe(equipeAway).Where(u => u.Blesse == 0).OrderByDescending(u => u.Moyenne).Take(7)
                                                            .Select(x => x.Moyenne).Average() : 0);

                double diff_home = moyenneEquipeHome - moyenneEquipeAway;
                // diff_away is always the negation of diff_home, so the two clamps below keep both
                // within ±5.
                double diff_away = moyenneEquipeAway - moyenneEquipeHome;

                // Clamping to ±5 keeps the polynomial inside the range it is used for. At diff +5
                // it gives about 1.037, and at -5 about 5.964.
                if (diff_home > 5)
                    diff_home = 5;
                else if (diff_home < -5)
                    diff_home = -5;

                if (diff_away > 5)
                    diff_away = 5;
                else if (diff_away < -5)
                    diff_away = -5;

                // Each unit of the RechercherSerieEnCours value lowers a side's value by 0.01
                // before inversion, so a positive value raises the final figure.
                int serie_equipeHome = Equipes_SVC.RechercherSerieEnCours(equipeHome, competition.Id);
                int serie_equipeAway = Equipes_SVC.RechercherSerieEnCours(equipeAway, competition.Id);
                // The home side, as decided above, gets a 0.2 deduction before inversion. A result
                // of 0 gives the deduction to neither team.
                int home = RechercherLEquipeQuiJoueADomicile(calendrierMatch, competition);

                //COTE JOUEUR HOME
                calendrierMatch.CoteHome =
                    Convert.ToSingle(
                          -0.00091491841 * diff_home * diff_home * diff_home * diff_home + 0.0011460761 * diff_home * diff_home * diff_home + 0.085110723 * diff_home * diff_home - 0.52130925 * diff_home + 1.9444755
                          - (home == equipeHome.IdEquipe ? 0.2 : 0) - serie_equipeHome * 0.01);

                //COTE JOUEUR AWAY
                calendrierMatch.CoteAway =
                    Convert.ToSingle(
                          -0.00091491841 * diff_away * diff_away * diff_away * diff_away + 0.0011460761 * diff_away * diff_away * diff_away + 0.085110723 * diff_away * diff_away - 0.52130925 * diff_away + 1.9444755
                          - (home == equipeAway.IdEquipe ? 0.2 : 0) - serie_equipeAway * 0.01);

                // The stored values are reciprocals of the polynomial result. With equal strength
                // and no run, home is 1/1.7444755 ≈ 0.573 and away is 1/1.9444755 ≈ 0.514; at a +5
                // gap the stronger side gets ≈ 0.964 and the weaker ≈ 0.168. The zero checks avoid
                // a division by zero.
                if (calendrierMatch.CoteHome != 0)
                    calendrierMatch.CoteHome = 1.0f / calendrierMatch.CoteHome;

                if (calendrierMatch.CoteAway != 0)
                    calendrierMatch.CoteAway = 1.0f / calendrierMatch.CoteAway;

                // Saves the whole match with both odds values set.
                Calendrier_DAO.PersisterUnMatch(calendrierMatch);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Calculer les cotes de tous les prochains matchs
        /// </summary>
        public static void CalculerLesCotesDeTousLesMatchs()
        {
            try
            {
                // All odds updates run inside one SQLite transaction.
                SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();

                List<Competition> competitions = Competitions_SVC.RechercherToutesLesCompetitions(true);
                // The DAO is given the in-game date plus seven days and the full competition list
                // from RechercherToutesLesCompetitions(true).
                List<CalendrierMatch> calendriers = Calendrier_DAO.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(7), competitions, false);

                // calculerLesCotesDuMatch catches its own exceptions, so one failing match does
                // not stop the loop or skip the commit.
                for (int j = 0; j < calendriers.Count; j++)
                    calculerLesCotesDuMatch(calendriers[j], Equipes_SVC.RechercherEquipeParId(calendriers[j].EquipeHome), Equipes_SVC.RechercherEquipeParId(calendriers[j].EquipeAway), Competitions_SVC.RechercherCompetitionParId(calendriers[j].IdCompetition));

                // The commit runs only if nothing outside the per-match calls throws, such as the
                // match or competition lookups.
                Connexion_Bdd.CommiterTransaction(trans);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Retourne l'affichage de la cote : + ou -
        /// </summary>
        /// <param name="cote_implicite"></param>
        /// <returns></returns>
        public static String RechercherAffichageCote(double cote_implicite)
        {
            String retour = String.Empty;
            // The stored value is a fraction; scaling by 100 turns it into a percentage. A value
            // of 0.4 becomes 40.
            cote_implicite *= 100;

            // 0 is shown as "-", which also avoids dividing by zero in every format.
            if (cote_implicite != 0)
            {

                // The display format comes from Options_Memoire.Params.TYPE_AFFICHAGE_COTE; any
                // value other than 1 or 2 uses the decimal format.
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_COTE)
                {
                    case 0:
                    default:
                        // Decimal odds: 100 divided by the percentage, rounded to two places. 40
                        // gives 2.5.
                        retour = Math.Round((100 / cote_implicite), 2).ToString(Localisation.CurrentCulture);
                        break;


                    case 2:
                        // The fractional format uses the profit per unit staked over 100. 40 gives
                        // 2.5, and (2.5 - 1) × 100 = 150 gives the pair {150, 100}.
                        int[] ecart = new int[2]
                        {
                            Convert.ToInt32((Math.Round((100 / cote_implicite), 2) - 1) * 100),
                            100
                        };

                        // Conversions_Utils.Simplify is applied to the pair before it is written
                        // as numerator/denominator.
                        ecart = Conversions_Utils.Simplify(ecart);

                        retour = ecart[0] + "/" + ecart[1];
                        break;


                    case 1:
                        // Moneyline format. Above 50 percent the value is negative: 60 gives
                        // -(60/40 × 100) = -150. Below 50 it is positive: 40 gives +(60/40 × 100)
                        // = +150. Exactly 50 gives "+100".
                        if (cote_implicite > 50)
                            retour = "-" + Math.Round(((cote_implicite / (100 - cote_implicite)) * 100)).ToString(Localisation.CurrentCulture);
                        else if (cote_implicite < 50)
                            retour = "+" + Math.Round((((100 - cote_implicite) / cote_implicite) * 100)).ToString(Localisation.CurrentCulture);
                        else
                            retour = "+100";

                        break;
                }
            }
            else
                retour = "-";

            return retour;
        }
    }
}
