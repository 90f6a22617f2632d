/*
 * Builds short narrative sentences about one round of a league phase. They cover clinched
 * promotion, qualification or safety, teams that can no longer escape, the leader, standout player
 * lines, big ranking moves, rivalries and streaks. Each public entry point loads the round's games
 * and results and sets a sentence cap. Then, for the single classic table or for each group or
 * conference table, it rebuilds the table as it stood before the round and runs a fixed chain of
 * private generators. The generators share state: _teamsDone keeps teams already mentioned out of
 * later sentences, _nbSentences is counted against _nbSentencesMax, and some fields written by one
 * generator are read by a later one. Every sentence is stored through AddSentence into _sentences,
 * and the serialized object is returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Classements;
using LibSVC.Calendriers;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Competitions.Clubs;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibTRANSVERSE.Helper;
using LibLOCA;

namespace LibSVC.Competitions.Resumes
{
    /// <summary>
    /// Carries both the output sentences and the working state of one summarizing run. The working
    /// state lives in fields rather than parameters because the generators hand data to each other:
    /// qualification feeds TeamsNotQualified, relegation feeds RankingEvolutions, and every
    /// generator reads and extends _teamsDone. Every field except _sentences is marked
    /// [NonSerialized], so a serializer that honours that attribute writes out only the sentences.
    /// </summary>
    [Serializable]
    public class RoundSummary
    {

        #region Attributes
        /// <summary>
        /// Ids of teams already named in a sentence. Generators test it before choosing a team or a
        /// match and add both teams of any match they report, so later generators that check it
        /// skip those teams. It is created once in the constructor and never cleared, so it carries
        /// over between groups and conferences of one call and between calls on the same instance.
        /// </summary>
        [NonSerialized]
        private List<int> _teamsDone;

        /// <summary>
        /// Table as it stood before the current round, with one entry per team that has a usable
        /// earlier history state, sorted by Position. CalculateLastRoundRankings rebuilds it for
        /// each ranking. The "condition3" checks read it so that a clinched or lost place is
        /// reported only in the round where it becomes certain.
        /// </summary>
        [NonSerialized]
        private List<Classement> _rankingsLastRound;

        /// <summary>
        /// Matches of the requested round in this phase. A team's game is found here as the first
        /// match where the team is home or away; a team without a game in the round gets no
        /// match-based sentence.
        /// </summary>
        [NonSerialized]
        private List<CalendrierMatch> _roundGames;

        /// <summary>
        /// Results of the games in _roundGames, matched to a game through IdMatch. Every
        /// match-based sentence first looks up its result here, and a game without a result
        /// produces no sentence.
        /// </summary>
        [NonSerialized]
        private List<ResultatMatch> _results;

        /// <summary>
        /// Number of sentences added for the current ranking; AddSentence increments it. The
        /// classic path resets it once per call, while the group and conference paths reset it for
        /// each table, so each table gets its own budget.
        /// </summary>
        [NonSerialized]
        private int _nbSentences;

        /// <summary>
        /// Upper bound on sentences per ranking, set once per call from the number of teams per
        /// group by DetermineNumberOfSentencesToGenerate and compared with _nbSentences before most
        /// topics.
        /// </summary>
        [NonSerialized]
        private int _nbSentencesMax;

        /// <summary>
        /// Teams that can no longer reach the qualifying places, each paired with the phase that
        /// follows. TeamsSureToBeQualifiedForNextPhase fills it and TeamsNotQualified turns it into
        /// sentences, so the qualification step has to run before TeamsNotQualified for the data to
        /// belong to the current table.
        /// </summary>
        [NonSerialized]
        private List<Tuple<Equipe, PhaseCompetition>> teamsSureNotToBeQualifiedForNextPhase;

        /// <summary>
        /// Teams from the five places just above the relegation zone whose previous position was
        /// one of the relegation places. SentencesAboutRelegation writes it and RankingEvolutions
        /// reads it; it stays null until a relegation check with rules has run on this instance.
        /// </summary>
        [NonSerialized]
        private List<Equipe> _teamsOutOfRelegationZone;

        /// <summary>
        /// Total matchdays of the phase, read from the phase object. A team's wins and losses
        /// subtracted from it give its remaining games, the number every "can still catch up"
        /// comparison multiplies by the points for a win or a loss.
        /// </summary>
        [NonSerialized]
        private int nombre_matchs_a_jouer_dans_la_phase;

        /// <summary>
        /// Per-player statistic lines read by BigPerformance, Rivalry and LastCheck; each line
        /// carries a player, a team and a match id. Only the constructor that takes a list sets it.
        /// </summary>
        [NonSerialized]
        private List<StatistiquesMoyennes> _listeStats;

        /// <summary>
        /// Output of the run: every sentence in the order created, across all groups or conferences
        /// processed in a call. It is exposed through ListSentences and is the only field without
        /// [NonSerialized].
        /// </summary>
        private List<Sentence> _sentences;
        #endregion

        #region Constructors
        /// <summary>
        /// constructeur par défaut
        /// </summary>
        public RoundSummary()
        {
            // Both lists start empty so generators can call Contains and Add without null checks.
            // This constructor leaves _listeStats null, so the statistic-based sentences need the
            // other constructor to produce anything.
            _sentences = new List<Sentence>();
            _teamsDone = new List<int>();
        }


        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="listeStats">liste des stats joueurs</param>
        public RoundSummary(List<StatistiquesMoyennes> listeStats)
        {
            // Same starting state as the default constructor, plus the statistic lines that the
            // player-based and box-score sentences draw on.
            _sentences = new List<Sentence>();
            _teamsDone = new List<int>();
            _listeStats = listeStats;
        }
        #endregion

        #region Methodes

        #region Methodes javascript
        /// <summary>
        /// détermine les résumés pour le classement classique
        /// </summary>
        /// <param name="competition">compétition</param>
        /// <param name="phase">phase de la compétition</param>
        /// <param name="year">année</param>
        /// <param name="round">tour</param>
        /// <returns>json précédemment sérialisé</returns>
        public string DetermineSentencesClassic(Competition competition, PhaseCompetition phase, short year, int round)
        {
            // Exceptions thrown at this level end the run with an empty string. Each private
            // generator catches its own exceptions, so a failure inside one only cuts short that
            // generator's remaining work, and the chain continues with the next topic.
            try
            {
                //on recherche le classement de la compétition
                var classements = Classements_SVC.RechercherLesClassementsClassiques(competition.Id, year, phase.Id);

                //on recherche les résultats du tour
                _roundGames = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, round, phase.Id);
                // Results are fetched for exactly this round's games, so every later result lookup
                // by IdMatch stays within the round.
                _results = Calendrier_SVC.RechercherResultatsDesMatchs(_roundGames);

                // Kept in a field for the remaining-games arithmetic; for example 30 matchdays and
                // a 12-9 record leave 9 games to play.
                nombre_matchs_a_jouer_dans_la_phase = phase.RechercherLeNombreDeJourneesTotalesDansLaPhase();
                // The classic path has a single table, so the counter is reset once for the whole
                // call.
                _nbSentences = 0;

                // For example 4 teams per group give a cap of 2 sentences, 6 teams give 3 and 16
                // teams give 4.
                DetermineNumberOfSentencesToGenerate(phase.NombreEquipesParGroupe);

                // The classic rows are converted one by one into the common Classement type that
                // all generators take, while the raw rows are still passed below because only they
                // carry the history states.
                List<Classement> classementsConvert = new List<Classement>();
                for (int i = 0; i < classements.Count; i++)
                {
                    classementsConvert.Add(new Classement(classements[i]));
                }

                // Has to run before the generators: the "newly certain" checks, the leader check
                // and the ranking-evolution step all read _rankingsLastRound.
                CalculateLastRoundRankings(classements);

                // Promotion runs first and without a cap check, so promoted teams are claimed in
                // _teamsDone before any other topic; each following topic is attempted only while
                // the cap still has room.
                TeamsSureToBePromotedClassic(competition, phase, year, round, classementsConvert);

                // Qualification also rebuilds teamsSureNotToBeQualifiedForNextPhase, which
                // TeamsNotQualified consumes further down the chain.
                if (_nbSentences < _nbSentencesMax)
                    TeamsSureToBeQualifiedForNextPhase(competition, phase, year, round, classementsConvert, 0);

                // Relegation sentences; this step also rebuilds _teamsOutOfRelegationZone, which
                // RankingEvolutions reads later.
                if (_nbSentences < _nbSentencesMax)
                    SentencesAboutRelegationClassic(competition, phase, year, round, classementsConvert);

                // Tag 0 marks every sentence of the single classic table; the group and conference
                // paths pass their own identifiers instead.
                if (_nbSentences < _nbSentencesMax)
                    TeamsFirstPosition(competition, phase, year, round, classementsConvert, 0);

                // Reports the teams that the qualification step found to be out of the next phase
                // and has not mentioned yet.
                if (_nbSentences < _nbSentencesMax)
                    TeamsNotQualified(competition, phase, 0);

                // Called without a cap check here: its first sentence is gated only by _teamsDone,
                // and its second one checks the cap inside the method.
                BigPerformance(competition, phase, classementsConvert, 0);

                // Checks the cap itself before each of its sentences, so no test is needed at the
                // call.
                RankingEvolutions(competition, phase, classementsConvert, 0);

                // Inside Rivalry only the rival-team case rechecks the cap; the derby case runs
                // whenever this call is reached.
                if (_nbSentences < _nbSentencesMax)
                    Rivalry(competition, phase, classementsConvert, 0);

                // Fills the remaining room with one sentence per match of teams not yet mentioned,
                // stopping as soon as the cap is reached.
                LastCheck(competition, phase, classementsConvert, 0);

                // The sentences gathered above are returned through the object's serialized form.
                return this.SerializeObject();
            }
            catch(Exception e)
            {
                // Logs the exception with the class and method names; the caller sees an empty
                // string instead of serialized output.
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return String.Empty;
            }
            
        }


        /// <summary>
        /// détermine les résumés pour le classement des poules
        /// </summary>
        /// <param name="competition">compétition</param>
        /// <param name="phase">phase de la compétition</param>
        /// <param name="year">année</param>
        /// <param name="round">tour</param>
        /// <returns>json précédemment sérialisé</returns>
        public string DetermineSentencesGroups(Competition competition, PhaseCompetition phase, short year, int round)
        {
            // Same chain as the classic path, run once for each group with the group number as
            // tag. The phase is cast to PhaseClassement to read the first group number, so any
            // other phase type throws here and the call returns an empty string.
            try
            {
                //on recherche les résultats du tour
                _roundGames = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, round, phase.Id);
                // Round games and results are loaded once for the whole phase and shared by every
                // group; lookups go by team id, so other groups' matches are not picked up for a
                // team.
                _results = Calendrier_SVC.RechercherResultatsDesMatchs(_roundGames);

                // Shared by all groups: the remaining-games arithmetic uses the phase's total
                // matchdays for every table.
                nombre_matchs_a_jouer_dans_la_phase = phase.RechercherLeNombreDeJourneesTotalesDansLaPhase();

                // One cap for every group, taken from the phase's declared team count per group.
                DetermineNumberOfSentencesToGenerate(phase.NombreEquipesParGroupe);

                // Group numbers run from NumeroDepartGroupes for NombreGroupes values; for example
                // a start of 1 with 4 groups visits 1, 2, 3 and 4. Each number is cast to byte for
                // the ranking lookup and for most generator tags.
                for (int numeroGroupe = ((PhaseClassement)phase).NumeroDepartGroupes; numeroGroupe < ((PhaseClassement)phase).NumeroDepartGroupes + phase.NombreGroupes; numeroGroupe++)
                {
                    // Each group gets a fresh sentence budget, while _teamsDone and _sentences
                    // keep growing across groups.
                    _nbSentences = 0;

                    //on recherche les classements de la compétition
                    var classements = Classements_SVC.RechercherLesClassementsPoules(competition.Id, year, (byte)numeroGroupe, phase.Id);

                    List<Classement> classementsConvert = new List<Classement>();
                    for (int i = 0; i < classements.Count; i++)
                    {
                        classementsConvert.Add(new Classement(classements[i]));
                    }

                    // Replaces the previous group's pre-round table with this group's, so the
                    // "newly certain" checks compare within the same group.
                    CalculateLastRoundRankings(classements);

                    // Only the promotion rules attached to this group number apply here.
                    TeamsSureToBePromotedGroups(competition, phase, year, round, (byte)numeroGroupe, classementsConvert);

                    if (_nbSentences < _nbSentencesMax)
                        TeamsSureToBeQualifiedForNextPhase(competition, phase, year, round, classementsConvert, numeroGroupe);

                    // Only the relegation rules attached to this group number apply here.
                    if (_nbSentences < _nbSentencesMax)
                        SentencesAboutRelegationGroups(competition, phase, year, round, (byte)numeroGroupe, classementsConvert);

                    if (_nbSentences < _nbSentencesMax)
                        TeamsFirstPosition(competition, phase, year, round, classementsConvert, (byte)numeroGroupe);

                    if (_nbSentences < _nbSentencesMax)
                        TeamsNotQualified(competition, phase, (byte)numeroGroupe);

                    BigPerformance(competition, phase, classementsConvert, (byte)numeroGroupe);

                    RankingEvolutions(competition, phase, classementsConvert, (byte)numeroGroupe);

                    if (_nbSentences < _nbSentencesMax)
                        Rivalry(competition, phase, classementsConvert, (byte)numeroGroupe);

                    LastCheck(competition, phase, classementsConvert, (byte)numeroGroupe);
                }

                return this.SerializeObject();
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return String.Empty;
            }
            
        }


        /// <summary>
        /// détermine les résumés pour le classement des conférences
        /// </summary>
        /// <param name="competition">compétition</param>
        /// <param name="phase">phase de la compétition</param>
        /// <param name="year">année</param>
        /// <param name="round">tour</param>
        /// <returns>json précédemment sérialisé</returns>
        public string DetermineSentencesConference(Competition competition, PhaseCompetition phase, short year, int round)
        {
            // Same chain again, run once for each conference of the championship, with the
            // conference id as tag and conference-specific rules.
            try
            {
                //on recherche les résultats du tour
                _roundGames = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, round, phase.Id);
                _results = Calendrier_SVC.RechercherResultatsDesMatchs(_roundGames);

                nombre_matchs_a_jouer_dans_la_phase = phase.RechercherLeNombreDeJourneesTotalesDansLaPhase();

                DetermineNumberOfSentencesToGenerate(phase.NombreEquipesParGroupe);

                PhaseClassement phaseClassement = (PhaseClassement)phase;

                // Conferences come from the championship itself; each one gets its own table, its
                // own previous-round table and its own sentence budget.
                var conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id);

                for (int compteurConference = 0; compteurConference < conferences.Count; compteurConference++)
                {
                    // Fresh budget per conference; _teamsDone and _sentences carry over from
                    // earlier conferences.
                    _nbSentences = 0;

                    //on recherche les classements de la compétition
                    var classements = Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(competition.Id, year, conferences[compteurConference].Id, phase.Id);
                    List<Classement> classementsConvert = new List<Classement>();
                    for (int i = 0; i < classements.Count; i++)
                    {
                        classementsConvert.Add(new Classement(classements[i]));
                    }

                    // Rebuilds the previous-round table for this conference only.
                    CalculateLastRoundRankings(classements);

                    // Only promotion rules carrying this conference id apply.
                    TeamsSureToBePromotedConferences(competition, phase, year, round, conferences[compteurConference].Id, classementsConvert);

                    if (_nbSentences < _nbSentencesMax)
                        TeamsSureToBeQualifiedForNextPhase(competition, phase, year, round, classementsConvert, conferences[compteurConference].Id);

                    // Only relegation rules carrying this conference id apply.
                    if (_nbSentences < _nbSentencesMax)
                        SentencesAboutRelegationConferences(competition, phase, year, round, conferences[compteurConference].Id, classementsConvert);

                    if (_nbSentences < _nbSentencesMax)
                        TeamsFirstPosition(competition, phase, year, round, classementsConvert, conferences[compteurConference].Id);

                    if (_nbSentences < _nbSentencesMax)
                        TeamsNotQualified(competition, phase, conferences[compteurConference].Id);

                    BigPerformance(competition, phase, classementsConvert, conferences[compteurConference].Id);

                    RankingEvolutions(competition, phase, classementsConvert, conferences[compteurConference].Id);

                    if (_nbSentences < _nbSentencesMax)
                        Rivalry(competition, phase, classementsConvert, conferences[compteurConference].Id);

                    LastCheck(competition, phase, classementsConvert, conferences[compteurConference].Id);
                }

                return this.SerializeObject();
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return String.Empty;
            }
            
        }
        #endregion

        #region Classements Classiques
        /// <summary>
        /// Rebuilds the table as it stood before the current round from each team's history states.
        /// If the latest state's Journee equals games played (wins plus losses), that state already
        /// includes this round and the second latest is used; otherwise the latest state is older
        /// and is used directly. Example: a 7-3 team with states for matchdays 10 and 9 contributes
        /// its matchday-9 state; with only a matchday-10 state it is left out of the result.
        /// </summary>
        private void CalculateLastRoundRankings(List<ClassementClassique> _classements)
        {
            try
            {
                // A fresh list for every ranking, so entries from another group or conference
                // never mix in.
                _rankingsLastRound = new List<Classement>();
                for (int compteurEquipe = 0; compteurEquipe < _classements.Count; compteurEquipe++)
                {
                    // Teams without any history state have no previous position and stay out of
                    // the result; generators then treat them through their "no previous data"
                    // branches.
                    if (_classements[compteurEquipe].EtatsHistorique.Count > 0)
                    {
                        var etat = _classements[compteurEquipe].EtatsHistorique.OrderByDescending(u => u.Journee).FirstOrDefault();
                        // Games played stands in for the matchday: an equal value means the latest
                        // state already reflects this round's game.
                        if (etat.Journee == _classements[compteurEquipe].Victoires + _classements[compteurEquipe].Defaites)
                        {
                            // A team whose only state is the current one has no earlier position,
                            // so nothing is added for it.
                            if (_classements[compteurEquipe].EtatsHistorique.Count > 1)
                            {
                                // The second entry of the descending order is the state one step
                                // before the latest one.
                                etat = _classements[compteurEquipe].EtatsHistorique.OrderByDescending(u => u.Journee).ToList()[1];
                                _rankingsLastRound.Add(new Classement(_classements[compteurEquipe].IdEquipe, etat));
                            }
                        }
                        else
                        {
                            // The latest recorded state predates the current game count, so it
                            // already describes the pre-round position.
                            _rankingsLastRound.Add(new Classement(_classements[compteurEquipe].IdEquipe, etat));
                        }
                    }
                }

                // Sorted by previous position so iteration and position lookups follow the old
                // table order.
                _rankingsLastRound = _rankingsLastRound.OrderBy(u => u.Position).ToList();
            }
            catch(Exception e)
            {
                // On failure the list may be partial; generators fall back to their default
                // results where a previous entry is absent.
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
        }


        /// <summary>
        /// Selects the promotion rules of this phase and hands each set that leads to the same
        /// future competition to SureToBePromoted, so one sentence can name every team heading
        /// there. Example: rules for places 1 and 2 to one competition and place 3 to another give
        /// two calls.
        /// </summary>
        private void TeamsSureToBePromotedClassic(Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> p = competition.Regles.RechercherPromotions().Where(u => u.OrdrePhase == phase.Ordre).ToList();
                if (p.Count > 0)
                {
                    // Grouping by IdCompetitionFuture guarantees that every rule in a set shares
                    // its destination, which SureToBePromoted relies on when it reads the first
                    // rule.
                    var promotionsGroupedByFuturCompetition = p.GroupBy(u => u.IdCompetitionFuture).Select(u => new { idCompetitionFuture = u.Key, Liste = u.ToList() }).ToList();

                    for (int compteurType = 0; compteurType < promotionsGroupedByFuturCompetition.Count; compteurType++)
                    {
                        // Tag 0 as for the classic table.
                        SureToBePromoted(promotionsGroupedByFuturCompetition[compteurType].Liste, competition, phase, year, round, _classements, 0);
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }      
        }


        /// <summary>
        /// Same grouping for relegation rules: the rules of each future competition are evaluated
        /// together by SentencesAboutRelegation.
        /// </summary>
        private void SentencesAboutRelegationClassic(Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classements)
        {
            try
            {
                // Only rules whose OrdrePhase equals this phase's Ordre apply; without any, no
                // relegation sentence is written and _teamsOutOfRelegationZone keeps its earlier
                // value.
                List<CompetitionRelegationPromotion> p = competition.Regles.RechercherRelegations().Where(u => u.OrdrePhase == phase.Ordre).ToList();
                if (p.Count > 0)
                {
                    var relegationsGroupedByFuturCompetition = p.GroupBy(u => u.IdCompetitionFuture).Select(u => new { idCompetitionFuture = u.Key, Liste = u.ToList() }).ToList();
                    for (int compteurRelegation = 0; compteurRelegation < relegationsGroupedByFuturCompetition.Count; compteurRelegation++)
                    {
                        SentencesAboutRelegation(relegationsGroupedByFuturCompetition[compteurRelegation].Liste, competition, phase, year, round, _classements, 0);
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region Classements Poules
        /// <summary>
        /// Same reconstruction as the classic overload, applied to group rows; see the classic
        /// version for the rule and an example.
        /// </summary>
        private void CalculateLastRoundRankings(List<ClassementPoule> _classements)
        {
            try
            {
                _rankingsLastRound = new List<Classement>();
                for (int compteurEquipe = 0; compteurEquipe < _classements.Count; compteurEquipe++)
                {
                    if (_classements[compteurEquipe].EtatsHistorique.Count > 0)
                    {
                        var etat = _classements[compteurEquipe].EtatsHistorique.OrderByDescending(u => u.Journee).FirstOrDefault();
                        if (etat.Journee == _classements[compteurEquipe].Victoires + _classements[compteurEquipe].Defaites)
                        {
                            if (_classements[compteurEquipe].EtatsHistorique.Count > 1)
                            {
                                etat = _classements[compteurEquipe].EtatsHistorique.OrderByDescending(u => u.Journee).ToList()[1];
                                _rankingsLastRound.Add(new Classement(_classements[compteurEquipe].IdEquipe, etat));
                            }
                        }
                        else
                        {
                            _rankingsLastRound.Add(new Classement(_classements[compteurEquipe].IdEquipe, etat));
                        }
                    }
                }

                _rankingsLastRound = _rankingsLastRound.OrderBy(u => u.Position).ToList();
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
        }


        /// <summary>
        /// Like the classic promotion step, but only rules whose Groupe matches this group number
        /// apply, and sentences are tagged with the group.
        /// </summary>
        private void TeamsSureToBePromotedGroups(Competition competition, PhaseCompetition phase, short year, int round, byte group, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> p = competition.Regles.RechercherPromotions().Where(u => u.OrdrePhase == phase.Ordre && u.Groupe == group).ToList();
                if (p.Count > 0)
                {
                    var promotionsGroupedByFuturCompetition = p.GroupBy(u => u.IdCompetitionFuture).Select(u => new { idCompetitionFuture = u.Key, Liste = u.ToList() }).ToList();

                    for (int compteurType = 0; compteurType < promotionsGroupedByFuturCompetition.Count; compteurType++)
                    {
                        SureToBePromoted(promotionsGroupedByFuturCompetition[compteurType].Liste, competition, phase, year, round, _classements, group);
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Like the classic relegation step, restricted to rules whose Groupe matches this group
        /// number.
        /// </summary>
        private void SentencesAboutRelegationGroups(Competition competition, PhaseCompetition phase, short year, int round, byte group, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> p = competition.Regles.RechercherRelegations().Where(u => u.OrdrePhase == phase.Ordre && u.Groupe == group).ToList();
                if (p.Count > 0)
                {
                    var relegationsGroupedByFuturCompetition = p.GroupBy(u => u.IdCompetitionFuture).Select(u => new { idCompetitionFuture = u.Key, Liste = u.ToList() }).ToList();
                    for (int compteurRelegation = 0; compteurRelegation < relegationsGroupedByFuturCompetition.Count; compteurRelegation++)
                    {
                        SentencesAboutRelegation(relegationsGroupedByFuturCompetition[compteurRelegation].Liste, competition, phase, year, round, _classements, group);
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region Classements Conférences
        /// <summary>
        /// Same reconstruction as the classic overload, applied to conference rows.
        /// </summary>
        private void CalculateLastRoundRankings(List<ClassementConference> _classements)
        {
            try
            {
                _rankingsLastRound = new List<Classement>();
                for (int compteurEquipe = 0; compteurEquipe < _classements.Count; compteurEquipe++)
                {
                    if (_classements[compteurEquipe].EtatsHistorique.Count > 0)
                    {
                        var etat = _classements[compteurEquipe].EtatsHistorique.OrderByDescending(u => u.Journee).FirstOrDefault();

                        if (etat.Journee == _classements[compteurEquipe].Victoires + _classements[compteurEquipe].Defaites)
                        {
                            if (_classements[compteurEquipe].EtatsHistorique.Count > 1)
                            {
                                etat = _classements[compteurEquipe].EtatsHistorique.OrderByDescending(u => u.Journee).ToList()[1];
                                _rankingsLastRound.Add(new Classement(_classements[compteurEquipe].IdEquipe, etat));
                            }
                        }
                        else
                        {
                            _rankingsLastRound.Add(new Classement(_classements[compteurEquipe].IdEquipe, etat));
                        }
                    }
                }

                _rankingsLastRound = _rankingsLastRound.OrderBy(u => u.Position).ToList();
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
        }


        /// <summary>
        /// Like the classic promotion step, restricted to rules whose IdConference matches, with
        /// the conference id as tag.
        /// </summary>
        private void TeamsSureToBePromotedConferences(Competition competition, PhaseCompetition phase, short year, int round, int id_conference, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> p = competition.Regles.RechercherPromotions().Where(u => u.OrdrePhase == phase.Ordre && u.IdConference == id_conference).ToList();
                if (p.Count > 0)
                {
                    var promotionsGroupedByFuturCompetition = p.GroupBy(u => u.IdCompetitionFuture).Select(u => new { idCompetitionFuture = u.Key, Liste = u.ToList() }).ToList();
                    for (int compteurType = 0; compteurType < promotionsGroupedByFuturCompetition.Count; compteurType++)
                    {
                        SureToBePromoted(promotionsGroupedByFuturCompetition[compteurType].Liste, competition, phase, year, round, _classements, id_conference);
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Like the classic relegation step, restricted to rules whose IdConference matches, with
        /// the conference id as tag.
        /// </summary>
        private void SentencesAboutRelegationConferences(Competition competition, PhaseCompetition phase, short year, int round, int id_conference, List<Classement> _classements)
        {
            try
            {
                List<CompetitionRelegationPromotion> p = competition.Regles.RechercherRelegations().Where(u => u.OrdrePhase == phase.Ordre && u.IdConference == id_conference).ToList();
                if (p.Count > 0)
                {
                    var relegationsGroupedByFuturCompetition = p.GroupBy(u => u.IdCompetitionFuture).Select(u => new { idCompetitionFuture = u.Key, Liste = u.ToList() }).ToList();
                    for (int compteurRelegation = 0; compteurRelegation < relegationsGroupedByFuturCompetition.Count; compteurRelegation++)
                    {
                        SentencesAboutRelegation(relegationsGroupedByFuturCompetition[compteurRelegation].Liste, competition, phase, year, round, _classements, id_conference);
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// Finds teams in a promotion zone whose place became certain this round and writes one
        /// sentence about them. The rules become positions for the current table size; if they form
        /// an unbroken run, each team in the zone is tested against the first team below it,
        /// otherwise each listed position is tested against the team just below it. A team
        /// qualifies when the chaser cannot catch it even if the chaser wins and the team loses
        /// every remaining game, and when that was still possible one round earlier.
        /// </summary>
        private void SureToBePromoted(List<CompetitionRelegationPromotion> promotionItem, Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classements, object tag)
        {
            try
            {
                // Lowest promoted place (largest number) and highest promoted place (smallest
                // number); 5000 only serves as a starting value that the first rule replaces.
                int position_promotion_la_plus_basse = 0;
                int position_promotion_la_plus_haute = 5000;
                List<int> list_count = new List<int>();
                for (int compteurPromotion = 0; compteurPromotion < promotionItem.Count; compteurPromotion++)
                {
                    // RechercherPosition receives the table size, so a rule's position can depend
                    // on how many teams are ranked.
                    int position = promotionItem[compteurPromotion].RechercherPosition(_classements.Count);

                    if (position > position_promotion_la_plus_basse)
                        position_promotion_la_plus_basse = position;

                    if (position < position_promotion_la_plus_haute)
                        position_promotion_la_plus_haute = position;

                    list_count.Add(position);
                }

                // Sorted so the consecutiveness check can compare neighbours. Example: rules
                // giving 2, 1 and 3 become 1, 2, 3 and are consecutive; positions 1 and 3 are not.
                list_count = list_count.OrderBy(u => u).ToList();
                // With an empty list the loop below does not run and the set counts as
                // consecutive.
                int idPosition = list_count.Count > 0 ? list_count[0] : 0;

                bool areTheyConsecutive = true;
                // Stops at the first gap, when a position is not exactly one more than the
                // previous one.
                for (int compteurCount = 1; compteurCount < list_count.Count && areTheyConsecutive; compteurCount++)
                {
                    if (list_count[compteurCount] != (idPosition + 1))
                        areTheyConsecutive = false;

                    idPosition = list_count[compteurCount];
                }

                List<Equipe> listeEquipesConcernees = new List<Equipe>();

                if (areTheyConsecutive)
                {
                    // The first team below the zone is the chaser for every team in the zone; if
                    // no team holds that place, nothing is reported for the zone.
                    var rankingTeamForPosition = _classements.Where(u => u.Position == (position_promotion_la_plus_basse + 1)).FirstOrDefault();
                    // Whoever held that place before the round, used for the check that the clinch
                    // is new.
                    var lastRoundRankingTeamForPosition = _rankingsLastRound.Where(u => u.Position == (position_promotion_la_plus_basse + 1)).FirstOrDefault();
                    if (rankingTeamForPosition != null)
                    {
                        for (int compteurEquipe = 0; compteurEquipe < _classements.Count; compteurEquipe++)
                        {
                            // Only teams currently inside the zone, between the highest and lowest
                            // promoted places inclusive.
                            if (position_promotion_la_plus_basse >= _classements[compteurEquipe].Position && position_promotion_la_plus_haute <= _classements[compteurEquipe].Position)
                            {
                                // Teams that the rules list as unable to move are skipped unless
                                // EstCeQueLEquipePeutMonterOuDescendre(1) allows them; a team with
                                // no such record is eligible.
                                var equipeEspionee = competition.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(_classements[compteurEquipe].IdEquipe);
                                if (equipeEspionee == null || equipeEspionee.EstCeQueLEquipePeutMonterOuDescendre(1))
                                {
                                    if (rankingTeamForPosition.IdEquipe != _classements[compteurEquipe].IdEquipe)
                                    {
                                        // Remaining games come from the team being tested and are
                                        // applied to both sides of every comparison.
                                        int nombreMatchsRestantsDansLaPhase = nombre_matchs_a_jouer_dans_la_phase - _classements[compteurEquipe].Victoires - _classements[compteurEquipe].Defaites;
                                        if (nombreMatchsRestantsDansLaPhase > 0)
                                        {
                                            // condition1 holds when the chaser's best case stays
                                            // below the team's worst case. Example with 2 points a
                                            // win, 1 a loss and 3 games left: chaser 25 + 6 = 31
                                            // is below team 30 + 3 = 33, so the team cannot be
                                            // caught.
                                            bool condition1 = rankingTeamForPosition.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsVictoire) < _classements[compteurEquipe].Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsDefaite);

                                            // condition2 matters only when the zone does not start
                                            // at first place: the team must also be unable to
                                            // climb above the zone, whose neighbour sits at
                                            // position_promotion_la_plus_haute - 1. That team's
                                            // worst case must stay above the tested team's best
                                            // case.
                                            bool condition2 = true;
                                            if (position_promotion_la_plus_haute > 1)
                                            {
                                                var nextRank = _classements.Where(u => u.Position == (position_promotion_la_plus_haute - 1)).FirstOrDefault();
                                                if (nextRank != null)
                                                {
                                                    condition2 = nextRank.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsDefaite) > _classements[compteurEquipe].Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsVictoire);
                                                }
                                            }

                                            if (condition1 && condition2)
                                            {
                                                var lastRoundRankingTeam = _rankingsLastRound.Where(u => u.IdEquipe == _classements[compteurEquipe].IdEquipe).FirstOrDefault();
                                                bool condition3 = true;

                                                if (lastRoundRankingTeam != null && lastRoundRankingTeamForPosition != null)
                                                {
                                                    // condition3 asks whether one round earlier, with
                                                    // one more game left, the chaser could still catch
                                                    // up; it stays true when a previous entry is absent.
                                                    // Example: before the round chaser 24 and team 28
                                                    // with 4 games left give 24 + 8 = 32 ≥ 28 + 4 = 32,
                                                    // still open; after a chaser loss and a team win the
                                                    // closed case above follows.
                                                    condition3 = lastRoundRankingTeamForPosition.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsVictoire) >= lastRoundRankingTeam.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsDefaite);
                                                }

                                                //on envoi un résumé si l'écart n'est plus rattrapable
                                                if (condition3 && !_teamsDone.Contains(_classements[compteurEquipe].IdEquipe))
                                                    listeEquipesConcernees.Add(Equipes_SVC.RechercherEquipeParId(_classements[compteurEquipe].IdEquipe));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    //on vérifie pour chaque ligne d'éjection différente
                    for (int compteurEquipe = 0; compteurEquipe < _classements.Count; compteurEquipe++)
                    {
                        // Each listed position is its own cut line, so each team sitting on such a
                        // position is tested only against the team directly below it.
                        if (list_count.Contains((int)_classements[compteurEquipe].Position))
                        {
                            var equipeEspionee = competition.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(_classements[compteurEquipe].IdEquipe);
                            // Same movement restriction as in the consecutive branch, with the
                            // same argument 1.
                            if (equipeEspionee == null || equipeEspionee.EstCeQueLEquipePeutMonterOuDescendre(1))
                            {
                                var rankingTeamForPosition = _classements.Where(u => u.Position == (_classements[compteurEquipe].Position + 1)).FirstOrDefault();
                                if (rankingTeamForPosition != null)
                                {
                                    if (rankingTeamForPosition.IdEquipe != _classements[compteurEquipe].IdEquipe)
                                    {
                                        int nombreMatchsRestantsDansLaPhase = nombre_matchs_a_jouer_dans_la_phase - _classements[compteurEquipe].Victoires - _classements[compteurEquipe].Defaites;
                                        // Same best-case against worst-case test as condition1;
                                        // the check against the place above the zone is not
                                        // applied in this branch.
                                        if (nombreMatchsRestantsDansLaPhase > 0 && rankingTeamForPosition.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsVictoire) < _classements[compteurEquipe].Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsDefaite))
                                        {
                                            var lastRoundRankingTeam = _rankingsLastRound.Where(u => u.IdEquipe == _classements[compteurEquipe].IdEquipe).FirstOrDefault();
                                            // Previous occupant of the place below this team, for
                                            // the "newly certain" comparison.
                                            var lastRoundRankingTeamForPosition = _rankingsLastRound.Where(u => u.Position == _classements[compteurEquipe].Position + 1).FirstOrDefault();
                                            bool condition3 = true;

                                            if (lastRoundRankingTeam != null && lastRoundRankingTeamForPosition != null)
                                            {
                                                condition3 = lastRoundRankingTeamForPosition.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsVictoire) >= lastRoundRankingTeam.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsDefaite);
                                            }

                                            if (condition3 && !_teamsDone.Contains(_classements[compteurEquipe].IdEquipe))
                                                listeEquipesConcernees.Add(Equipes_SVC.RechercherEquipeParId(_classements[compteurEquipe].IdEquipe));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Several teams: one sentence lists them all, ordered by short name.
                if (listeEquipesConcernees.Count > 1)
                {
                    listeEquipesConcernees = listeEquipesConcernees.OrderBy(u => u.NomCourtEquipe).ToList();
                    Sentence newSentence = new Sentence();
                    string list = String.Empty;
                    // Markers count down from 999, giving each listed team its own placeholder
                    // (#t999, #t998 and so on) in the text and a matching link.
                    int marker = 999;
                    for (int compteurEquipe = 0; compteurEquipe < listeEquipesConcernees.Count; compteurEquipe++)
                    {
                        // Placeholders are joined with commas, and the localized "and" goes before
                        // the last one. Example for three teams: " #t999, #t998 <and> #t997"; for
                        // two: " #t999 <and> #t998".
                        if (compteurEquipe == (listeEquipesConcernees.Count - 1))
                            list += " " + Localisation.GetStringFromResources("LIST_AND");
                        else if (compteurEquipe > 0)
                            list += ",";

                        list += " #t" + marker;

                        newSentence.Links.Add(new LinkSentence("#t" + marker, listeEquipesConcernees[compteurEquipe].NomCourtEquipe, listeEquipesConcernees[compteurEquipe]));
                        marker--;
                        // Listed teams are marked as done so that no later sentence names them
                        // again.
                        _teamsDone.Add(listeEquipesConcernees[compteurEquipe].IdEquipe);
                    }

                    // Every rule in the set shares IdCompetitionFuture because of the caller's
                    // grouping, so the first rule names the destination.
                    Competition futurCompetition = Competitions_SVC.RechercherCompetitionParId(promotionItem[0].IdCompetitionFuture);
                    newSentence.Links.Add(new LinkSentence("#c1", futurCompetition.NomCompetition, futurCompetition));

                    newSentence.Tag = tag;
                    // The multi-team text is built here with #nb and #list substituted and stored
                    // as Text, whereas the single-team sentence stores only a resource Key.
                    newSentence.Text = Localisation.GetStringFromResources("SUMMARY_LEAGUE_1_1")
                        .Replace("#nb", listeEquipesConcernees.Count.ToString())
                        .Replace("#list", list);
                    AddSentence(newSentence);
                }
                else if (listeEquipesConcernees.Count == 1)
                {
                    // Single team: the sentence is about its match this round, so it needs that
                    // match, a result and neither side already mentioned; otherwise nothing is
                    // written and the team stays unclaimed.
                    Equipe equipe = listeEquipesConcernees[0];
                    CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                    if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                    {
                        ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                        if (result != null)
                        {
                            String key = String.Empty;
                            // The key follows the outcome from the team's side; on a draw neither
                            // test holds and the key stays empty.
                            if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway > result.ScoreHome))
                            {
                                key = "SUMMARY_LEAGUE_1_2";
                            }
                            else if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome < result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway < result.ScoreHome))
                            {
                                key = "SUMMARY_LEAGUE_1_3";
                            }

                            // The opponent is whichever side of the match is not the team.
                            Equipe adversary = game.EquipeHome == equipe.IdEquipe ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                            Sentence newSentence = new Sentence();
                            newSentence.Key = key;
                            newSentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                            newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                            // Every match score in this class is linked this way, with the match
                            // id and the value 5.
                            newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                            Competition futurCompetition = Competitions_SVC.RechercherCompetitionParId(promotionItem[0].IdCompetitionFuture);
                            newSentence.Links.Add(new LinkSentence("#c1", futurCompetition.NomCompetition, futurCompetition));
                            newSentence.Tag = tag;
                            AddSentence(newSentence);

                            // Both teams of the match are claimed, so later generators that
                            // consult _teamsDone skip them.
                            _teamsDone.Add(equipe.IdEquipe);
                            _teamsDone.Add(adversary.IdEquipe);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }           
        }


        /// <summary>
        /// For ranking phases other than the last, finds teams whose qualification for the next
        /// phase became certain this round, and teams that can no longer qualify. The first group
        /// gets a sentence right away; the second is stored in
        /// teamsSureNotToBeQualifiedForNextPhase together with the next phase, for
        /// TeamsNotQualified. With N qualifiers per group, place N is the last qualifying place and
        /// N + 1 the first place out.
        /// </summary>
        private void TeamsSureToBeQualifiedForNextPhase(Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classementsParent, object tag)
        {
            try
            {
                //on vérifie si on n'est pas dans la dernière phase
                if (phase is PhaseClassement && phase.Ordre != competition.Regles.ListePhases.Count - 1)
                {
                    List<Equipe> listeEquipesConcernees = new List<Equipe>();
                    // Rebuilt on every call that passes the phase check; otherwise the field keeps
                    // what an earlier call left, which TeamsNotQualified then reads.
                    teamsSureNotToBeQualifiedForNextPhase = new List<Tuple<Equipe, PhaseCompetition>>();
                    // Example with 4 qualifiers per group: the team in 4th defends the cut and the
                    // team in 5th chases it.
                    int positionToBeQualified = ((PhaseClassement)phase).NombreEquipesQualifieesParGroupe;
                    int positionNotToBeQualified = ((PhaseClassement)phase).NombreEquipesQualifieesParGroupe + 1;
                    Classement classementNotToBeQualified = _classementsParent.Where(u => u.Position == positionNotToBeQualified).FirstOrDefault();
                    Classement lastRoundRankingTeamForPositionNotToBeQualified = _rankingsLastRound.Where(u => u.Position == positionNotToBeQualified).FirstOrDefault();
                    Classement classementToBeQualified = _classementsParent.Where(u => u.Position == positionToBeQualified).FirstOrDefault();
                    Classement lastRoundRankingTeamForPositionToBeQualified = _rankingsLastRound.Where(u => u.Position == positionToBeQualified).FirstOrDefault();

                    // If either place is empty, for instance in a table of N teams or fewer, no
                    // team is evaluated and no sentence follows.
                    if (classementNotToBeQualified != null && classementToBeQualified != null)
                    {
                        for (int compteurEquipe = 0; compteurEquipe < _classementsParent.Count; compteurEquipe++)
                        {
                            // The team at N + 1 is never judged itself, only used as the
                            // reference.
                            if (_classementsParent[compteurEquipe].IdEquipe != classementNotToBeQualified.IdEquipe)
                            {
                                // No test for zero remaining games: with nothing left, the
                                // comparisons reduce to current points.
                                int nombreMatchsRestantsDansLaPhase = nombre_matchs_a_jouer_dans_la_phase - _classementsParent[compteurEquipe].Victoires - _classementsParent[compteurEquipe].Defaites;
                                // Teams above N + 1, including the one at N: qualified for sure
                                // when the N + 1 team winning all remaining games still ends below
                                // them losing all of theirs.
                                if (_classementsParent[compteurEquipe].IdEquipe != classementNotToBeQualified.IdEquipe && _classementsParent[compteurEquipe].Position < classementNotToBeQualified.Position)
                                {
                                    if (classementNotToBeQualified.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsVictoire) < _classementsParent[compteurEquipe].Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsDefaite))
                                    {
                                        var lastRoundRankingTeam = _rankingsLastRound.Where(u => u.IdEquipe == _classementsParent[compteurEquipe].IdEquipe).FirstOrDefault();

                                        bool condition = true;
                                        if (lastRoundRankingTeam != null && lastRoundRankingTeamForPositionNotToBeQualified != null)
                                        {
                                            // Reported only if one round earlier, with one more
                                            // game, the N + 1 team could still have caught up;
                                            // true when a previous entry is absent.
                                            condition = lastRoundRankingTeamForPositionNotToBeQualified.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsVictoire) >= lastRoundRankingTeam.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsDefaite);
                                        }

                                        if (condition && !_teamsDone.Contains(_classementsParent[compteurEquipe].IdEquipe))
                                            listeEquipesConcernees.Add(Equipes_SVC.RechercherEquipeParId(_classementsParent[compteurEquipe].IdEquipe));
                                    }
                                }
                                else if (_classementsParent[compteurEquipe].IdEquipe != classementToBeQualified.IdEquipe && _classementsParent[compteurEquipe].Position > classementToBeQualified.Position)
                                {
                                    // Teams below place N: out for sure when the team at N losing
                                    // all remaining games still stays above them winning all of
                                    // theirs.
                                    if ((classementToBeQualified.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsDefaite)) > (_classementsParent[compteurEquipe].Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsVictoire)))
                                    {
                                        var lastRoundRankingTeam = _rankingsLastRound.Where(u => u.IdEquipe == _classementsParent[compteurEquipe].IdEquipe).FirstOrDefault();

                                        bool condition = true;
                                        if (lastRoundRankingTeam != null && lastRoundRankingTeamForPositionToBeQualified != null)
                                        {
                                            // Newly out: one round earlier, with one more game
                                            // left, the team could still have reached the N team's
                                            // worst case.
                                            condition = lastRoundRankingTeamForPositionToBeQualified.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsDefaite) <= lastRoundRankingTeam.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsVictoire);
                                        }

                                        // Paired with the phase whose index is one above this one;
                                        // TeamsNotQualified groups these entries by that phase's
                                        // Id.
                                        if (condition && !_teamsDone.Contains(_classementsParent[compteurEquipe].IdEquipe))
                                            teamsSureNotToBeQualifiedForNextPhase.Add(new Tuple<Equipe, PhaseCompetition>(Equipes_SVC.RechercherEquipeParId(_classementsParent[compteurEquipe].IdEquipe), competition.Regles.RechercherPhaseDepuisIndex((byte)(phase.Ordre + 1))));
                                    }
                                }
                            }
                        }
                    }

                    // Several qualified teams: one list sentence, built the same way as the
                    // promotion list.
                    if (listeEquipesConcernees.Count > 1)
                    {
                        listeEquipesConcernees = listeEquipesConcernees.OrderBy(u => u.NomCourtEquipe).ToList();
                        Sentence newSentence = new Sentence();
                        string list = String.Empty;
                        int marker = 999;
                        for (int compteurEquipe = 0; compteurEquipe < listeEquipesConcernees.Count; compteurEquipe++)
                        {
                            if (compteurEquipe == (listeEquipesConcernees.Count - 1))
                                list += " " + Localisation.GetStringFromResources("LIST_AND");
                            else if (compteurEquipe > 0)
                                list += ",";

                            list += " #t" + marker;

                            newSentence.Links.Add(new LinkSentence("#t" + marker, listeEquipesConcernees[compteurEquipe].NomCourtEquipe, listeEquipesConcernees[compteurEquipe]));
                            marker--;
                            _teamsDone.Add(listeEquipesConcernees[compteurEquipe].IdEquipe);
                        }
                        // The link carries both the competition and the next phase, since the
                        // destination is a later phase of the same competition.
                        var futurPhase = competition.Regles.RechercherPhaseDepuisIndex((byte)(phase.Ordre + 1));
                        newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition , competition, futurPhase));
                        string textToShow = Localisation.GetStringFromResources("SUMMARY_LEAGUE_1_7")
                            .Replace("#list", list);
                        newSentence.Text = textToShow;
                        newSentence.Tag = tag;
                        AddSentence(newSentence);
                    }
                    else if (listeEquipesConcernees.Count == 1)
                    {
                        // Single qualified team: reported through its match this round, keyed by
                        // win or loss; a draw leaves the key empty.
                        Equipe equipe = listeEquipesConcernees[0];
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                String key = String.Empty;
                                if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway > result.ScoreHome))
                                {
                                    key = "SUMMARY_LEAGUE_1_8";
                                }
                                else if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome < result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway < result.ScoreHome))
                                {
                                    key = "SUMMARY_LEAGUE_1_9";
                                }


                                Equipe adversary = game.EquipeHome == equipe.IdEquipe ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                Sentence newSentence = new Sentence();
                                newSentence.Key = key;
                                newSentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                var futurPhase = competition.Regles.RechercherPhaseDepuisIndex((byte)(phase.Ordre + 1));
                                newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, futurPhase));
                                newSentence.Tag = tag;
                                AddSentence(newSentence);

                                _teamsDone.Add(equipe.IdEquipe);
                                _teamsDone.Add(adversary.IdEquipe);
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Writes one sentence about the leader when it and its opponent are unmentioned, its game
        /// has a result, and it has a previous entry with points above zero. A new leader that won
        /// gets one key, and a team already first that lost gets another. A team that stayed first
        /// and won is compared with the previous runner-up: if that team failed to win, or won but
        /// had fewer points before the round, a two-match sentence is built; otherwise a plain
        /// "still first" sentence follows.
        /// </summary>
        private void TeamsFirstPosition(Competition competition, PhaseCompetition phase, short year, int roung, List<Classement> _classementsParent, object tag)
        {
            try
            {
                // The team now in first place; nothing is written if it was already mentioned.
                Classement classementFirst = _classementsParent.Where(u => u.Position == 1).FirstOrDefault();
                CalendrierMatch game = null;
                if (classementFirst != null && !_teamsDone.Contains(classementFirst.IdEquipe))
                {
                    // The leader's match this round; without one no sentence is written.
                    game = game = _roundGames.Where(u => u.EquipeAway == classementFirst.IdEquipe || u.EquipeHome == classementFirst.IdEquipe).FirstOrDefault();
                    if (game != null)
                    {
                        // Opponent id, checked against _teamsDone before any sentence is
                        // considered.
                        int idEquipeAdversaire = game.EquipeHome == classementFirst.IdEquipe ? game.EquipeAway : game.EquipeHome;
                        if (!_teamsDone.Contains(idEquipeAdversaire))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            Classement lastRoundTeamClassement = _rankingsLastRound.Where(u => u.IdEquipe == classementFirst.IdEquipe).FirstOrDefault();
                            string key = String.Empty;
                            List<Equipe> teams = new List<Equipe>();
                            List<CalendrierMatch> games = new List<CalendrierMatch>();
                            // A previous entry with zero points, or no previous entry or result at
                            // all, produces no sentence.
                            if (result != null && lastRoundTeamClassement != null && lastRoundTeamClassement.Points > 0)
                            {
                                // Win test from the leader's side; a draw counts as not winning.
                                bool resultOK = (game.EquipeHome == classementFirst.IdEquipe && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == classementFirst.IdEquipe && result.ScoreHome < result.ScoreAway);

                                // A previous position above 1 means the lead was taken this round;
                                // a new leader that did not win gets no sentence.
                                if (lastRoundTeamClassement.Position > 1)
                                {
                                    if (resultOK)
                                    {
                                        key = "SUMMARY_LEAGUE_1_10";
                                        teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                        teams.Add(Equipes_SVC.RechercherEquipeParId(idEquipeAdversaire));
                                        games.Add(game);
                                    }
                                }
                                else
                                {
                                    // The leader was already first and did not win this round.
                                    if (!resultOK)
                                    {
                                        key = "SUMMARY_LEAGUE_1_12";
                                        teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                        teams.Add(Equipes_SVC.RechercherEquipeParId(idEquipeAdversaire));
                                        games.Add(game);
                                    }
                                    else
                                    {
                                        // The previous runner-up is used only if it was not the
                                        // leader's own opponent, so the two matches differ.
                                        Classement lastRoundSecond = _rankingsLastRound.Where(u => u.Position == 2).FirstOrDefault();
                                        if (lastRoundSecond != null && lastRoundSecond.IdEquipe != idEquipeAdversaire)
                                        {
                                            CalendrierMatch gameSecond = _roundGames.Where(u => u.EquipeAway == lastRoundSecond.IdEquipe || u.EquipeHome == lastRoundSecond.IdEquipe).FirstOrDefault();
                                            if (gameSecond != null)
                                            {
                                                ResultatMatch resultSecond = _results.Where(u => u.IdMatch == gameSecond.IdMatch).FirstOrDefault();
                                                // Same win test for the runner-up's match.
                                                bool resultSecondOK = (gameSecond.EquipeHome == lastRoundSecond.IdEquipe && resultSecond.ScoreHome > resultSecond.ScoreAway) || (gameSecond.EquipeAway == lastRoundSecond.IdEquipe && resultSecond.ScoreHome < resultSecond.ScoreAway);

                                                // Both teams of the runner-up's match have to be
                                                // unmentioned for the two-match sentence.
                                                if (!_teamsDone.Contains(gameSecond.EquipeHome) && !_teamsDone.Contains(gameSecond.EquipeAway))
                                                {
                                                    // The runner-up did not win: the leader gained on
                                                    // it, and all four teams and both matches go into
                                                    // the sentence.
                                                    if (!resultSecondOK)
                                                    {
                                                        int autreEquipe = gameSecond.EquipeHome == lastRoundSecond.IdEquipe ? gameSecond.EquipeAway : gameSecond.EquipeHome;
                                                        key = "SUMMARY_LEAGUE_1_11";
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(idEquipeAdversaire));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(lastRoundSecond.IdEquipe));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(autreEquipe));
                                                        games.Add(game);
                                                        games.Add(gameSecond);
                                                    }
                                                    else if (lastRoundSecond.Points < lastRoundTeamClassement.Points)
                                                    {
                                                        // The runner-up also won but had fewer points than
                                                        // the leader before the round.
                                                        int autreEquipe = gameSecond.EquipeHome == lastRoundSecond.IdEquipe ? gameSecond.EquipeAway : gameSecond.EquipeHome;
                                                        key = "SUMMARY_LEAGUE_1_14";
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(idEquipeAdversaire));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(lastRoundSecond.IdEquipe));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(autreEquipe));
                                                        games.Add(game);
                                                        games.Add(gameSecond);
                                                    }
                                                    else if (lastRoundSecond.Points < lastRoundTeamClassement.Points)
                                                    {
                                                        int autreEquipe = gameSecond.EquipeHome == lastRoundSecond.IdEquipe ? gameSecond.EquipeAway : gameSecond.EquipeHome;
                                                        key = "SUMMARY_LEAGUE_1_15";
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(idEquipeAdversaire));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(lastRoundSecond.IdEquipe));
                                                        teams.Add(Equipes_SVC.RechercherEquipeParId(autreEquipe));
                                                        games.Add(game);
                                                        games.Add(gameSecond);
                                                    }
                                                }
                                            }
                                        }

                                        //on vérifie si une phrase peut être envoyée sinon on envoie une dernière phrase disant qu'il est actuellement premier
                                        if (key.Length == 0)
                                        {
                                            // None of the comparisons produced a key, so the
                                            // leader gets a plain sentence with its own match
                                            // only.
                                            key = "SUMMARY_LEAGUE_1_13";
                                            teams.Add(Equipes_SVC.RechercherEquipeParId(classementFirst.IdEquipe));
                                            teams.Add(Equipes_SVC.RechercherEquipeParId(idEquipeAdversaire));
                                            games.Add(game);
                                        }
                                    }
                                }
                            }

                            if (key.Length > 0)
                            {
                                Sentence newSentence = new Sentence();
                                newSentence.Key = key;
                                // Teams are linked from the last index down: #t1 is the leader,
                                // #t2 its opponent, #t3 the previous runner-up and #t4 that team's
                                // opponent when present. Every listed team is claimed in
                                // _teamsDone.
                                for (int compteurTeam = teams.Count - 1; compteurTeam >= 0; compteurTeam--)
                                {
                                    string marker = "#t" + (compteurTeam + 1);
                                    newSentence.Links.Add(new LinkSentence(marker, teams[compteurTeam].NomCourtEquipe, teams[compteurTeam]));
                                    _teamsDone.Add(teams[compteurTeam].IdEquipe);
                                }

                                // #score1 is the leader's match and #score2 the runner-up's match
                                // when there is one.
                                for (int compteurGames = games.Count - 1; compteurGames >= 0; compteurGames--)
                                {
                                    string marker = "#score" + (compteurGames + 1);
                                    newSentence.Links.Add(new LinkSentence(marker, String.Empty, games[compteurGames].IdMatch, (byte)5));
                                }

                                newSentence.Tag = tag;
                                AddSentence(newSentence);
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Evaluates one set of relegation rules that share a destination. It scans up to five
        /// teams just above the zone, sorting them into teams now safe and teams that would be safe
        /// with one game fewer left, and scans the listed relegation places for teams that can no
        /// longer escape. It records teams that climbed out of a relegation place this round for
        /// RankingEvolutions, then writes at most one sentence for each of the three kinds.
        /// </summary>
        private void SentencesAboutRelegation(List<CompetitionRelegationPromotion> relegationItem, Competition competition, PhaseCompetition phase, short year, int round, List<Classement> _classements, object tag)
        {
            try
            {
                // Smallest relegation position, the top of the zone; 10000 is only a starting
                // value that the first rule replaces.
                int position_relegation_la_plus_haute = 10000;
                if (relegationItem.Count > 0)
                {
                    List<int> list_count = new List<int>();
                    for (int compteurRelegation = 0; compteurRelegation < relegationItem.Count; compteurRelegation++)
                    {
                        // Rule positions depend on the table size, as for promotion.
                        int position = relegationItem[compteurRelegation].RechercherPosition(_classements.Count);

                        if (position < position_relegation_la_plus_haute)
                            position_relegation_la_plus_haute = position;

                        list_count.Add(position);
                    }

                    list_count = list_count.OrderBy(u => u).ToList();
                    int idPosition = list_count.Count > 0 ? list_count[0] : 0;

                    bool areTheyConsecutive = true;
                    for (int compteurCount = 1; compteurCount < list_count.Count && areTheyConsecutive; compteurCount++)
                    {
                        if (list_count[compteurCount] != (idPosition + 1))
                            areTheyConsecutive = false;

                        idPosition = list_count[compteurCount];
                    }

                    List<Equipe> listeEquipesConcerneesProtegees = new List<Equipe>();
                    List<Equipe> listeEquipesConcerneesFaceARelegation = new List<Equipe>();
                    List<Equipe> listeEquipesConcerneesSevreEnRelegation = new List<Equipe>();
                    // Reset on every call that has rules; RankingEvolutions reads whatever the
                    // last such call left.
                    _teamsOutOfRelegationZone = new List<Equipe>();

                    // The team on the top relegation place is the one the teams above must stay
                    // ahead of; its previous occupant feeds the "newly certain" check.
                    var rankingTheTeamHasToBeInPosition = _classements.Where(u => u.Position == position_relegation_la_plus_haute).FirstOrDefault();
                    var lastRoundRankingToBeInPosition = _rankingsLastRound.Where(u => u.Position == position_relegation_la_plus_haute).FirstOrDefault();

                    if (rankingTheTeamHasToBeInPosition != null)
                    {
                        // Scans the five places above the zone; for example, a zone starting at 14
                        // scans places 9 to 13. Places below 1 match no team and are passed over.
                        for (int compteurEquipe = position_relegation_la_plus_haute - 5; compteurEquipe < position_relegation_la_plus_haute; compteurEquipe++)
                        {
                            var rankingTeam = _classements.Where(u => u.Position == compteurEquipe).FirstOrDefault();
                            if (rankingTeam != null && rankingTeam.IdEquipe != rankingTheTeamHasToBeInPosition.IdEquipe)
                            {
                                var equipeEspionee = competition.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(rankingTeam.IdEquipe);
                                // Teams that the rules list as unable to move are skipped unless
                                // EstCeQueLEquipePeutMonterOuDescendre(0) allows them.
                                if (equipeEspionee == null || equipeEspionee.EstCeQueLEquipePeutMonterOuDescendre(0))
                                {
                                    // Remaining games of the team being tested, used on both sides
                                    // of the comparisons; teams with none left are skipped.
                                    int nombreMatchsRestantsDansLaPhase = nombre_matchs_a_jouer_dans_la_phase - rankingTeam.Victoires - rankingTeam.Defaites;
                                    if (nombreMatchsRestantsDansLaPhase > 0)
                                    {
                                        var lastRoundRankingTeam = _rankingsLastRound.Where(u => u.IdEquipe == rankingTeam.IdEquipe).FirstOrDefault();

                                        // Safe: the team on the top relegation place, winning
                                        // every remaining game, still ends below this team losing
                                        // every game.
                                        if (rankingTheTeamHasToBeInPosition.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsVictoire) < rankingTeam.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsDefaite))
                                        {
                                            bool condition3 = true;
                                            if (lastRoundRankingTeam != null && lastRoundRankingToBeInPosition != null)
                                            {
                                                // Reported as safe only if that was not yet certain
                                                // one round earlier, with one more game left.
                                                condition3 = lastRoundRankingToBeInPosition.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsVictoire) >= lastRoundRankingTeam.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsDefaite);
                                            }

                                            if (condition3 && !_teamsDone.Contains(rankingTeam.IdEquipe))
                                            {
                                                listeEquipesConcerneesProtegees.Add(Equipes_SVC.RechercherEquipeParId(rankingTeam.IdEquipe));
                                            }
                                        }
                                        else if(nombreMatchsRestantsDansLaPhase > 1 && rankingTheTeamHasToBeInPosition.Points + ((nombreMatchsRestantsDansLaPhase - 1) * competition.Regles.NombrePointsVictoire) < rankingTeam.Points + ((nombreMatchsRestantsDansLaPhase - 1) * competition.Regles.NombrePointsDefaite))
                                        {
                                            // Otherwise, with at least two games left, the same
                                            // test passes with one game fewer. Example with 2
                                            // points a win, 1 a loss and 4 games left, team 30 and
                                            // zone team 26: 26 + 8 = 34 is not below 30 + 4 = 34,
                                            // but 26 + 6 = 32 is below 30 + 3 = 33. No _teamsDone
                                            // check is made for this list.
                                            listeEquipesConcerneesFaceARelegation.Add(Equipes_SVC.RechercherEquipeParId(rankingTeam.IdEquipe));
                                        }

                                        // A team now above the zone whose previous position was
                                        // one of the listed relegation places has left the zone
                                        // this round.
                                        if (lastRoundRankingTeam != null && list_count.Contains(lastRoundRankingTeam.Position))
                                        {
                                            _teamsOutOfRelegationZone.Add(Equipes_SVC.RechercherEquipeParId(rankingTeam.IdEquipe));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The last team above the zone is the one that teams in the zone would have to
                    // pass.
                    var rankingTeamTheTeamHasToLeaveToNotBeInPosition = _classements.Where(u => u.Position == position_relegation_la_plus_haute - 1).FirstOrDefault();
                    var lastRoundRankingTeamTheTeamHasToLeaveToNotBeInPosition = _rankingsLastRound.Where(u => u.Position == position_relegation_la_plus_haute - 1).FirstOrDefault();

                    // Walks from the top of the zone to the bottom of the table, keeping only
                    // positions the rules list.
                    for (int compteurEquipe = position_relegation_la_plus_haute; compteurEquipe <= _classements.Count; compteurEquipe++)
                    {
                        if (list_count.Contains(compteurEquipe))
                        {
                            var rankingTeam = _classements.Where(u => u.Position == compteurEquipe).FirstOrDefault();
                            if (rankingTeam != null && rankingTeam.IdEquipe != rankingTeamTheTeamHasToLeaveToNotBeInPosition.IdEquipe)
                            {
                                var equipeEspionee = competition.Regles.RechercherEquipeQuiNePeutPasDescendreOuMonter(rankingTeam.IdEquipe);
                                if (equipeEspionee == null || equipeEspionee.EstCeQueLEquipePeutMonterOuDescendre(0))
                                {
                                    int nombreMatchsRestantsDansLaPhase = nombre_matchs_a_jouer_dans_la_phase - rankingTeam.Victoires - rankingTeam.Defaites;
                                    // Doomed: the last safe team, losing every remaining game,
                                    // still ends above this team winning every one.
                                    if (nombreMatchsRestantsDansLaPhase > 0 && rankingTeamTheTeamHasToLeaveToNotBeInPosition.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsDefaite) > rankingTeam.Points + (nombreMatchsRestantsDansLaPhase * competition.Regles.NombrePointsVictoire))
                                    {
                                        var lastRoundRankingTeam = _rankingsLastRound.Where(u => u.IdEquipe == rankingTeam.IdEquipe).FirstOrDefault();
                                        bool condition3 = true;
                                        if (lastRoundRankingTeam != null && lastRoundRankingTeamTheTeamHasToLeaveToNotBeInPosition != null)
                                        {
                                            // Newly doomed: one round earlier, with one more game
                                            // left, the team could still have reached the last
                                            // safe team's worst case.
                                            condition3 = lastRoundRankingTeamTheTeamHasToLeaveToNotBeInPosition.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsDefaite) <= lastRoundRankingTeam.Points + ((1 + nombreMatchsRestantsDansLaPhase) * competition.Regles.NombrePointsVictoire);
                                        }

                                        if (condition3 && !_teamsDone.Contains(rankingTeam.IdEquipe))
                                        {
                                            listeEquipesConcerneesSevreEnRelegation.Add(Equipes_SVC.RechercherEquipeParId(rankingTeam.IdEquipe));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Several safe teams: one list sentence linked to the current competition.
                    if (listeEquipesConcerneesProtegees.Count > 1)
                    {
                        listeEquipesConcerneesProtegees = listeEquipesConcerneesProtegees.OrderBy(u => u.NomCourtEquipe).ToList();
                        Sentence newSentence = new Sentence();
                        string list = String.Empty;
                        int marker = 999;
                        for (int compteurEquipe = 0; compteurEquipe < listeEquipesConcerneesProtegees.Count; compteurEquipe++)
                        {
                            if (compteurEquipe == (listeEquipesConcerneesProtegees.Count - 1))
                                list += " " + Localisation.GetStringFromResources("LIST_AND");
                            else if (compteurEquipe > 0)
                                list += ",";

                            list += " #t" + marker;

                            newSentence.Links.Add(new LinkSentence("#t" + marker, listeEquipesConcerneesProtegees[compteurEquipe].NomCourtEquipe, listeEquipesConcerneesProtegees[compteurEquipe]));
                            marker--;
                            _teamsDone.Add(listeEquipesConcerneesProtegees[compteurEquipe].IdEquipe);
                        }

                        newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                        newSentence.Tag = tag;
                        newSentence.Text = Localisation.GetStringFromResources("SUMMARY_LEAGUE_2_50")
                            .Replace("#list", list);
                        AddSentence(newSentence);
                    }
                    else if (listeEquipesConcerneesProtegees.Count == 1)
                    {
                        // Single safe team: reported through its match this round, keyed by win or
                        // loss.
                        Equipe equipe = listeEquipesConcerneesProtegees[0];
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                String key = String.Empty;
                                if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway > result.ScoreHome))
                                {
                                    key = "SUMMARY_LEAGUE_2_51";
                                }
                                else if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome < result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway < result.ScoreHome))
                                {
                                    key = "SUMMARY_LEAGUE_2_52";
                                }

                                Equipe adversary = game.EquipeHome == equipe.IdEquipe ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                Sentence newSentence = new Sentence();
                                newSentence.Key = key;
                                newSentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                newSentence.Tag = tag;
                                AddSentence(newSentence);

                                _teamsDone.Add(equipe.IdEquipe);
                                _teamsDone.Add(adversary.IdEquipe);
                            }
                        }
                    }

                    // Several teams close to safety: one list sentence linked to the current
                    // competition.
                    if (listeEquipesConcerneesFaceARelegation.Count > 1)
                    {
                        listeEquipesConcerneesFaceARelegation = listeEquipesConcerneesFaceARelegation.OrderBy(u => u.NomCourtEquipe).ToList();
                        Sentence newSentence = new Sentence();
                        string list = String.Empty;
                        int marker = 999;
                        for (int compteurEquipe = 0; compteurEquipe < listeEquipesConcerneesFaceARelegation.Count; compteurEquipe++)
                        {
                            if (compteurEquipe == (listeEquipesConcerneesFaceARelegation.Count - 1))
                                list += " " + Localisation.GetStringFromResources("LIST_AND");
                            else if (compteurEquipe > 0)
                                list += ",";

                            list += " #t" + marker;

                            newSentence.Links.Add(new LinkSentence("#t" + marker, listeEquipesConcerneesFaceARelegation[compteurEquipe].NomCourtEquipe, listeEquipesConcerneesFaceARelegation[compteurEquipe]));
                            marker--;
                            _teamsDone.Add(listeEquipesConcerneesFaceARelegation[compteurEquipe].IdEquipe);
                        }

                        newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));

                        newSentence.Tag = tag;
                        newSentence.Text = Localisation.GetStringFromResources("SUMMARY_LEAGUE_2_54")
                            .Replace("#list", list);
                        AddSentence(newSentence);
                    }
                    else if (listeEquipesConcerneesFaceARelegation.Count == 1)
                    {
                        
                        // A single team close to safety is reported only if it won its match this
                        // round; a loss or a draw gives no sentence.
                        Equipe equipe = listeEquipesConcerneesFaceARelegation[0];
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                String key = String.Empty;
                                if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway > result.ScoreHome))
                                {
                                    key = "SUMMARY_LEAGUE_2_53";

                                    Equipe adversary = game.EquipeHome == equipe.IdEquipe ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                    Sentence newSentence = new Sentence();
                                    newSentence.Key = key;
                                    newSentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                    newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                                    newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                    newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                    newSentence.Tag = tag;
                                    AddSentence(newSentence);

                                    _teamsDone.Add(equipe.IdEquipe);
                                    _teamsDone.Add(adversary.IdEquipe);
                                }
                            }
                        }
                    }

                    // Several doomed teams: one list sentence, worded according to whether a
                    // destination competition exists.
                    if (listeEquipesConcerneesSevreEnRelegation.Count > 1)
                    {
                        listeEquipesConcerneesSevreEnRelegation = listeEquipesConcerneesSevreEnRelegation.OrderBy(u => u.NomCourtEquipe).ToList();
                        Sentence newSentence = new Sentence();
                        string list = String.Empty;
                        int marker = 999;
                        for (int compteurEquipe = 0; compteurEquipe < listeEquipesConcerneesSevreEnRelegation.Count; compteurEquipe++)
                        {
                            if (compteurEquipe == (listeEquipesConcerneesSevreEnRelegation.Count - 1))
                                list += " " + Localisation.GetStringFromResources("LIST_AND");
                            else if (compteurEquipe > 0)
                                list += ",";

                            list += " #t" + marker;

                            newSentence.Links.Add(new LinkSentence("#t" + marker, listeEquipesConcerneesSevreEnRelegation[compteurEquipe].NomCourtEquipe, listeEquipesConcerneesSevreEnRelegation[compteurEquipe]));
                            marker--;
                            _teamsDone.Add(listeEquipesConcerneesSevreEnRelegation[compteurEquipe].IdEquipe);
                        }

                        string textToShow = String.Empty;
                        Competition futurCompetition = null;
                        // A positive future competition id that resolves to a competition selects
                        // the text naming it and adds its #c1 link; otherwise the variant without
                        // a destination is used.
                        if (relegationItem[0].IdCompetitionFuture > 0 && (futurCompetition = Competitions_SVC.RechercherCompetitionParId(relegationItem[0].IdCompetitionFuture)) != null)
                        {
                            textToShow = Localisation.GetStringFromResources("SUMMARY_LEAGUE_3_100")
                                .Replace("#list", list);
                            newSentence.Links.Add(new LinkSentence("#c1", futurCompetition.NomCompetition, futurCompetition));
                        }
                        else
                        {
                            textToShow = Localisation.GetStringFromResources("SUMMARY_LEAGUE_3_101")
                                .Replace("#list", list);
                        }

                        newSentence.Tag = tag;
                        newSentence.Text = textToShow;
                        AddSentence(newSentence);
                    }
                    else if (listeEquipesConcerneesSevreEnRelegation.Count == 1)
                    {
                        // Single doomed team: reported through its match this round.
                        Equipe equipe = listeEquipesConcerneesSevreEnRelegation[0];
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                Sentence newSentence = new Sentence();
                                string key = String.Empty;
                                // After a win the key depends on whether a destination competition
                                // exists; a loss uses the current competition as #c1; a draw
                                // leaves the key empty.
                                if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway > result.ScoreHome))
                                {
                                    Competition futurCompetition = null;
                                    if (relegationItem[0].IdCompetitionFuture > 0 && (futurCompetition = Competitions_SVC.RechercherCompetitionParId(relegationItem[0].IdCompetitionFuture)) != null)
                                    {
                                        key = "SUMMARY_LEAGUE_3_102";
                                        newSentence.Links.Add(new LinkSentence("#c1", futurCompetition.NomCompetition, futurCompetition));
                                    }
                                    else
                                    {
                                        key = "SUMMARY_LEAGUE_3_103";
                                    }
                                }
                                else if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome < result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway < result.ScoreHome))
                                {
                                    key = "SUMMARY_LEAGUE_3_104";
                                    newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                }

                                Equipe adversary = game.EquipeHome == equipe.IdEquipe ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                newSentence.Key = key;
                                newSentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                newSentence.Tag = tag;
                                AddSentence(newSentence);

                                _teamsDone.Add(equipe.IdEquipe);
                                _teamsDone.Add(adversary.IdEquipe);
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }



        /// <summary>
        /// Turns teamsSureNotToBeQualifiedForNextPhase into sentences, one per next phase (grouped
        /// by phase Id), skipping teams already mentioned. The destination link is the competition
        /// that owns that phase, together with the phase.
        /// </summary>
        private void TeamsNotQualified(Competition competition, PhaseCompetition phase, object tag)
        {
            try
            {
                if (teamsSureNotToBeQualifiedForNextPhase != null && teamsSureNotToBeQualifiedForNextPhase.Count > 0)
                {
                    // Each group gathers the teams headed for the same next phase.
                    var teamsGroupedByFuturPhase = teamsSureNotToBeQualifiedForNextPhase.GroupBy(u => u.Item2.Id).Select(u => new { competition = u.Key, Liste = u.ToList() }).ToList();

                    for (int compteurFutureCompetition = 0; compteurFutureCompetition < teamsGroupedByFuturPhase.Count; compteurFutureCompetition++)
                    {
                        // Filtering against _teamsDone happens here, after the qualification,
                        // relegation and leader steps may have claimed some of these teams.
                        List<Equipe> listeEquipesConcernees = teamsGroupedByFuturPhase[compteurFutureCompetition].Liste.Where(u => !_teamsDone.Contains(u.Item1.IdEquipe)).OrderBy(u => u.Item1.NomCourtEquipe).Select(u => u.Item1).ToList();

                        if (listeEquipesConcernees.Count > 1)
                        {
                            Sentence newSentence = new Sentence();
                            string list = String.Empty;
                            int marker = 999;
                            for (int compteurEquipe = 0; compteurEquipe < listeEquipesConcernees.Count; compteurEquipe++)
                            {
                                if (compteurEquipe == (listeEquipesConcernees.Count - 1))
                                    list += " " + Localisation.GetStringFromResources("LIST_AND");
                                else if (compteurEquipe > 0)
                                    list += ",";

                                list += " #t" + marker;

                                newSentence.Links.Add(new LinkSentence("#t" + marker, listeEquipesConcernees[compteurEquipe].NomCourtEquipe, listeEquipesConcernees[compteurEquipe]));
                                marker--;
                                _teamsDone.Add(listeEquipesConcernees[compteurEquipe].IdEquipe);
                            }

                            // Every entry in the group shares the phase Id, so the first one
                            // supplies the phase.
                            var futurPhase = teamsGroupedByFuturPhase[compteurFutureCompetition].Liste[0].Item2;
                            var futurCompetition = Competitions_SVC.RechercherCompetitionParId(futurPhase.IdCompetition);
                            newSentence.Links.Add(new LinkSentence("#c1", futurCompetition.NomCompetition, futurCompetition, futurPhase));
                            string textToShow = Localisation.GetStringFromResources("SUMMARY_LEAGUE_4_150")
                                .Replace("#list", list);
                            newSentence.Text = textToShow;
                            newSentence.Tag = tag;
                            AddSentence(newSentence);
                        }
                        else if (listeEquipesConcernees.Count == 1)
                        {
                            // Single team: reported through its match this round, keyed by win or
                            // loss; a draw leaves the key empty.
                            Equipe equipe = listeEquipesConcernees[0];
                            CalendrierMatch game = _roundGames.Where(u => u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                            if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                            {
                                ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                                if (result != null)
                                {
                                    String key = String.Empty;
                                    if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway > result.ScoreHome))
                                    {
                                        key = "SUMMARY_LEAGUE_4_151";
                                    }
                                    else if ((game.EquipeHome == equipe.IdEquipe && result.ScoreHome < result.ScoreAway) || (game.EquipeAway == equipe.IdEquipe && result.ScoreAway < result.ScoreHome))
                                    {
                                        key = "SUMMARY_LEAGUE_4_152";
                                    }

                                    Equipe adversary = game.EquipeHome == equipe.IdEquipe ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                    Sentence newSentence = new Sentence();
                                    newSentence.Key = key;
                                    newSentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe));
                                    newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                                    newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                    var futurPhase = teamsGroupedByFuturPhase[compteurFutureCompetition].Liste[0].Item2;
                                    var futurCompetition = Competitions_SVC.RechercherCompetitionParId(futurPhase.IdCompetition);
                                    newSentence.Links.Add(new LinkSentence("#c1", futurCompetition.NomCompetition, futurCompetition, futurPhase));
                                    newSentence.Tag = tag;
                                    AddSentence(newSentence);

                                    _teamsDone.Add(equipe.IdEquipe);
                                    _teamsDone.Add(adversary.IdEquipe);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Adds at most two player sentences. The first is the best line by Evaluation with 10 or
        /// more points, rebounds and assists; the second, only if the cap allows, is the highest
        /// line with 35 or more points. Candidates are tried in order until one has a match this
        /// round for its team, two unmentioned teams and a result.
        /// </summary>
        private void BigPerformance(Competition competition, PhaseCompetition phase, List<Classement> _classements, object tag)
        {
            try
            {
                // Filtered and sorted once; the loop below stops at the first usable line.
                var list = _listeStats.Where(u => u.Points >= 10 && u.Rebonds >= 10 && u.PassesDecisives >= 10).OrderByDescending(u => u.Evaluation).ToList();
                bool found = false;
                for (int compteurStats = 0; compteurStats < list.Count && !found; compteurStats++)
                {
                    // The match is found among this round's games through the stat line's team id.
                    int idTeam = list[compteurStats].Id_equipe;
                    CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == idTeam || u.EquipeAway == idTeam).FirstOrDefault();

                    if (game != null)
                    {
                        int idOtherTeam = game.EquipeHome == idTeam ? game.EquipeAway : game.EquipeHome;
                        if (!_teamsDone.Contains(idOtherTeam) && !_teamsDone.Contains(idTeam))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                // Win test from the player's team; a draw counts as not winning
                                // and selects the other key.
                                bool resultOK = (idTeam == game.EquipeHome && result.ScoreHome > result.ScoreAway) || (idTeam == game.EquipeAway && result.ScoreAway > result.ScoreHome);
                                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(list[compteurStats].Id_joueur);

                                string phrase = String.Empty;
                                // The string returned for the player's sex is appended to the
                                // resource key to pick the matching variant.
                                string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                if (resultOK)
                                {
                                    phrase = "SUMMARY_LEAGUE_6_254" + sexe;
                                }
                                else
                                {
                                    phrase = "SUMMARY_LEAGUE_6_256" + sexe;
                                }

                                // Rounded totals with lower-cased localized labels; for example
                                // 12.4 points, 10.6 rebounds and 11 assists give "12 …, 11 … and
                                // 11 …".
                                string stats = Convert.ToInt32(Math.Round(list[compteurStats].Points)) + " " + Localisation.GetStringFromResources("STAT_COLONNE_2").ToLower()
                                    + ", " + Convert.ToInt32(Math.Round(list[compteurStats].Rebonds)) + " " + Localisation.GetStringFromResources("STATS_REBOUNDS_ABREV_PLURAL").ToLower()
                                    + " " + Localisation.GetStringFromResources("LIST_AND") + " " + Convert.ToInt32(Math.Round(list[compteurStats].PassesDecisives)) + " " + Localisation.GetStringFromResources("STATS_ASSISTS_ABREV_PLURAL").ToLower();

                                Equipe equipePerf = Equipes_SVC.RechercherEquipeParId(idTeam);
                                Equipe equipeCompet = Equipes_SVC.RechercherEquipeParId(idOtherTeam);

                                Sentence newSentence = new Sentence();
                                newSentence.Text = Localisation.GetStringFromResources(phrase)
                                    .Replace("#stats", stats);
                                newSentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                newSentence.Links.Add(new LinkSentence("#t1", equipePerf.NomCourtEquipe, equipePerf));
                                newSentence.Links.Add(new LinkSentence("#t2", equipeCompet.NomCourtEquipe, equipeCompet));
                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                newSentence.Tag = tag;
                                AddSentence(newSentence);

                                _teamsDone.Add(equipePerf.IdEquipe);
                                _teamsDone.Add(equipeCompet.IdEquipe);

                                found = true;
                            }
                        }
                    }
                }

                // The second sentence is gated by the cap; the first one only by _teamsDone.
                if (_nbSentences < _nbSentencesMax)
                {
                    var list2 = _listeStats.Where(u => u.Points >= 35).OrderByDescending(u => u.Points).ToList();
                    bool found2 = false;
                    for (int compteurStats = 0; compteurStats < list2.Count && !found2; compteurStats++)
                    {
                        int idTeam = list2[compteurStats].Id_equipe;
                        CalendrierMatch game = _roundGames.Where(u => u.EquipeHome == idTeam || u.EquipeAway == idTeam).FirstOrDefault();

                        if (game != null)
                        {
                            int idOtherTeam = game.EquipeHome == idTeam ? game.EquipeAway : game.EquipeHome;
                            if (!_teamsDone.Contains(idOtherTeam) && !_teamsDone.Contains(idTeam))
                            {
                                ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                                if (result != null)
                                {
                                    bool resultOK = (idTeam == game.EquipeHome && result.ScoreHome > result.ScoreAway) || (idTeam == game.EquipeAway && result.ScoreAway > result.ScoreHome);
                                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(list2[compteurStats].Id_joueur);

                                    string phrase = String.Empty;
                                    string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                    if (resultOK)
                                    {
                                        phrase = "SUMMARY_LEAGUE_6_258" + sexe;
                                    }
                                    else
                                    {
                                        phrase = "SUMMARY_LEAGUE_6_270" + sexe;
                                    }

                                    Equipe equipePerf = Equipes_SVC.RechercherEquipeParId(idTeam);
                                    Equipe equipeCompet = Equipes_SVC.RechercherEquipeParId(idOtherTeam);

                                    Sentence newSentence = new Sentence();
                                    // #nb receives the Points value as text, without rounding.
                                    newSentence.Text = Localisation.GetStringFromResources(phrase)
                                        .Replace("#nb", list2[compteurStats].Points.ToString());
                                    newSentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                                    newSentence.Links.Add(new LinkSentence("#t1", equipePerf.NomCourtEquipe, equipePerf));
                                    newSentence.Links.Add(new LinkSentence("#t2", equipeCompet.NomCourtEquipe, equipeCompet));
                                    newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                    newSentence.Tag = tag;
                                    AddSentence(newSentence);

                                    _teamsDone.Add(equipePerf.IdEquipe);
                                    _teamsDone.Add(equipeCompet.IdEquipe);

                                    found2 = true;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Writes movement sentences while the cap has room. First comes a team that left the
        /// relegation zone and won. Then comes the biggest climb of at least three places if that
        /// team won; failing that, the biggest drop of at least three places if that team did not
        /// win.
        /// </summary>
        private void RankingEvolutions(Competition competition, PhaseCompetition phase, List<Classement> _classements, object tag)
        {
            try
            {
                // _teamsOutOfRelegationZone comes from SentencesAboutRelegation; null means no
                // relegation check with rules has run on this instance.
                if (_nbSentences < _nbSentencesMax && _teamsOutOfRelegationZone != null)
                {
                    bool found = false;
                    // Stops at the first team whose match has a result, two unmentioned teams and
                    // a win for that team.
                    for (int compteurEquipe = 0; compteurEquipe < _teamsOutOfRelegationZone.Count && !found; compteurEquipe++)
                    {
                        var game = _roundGames.Where(u => u.EquipeHome == _teamsOutOfRelegationZone[compteurEquipe].IdEquipe || u.EquipeAway == _teamsOutOfRelegationZone[compteurEquipe].IdEquipe).FirstOrDefault();

                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            // The away side wins when the home score is lower, the same test
                            // written the other way round.
                            if (result != null && ((game.EquipeHome == _teamsOutOfRelegationZone[compteurEquipe].IdEquipe && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == _teamsOutOfRelegationZone[compteurEquipe].IdEquipe && result.ScoreHome < result.ScoreAway)))
                            {
                                string key = "SUMMARY_LEAGUE_5_201";
                                Equipe team = Equipes_SVC.RechercherEquipeParId(_teamsOutOfRelegationZone[compteurEquipe].IdEquipe);
                                Equipe adversary = game.EquipeHome == _teamsOutOfRelegationZone[compteurEquipe].IdEquipe ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                Sentence newSentence = new Sentence();
                                newSentence.Key = key;
                                newSentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                newSentence.Tag = tag;
                                AddSentence(newSentence);

                                _teamsDone.Add(team.IdEquipe);
                                _teamsDone.Add(adversary.IdEquipe);

                                found = true;
                            }
                        }
                    }
                }

                if (_nbSentences < _nbSentencesMax)
                {
                    // An id of 0 means no candidate, which the tests below rely on.
                    int idTeamBiggestJump = 0;
                    int rankingBiggestJump = 0;
                    int idTeamBiggestFall = 0;
                    int rankingBiggestFall = 0;
                    for (int compteurEquipe = 0; compteurEquipe < _classements.Count; compteurEquipe++)
                    {
                        var rankingBeforeLastRound = _rankingsLastRound.Where(u => u.IdEquipe == _classements[compteurEquipe].IdEquipe).FirstOrDefault();
                        if (rankingBeforeLastRound != null)
                        {
                            // Previous minus current position, so a positive value is a climb.
                            // Example: 9th before and 5th now gives 4; 3rd before and 7th now
                            // gives -4. Ties keep the first team in table order, since the
                            // comparisons are strict.
                            int difference = rankingBeforeLastRound.Position - _classements[compteurEquipe].Position;
                            if (difference > 0 && difference > rankingBiggestJump)
                            {
                                idTeamBiggestJump = _classements[compteurEquipe].IdEquipe;
                                rankingBiggestJump = difference;
                            }
                            else if (difference < 0 && difference < rankingBiggestFall)
                            {
                                idTeamBiggestFall = _classements[compteurEquipe].IdEquipe;
                                rankingBiggestFall = difference;
                            }
                        }
                    }

                    bool found = false;
                    // A climb needs at least three places and a win in the round's match.
                    if (idTeamBiggestJump > 0 && rankingBiggestJump >= 3)
                    {
                        var game = _roundGames.Where(u => u.EquipeHome == idTeamBiggestJump || u.EquipeAway == idTeamBiggestJump).FirstOrDefault();

                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null && ((game.EquipeHome == idTeamBiggestJump && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == idTeamBiggestJump && result.ScoreHome < result.ScoreAway)))
                            {
                                string key = "SUMMARY_LEAGUE_5_200";
                                Equipe team = Equipes_SVC.RechercherEquipeParId(idTeamBiggestJump);
                                Equipe adversary = game.EquipeHome == idTeamBiggestJump ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                Sentence newSentence = new Sentence();
                                newSentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                newSentence.Text = Localisation.GetStringFromResources(key)
                                    .Replace("#nb", Math.Abs(rankingBiggestJump).ToString());
                                newSentence.Tag = tag;
                                AddSentence(newSentence);

                                _teamsDone.Add(team.IdEquipe);
                                _teamsDone.Add(adversary.IdEquipe);

                                found = true;
                            }
                        }
                    }

                    // The drop is tried only if no climb sentence was written, and only for a team
                    // that lost or drew.
                    if (idTeamBiggestFall > 0 && rankingBiggestFall <= -3 && _nbSentences < _nbSentencesMax && !found)
                    {
                        var game = _roundGames.Where(u => u.EquipeHome == idTeamBiggestFall || u.EquipeAway == idTeamBiggestFall).FirstOrDefault();

                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            ResultatMatch result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null && !((game.EquipeHome == idTeamBiggestFall && result.ScoreHome > result.ScoreAway) || (game.EquipeAway == idTeamBiggestFall && result.ScoreHome < result.ScoreAway)))
                            {
                                string key = "SUMMARY_LEAGUE_5_202";
                                Equipe team = Equipes_SVC.RechercherEquipeParId(idTeamBiggestFall);
                                Equipe adversary = game.EquipeHome == idTeamBiggestFall ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                Sentence newSentence = new Sentence();
                                newSentence.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team));
                                newSentence.Links.Add(new LinkSentence("#t2", adversary.NomCourtEquipe, adversary));
                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, game.IdMatch, (byte)5));
                                newSentence.Text = Localisation.GetStringFromResources(key)
                                    .Replace("#nb", Math.Abs(rankingBiggestFall).ToString());
                                newSentence.Tag = tag;
                                AddSentence(newSentence);

                                _teamsDone.Add(team.IdEquipe);
                                _teamsDone.Add(adversary.IdEquipe);
                            }
                        }
                    }
                }

            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
        }


        /// <summary>
        /// Looks at each match once, through its home team in table order, and writes at most one
        /// rival-team sentence and at most one derby sentence. The winner is the home team when it
        /// scored more, otherwise the away team.
        /// </summary>
        private void Rivalry(Competition competition, PhaseCompetition phase, List<Classement> _classements, object tag)
        {
            try
            {
                bool premierMatch = false;
                bool deuxiemeMatch = false;

                for (int i = 0; i < _classements.Count; i++)
                {
                    // Only matches where this table's team is at home are found, so each match is
                    // visited a single time.
                    var game = _roundGames.Where(u => u.EquipeHome == _classements[i].IdEquipe).FirstOrDefault();

                    if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                    {
                        Equipe team1 = Equipes_SVC.RechercherEquipeParId(game.EquipeHome);
                        Equipe team2 = Equipes_SVC.RechercherEquipeParId(game.EquipeAway);

                        // A rivalry counts in either direction, whichever team declares the other
                        // as rival.
                        if (!premierMatch && (team1.IsRivalTeam(team2) || team2.IsRivalTeam(team1)))
                        {
                            if (_nbSentences < _nbSentencesMax)
                            {
                                var result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                                if (result != null)
                                {
                                    int idTeamWin = result.ScoreHome > result.ScoreAway ? team1.IdEquipe : team2.IdEquipe;
                                    int scoreDiff = Math.Abs(result.ScoreHome - result.ScoreAway);
                                    string key = String.Empty;
                                    // A margin over 15 points selects the wide-margin key; for
                                    // example 95-78 (17) does, 88-80 (8) does not.
                                    if (scoreDiff > 15)
                                        key = "SUMMARY_LEAGUE_6_269";
                                    else
                                        key = "SUMMARY_LEAGUE_6_253";
                                    premierMatch = true;
                                    Sentence newSentence = new Sentence();
                                    newSentence.Key = key;
                                    if (idTeamWin == team1.IdEquipe)
                                    {
                                        newSentence.Links.Add(new LinkSentence("#t1", team1.NomCourtEquipe, team1));
                                        newSentence.Links.Add(new LinkSentence("#t2", team2.NomCourtEquipe, team2));
                                    }
                                    else
                                    {
                                        newSentence.Links.Add(new LinkSentence("#t1", team2.NomCourtEquipe, team2));
                                        newSentence.Links.Add(new LinkSentence("#t2", team1.NomCourtEquipe, team1));
                                    }
                                    newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                    newSentence.Tag = tag;
                                    AddSentence(newSentence);

                                    _teamsDone.Add(team1.IdEquipe);
                                    _teamsDone.Add(team2.IdEquipe);
                                }
                                // Once the cap allowed this branch, the match is not also
                                // considered as a derby, even without a result. When the cap is
                                // full, control falls through to the derby test.
                                continue;
                            }
                        }

                        // The derby test needs the home team to be a club team; the away team is
                        // then cast as well.
                        if (!deuxiemeMatch && team1 is EquipeClub && EquipesClubs_SVC.IsItADerby((EquipeClub)team1, (EquipeClub)team2))
                        {
                            var result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();

                            if (result != null)
                            {
                                int idTeamWin = result.ScoreHome > result.ScoreAway ? game.EquipeHome : game.EquipeAway;
                                // Top scorer of the winning side in this match; more than 20
                                // points adds the player, a third team link and the points to the
                                // text.
                                var statMax = _listeStats.Where(u => u.Match_id == result.IdMatch && u.Id_equipe == idTeamWin).OrderByDescending(u => u.Points).FirstOrDefault();
                                string phrase = String.Empty;
                                Sentence newSentence = new Sentence();
                                Equipe teamWin = Equipes_SVC.RechercherEquipeParId(idTeamWin);
                                Equipe aobTeam = game.EquipeHome == idTeamWin ? Equipes_SVC.RechercherEquipeParId(game.EquipeAway) : Equipes_SVC.RechercherEquipeParId(game.EquipeHome);

                                if (statMax != null && statMax.Points > 20)
                                {
                                    Joueur joueurMax = Joueurs_SVC.RechercherJoueurParId(statMax.Id_joueur);
                                    string sexe = Design_SVC.RechercherStringSexe(joueurMax.EtatCivil.Sexe);
                                    phrase = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_251" + sexe).Replace("#nb", Convert.ToInt32(statMax.Points).ToString());
                                    newSentence.Links.Add(new LinkSentence("#j1", joueurMax.EtatCivil.NomCourt, joueurMax));
                                    newSentence.Links.Add(new LinkSentence("#t3", teamWin.NomCourtEquipe, teamWin));
                                }
                                else
                                {
                                    // Without a standout scorer, a generic derby text is used.
                                    phrase = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_277");
                                }
                                newSentence.Text = phrase;
                                newSentence.Links.Add(new LinkSentence("#t1", teamWin.NomCourtEquipe, teamWin));
                                newSentence.Links.Add(new LinkSentence("#t2", aobTeam.NomCourtEquipe, aobTeam));
                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                newSentence.Tag = tag;
                                AddSentence(newSentence);

                                _teamsDone.Add(team1.IdEquipe);
                                _teamsDone.Add(team2.IdEquipe);

                                deuxiemeMatch = true;
                            }
                        }
                    }
                }

            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
        }

        /// <summary>
        /// Fills the remaining room with at most one sentence per unmentioned match, visiting each
        /// match through its home team in table order. Streaks across all competitions are tried
        /// first, then streaks within this competition, then box-score facts from _listeStats:
        /// winner's bench, loser's bench, five double-figure scorers, assists, an all-round line
        /// and finally the winner's top scorer.
        /// </summary>
        private void LastCheck(Competition competition, PhaseCompetition phase, List<Classement> _classements, object tag)
        {
            try
            {
                // performance, set by the winner-bench sentence, closes the whole box-score block
                // for later matches; dernDefaite and dernVictoire allow at most one loser-bench
                // and one five-scorer sentence per call.
                bool dernVictoire = false;
                bool dernDefaite = false;
                bool performance = false;
                for (int i = 0; i < _classements.Count; i++)
                {
                    if (_nbSentences < _nbSentencesMax)
                    {
                        var game = _roundGames.Where(u => u.EquipeHome == _classements[i].IdEquipe).FirstOrDefault();
                        if (game != null && !_teamsDone.Contains(game.EquipeHome) && !_teamsDone.Contains(game.EquipeAway))
                        {
                            var result = _results.Where(u => u.IdMatch == game.IdMatch).FirstOrDefault();
                            if (result != null)
                            {
                                bool filled = false;
                                // A draw makes the away team the winner for this step.
                                var winningTeam = result.ScoreHome > result.ScoreAway ? Equipes_SVC.RechercherEquipeParId(game.EquipeHome) : Equipes_SVC.RechercherEquipeParId(game.EquipeAway);
                                var loosingTeam = winningTeam.IdEquipe == game.EquipeAway ? Equipes_SVC.RechercherEquipeParId(game.EquipeHome) : Equipes_SVC.RechercherEquipeParId(game.EquipeAway);

                                // The thresholds treat a positive value as one kind of streak and
                                // a negative value as the other; the negative branch uses the
                                // consecutive-defeats text.
                                int serie = Equipes_SVC.RechercherSerieToutesCompetitionsConfonduesEnCours(winningTeam);

                                // A value above 8 selects the overall-streak sentence with the
                                // winner first.
                                if (serie > 8)
                                {
                                    Sentence newSentence = new Sentence();
                                    string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_281").Replace("#nb", serie.ToString());
                                    newSentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                    newSentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                    newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                    newSentence.Tag = tag;
                                    newSentence.Text = key;
                                    AddSentence(newSentence);

                                    _teamsDone.Add(winningTeam.IdEquipe);
                                    _teamsDone.Add(loosingTeam.IdEquipe);
                                    filled = true;
                                }
                                else if (serie < -7)
                                {
                                    // A value below -7 puts the losing team in #t1.
                                    Sentence newSentence = new Sentence();
                                    string serieText = Localisation.GetStringFromResources("SERIE_CONSECUTIVE_DEFEATS_ALL").Replace("#nb", Math.Abs(serie).ToString());
                                    string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_283").Replace("#serie", serieText);
                                    newSentence.Links.Add(new LinkSentence("#t1", loosingTeam.NomCourtEquipe, loosingTeam));
                                    newSentence.Links.Add(new LinkSentence("#t2", winningTeam.NomCourtEquipe, winningTeam));
                                    newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                    newSentence.Tag = tag;
                                    newSentence.Text = key;
                                    AddSentence(newSentence);

                                    _teamsDone.Add(winningTeam.IdEquipe);
                                    _teamsDone.Add(loosingTeam.IdEquipe);
                                    filled = true;
                                }


                                if (!filled)
                                {
                                    // Streak within this competition, consulted only if no overall
                                    // streak sentence was written; values of 5 or more, or -5 or
                                    // less, qualify.
                                    var serieCompet = Equipes_SVC.RechercherSerieEnCours(winningTeam, competition.Id);
                                    if (serieCompet >= 5)
                                    {
                                        string serieText = Localisation.GetStringFromResources("SERIE_CONSECUTIVE_WINS").Replace("#nb", serieCompet.ToString());
                                        Sentence newSentence = new Sentence();
                                        string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_280").Replace("#serie", serieText);
                                        newSentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                        newSentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                        newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                        newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                        newSentence.Tag = tag;
                                        newSentence.Text = key;
                                        AddSentence(newSentence);

                                        _teamsDone.Add(winningTeam.IdEquipe);
                                        _teamsDone.Add(loosingTeam.IdEquipe);
                                        filled = true;
                                    }
                                    else if (serieCompet <= -5)
                                    {
                                        // This sentence does not set filled, so the box-score step
                                        // below can still add another sentence for the same match.
                                        Sentence newSentence = new Sentence();
                                        string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_282").Replace("#nb", Math.Abs(serieCompet).ToString());
                                        newSentence.Links.Add(new LinkSentence("#t1", loosingTeam.NomCourtEquipe, loosingTeam));
                                        newSentence.Links.Add(new LinkSentence("#t2", winningTeam.NomCourtEquipe, winningTeam));
                                        newSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                                        newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                        newSentence.Tag = tag;
                                        newSentence.Text = key;
                                        AddSentence(newSentence);

                                        _teamsDone.Add(winningTeam.IdEquipe);
                                        _teamsDone.Add(loosingTeam.IdEquipe);
                                    }
                                }


                                if (!filled && !performance)
                                {
                                    //stats joueurs
                                    var stats = _listeStats.Where(u => u.Match_id == game.IdMatch).GroupBy(u => u.Id_equipe).Select(u => new { IdEquipe = u.Key, Liste = u.ToList() }).ToList();
                                    // FindIndex returns -1 when the match has no stat lines for
                                    // that team; lines for both teams are needed.
                                    int teamIndexWinner = stats.FindIndex(u => u.IdEquipe == winningTeam.IdEquipe);
                                    int teamIndexLoser = stats.FindIndex(u => u.IdEquipe == loosingTeam.IdEquipe);

                                    if (teamIndexWinner >= 0 && teamIndexLoser >= 0)
                                    {
                                        // scoreMax is the winning score and serves as the
                                        // reference for both bench thresholds.
                                        int scoreMax = result.ScoreHome > result.ScoreAway ? result.ScoreHome : result.ScoreAway;
                                        int scoreMin = result.ScoreHome > result.ScoreAway ? result.ScoreAway : result.ScoreHome;

                                        // au moins la moitié des points marqués par le banc de l'équipe gagnante
                                        if (teamIndexWinner > -1 && teamIndexLoser > -1)
                                        {
                                            // Bench points are summed over lines whose Nb_Starter
                                            // is not 1. Example: a 90-80 win with 46 bench points
                                            // meets the half threshold of 45.
                                            double pointsWin = stats[teamIndexWinner].Liste.Where(u => u.Nb_Starter != 1).Sum(u => u.Points);
                                            if (pointsWin >= (0.5 * scoreMax))
                                            {
                                                Sentence newSentence = new Sentence();
                                                string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_272").Replace("#nb", Convert.ToInt32(pointsWin).ToString());
                                                newSentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                newSentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                                newSentence.Tag = tag;
                                                newSentence.Text = key;
                                                AddSentence(newSentence);

                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                filled = true;
                                                performance = true;
                                            }
                                        }

                                        //au plus 20% des points marqués par le banc de l'équipe perdante
                                        if (!filled && !dernDefaite && teamIndexLoser > -1)
                                        {
                                            // Loser's bench total, which must be more than 1 and
                                            // at most 20% of the winning score; a winning score of
                                            // 90 allows up to 18.
                                            double pointsLoose = stats[teamIndexLoser].Liste.Where(u => u.Nb_Starter != 1).Sum(u => u.Points);
                                            if (pointsLoose <= (0.2 * scoreMax) && pointsLoose > 1)
                                            {
                                                Sentence newSentence = new Sentence();
                                                string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_273").Replace("#nb", Convert.ToInt32(pointsLoose).ToString());
                                                newSentence.Links.Add(new LinkSentence("#t1", loosingTeam.NomCourtEquipe, loosingTeam));
                                                newSentence.Links.Add(new LinkSentence("#t2", winningTeam.NomCourtEquipe, winningTeam));
                                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                                newSentence.Tag = tag;
                                                newSentence.Text = key;
                                                AddSentence(newSentence);

                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                filled = true;
                                                dernDefaite = true;
                                            }
                                        }

                                        //au moins 5 joueurs à deux chiffres en attaque pour l'équipe gagnante
                                        if (!filled && !dernVictoire && teamIndexWinner > -1)
                                        {
                                            // Counts winning-side lines with 10 or more points;
                                            // five or more trigger the sentence.
                                            int nbJoueurs = stats[teamIndexWinner].Liste.Where(u => u.Points >= 10).Count();
                                            if (nbJoueurs >= 5)
                                            {
                                                Sentence newSentence = new Sentence();
                                                string sexe = Design_SVC.RechercherStringSexe(winningTeam.Sexe);
                                                string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_274" + sexe).Replace("#nb", nbJoueurs.ToString());
                                                newSentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                newSentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                                newSentence.Tag = tag;
                                                newSentence.Text = key;
                                                AddSentence(newSentence);

                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                filled = true;
                                                dernVictoire = true;
                                            }
                                        }


                                        //au moins 10 passes décisives pour le meilleur passeur de l'équipe gagnante
                                        if (!filled)
                                        {
                                            // Best passer of the winning side with 10 or more
                                            // assists.
                                            var valeurMaxAssists = stats[teamIndexWinner].Liste.Where(u => u.PassesDecisives >= 10).OrderByDescending(u => u.PassesDecisives).FirstOrDefault();
                                            if (valeurMaxAssists != null)
                                            {
                                                Joueur joueurMaxAssists = Joueurs_SVC.RechercherJoueurParId(valeurMaxAssists.Id_joueur);
                                                Sentence newSentence = new Sentence();
                                                string sexe = Design_SVC.RechercherStringSexe(winningTeam.Sexe);
                                                string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_278" + sexe).Replace("#nb", Convert.ToInt32(valeurMaxAssists.PassesDecisives).ToString());
                                                newSentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                newSentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                newSentence.Links.Add(new LinkSentence("#j1", joueurMaxAssists.EtatCivil.NomCourt, joueurMaxAssists));
                                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                                newSentence.Tag = tag;
                                                newSentence.Text = key;
                                                AddSentence(newSentence);

                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                filled = true;
                                            }
                                        }

                                        //à défaut un joueur complet de l'équipe gagnante (points, passes et rebonds)
                                        if (!filled)
                                        {
                                            // All-round line of the winning side: at least 15
                                            // points, 5 assists and 5 rebounds, best by
                                            // Evaluation.
                                            var valeurMax = stats[teamIndexWinner].Liste.Where(u => u.Points >= 15 && u.PassesDecisives >= 5 && u.Rebonds >= 5).OrderByDescending(u => u.Evaluation).FirstOrDefault();
                                            if (valeurMax != null)
                                            {
                                                string stat = String.Empty;
                                                // Shooting detail is added only for an efficient
                                                // line: over 50% overall, or over 45% from three
                                                // with more than three made.
                                                if (valeurMax.Pourcentage > 50)
                                                {
                                                    // Placeholders are replaced from #nb4 down to #nb
                                                    // because #nb is a prefix of the others; replacing
                                                    // #nb first would break #nb2, #nb3 and #nb4.
                                                    stat += Localisation.GetStringFromResources("STATS_POINTS_ABREV").Replace("#nb4", valeurMax.Pourcentage.ToString()).Replace("#nb3", valeurMax.Tir_tentes.ToString()).Replace("#nb2", valeurMax.Tir_reussis.ToString()).Replace("#nb", valeurMax.Points.ToString());
                                                }
                                                else if (valeurMax.Pourcentage3pts > 45 && valeurMax.Trois_pts_reussis > 3)
                                                {
                                                    stat += Localisation.GetStringFromResources("STATS_POINTS_ABREV_3PTS").Replace("#nb4", valeurMax.Pourcentage3pts.ToString()).Replace("#nb3", valeurMax.Trois_pts_tentes.ToString()).Replace("#nb2", valeurMax.Trois_pts_reussis.ToString()).Replace("#nb", valeurMax.Points.ToString());
                                                }
                                                else
                                                {
                                                    stat += valeurMax.Points + " " + Localisation.GetStringFromResources("STATS_POINTS").ToLower();
                                                }

                                                // Rebounds and assists always pass here, given the
                                                // filter above; steals are added at 3 or more.
                                                if (valeurMax.Rebonds >= 5)
                                                {
                                                    stat += ", " + valeurMax.Rebonds + " " + Localisation.GetStringFromResources("STAT_REBOND").ToLower();
                                                }

                                                if (valeurMax.PassesDecisives >= 5)
                                                {
                                                    stat += ", " + valeurMax.PassesDecisives + " " + Localisation.GetStringFromResources("CARRIERE_T_9").ToLower();
                                                }

                                                if (valeurMax.Interceptions >= 3)
                                                {
                                                    stat += ", " + valeurMax.Interceptions + " " + Localisation.GetStringFromResources("CARRIERE_T_8").ToLower();
                                                }

                                                Joueur joueurMax = Joueurs_SVC.RechercherJoueurParId(valeurMax.Id_joueur);
                                                Sentence newSentence = new Sentence();
                                                string sexe = Design_SVC.RechercherStringSexe(winningTeam.Sexe);
                                                string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_257" + sexe).Replace("#stats", stat.ToString());

                                                newSentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                newSentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                newSentence.Links.Add(new LinkSentence("#j1", joueurMax.EtatCivil.NomCourt, joueurMax));
                                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                                newSentence.Tag = tag;
                                                newSentence.Text = key;
                                                AddSentence(newSentence);

                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                filled = true;
                                            }
                                        }

                                        //à défaut le meilleur marqueur de l'équipe gagnante
                                        if (!filled)
                                        {
                                            // Last resort: the winning side's top scorer, whatever
                                            // the total.
                                            var valeurMax = stats[teamIndexWinner].Liste.OrderByDescending(u=>u.Points).FirstOrDefault();
                                            if (valeurMax != null)
                                            {
                                                Joueur joueurMax = Joueurs_SVC.RechercherJoueurParId(valeurMax.Id_joueur);
                                                Sentence newSentence = new Sentence();
                                                string sexe = Design_SVC.RechercherStringSexe(winningTeam.Sexe);
                                                string key = Localisation.GetStringFromResources("SUMMARY_LEAGUE_6_276" + sexe).Replace("#nb", Convert.ToInt32(valeurMax.Points).ToString());
                                                newSentence.Links.Add(new LinkSentence("#t1", winningTeam.NomCourtEquipe, winningTeam));
                                                newSentence.Links.Add(new LinkSentence("#t2", loosingTeam.NomCourtEquipe, loosingTeam));
                                                newSentence.Links.Add(new LinkSentence("#j1", joueurMax.EtatCivil.NomCourt, joueurMax));
                                                newSentence.Links.Add(new LinkSentence("#score1", String.Empty, result.IdMatch, (byte)5));
                                                newSentence.Tag = tag;
                                                newSentence.Text = key;
                                                AddSentence(newSentence);

                                                _teamsDone.Add(winningTeam.IdEquipe);
                                                _teamsDone.Add(loosingTeam.IdEquipe);
                                                filled = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                e.Exception(this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
        }

        #endregion

        /// <summary>
        /// Single path for storing a sentence, keeping _sentences and the cap counter in step; the
        /// cap itself is checked by the callers.
        /// </summary>
        private void AddSentence(Sentence sentence)
        {
            _sentences.Add(sentence);
            _nbSentences++;
        }


        /// <summary>
        /// Cap by team count: up to 4 teams gives half the count rounded down, so 3 gives 1, 4
        /// gives 2 and a single team gives 0; 5 to 8 teams give 3; more give 4.
        /// </summary>
        private void DetermineNumberOfSentencesToGenerate(int number_of_team)
        {
            if (number_of_team <= 4)
            {
                _nbSentencesMax = Convert.ToInt32(Math.Floor((double)number_of_team / 2));
            }
            else if (number_of_team <= 8)
            {
                _nbSentencesMax = 3;
            }
            else
            {
                _nbSentencesMax = 4;
            }
        }
        #endregion

        #region Getters/Setters
        /// <summary>
        /// Returns the internal list itself, so callers see, and can change, the live collection.
        /// </summary>
        public List<Sentence> ListSentences
        {
            get { return _sentences; }
        }
        #endregion
    }
}
