/*
 * Schedules and settles the knockout rounds of an international competition phase.
 * CreerCalendrierPhase decides whether the phase runs this season and hands off to
 * CreerCalendrierTourSuivant. That method builds either the first round (CreerPremierTour) or a
 * later round (CreerTourSuivant) from the CompetitionBracket rows in _listeBrackets, and generates
 * default brackets when none exist for the round. Each round pairs teams and persists one match
 * per leg, links each match to its bracket slot, and schedules VerifierPlayoff checks plus a
 * FinPhase or FinTourPhase event the day after the round's last match.
 * RetournerLeClassementFinalDeLaPhase later reads the stored results back from the final downward
 * to append a final ranking. Every catch block logs through Monitoring without rethrowing, so
 * matches and events persisted before a failure stay in place.
 */
using LibBDD;
using LibCONSTANTES.Calendriers;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using LibSVC.Outils;
namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Knockout phase for competitions handled as CompetitionInternationale: the cast in
    /// CreerCalendrierPhase and RechercherLesEquipesQualifieesPourLaCompetition requires that type.
    /// </summary>
    public class PhasePlayoffsInternational : PhasePlayoffs
    {
        /// <summary>
        /// Builds the phase from a database row; all column reading is left to the PhasePlayoffs
        /// base constructor.
        /// </summary>
        public PhasePlayoffsInternational(SQLiteDataReader r) : 
                base(r)
        {
        }

        /// <summary>
        /// Creates every leg of the phase's opening round. It also qualifies the entrants when this
        /// is the competition's first phase, schedules the check and end-of-round events, and
        /// releases previous-phase teams that did not make the bracket.
        /// </summary>
        private void CreerPremierTour(Competition competition)
        {
            // Tracks the latest match date of the round; it starts at DateTime's minimum so the
            // first match always replaces it.
            DateTime t_DateFin;
            t_DateFin = default(DateTime);
            try
            {
                int t_IdCompetition = competition.Id;
                short t_Annee = Calculs.GetAnneeDebut();
                PhaseCompetition t_LaPhasePrecedente = null;
                List<int> t_ListeEquipesQualifiees = new List<int>();
                // Kept alongside _nombreEquipesTotal, but the bracket lookup and default
                // generation below read NombreEquipesTotal and _nombreEquipesTotal directly.
                int t_NbEquipes = _nombreEquipesTotal;
                // Legs per tie; replaced by _nombreMatchsFinale when the round turns out to be a
                // single-tie final.
                int t_NbMatchs = _nombreMatchs;
                DateTime t_LaDate = RechercherDateDebutPhase(competition);
                // A later phase draws its entrants from the phase just before it, so the qualified
                // list stays empty and teams are resolved through the brackets instead.
                if (_ordre > 0)
                {
                    t_LaPhasePrecedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                }
                else
                {
                    // First phase only: the entrant list is computed here (host nation first, see
                    // RechercherLesEquipesQualifieesPourLaCompetition), registered as qualified
                    // for the year, and given their objectives dated at the phase start.
                    t_ListeEquipesQualifiees = RechercherLesEquipesQualifieesPourLaCompetition(competition);
                    LibSVC.Competitions.Nationales.CompetitionsNationales_SVC.QualifierLesEquipesPourUneCompetition(competition.Id, t_Annee, t_ListeEquipesQualifiees);
                    InsererLesObjectifsDesEquipes(competition, t_ListeEquipesQualifiees, t_LaDate);
                }
                // Random distribution shuffles the entrant list in place before brackets map
                // positions to teams, so the bracket slots pick different teams each time.
                if (TypeRepartition == TypesConfigPhase.Aleatoire)
                {
                    Listes_SVC.Shuffle<int>(t_ListeEquipesQualifiees);
                }
                int t_Ind = 0;
                // Finds the round the phase starts in for t_NbEquipes entrants, then keeps only
                // the configured brackets of that round.
                byte t_TourArretPhase = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, 0, t_NbEquipes);
                List<CompetitionBracket> t_ListeBrackets = _listeBrackets.Where(u => u.Tour == t_TourArretPhase).ToList();
                if (t_ListeBrackets == null || t_ListeBrackets.Count == 0)
                {
                    // No configured brackets for that round: default first-round brackets are
                    // generated for the phase from the previous phase and the total team count.
                    t_ListeBrackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, t_TourArretPhase, this, t_LaPhasePrecedente, NombreEquipesTotal);
                }
                // Match count is the highest IndexMatch plus one, so brackets with indexes 0 to 7
                // give 8 ties; it relies on the list being non-empty at this point.
                int t_NbMatchsPhase = t_ListeBrackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                // Collects every team actually placed in a tie; DisqualifierLesEquipesEliminees
                // uses it at the end.
                List<int> t_Temp = new List<int>();
                // The round is re-read from the brackets themselves, so generated brackets decide
                // the tour number used in every match and event below.
                t_TourArretPhase = t_ListeBrackets[0].Tour;
                int t_EstUneFinale = 0;
                // A round with a single tie is the final: it uses the final's number of legs and
                // flags the closing event as a final.
                if (t_NbMatchsPhase == 1)
                {
                    t_NbMatchs = _nombreMatchsFinale;
                    t_EstUneFinale = 1;
                }
                DeterminerDateMatch t_DeterminerDate = new DeterminerDateMatch(t_ListeEquipesQualifiees, -3, 7, (_ecartMatchs <= 1));
                while (t_Ind < t_NbMatchsPhase)
                {
                    // A tie is the pair of brackets sharing IndexMatch, ordered by Id so the first
                    // bracket always gives team one; any index without exactly two brackets is
                    // skipped without creating matches.
                    List<CompetitionBracket> t_Matchup = t_ListeBrackets.Where(u => u.IndexMatch == t_Ind).OrderBy(u => u.Id).ToList<CompetitionBracket>();
                    if (t_Matchup != null && t_Matchup.Count == 2)
                    {
                        DateTime t_DateMatch = t_LaDate;
                        // Each bracket names its team either by position in the qualified list or
                        // by its result in the previous phase; both lookups go through Phases_SVC
                        // with the same inputs.
                        int t_IdEquipeUn = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, t_Matchup[0], t_LaPhasePrecedente, t_Annee, t_ListeEquipesQualifiees);
                        int t_IdEquipeDeux = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, t_Matchup[1], t_LaPhasePrecedente, t_Annee, t_ListeEquipesQualifiees);
                        t_Temp.Add(t_IdEquipeUn);
                        t_Temp.Add(t_IdEquipeDeux);
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, t_IdEquipeUn);
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, t_IdEquipeDeux);
                        int t_IdConference = t_Matchup[0].IdConference;
                        byte t_IdGroupe = t_Matchup[0].IdGroupe;
                        // Defaults 1 and 2 make team one host the first leg when the teams do not
                        // come from a previous phase's result.
                        int t_ClassementUn = 1;
                        int t_ClassementDeux = 2;
                        // For teams coming from a finished phase, or as winner or loser of a
                        // previous tie, the real previous-phase rankings decide who hosts.
                        if (t_Matchup[0].TypeProvenanceEquipes == TypesOrigineEquipesMatchsCompetition.Terminer || t_Matchup[0].TypeProvenanceEquipes == TypesOrigineEquipesMatchsCompetition.Winner || t_Matchup[0].TypeProvenanceEquipes == TypesOrigineEquipesMatchsCompetition.Loser)
                        {
                            t_ClassementUn = Classements_SVC.RechercherClassementEquipe(t_LaPhasePrecedente, t_IdEquipeUn, t_Annee);
                            t_ClassementDeux = Classements_SVC.RechercherClassementEquipe(t_LaPhasePrecedente, t_IdEquipeDeux, t_Annee);
                        }
                        int t_IdEquipeHome = 0;
                        int t_IdEquipeHomeRetour = 0;
                        int t_IdEquipeAway = 0;
                        int t_IdEquipeAwayRetour = 0;
                        // The better-ranked team (lower number) hosts the first leg and every odd
                        // leg; on equal rankings team two hosts. Example: rankings 3 and 5 put
                        // team one at home in legs 1 and 3 and away in leg 2.
                        if (t_ClassementUn < t_ClassementDeux)
                        {
                            t_IdEquipeAway = t_IdEquipeDeux;
                            t_IdEquipeHomeRetour = t_IdEquipeDeux;
                            t_IdEquipeAwayRetour = t_IdEquipeUn;
                            t_IdEquipeHome = t_IdEquipeUn;
                        }
                        else
                        {
                            t_IdEquipeAway = t_IdEquipeUn;
                            t_IdEquipeHomeRetour = t_IdEquipeUn;
                            t_IdEquipeAwayRetour = t_IdEquipeDeux;
                            t_IdEquipeHome = t_IdEquipeDeux;
                        }
                        // One match per leg. With 2 legs the teams swap home and away once; with 3
                        // the first-leg host also hosts the decider.
                        for (int io = 1; io <= t_NbMatchs; io++)
                        {
                            int t_HomeCalc = t_IdEquipeHome;
                            int t_AwayCalc = t_IdEquipeAway;
                            if (io % 2 == 0)
                            {
                                t_HomeCalc = t_IdEquipeHomeRetour;
                                t_AwayCalc = t_IdEquipeAwayRetour;
                            }
                            // Moves the candidate date forward one day at a time until its weekday
                            // equals the day RechercherLeJourAuquelSeDisputeLeMatch gives for this
                            // leg and round.
                            for (; t_DateMatch.DayOfWeek != RechercherLeJourAuquelSeDisputeLeMatch(io, 0, 0, t_TourArretPhase, t_DateMatch.DayOfWeek); t_DateMatch = t_DateMatch.AddDays(1))
                            {
                            }
                            CalendrierMatch t_GenerationMatch = new CalendrierMatch(t_IdCompetition, t_HomeCalc, t_AwayCalc, 0, t_DateMatch, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, (int)t_TourArretPhase, 0, _id, t_IdGroupe);
                            // DeterminerDateDuMatch may set a different DateDuMatch on the match,
                            // so the end date and the check event below read DateDuMatch and not
                            // t_DateMatch.
                            t_DeterminerDate.DeterminerDateDuMatch(t_GenerationMatch);
                            if (t_DateFin.CompareTo(t_GenerationMatch.DateDuMatch) < 0)
                            {
                                t_DateFin = t_GenerationMatch.DateDuMatch;
                            }
                            // The match id is read only after PersisterUnMatch has run; the
                            // bracket correspondence row and the VerifierPlayoff event are both
                            // keyed on it.
                            LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(t_GenerationMatch);
                            int t_IdMatch = t_GenerationMatch.IdMatch;
                            // Records which leg (io), which tie (t_Ind), round, year, conference,
                            // group and phase the match belongs to;
                            // RetournerLeClassementFinalDeLaPhase later queries results through
                            // these rows.
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(t_IdCompetition, t_IdMatch, (byte)io, (byte)t_Ind, t_TourArretPhase, t_Annee, t_IdConference, t_IdGroupe, _id);
                            // Only the home team is tested, and when it is a national team both
                            // teams get the match added to their schedule.
                            if (Equipes_SVC.RechercherEquipeParId(t_HomeCalc) is EquipeNationale)
                            {
                                EquipesNationales_SVC.AjouterUnMatchAUneEquipeNationale(t_HomeCalc, t_GenerationMatch);
                                EquipesNationales_SVC.AjouterUnMatchAUneEquipeNationale(t_AwayCalc, t_GenerationMatch);
                            }
                            // A check is scheduled the day after every leg past the halfway point,
                            // because the tie may be decided there. Example: with 3 legs, half is
                            // 1.5, so legs 2 and 3 get a check; with 2 legs only leg 2; a single
                            // leg always gets one.
                            double t_MoitieMatchs = t_NbMatchs / 2d;
                            if ((io > t_MoitieMatchs && t_NbMatchs > 1) || t_NbMatchs == 1)
                            {
                                DateTime t_DateMatchCheck = t_GenerationMatch.DateDuMatch.AddDays(1d);
                                Evenements_SVC.AjouterEvenement(0, t_DateMatchCheck.Day, t_DateMatchCheck.Month, t_DateMatchCheck.Year, new VerifierPlayoff(), t_IdCompetition, t_Ind, (int)t_TourArretPhase, t_IdMatch, t_IdConference, base.Id, (int)t_IdGroupe, 0, 0, "");
                            }
                            // The next leg starts its weekday search from the date
                            // RechercherLaProchaineDate returns for this leg number within the
                            // competition period.
                            t_DateMatch = base.RechercherLaProchaineDate(t_DateMatch, (int)(byte)io, t_Annee, t_TourArretPhase, TypesPeriodeRencDateMatch.PeriodeCompetition);
                        }
                    }
                    t_Ind++;
                }
                // The end-of-round event fires the day after the latest leg of the round.
                t_DateFin = t_DateFin.AddDays(1d);
                byte t_TourSuivant = Calendrier_CONSTANTES.RechercherTourSuivant(t_TourArretPhase);
                // If the round after this one is the regular season, or lies beyond a non-zero
                // TourMax, the whole phase ends; otherwise only this round ends and the next one
                // is built when FinTourPhase is handled.
                if (t_TourSuivant == (byte)TypesToursCompetition.TourREGULARSEASON || (TourMax != 0 && t_TourSuivant > TourMax))
                {
                    Evenements_SVC.AjouterEvenement(0, t_DateFin.Day, t_DateFin.Month, t_DateFin.Year, new FinPhase(), t_IdCompetition, base.Id, 0, 0, 0, 0, 0, 0, t_EstUneFinale, "");
                }
                else
                {
                    Evenements_SVC.AjouterEvenement(0, t_DateFin.Day, t_DateFin.Month, t_DateFin.Year, new FinTourPhase(), t_IdCompetition, (int)t_TourArretPhase, base.Id, 0, 0, 0, 0, 0, t_EstUneFinale, "");
                }
                // Phase progress is recorded with this phase's Ordre once the round is scheduled.
                Competitions_SVC.UpdateAvancementChampionnat(t_IdCompetition, base.Ordre);
                // Only teams from the previous phase are released here; with no previous phase
                // nothing happens.
                DisqualifierLesEquipesEliminees(t_Temp, t_LaPhasePrecedente);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("CreerPremierTour"));
            }
        }

        /// <summary>
        /// Builds a later round from the brackets for tour; ancien_tour is the round just finished
        /// and sets the start date. Unlike the first round, it sends no qualification e-mails, does
        /// not add matches to national teams, and releases no teams.
        /// </summary>
        private void CreerTourSuivant(Competition competition, byte tour, byte ancien_tour)
        {
            try
            {
                short t_Annee = Calculs.GetAnneeDebut();
                // Later rounds always need the phase before this one for bracket resolution and
                // rankings; with _ordre 0 this looks up index 255 after the byte cast.
                PhaseCompetition t_PhasePrecedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                DateTime t_DateFin;
                t_DateFin = default(DateTime);
                int t_IdCompetition = competition.Id;
                // Holds the number of ties in the round given by Calendrier_CONSTANTES, and the
                // loop below runs once per tie index.
                int t_NbEquipes = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                int t_NbMatchs = _nombreMatchs;
                int t_EstUneFinale = 0;
                // Scheduling starts the day after the current game date, pushed to the next slot
                // RechercherLaProchaineDate allows after the finished round.
                DateTime t_DateTour = Partie_Memoire.DateActuelle.AddDays(1d);
                t_DateTour = base.RechercherLaProchaineDate(t_DateTour, 0, t_Annee, ancien_tour, TypesPeriodeRencDateMatch.Default);
                int t_Ind = 0;
                List<CompetitionBracket> t_ListeBrackets = _listeBrackets.Where(u => u.Tour == tour).ToList();
                if (t_ListeBrackets == null || t_ListeBrackets.Count == 0)
                {
                    // With no configured brackets for this round, defaults are generated from the
                    // finished round's outcome.
                    t_ListeBrackets = CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this, t_PhasePrecedente, t_NbEquipes, ancien_tour);
                }
                // One tie means the final: the final's leg count is used and both the checks and
                // the end event carry the final flag.
                if (t_NbEquipes == 1)
                {
                    t_NbMatchs = _nombreMatchsFinale;
                    t_EstUneFinale = 1;
                }
                // As in the first round, the tour number used in matches and events comes from the
                // brackets, which may be generated ones.
                tour = t_ListeBrackets[0].Tour;
                // An empty team list is passed because teams here come from the brackets, not from
                // a qualified list.
                DeterminerDateMatch t_DeterminerDate = new DeterminerDateMatch(new List<int>(), -3, 7, (_ecartMatchs <= 1));
                int t_CompteurMatch = 0;
                for (; t_Ind < t_NbEquipes; t_Ind++)
                {
                    List<CompetitionBracket> t_Matchup = t_ListeBrackets.Where(u => u.IndexMatch == t_Ind).OrderBy(u => u.Id).ToList<CompetitionBracket>();
                    int t_IdEquipeUn = 0;
                    int t_IdEquipeDeux = 0;
                    int t_IdEquipeHome = 0;
                    int t_IdEquipeHomeRetour = 0;
                    int t_IdEquipeAway = 0;
                    int t_IdEquipeAwayRetour = 0;
                    if (t_Matchup != null && t_Matchup.Count == 2)
                    {
                        // Both teams are resolved with an empty qualified list, so each bracket
                        // must point to a result of an earlier tie or phase.
                        t_IdEquipeUn = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, t_Matchup[0], t_PhasePrecedente, t_Annee, new List<int>());
                        t_IdEquipeDeux = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, t_Matchup[1], t_PhasePrecedente, t_Annee, new List<int>());
                        int t_IdConference = t_Matchup[0].IdConference;
                        byte t_IdGroupe = t_Matchup[0].IdGroupe;
                        DateTime t_DateMatch = t_DateTour;
                        // Rankings are always taken from the previous phase here, and the
                        // better-ranked team hosts odd legs exactly as in CreerPremierTour.
                        int t_ClassementUn = Classements_SVC.RechercherClassementEquipe(t_PhasePrecedente, t_IdEquipeUn, t_Annee);
                        int t_ClassementDeux = Classements_SVC.RechercherClassementEquipe(t_PhasePrecedente, t_IdEquipeDeux, t_Annee);
                        t_IdEquipeAway = 0;
                        t_IdEquipeHomeRetour = 0;
                        t_IdEquipeAwayRetour = 0;
                        t_IdEquipeHome = 0;
                        if (t_ClassementUn < t_ClassementDeux)
                        {
                            t_IdEquipeAway = t_IdEquipeDeux;
                            t_IdEquipeHomeRetour = t_IdEquipeDeux;
                            t_IdEquipeAwayRetour = t_IdEquipeUn;
                            t_IdEquipeHome = t_IdEquipeUn;
                        }
                        else
                        {
                            t_IdEquipeAway = t_IdEquipeUn;
                            t_IdEquipeHomeRetour = t_IdEquipeUn;
                            t_IdEquipeAwayRetour = t_IdEquipeDeux;
                            t_IdEquipeHome = t_IdEquipeDeux;
                        }
                        for (int io = 1; io <= t_NbMatchs; io++)
                        {
                            int t_HomeCalc = t_IdEquipeHome;
                            int t_AwayCalc = t_IdEquipeAway;
                            if (io % 2 == 0)
                            {
                                t_HomeCalc = t_IdEquipeHomeRetour;
                                t_AwayCalc = t_IdEquipeAwayRetour;
                            }
                            // Same weekday search as the first round, using this round's tour.
                            for (; t_DateMatch.DayOfWeek != RechercherLeJourAuquelSeDisputeLeMatch(io, 0, 0, tour, t_DateMatch.DayOfWeek); t_DateMatch = t_DateMatch.AddDays(1))
                            {
                            }
                            CalendrierMatch t_GenerationMatch = new CalendrierMatch(t_IdCompetition, t_HomeCalc, t_AwayCalc, 0, t_DateMatch, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, (int)tour, 0, _id, t_IdGroupe);
                            t_DeterminerDate.DeterminerDateDuMatch(t_GenerationMatch);
                            if (t_DateFin.CompareTo(t_GenerationMatch.DateDuMatch) < 0)
                            {
                                t_DateFin = t_GenerationMatch.DateDuMatch;
                            }
                            LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(t_GenerationMatch);
                            int t_IdMatch = t_GenerationMatch.IdMatch;
                            // Links the leg to tie t_Ind of this round so the next round's
                            // brackets and the final ranking can find its result.
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(t_IdCompetition, t_IdMatch, (byte)io, (byte)t_Ind, tour, t_Annee, t_IdConference, t_IdGroupe, _id);
                            double t_MoitieMatchs = t_NbMatchs / 2d;
                            // Same halfway rule as the first round; here the event also carries
                            // t_EstUneFinale so the check knows it settles the final.
                            if ((io > t_MoitieMatchs && t_NbMatchs > 1) || t_NbMatchs == 1)
                            {
                                DateTime t_DateMatchCheck = t_GenerationMatch.DateDuMatch.AddDays(1d);
                                Evenements_SVC.AjouterEvenement(0, t_DateMatchCheck.Day, t_DateMatchCheck.Month, t_DateMatchCheck.Year, new VerifierPlayoff(), t_IdCompetition, t_Ind, (int)tour, t_IdMatch, t_IdConference, base.Id, (int)t_IdGroupe, 0, t_EstUneFinale, "");
                            }
                            t_DateMatch = base.RechercherLaProchaineDate(t_DateMatch, (int)(byte)io, t_Annee, tour, TypesPeriodeRencDateMatch.PeriodeCompetition);
                        }
                    }
                    t_CompteurMatch++;
                }
                // If no tie had two brackets, no match moved the end date and the events fall on
                // the day after DateTime's minimum.
                t_DateFin = t_DateFin.AddDays(1d);
                // Same phase-or-round ending choice as the first round, computed from the round
                // actually built.
                byte t_TourSuivant = Calendrier_CONSTANTES.RechercherTourSuivant(tour);
                if (t_TourSuivant == (byte)TypesToursCompetition.TourREGULARSEASON || (TourMax != 0 && t_TourSuivant > TourMax))
                {
                    Evenements_SVC.AjouterEvenement(0, t_DateFin.Day, t_DateFin.Month, t_DateFin.Year, new FinPhase(), t_IdCompetition, base.Id, 0, 0, 0, 0, 0, 0, t_EstUneFinale, "");
                }
                else
                {
                    Evenements_SVC.AjouterEvenement(0, t_DateFin.Day, t_DateFin.Month, t_DateFin.Year, new FinTourPhase(), t_IdCompetition, (int)tour, base.Id, 0, 0, 0, 0, 0, t_EstUneFinale, "");
                }
                Competitions_SVC.UpdateAvancementChampionnat(t_IdCompetition, base.Ordre);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("CreerTourSuivant"));
            }
        }

        /// <summary>
        /// Ends the squad call-up (FinDuRassemblement) for each team of the previous phase that is
        /// absent from _equipesQualifiees. The previous phase's teams come from its standings for a
        /// ranking phase, or from its scheduled matches for a knockout phase; other phase types are
        /// ignored.
        /// </summary>
        private void DisqualifierLesEquipesEliminees(List<int> _equipesQualifiees, PhaseCompetition phase_precedente)
        {
            try
            {
                if (phase_precedente != null)
                {
                    if (phase_precedente is PhaseClassement)
                    {
                        List<Classement> t_Temp_Classement_Phase_Precedente = Classements_SVC.RechercherTousLesClassementsDeLaPhase(phase_precedente);
                        for (int t_Indice_Classement_Phase_Precedente = 0; t_Indice_Classement_Phase_Precedente < t_Temp_Classement_Phase_Precedente.Count; t_Indice_Classement_Phase_Precedente++)
                        {
                            // Contains is a linear scan, so each standings row costs one pass over
                            // the paired team list.
                            if (!_equipesQualifiees.Contains(t_Temp_Classement_Phase_Precedente[t_Indice_Classement_Phase_Precedente].IdEquipe))
                            {
                                EquipesNationales_SVC.FinDuRassemblement(t_Temp_Classement_Phase_Precedente[t_Indice_Classement_Phase_Precedente].IdEquipe);
                            }
                        }
                    }
                    else if (phase_precedente is PhaseElimination)
                    {
                        List<int> t_Temp_Equipes_Phase_Precedente = Calendrier_SVC.RechercherToutesLesEquipesDUnePhaseAElimination(phase_precedente);
                        for (int t_Indice_Equipes_Phase_Precedente = 0; t_Indice_Equipes_Phase_Precedente < t_Temp_Equipes_Phase_Precedente.Count; t_Indice_Equipes_Phase_Precedente++)
                        {
                            if (!_equipesQualifiees.Contains(t_Temp_Equipes_Phase_Precedente[t_Indice_Equipes_Phase_Precedente]))
                            {
                                EquipesNationales_SVC.FinDuRassemblement(t_Temp_Equipes_Phase_Precedente[t_Indice_Equipes_Phase_Precedente]);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("DisqualifierLesEquipesEliminees"));
            }
        }

        /// <summary>
        /// Returns the teams that start the competition for annee (0 means the current start year),
        /// seeded with the host nation's team when one is found. On any error the logged exception
        /// leaves the result as an empty list.
        /// </summary>
        public List<int> RechercherLesEquipesQualifieesPourLaCompetition(Competition competition, short annee = 0)
        {
            List<int> t_Temp = new List<int>();
            try
            {
                if (annee == 0) annee = Calculs.GetAnneeDebut();
                // The cast throws for competitions that are not CompetitionInternationale, which
                // the catch turns into an empty result.
                CompetitionInternationale competitionInternationale = (CompetitionInternationale) competition;
                // The host is resolved from the competition's location for the year, looked up
                // with the _idCompetition field, then matched to the national team of that country
                // and the competition's sex.
                int t_IdPays = EquipesNationales_SVC.RechercherEquipeNationaleIdParPays(LibDAO.Competitions.Nationales.CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(_idCompetition, annee), competition.Sexe);
                List<int> t_LesQualifies = new List<int>();
                // A non-positive id means no host team was found, so the seed list stays empty.
                if (t_IdPays > 0) t_LesQualifies.Add(t_IdPays);
                t_Temp = RechercherLesEquipesQualifieesAuDebut(competition, t_LesQualifies, annee);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesPourLaCompetition"));
            }
            return t_Temp;
        }

        /// <summary>
        /// Schedules the phase only when it is not the first one or when the current start year
        /// falls on the competition's cycle. Example: with Frequence 4, a gap of 0, 4 or 8 years
        /// from DateDebutChampionnat schedules it, and a gap of 2 does not. This method has no try
        /// block, so exceptions from the cast or the modulo reach the caller.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            CompetitionInternationale t_Cast = (CompetitionInternationale) competition;
            int t_Ecart = Math.Abs((Calculs.GetAnneeDebut() - competition.Regles.DateDebutChampionnat.Year));
            if (_ordre > 0 || (t_Ecart % t_Cast.Frequence) == 0)
            {
                // TourCOMPETITION is passed as the finished round, which makes
                // CreerCalendrierTourSuivant build the opening round.
                CreerCalendrierTourSuivant(competition, (byte)TypesToursCompetition.TourCOMPETITION, 0);
            }
        }

        /// <summary>
        /// Entry point for both the first round and each following round: tour_termine is the round
        /// just finished, or TourCOMPETITION to start the phase. id_conference is not read.
        /// </summary>
        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference)
        {
            try
            {
                if (tour_termine == (byte)TypesToursCompetition.TourCOMPETITION)
                {
                    CreerPremierTour(competition);
                }
                else
                {
                    // The round to build is the one following the finished round in
                    // Calendrier_CONSTANTES order.
                    byte tour = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);
                    // No round is created when the next round is the regular season or passes
                    // _tourMax (0 means no limit).
                    if (tour != (byte)TypesToursCompetition.TourREGULARSEASON && (_tourMax == 0 || tour <= _tourMax))
                    {
                        CreerTourSuivant(competition, tour, tour_termine);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierTourSuivant"));
            }
        }

        /// <summary>
        /// Appends this phase's final order to classement and returns the same list. It walks
        /// rounds from the final back to the round of 32 and reads each tie's played legs. The
        /// champion goes first, then each round's losers in tie order, so the list reads champion,
        /// finalist, semifinal losers, quarterfinal losers and so on. The participating teams are
        /// then released from the competition.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                // Item1 is the connection used by every query; Item2 decides whether the current
                // connection is reset once the walk ends.
                DatabaseInfos t_ConnexionBdd = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                int t_IdCompetition = _idCompetition;
                PhaseCompetition phase_precedente = Competitions_SVC.RechercherCompetitionParId(_idCompetition).Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                short t_Annee = Calculs.GetAnneeDebut();
                byte t_TourRechercher = (byte)TypesToursCompetition.TourFinale;
                // The loop keeps going while the searched round is the round of 32 or later; the
                // true flag makes the comparison include Tour16emes.
                while (Calendrier_CONSTANTES.EstCeQueLeTourEstPosterieur(t_TourRechercher, (byte)TypesToursCompetition.Tour16emes, true))
                {
                    int t_NumeroInitialRecherche = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(t_TourRechercher);
                    int t_Ind = 0;
                    // Per tie index, the winner lands in the Home array and the loser in the Away
                    // array, whatever side they played on.
                    int[] t_HomeEquipesWinners = new int[t_NumeroInitialRecherche];
                    int[] t_AwayEquipesWinners = new int[t_NumeroInitialRecherche];
                    while (t_Ind < t_NumeroInitialRecherche)
                    {
                        // Returns one row per leg of this tie that already has a result, with both
                        // teams and both scores, filtered by competition, round, year, phase and
                        // tie index.
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score  FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_competition=@id_competition AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=@annee AND DYN_playoff_correspondance.id_phase=@id_phase AND DYN_playoff_correspondance.index_match=@index_match", t_ConnexionBdd.Item1))
                        {
                            cmd.Parameters.AddWithValue("@id_competition", t_IdCompetition);
                            cmd.Parameters.AddWithValue("@tour", t_TourRechercher);
                            cmd.Parameters.AddWithValue("@annee", t_Annee);
                            cmd.Parameters.AddWithValue("@id_phase", Id);
                            cmd.Parameters.AddWithValue("@index_match", t_Ind);
                            using (SQLiteDataReader dr = cmd.ExecuteReader())
                            {
                                int t_NbMatchsGagnesEteTotalEquipeHome = 0;
                                int t_NbMatchsGagnesEteTotalEquipeAway = 0;
                                int[] t_TempEquipes = new int[2];
                                int t_MatchNB = 0;
                                int t_PointsAway = 0;
                                int t_PointsHome = 0;
                                while (dr.Read())
                                {
                                    // The first returned leg fixes the team order: slot 0 is its
                                    // home team and slot 1 its away team, and every later leg is
                                    // credited against these slots.
                                    if (t_MatchNB == 0)
                                    {
                                        t_TempEquipes[0] = Convert.ToInt32(dr["equipe_home"]);
                                        t_TempEquipes[1] = Convert.ToInt32(dr["equipe_away"]);
                                    }
                                    int t_HomeScore = Convert.ToInt32(dr["home_score"]);
                                    int t_AwayScore = Convert.ToInt32(dr["away_score"]);
                                    // Each leg gives one win to the team that scored more; an
                                    // equal score counts as a win for that leg's away side. Points
                                    // are summed per slot, so t_PointsHome always holds slot 0's
                                    // goals. Example: A hosts B 2-1, then B hosts A 3-1 gives slot
                                    // 0 (A) 3 points and slot 1 (B) 4 points.
                                    if (t_HomeScore > t_AwayScore)
                                    {
                                        if (t_TempEquipes[0] == Convert.ToInt32(dr["equipe_home"]))
                                        {
                                            t_NbMatchsGagnesEteTotalEquipeHome++;
                                            t_PointsHome += t_HomeScore;
                                            t_PointsAway += t_AwayScore;
                                        }
                                        else
                                        {
                                            t_NbMatchsGagnesEteTotalEquipeAway++;
                                            t_PointsHome += t_AwayScore;
                                            t_PointsAway += t_HomeScore;
                                        }
                                    }
                                    else
                                    {
                                        if (t_TempEquipes[1] == Convert.ToInt32(dr["equipe_away"]))
                                        {
                                            t_NbMatchsGagnesEteTotalEquipeAway++;
                                            t_PointsHome += t_HomeScore;
                                            t_PointsAway += t_AwayScore;
                                        }
                                        else
                                        {
                                            t_NbMatchsGagnesEteTotalEquipeHome++;
                                            t_PointsHome += t_AwayScore;
                                            t_PointsAway += t_HomeScore;
                                        }
                                    }
                                    t_MatchNB++;
                                }
                                dr.Close();
                                // A two-leg tie is decided by total score, as VerifierPlay
                                // settles it; other ties by legs won.
                                if (t_MatchNB == 2)
                                {
                                    if (t_PointsHome > t_PointsAway)
                                    {
                                        t_HomeEquipesWinners[t_Ind] = t_TempEquipes[0];
                                        t_AwayEquipesWinners[t_Ind] = t_TempEquipes[1];
                                    }
                                    else
                                    {
                                        t_HomeEquipesWinners[t_Ind] = t_TempEquipes[1];
                                        t_AwayEquipesWinners[t_Ind] = t_TempEquipes[0];
                                    }
                                }
                                else
                                {
                                    // With one leg, or more than two, the team with more legs won
                                    // goes through; equal counts go to slot 1.
                                    if (t_NbMatchsGagnesEteTotalEquipeHome > t_NbMatchsGagnesEteTotalEquipeAway)
                                    {
                                        t_HomeEquipesWinners[t_Ind] = t_TempEquipes[0];
                                        t_AwayEquipesWinners[t_Ind] = t_TempEquipes[1];
                                    }
                                    else
                                    {
                                        t_HomeEquipesWinners[t_Ind] = t_TempEquipes[1];
                                        t_AwayEquipesWinners[t_Ind] = t_TempEquipes[0];
                                    }
                                }
                                t_Ind++;
                                // No played leg for this index leaves both slots at 0. The walk
                                // then skips the round's remaining ties, and the 0 loser is
                                // filtered out below.
                                if (t_TempEquipes[0] == 0 && t_TempEquipes[1] == 0)
                                {
                                    t_Ind = t_NumeroInitialRecherche;
                                }
                            }
                        }
                    }
                    // Only the final contributes its winner, so the champion is added once and
                    // ahead of every loser.
                    if (t_NumeroInitialRecherche == 1 && t_HomeEquipesWinners[0] != 0)
                    {
                        classement.Add(t_HomeEquipesWinners[0]);
                    }
                    for (int tempEquipesWinnerIndex = 0; tempEquipesWinnerIndex < t_AwayEquipesWinners.Length; tempEquipesWinnerIndex++)
                    {
                        // Zero ids from ties with no result are skipped, so each loser appears
                        // once per round in tie order.
                        if (t_AwayEquipesWinners[tempEquipesWinnerIndex] > 0) classement.Add(t_AwayEquipesWinners[tempEquipesWinnerIndex]);
                    }
                    // When no earlier round exists, RechercherTourPrecedent returns the same
                    // round, and the tour is set to 0 instead of repeating it.
                    byte t_TourPrecedent = Calendrier_CONSTANTES.RechercherTourPrecedent(t_TourRechercher, true);
                    if (t_TourPrecedent != t_TourRechercher)
                    {
                        t_TourRechercher = t_TourPrecedent;
                    }
                    else
                    {
                        t_TourRechercher = 0;
                    }
                }
                // All teams of the competition are released once the ranking is built. If an
                // exception occurs first, neither this nor the connection reset runs, and the list
                // is returned as far as it got.
                LibSVC.Competitions.Nationales.CompetitionsNationales_SVC.LibererToutesLesEquipes(_idCompetition);
                if (t_ConnexionBdd.Item2)
                {
                    LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }
            return classement;
        }

        /// <summary>
        /// Display name of the phase, read from the localized resources under the key
        /// TOUR_ELIMINATOIRE.
        /// </summary>
        public override string NomPhase
        {
            get
            {
                return Localisation.GetStringFromResources("TOUR_ELIMINATOIRE");
            }
        }
    }
}
