/*
 * Places a match on a calendar day and moves or deletes other unplayed matches of its two teams to
 * make room, working from a per-team index of unplayed matches. A constructor fills the index from
 * Calendrier_SVC, and lookups load any missing team on demand. One match object is listed under
 * both its home and away team, so a move or deletion made through it is seen from both sides.
 * DeterminerDateDuMatch checks each team's same day, day before and day after, weighs clashes by
 * competition-phase priority, and then does one of three things: it shifts its own match inside
 * the configured window, moves or deletes the other matches, or falls back to the first forward
 * day that is free or can be cleared. The placed match is then added to the index, so later calls
 * treat its day as taken.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using LibCONSTANTES.Enumerations.BDD;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibSVC.Competitions;
using LibTRANSVERSE.Helper;

namespace LibSVC.Calendriers
{
    /// <summary>
    /// An instance keeps its index across calls, so each match placed by DeterminerDateDuMatch
    /// constrains the ones placed after it. The two windows and the consecutive-days switch are set
    /// only by the constructors.
    /// </summary>
    public class DeterminerDateMatch
    {
        /// <summary>
        /// Key : Id de l'équipe, Value : liste des matchs de l'équipe 
        /// </summary>
        private Dictionary<int, List<CalendrierMatch>> _matchs;
        /// <summary>
        /// Days the match itself may move earlier. After a first pass on the current day, the
        /// search in DeterminerDateDuMatch tries offsets from -_delaiMaxAvant upward. With 2, the
        /// first shifted day tried is two days before, unless that day is not after
        /// Partie_Memoire.DateActuelle.
        /// </summary>
        private int _delaiMaxAvant;
        /// <summary>
        /// Last offset the window search tries. The search stops once the offset exceeds this
        /// value, so with 3 the last candidate is three days after the match's date.
        /// RechercherLaPremiereDateDisponiblePourJouer has no such bound.
        /// </summary>
        private int _delaiMaxApres;
        /// <summary>
        /// When true, DeterminerDateDuMatch ignores the day before and the day after and only
        /// clears same-day clashes, through RechercherLaPremiereDateDisponiblePourJouer.
        /// </summary>
        private bool _peutOnJouer2JoursDeSuite;

        /// <summary>
        /// Indexes the given teams and loads all their unplayed matches in one store call, so a
        /// match between two listed teams ends up as the same object in both lists. A repeated team
        /// id makes Dictionary.Add throw. The exception is logged, no match is loaded, and the
        /// fields already assigned keep their values.
        /// </summary>
        public DeterminerDateMatch(List<int> equipes, int delai_max_avant, int delai_max_apres, bool peutOnJouer2JoursDeSuite)
        {
            try
            {
                _matchs = new Dictionary<int, List<CalendrierMatch>>();
                _delaiMaxApres = delai_max_apres;
                _delaiMaxAvant = delai_max_avant;
                _peutOnJouer2JoursDeSuite = peutOnJouer2JoursDeSuite;
                for (int i = 0; i < equipes.Count; i++)
                {
                    _matchs.Add(equipes[i], new List<CalendrierMatch>());
                }

                List<CalendrierMatch> matchs = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(equipes);
                for (int i = 0; i < matchs.Count; i++)
                {
                    // Only sides already indexed receive the match. A team outside the list is
                    // loaded later, on demand, by EstCeQueLEquipeJoueACetteDate.
                    if (_matchs.ContainsKey(matchs[i].EquipeHome))
                    {
                        _matchs[matchs[i].EquipeHome].Add(matchs[i]);
                    }

                    if(_matchs.ContainsKey(matchs[i].EquipeAway))
                    {
                        _matchs[matchs[i].EquipeAway].Add(matchs[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds the same index from several groups of teams, with one store call per group. Each
        /// team id may appear in only one group. A repeat makes Dictionary.Add throw, the exception
        /// is logged, and the remaining groups are not loaded.
        /// </summary>
        public DeterminerDateMatch(List<List<int>> equipes, int delai_max_avant, int delai_max_apres, bool peutOnJouer2JoursDeSuite)
        {
            try
            {
                _matchs = new Dictionary<int, List<CalendrierMatch>>();
                _delaiMaxApres = delai_max_apres;
                _delaiMaxAvant = delai_max_avant;
                _peutOnJouer2JoursDeSuite = peutOnJouer2JoursDeSuite;

                for (int j = 0; j < equipes.Count; j++)
                {
                    for (int i = 0; i < equipes[j].Count; i++)
                    {
                        _matchs.Add(equipes[j][i], new List<CalendrierMatch>());
                    }

                    // Matches are loaded per group, so a match between teams of two groups comes
                    // back in each group's load and keeps the instance loaded first.
                    List<CalendrierMatch> matchs = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(equipes[j]);
                    for (int i = 0; i < matchs.Count; i++)
                    {
                        CalendrierMatch matchACharger = InstanceDejaChargee(matchs[i]);
                        // The Contains checks stop the shared instance returned by
                        // InstanceDejaChargee from being listed twice under a team when it comes
                        // back in a later group's load.
                        if (_matchs.ContainsKey(matchACharger.EquipeHome) && !_matchs[matchACharger.EquipeHome].Contains(matchACharger))
                        {
                            _matchs[matchACharger.EquipeHome].Add(matchACharger);
                        }

                        if (_matchs.ContainsKey(matchACharger.EquipeAway) && !_matchs[matchACharger.EquipeAway].Contains(matchACharger))
                        {
                            _matchs[matchACharger.EquipeAway].Add(matchACharger);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ajoute un match a la gestion de la recherche de date
        /// </summary>
        /// <param name="cm"></param>
        public void AjouterMatch(CalendrierMatch cm)
        {
            // Creating a list here means EstCeQueLEquipeJoueACetteDate will never load that team
            // from the store afterwards. Its list holds only what this class adds to it. cm is
            // appended without checking whether it is already listed.
            if (!_matchs.ContainsKey(cm.EquipeHome))
            {
                _matchs.Add(cm.EquipeHome, new List<CalendrierMatch>());
            }

            if(!_matchs.ContainsKey(cm.EquipeAway))
            {
                _matchs.Add(cm.EquipeAway, new List<CalendrierMatch>());
            }

            _matchs[cm.EquipeHome].Add(cm);
            _matchs[cm.EquipeAway].Add(cm);
        }

        /// <summary>
        /// Determine la future date du matchs
        /// </summary>
        /// <param name="cm"></param>
        public void DeterminerDateDuMatch(CalendrierMatch cm)
        {
            // Works on cm in place. Its DateDuMatch may be shifted, other matches may be moved or
            // deleted through Calendrier_SVC with cm as the cause, and cm is then indexed by
            // AjouterMatch. An exception anywhere is logged, and cm is then left out of the index.
            try
            {
                // Vérifie s'il existe des matchs déjà joués avec une priorité supérieure
                byte priorite_max = RechercherLaPrioriteDumatch(cm);
                // priorite_max is cm's own priority and stays fixed for the whole call. A clash or
                // neighbour may be moved aside only when its priority is not above this value.
                if (!_peutOnJouer2JoursDeSuite)
                {
                    DateTime dateMatchVeille = cm.DateDuMatch.AddDays(-1);
                    DateTime dateMatchLendemain = cm.DateDuMatch.AddDays(1);
                    CalendrierMatch matchAujoueHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, cm.DateDuMatch);
                    CalendrierMatch matchAujoueAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, cm.DateDuMatch);
                    CalendrierMatch matchVeilleHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, dateMatchVeille);
                    CalendrierMatch matchLendemainHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, dateMatchLendemain);
                    CalendrierMatch matchVeilleAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, dateMatchVeille);
                    CalendrierMatch matchLendemainAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, dateMatchLendemain);

                    // Si au moins un match non jouée, doit être décalée ...
                    if (matchLendemainAway != null
                        || matchLendemainHome != null
                        || matchVeilleAway != null
                        || matchVeilleHome != null
                        || matchAujoueAway != null
                        || matchAujoueHome != null)
                    {
                        // Sinon on vérifie si les matchasupprimer peuvent être décalés hors compétition type championnat
                        if (matchAujoueAway == null
                        && matchAujoueHome == null)
                        {
                            // Only neighbours clash here, so the code looks for a day whose
                            // neighbours can all be moved. The offset starts one below
                            // -_delaiMaxAvant, so the first pass tests the current day without
                            // shifting cm. Then -_delaiMaxAvant up to _delaiMaxApres are tried.
                            // With windows 2 and 3 and a far-future date the order is: current
                            // day, -2, -1, +1, +2, +3.
                            bool dateTrouve = false;
                            int delai_decalage = -_delaiMaxAvant - 1;
                            while (!dateTrouve
                                && delai_decalage <= _delaiMaxApres)
                            {
                                // A candidate day with a same-day clash fails outright. Otherwise
                                // each neighbour is tested in turn, and the first one whose
                                // priority exceeds priorite_max ends the chain, because each later
                                // test runs only while the flag is still true.
                                bool tousLesMatchsAwayEtHomePeuvetEtreDecales = matchAujoueHome == null && matchAujoueAway == null;
                                // This flag is cleared by TesterSiLeMatchPeutEtreDecale when a
                                // neighbour has a non-championship match one or two days around
                                // it. The choice of day here rests on the other flag alone.
                                bool tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement = true;
                                TesterSiLeMatchPeutEtreDecale(
                                    matchVeilleHome,
                                    priorite_max,
                                    -1,
                                    -2,
                                    ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                    ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                    );

                                if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                    TesterSiLeMatchPeutEtreDecale(
                                        matchVeilleAway,
                                        priorite_max,
                                        -1,
                                        -2,
                                        ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                        ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                        );

                                if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                    TesterSiLeMatchPeutEtreDecale(
                                        matchLendemainHome,
                                        priorite_max,
                                        1,
                                        2,
                                        ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                        ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                        );

                                if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                    TesterSiLeMatchPeutEtreDecale(
                                        matchLendemainAway,
                                        priorite_max,
                                        1,
                                        2,
                                        ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                        ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                        );

                                if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                {
                                    // A day found after the first pass becomes the match's date
                                    // before its neighbours are moved.
                                    if (delai_decalage >= -_delaiMaxAvant)
                                    {
                                        cm.DateDuMatch = cm.DateDuMatch.AddDays(delai_decalage);
                                    }

                                    // The neighbours passed here are those of the chosen day,
                                    // because the probes are redone at each shift. Each one goes
                                    // through DecalerUnMatch.
                                    DecalerLesMatchsVoisins(cm, matchVeilleHome, matchVeilleAway, matchLendemainHome, matchLendemainAway);

                                    dateTrouve = true;
                                    // The match already holds the day found, so the offset is
                                    // reset to 0 before it is applied.
                                    delai_decalage = 0;
                                }
                                else
                                {
                                    // Offset 0 is skipped because the first pass already covered
                                    // the current day. Days not after Partie_Memoire.DateActuelle
                                    // are skipped, so cm never lands on or before it. Example:
                                    // with a date one day after DateActuelle and offset -2, -2 and
                                    // -1 fall on or before DateActuelle and 0 is skipped, so the
                                    // next candidate is +1.
                                    delai_decalage += 1;
                                    while (delai_decalage == 0 || cm.DateDuMatch.AddDays(delai_decalage) <= Partie_Memoire.DateActuelle)
                                    {
                                        delai_decalage += 1;
                                    }
                                    // The same-day, day-before and day-after probes follow the
                                    // shifted candidate day.
                                    dateMatchVeille = cm.DateDuMatch.AddDays(delai_decalage - 1);
                                    dateMatchLendemain = cm.DateDuMatch.AddDays(delai_decalage + 1);
                                    matchAujoueHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, cm.DateDuMatch.AddDays(delai_decalage));
                                    matchAujoueAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, cm.DateDuMatch.AddDays(delai_decalage));
                                    matchVeilleHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, dateMatchVeille);
                                    matchLendemainHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, dateMatchLendemain);
                                    matchVeilleAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, dateMatchVeille);
                                    matchLendemainAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, dateMatchLendemain);
                                }
                            }

                            // When no day inside the window works, cm keeps its current date and
                            // no neighbour is moved. cm is still indexed next to the matches that
                            // clash with it.
                            if(!dateTrouve)
                            {
                                delai_decalage = 0;
                            }

                            cm.DateDuMatch = cm.DateDuMatch.AddDays(delai_decalage);
                        }
                        else
                        {
                            // At least one team already plays on cm's day. The same-day matches
                            // are tested against the days two and three after them, and the
                            // neighbours as before. priorite_max_du_jour collects the highest
                            // priority among the same-day clashes, where a match without a
                            // competition counts as 0.
                            byte priorite_max_du_jour = 0;
                            byte priorite_du_match = 0;
                            bool tousLesMatchsAwayEtHomePeuvetEtreDecales = true;
                            bool tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement = true;
                            TesterSiLeMatchPeutEtreDecale(
                                matchAujoueHome,
                                priorite_max,
                                2,
                                3,
                                ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                );

                            if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                TesterSiLeMatchPeutEtreDecale(
                                    matchAujoueAway,
                                    priorite_max,
                                    2,
                                    3,
                                    ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                    ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                    );

                            if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                TesterSiLeMatchPeutEtreDecale(matchVeilleHome, priorite_max, -1, -2, ref tousLesMatchsAwayEtHomePeuvetEtreDecales, ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement);

                            if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                TesterSiLeMatchPeutEtreDecale(matchVeilleAway, priorite_max, -1, -2, ref tousLesMatchsAwayEtHomePeuvetEtreDecales, ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement);

                            if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                TesterSiLeMatchPeutEtreDecale(matchLendemainHome, priorite_max, 1, 2, ref tousLesMatchsAwayEtHomePeuvetEtreDecales, ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement);

                            if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                TesterSiLeMatchPeutEtreDecale(matchLendemainAway, priorite_max, 1, 2, ref tousLesMatchsAwayEtHomePeuvetEtreDecales, ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement);

                            if (matchAujoueHome != null)
                            {
                                priorite_du_match = RechercherLaPrioriteDumatch(matchAujoueHome);
                                if (priorite_du_match > priorite_max_du_jour)
                                {
                                    priorite_max_du_jour = priorite_du_match;
                                }
                            }

                            if (matchAujoueAway != null)
                            {
                                priorite_du_match = RechercherLaPrioriteDumatch(matchAujoueAway);
                                if (priorite_du_match > priorite_max_du_jour)
                                {
                                    priorite_max_du_jour = priorite_du_match;
                                }
                            }

                            // The match yields only when a same-day clash has at least its own
                            // priority, or when one of those clashes or neighbours outranks the
                            // priority found at the start; otherwise the same-day matches and the
                            // neighbours are moved aside.
                            if (priorite_max_du_jour >= RechercherLaPrioriteDumatch(cm) || !tousLesMatchsAwayEtHomePeuvetEtreDecales)
                            {
                                // cm gives way here. Example: cm has priority 2 and the home
                                // team's same-day match also has 2; since 2 >= 2, cm is moved, not
                                // the other match. The window search is the same as in the
                                // neighbours-only branch, and any day with its own same-day clash
                                // fails.
                                bool dateTrouve = false;
                                int delai_decalage = -_delaiMaxAvant - 1;
                                while (!dateTrouve
                                    && delai_decalage <= _delaiMaxApres)
                                {
                                    tousLesMatchsAwayEtHomePeuvetEtreDecales = matchAujoueHome == null && matchAujoueAway == null;
                                    tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement = true;
                                    TesterSiLeMatchPeutEtreDecale(
                                        matchVeilleHome,
                                        priorite_max,
                                        -1,
                                        -2,
                                        ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                        ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                        );

                                    if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                        TesterSiLeMatchPeutEtreDecale(
                                            matchVeilleAway,
                                            priorite_max,
                                            -1,
                                            -2,
                                            ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                            ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                            );

                                    if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                        TesterSiLeMatchPeutEtreDecale(
                                            matchLendemainHome,
                                            priorite_max,
                                            1,
                                            2,
                                            ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                            ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                            );

                                    if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                        TesterSiLeMatchPeutEtreDecale(
                                            matchLendemainAway,
                                            priorite_max,
                                            1,
                                            2,
                                            ref tousLesMatchsAwayEtHomePeuvetEtreDecales,
                                            ref tousLesMatchsAwayEtHomePeuvetEtreDecalesFacilement
                                            );

                                    if (tousLesMatchsAwayEtHomePeuvetEtreDecales)
                                    {
                                        if (delai_decalage >= -_delaiMaxAvant)
                                        {
                                            cm.DateDuMatch = cm.DateDuMatch.AddDays(delai_decalage);
                                        }

                                        DecalerLesMatchsVoisins(cm, matchVeilleHome, matchVeilleAway, matchLendemainHome, matchLendemainAway);

                                        dateTrouve = true;
                                        delai_decalage = 0;
                                    }
                                    else
                                    {
                                        delai_decalage += 1;
                                        while (delai_decalage == 0 || cm.DateDuMatch.AddDays(delai_decalage) <= Partie_Memoire.DateActuelle)
                                        {
                                            delai_decalage += 1;
                                        }
                                        dateMatchVeille = cm.DateDuMatch.AddDays(delai_decalage - 1);
                                        dateMatchLendemain = cm.DateDuMatch.AddDays(delai_decalage + 1);
                                        matchAujoueHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, cm.DateDuMatch.AddDays(delai_decalage));
                                        matchAujoueAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, cm.DateDuMatch.AddDays(delai_decalage));
                                        matchVeilleHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, dateMatchVeille);
                                        matchLendemainHome = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, dateMatchLendemain);
                                        matchVeilleAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, dateMatchVeille);
                                        matchLendemainAway = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, dateMatchLendemain);
                                    }
                                }

                                // Outside the window, the fallback scans forward from cm's date
                                // with no bound and checks only same-day clashes, not neighbours.
                                // On the first day whose clashes are all championship matches, it
                                // deletes them.
                                if (!dateTrouve)
                                {
                                    cm.DateDuMatch = RechercherLaPremiereDateDisponiblePourJouer(cm);
                                }
                                else
                                {
                                    cm.DateDuMatch = cm.DateDuMatch.AddDays(delai_decalage);
                                }
                            }
                            else
                            {
                                // cm takes the day. Example: cm has priority 4, and the away
                                // team's same-day cup match has 1 with every neighbour at most 4.
                                // The cup match is moved from day D to D+2 or later, and cm's date
                                // stays unchanged.
                                if (matchAujoueHome != null)
                                {
                                    DecalerUnMatch(matchAujoueHome, 2, cm);
                                }

                                if (matchAujoueAway != null)
                                {
                                    DecalerUnMatch(matchAujoueAway, 2, cm);
                                }

                                // These neighbours are those of cm's unchanged day.
                                DecalerLesMatchsVoisins(cm, matchVeilleHome, matchVeilleAway, matchLendemainHome, matchLendemainAway);
                            }
                        }
                    }
                }
                else
                {
                    // Consecutive days are allowed, so only same-day clashes matter. The fallback
                    // returns cm's own date when no other match of either team falls on it.
                    cm.DateDuMatch = RechercherLaPremiereDateDisponiblePourJouer(cm);
                }
                // The moves and deletions above all ran before cm is indexed. For this reason
                // DecalerUnMatch keeps moved matches off cm's day by an explicit date comparison
                // rather than through the index.
                AjouterMatch(cm);
            }
            catch(Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        /// <summary>
        /// Returns the first day, from cm's current date forward, on which neither team has another
        /// match, or on which every such match is a championship match; those matches are deleted
        /// with cm as the cause. cm's DateDuMatch is not changed here, so callers assign the
        /// result. The starting day is accepted without the Partie_Memoire.DateActuelle check that
        /// applies to later days.
        /// </summary>
        private DateTime RechercherLaPremiereDateDisponiblePourJouer(CalendrierMatch cm)
        {
            int delai_decalage = 0;

            bool _delaiMaxAvant50Atteint = false;

            DateTime dateTourne = cm.DateDuMatch;

            CalendrierMatch matchAujoueHome50 = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, cm.DateDuMatch);

            CalendrierMatch matchAujoueAway50 = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, cm.DateDuMatch);

            while (!_delaiMaxAvant50Atteint)
            {
                int _nbSupprimables = 0;

                int _nbDeMatchs = 0;
                if(matchAujoueHome50 != null)
                {
                    // A probe that finds cm itself (same IdMatch) is cleared and counts as no
                    // clash, since cm may already be in the index.
                    if (matchAujoueHome50.IdMatch == cm.IdMatch)
                    {
                        matchAujoueHome50 = null;
                    }
                    else
                    {
                        _nbDeMatchs++;
                        if (EstCeQueLeMatchEstSupprimable(matchAujoueHome50))
                        {
                            _nbSupprimables++;
                        }
                    }
                }

                if(matchAujoueAway50 != null)
                {
                    if (matchAujoueAway50.IdMatch == cm.IdMatch)
                    {
                        matchAujoueAway50 = null;
                    }
                    else
                    {
                        _nbDeMatchs++;
                        if (EstCeQueLeMatchEstSupprimable(matchAujoueAway50))
                        {
                            _nbSupprimables++;
                        }
                    }
                }
                
                // Example: the home team has a cup match on D and the away team a championship
                // match. That gives 2 clashes, 1 deletable, so D is skipped and the next eligible
                // day is probed. If that day holds only a championship match, the match is deleted
                // and the day is returned.
                if(_nbDeMatchs == 0)
                {
                    _delaiMaxAvant50Atteint = true;
                }
                else if(_nbDeMatchs == _nbSupprimables)
                {
                    if(matchAujoueHome50 != null)
                    {
                        SupprimerUnMatch(matchAujoueHome50, cm);
                    }

                    if(matchAujoueAway50 != null)
                    {
                        SupprimerUnMatch(matchAujoueAway50, cm);
                    }
                    _delaiMaxAvant50Atteint = true;
                }
                else
                {
                    // Offsets only go forward. The first step skips 0, and days not after
                    // Partie_Memoire.DateActuelle are passed over.
                    delai_decalage += 1;
                    while(delai_decalage == 0 || cm.DateDuMatch.AddDays(delai_decalage) <= Partie_Memoire.DateActuelle)
                    {
                        delai_decalage += 1;
                    }

                    if (!_delaiMaxAvant50Atteint)
                    {

                        dateTourne = cm.DateDuMatch.AddDays(delai_decalage);

                        matchAujoueHome50 = EstCeQueLEquipeJoueACetteDate(cm.EquipeHome, dateTourne);

                        matchAujoueAway50 = EstCeQueLEquipeJoueACetteDate(cm.EquipeAway, dateTourne);
                    }
                }
                
            }

            return dateTourne;
        }

        /// <summary>
        /// Moves match to a day starting nb_jours_a_tester days from its own date, or deletes it if
        /// it is a championship match. A candidate is accepted when neither of match's teams has
        /// another match on that day, the day before or the day after, and the day is after
        /// Partie_Memoire.DateActuelle. The chosen date goes to Calendrier_SVC.DecalerUnMatch with
        /// cm as the cause.
        /// </summary>
        private void DecalerUnMatch(CalendrierMatch match, int nb_jours_a_tester, CalendrierMatch cm)
        {
            // S'il s'agit d'un match de competition type championnat alors je le supprime
            if(EstCeQueLeMatchEstSupprimable(match))
            {
                SupprimerUnMatch(match, cm);
                return;
            }

            // Offsets up to 14 are tried directly. Reaching 15 switches to
            // RechercherLaPremiereDateDisponiblePourJouer, which checks only the same day and may
            // delete championship matches of match's teams, naming match as their cause.
            int delai_max_de_decalage_match_sans_decalage_de_delai = 15;

            DateTime dt_LoadData = match.DateDuMatch.AddDays(nb_jours_a_tester);

            // Entries with match's own IdMatch are ignored, so match at its current date does not
            // block a nearby candidate. For example, with offset -1 the day after the candidate is
            // match's current day.
            while (!(
                (EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester)) == null || EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester)).IdMatch == match.IdMatch)
                &&
                (EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester + 1)) == null || EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester + 1)).IdMatch == match.IdMatch)
                &&
                (EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester)) == null || EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester)).IdMatch == match.IdMatch)
                && 
                (EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester + 1)) == null || EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester + 1)).IdMatch == match.IdMatch)
                && (EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester - 1)) == null || EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(nb_jours_a_tester - 1)).IdMatch == match.IdMatch)
                && (EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester - 1)) == null || EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(nb_jours_a_tester - 1)).IdMatch == match.IdMatch)
                && match.DateDuMatch.AddDays(nb_jours_a_tester) > Partie_Memoire.DateActuelle
            )
            && nb_jours_a_tester < delai_max_de_decalage_match_sans_decalage_de_delai)
            {
                nb_jours_a_tester += 1;
                // From -1 the next step lands on 0, which is match's current day and is skipped. A
                // day-before neighbour therefore tries one day earlier, then +1, +2 and onward.
                if (nb_jours_a_tester == 0)
                {
                    nb_jours_a_tester += 1;
                }

                dt_LoadData = match.DateDuMatch.AddDays(nb_jours_a_tester);

                // A candidate may not fall on cm's day. Example: match on D-1 and cm on D. Offset
                // -1 (D-2) fails; +1 would give D, so the offset jumps to +3 (D+2), skipping the
                // day after cm as well.
                if (dt_LoadData.Day == cm.DateDuMatch.Day && dt_LoadData.Month == cm.DateDuMatch.Month && dt_LoadData.Year == cm.DateDuMatch.Year)
                {
                    nb_jours_a_tester = nb_jours_a_tester + 2;
                    dt_LoadData = match.DateDuMatch.AddDays(nb_jours_a_tester);
                }
            }

            // This is also reached when the jump past cm's day lifts the offset beyond 14. A
            // candidate at offset 15 or more is never used directly.
            if (nb_jours_a_tester >= delai_max_de_decalage_match_sans_decalage_de_delai)
            {
                dt_LoadData = RechercherLaPremiereDateDisponiblePourJouer(match);
            }

            Calendrier_SVC.DecalerUnMatch(match, dt_LoadData, cm);
        }

        /// <summary>
        /// Updates the two flags that DeterminerDateDuMatch threads through a chain of calls. A
        /// null match changes nothing. A match whose priority exceeds priorite clears the first
        /// flag and stops. Otherwise the second flag is cleared when either team of match has a
        /// non-championship match jour_test or jour_test_2 days from match's date. Neither flag is
        /// ever set back to true here; callers reset them.
        /// </summary>
        private void TesterSiLeMatchPeutEtreDecale(
            CalendrierMatch match,
            byte priorite,
            int jour_test,
            int jour_test_2,
            ref bool tousLesMatchsPeuventEtreDecales,
            ref bool tousLesMatchsPeuventEtreDecalesFacilement
            )
        {
            if (match != null)
            {
                // Equal priority does not block, and a match without a competition has priority 0,
                // so it never blocks. Example: with priorite 3, a match at 3 may move and one at 4
                // may not.
                if (RechercherLaPrioriteDumatch(match) > priorite)
                {
                    tousLesMatchsPeuventEtreDecales = false;
                    return;
                }

                CalendrierMatch matchVeille50 = null;

                // Probes run in this order: home at jour_test, home at jour_test_2, away at
                // jour_test, away at jour_test_2. If every probe is empty or a championship match,
                // the method returns without touching either flag.
                matchVeille50 = EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(jour_test));

                if (matchVeille50 == null || EstCeQueLeMatchEstSupprimable(matchVeille50))
                {
                    matchVeille50 = EstCeQueLEquipeJoueACetteDate(match.EquipeHome, match.DateDuMatch.AddDays(jour_test_2));

                    if (matchVeille50 == null || EstCeQueLeMatchEstSupprimable(matchVeille50))
                    {
                        matchVeille50 = EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(jour_test));
                        if (matchVeille50 == null || EstCeQueLeMatchEstSupprimable(matchVeille50))
                        {
                            matchVeille50 = EstCeQueLEquipeJoueACetteDate(match.EquipeAway, match.DateDuMatch.AddDays(jour_test_2));
                            if (matchVeille50 == null || EstCeQueLeMatchEstSupprimable(matchVeille50))
                            {
                                return;
                            }
                        }
                    }
                }

                tousLesMatchsPeuventEtreDecalesFacilement = false;
            }
        }
        /// <summary>
        /// The neighbours found the day before are moved one day earlier, those of the day after
        /// one day later.
        /// </summary>
        private void DecalerLesMatchsVoisins(CalendrierMatch cm, CalendrierMatch matchVeilleHome, CalendrierMatch matchVeilleAway, CalendrierMatch matchLendemainHome, CalendrierMatch matchLendemainAway)
        {
            // Each call goes through DecalerUnMatch, so a championship neighbour is deleted rather
            // than moved, and cm is passed to Calendrier_SVC as the cause of every change.
            if (matchVeilleHome != null)
            {
                DecalerUnMatch(matchVeilleHome, -1, cm);
            }

            if (matchVeilleAway != null)
            {
                DecalerUnMatch(matchVeilleAway, -1, cm);
            }

            if (matchLendemainHome != null)
            {
                DecalerUnMatch(matchLendemainHome, 1, cm);
            }

            if (matchLendemainAway != null)
            {
                DecalerUnMatch(matchLendemainAway, 1, cm);
            }
        }

        /// <summary>
        /// The instance of this match already indexed under another team, or the match itself, so
        /// a moved or deleted match is seen by both teams.
        /// </summary>
        private CalendrierMatch InstanceDejaChargee(CalendrierMatch match)
        {
            // Scans every indexed list in turn, so the cost grows with the whole index. Without a
            // hit, the given instance is returned and becomes the shared one once indexed.
            return _matchs.Values.SelectMany(l => l).FirstOrDefault(u => u.IdMatch == match.IdMatch) ?? match;
        }

        /// <summary>
        /// The priority is the PrioriteDesMatchs of the match's phase in its competition's rules,
        /// looked up through Competitions_SVC on each call. IdCompetition 0 or below gives 0, the
        /// lowest byte value. Throughout this class a higher number outranks a lower one.
        /// </summary>
        private byte RechercherLaPrioriteDumatch(CalendrierMatch match)
        {
            if(match.IdCompetition > 0)
            return Competitions_SVC.RechercherCompetitionParId(match.IdCompetition).Regles.RechercherPhaseDepuisId(match.IdPhase).PrioriteDesMatchs;
            else
            {
                return 0;
            }
                
        }

        /// <summary>
        /// Supprime un match futur
        /// </summary>
        /// <param name="match"></param>
        /// <param name="matchQuiCauseLaSuppression"></param>
        private void SupprimerUnMatch(CalendrierMatch match, CalendrierMatch matchQuiCauseLaSuppression)
        {
            // match is dropped from both teams' lists before the store call, so the index no
            // longer sees it even if Calendrier_SVC throws. That exception is logged, not
            // rethrown.
            try
            {
                if (_matchs.ContainsKey(match.EquipeHome))
                {
                    _matchs[match.EquipeHome].Remove(match);
                }

                if (_matchs.ContainsKey(match.EquipeAway))
                {
                    _matchs[match.EquipeAway].Remove(match);
                }

                Calendrier_SVC.SupprimerUnMatch(match, matchQuiCauseLaSuppression);
            }
            catch(Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Championship matches are the ones this class deletes instead of moving, both when they
        /// block a day and when DecalerUnMatch is asked to move one.
        /// </summary>
        private bool EstCeQueLeMatchEstSupprimable(CalendrierMatch match)
        {
            return match.Type_competition == (byte)Enumere_TypeCompetition.Championnat;
        }

        /// <summary>
        /// Counts the non-null entries that are not championship matches and sets each championship
        /// entry to null, changing the caller's list in place. Example: [cup, null, championship]
        /// returns 1 and leaves [cup, null, null].
        /// </summary>
        private int CompterLesMatchsADecaler(List<CalendrierMatch> matchs)
        {
            int nbMatch = 0;
            for (int i = 0; i < matchs.Count; i++)
            {
                if (matchs[i] != null)
                {
                    if (EstCeQueLeMatchEstSupprimable(matchs[i]))
                    {
                        matchs[i] = null;
                    }
                    else
                    {
                        nbMatch++;
                    }
                }
            }
            return nbMatch;
        }

        /// <summary>
        /// Teams not yet indexed are loaded on demand from the unplayed-match store, reusing the
        /// instances already indexed so a moved or deleted match is seen by both teams. Matching is by
        /// calendar day only, and when several matches fall on that day the first in list order is
        /// returned.
        /// </summary>
        private CalendrierMatch EstCeQueLEquipeJoueACetteDate(int id_equipe, DateTime date_a_chercher)
        {
            // An empty store result is still cached as an empty list, so the store is asked at
            // most once per team. After that, the team's list changes only through this class.
            if (!_matchs.ContainsKey(id_equipe))
            {
                _matchs.Add(id_equipe, Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int>() { id_equipe }).Select(InstanceDejaChargee).ToList());
            }

            // Null means the team has nothing indexed that day, and callers treat it as a free
            // day.
            return _matchs[id_equipe].Where(u => u.DateDuMatch.Day == date_a_chercher.Day && u.DateDuMatch.Month == date_a_chercher.Month && u.DateDuMatch.Year == date_a_chercher.Year).FirstOrDefault();
        }
    }
}
