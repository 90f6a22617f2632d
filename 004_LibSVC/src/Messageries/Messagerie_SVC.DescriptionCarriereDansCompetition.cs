/*
 * Builds the localised sentences that describe one player's career in one competition up to
 * date_max, and returns them as a list of Sentence objects. Each sentence's text holds tokens such
 * as #j1, #c1 and #tN, and its Links map each token to the player, the competition or a team. Stat
 * rows from a fresh calculation and from the archive are merged, filtered and sorted newest first.
 * With ajouter_uniquement_stats set, the list gets at most one per-game stats line; otherwise it
 * gets a career sentence (built from the draft pick when one applies, else from games played), an
 * optional pre-draft sentence and a palmarès sentence, in that order. Every template key ends with
 * the player's sex string, and its tokens are filled by chained Replace calls.
 */
#region "Imports directives"
using LibBDD;
using LibCONSTANTES;
using LibDAO;
using LibLOCA;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibTRANSVERSE;
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Equipes;
using Competition = LibMETIER.Competitions.Competition;
using CompetitionClub = LibMETIER.Competitions.Clubs.CompetitionClub;
using JoueurEtatCivil = LibMETIER.Joueurs.JoueurEtatCivil;
using LinkSentence = LibMETIER.IHM.LinkSentence;
using RecompenseIndividuelle = LibMETIER.Recompenses.RecompenseIndividuelle;
using Sentence = LibMETIER.IHM.Sentence;
using StatistiquesArchivesJoueur = LibMETIER.Statistiques.StatistiquesArchivesJoueur;
using Equipe = LibMETIER.Equipes.Equipe;
#endregion

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Returns an empty list when no branch produces a sentence: in stats-only mode with zero
        /// games, or in narrative mode when no career case applies and there are fewer than two
        /// palmarès entries. The forcerAjout parameter is not read in this method.
        /// </summary>
        public static List<Sentence> RechercherDescriptionCarriereJoueurDansCompetition(Joueur joueur, int id_competition, DateTime date_max, int id_equipe_signature, bool forcerAjout = false, bool ajouter_uniquement_stats = false)
        {
            // Sentences are appended in narrative order: the career sentence, then the pre-draft
            // sentence, then the palmarès sentence. Callers receive them in that order.
            var retour = new List<Sentence>();
            // Counter for team link tokens, used as "#t500", "#t499" and so on, and decremented
            // after each team is listed. It is shared by every team list built in this call, so
            // tokens stay distinct within a call and never collide with the fixed "#t1" token.
            var idEquipe = 500;
            // A positive signing team id marks this call as a signing announcement. Only the
            // branch for a player who never played in the competition reads this flag; the other
            // branches compare id_equipe_signature to a team id directly.
            bool isSignature = id_equipe_signature > 0;

            var competition = Competitions_SVC. RechercherCompetitionParId(id_competition);
            var isCompetitionClub = competition is CompetitionClub;

            // May be null when the player has no pick in this competition. The draft narrative
            // then does not run and the career sentence comes from games played.
            var draft_pick = Drafts_SVC. RechercherDraftPickByJoueur(joueur.EtatCivil.IdJoueur, id_competition);

            // Suffix appended to every template key, so each message resolves to a resource
            // variant that matches the player's sex.
            var string_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            // Rows computed up to date_max are merged with the archived rows, so both current and
            // past periods feed every count and average below.
            var stats = StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(joueur.EtatCivil.IdJoueur, false, date_max, null, false, false).Stats;
            stats.AddRange(StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur.EtatCivil.IdJoueur));
            // Keeps only rows tied to a competition (IdCompetition > 0) whose TypeCompetition is
            // not 2, newest start date first. This order matters later: GroupBy keeps
            // first-appearance order, so team lists run from most recent to oldest, and
            // stats_apres_draft[0] is the most recent period.
            stats = stats.Where(u => u.IdCompetition > 0 && u.TypeCompetition != 2).OrderByDescending(u => u.DateDebutPeriode).ToList();

            // Narrative mode. The else branch at the end of the method only builds a one-line
            // stats summary.
            if (!ajouter_uniquement_stats)
            {
                // Shared by the draft and fallback paths. `used` records whether a branch wrote
                // its text; the fallback path runs only when it is still false.
                var s = new Sentence();
                var used = false;
                // Both the pick and the competition's draft settings are required, because the
                // draft date is built from the pick year plus the month and day stored in the
                // rules.
                if (draft_pick != null && competition.Regles.InformationsSurLaDraft != null)
                {
                    var team = Equipes_SVC.RechercherEquipeParId(draft_pick.idt);
                    var date_apres_draft = DateTime.MinValue;
                    // For example, a pick with annee 2020 in a competition whose draft settings
                    // hold month 6 and day 25 gives a draft date of 25 June 2020.
                    var date_draft = new DateTime(draft_pick.annee, competition.Regles.InformationsSurLaDraft.DateMois, competition.Regles.InformationsSurLaDraft.DateJour);
                    // This sets the date from which post-draft stats count. draft_pick.annee is
                    // already the calendar year of the draft, so counting starts at the draft date
                    // whatever its month: a draft on 15 June 2020 counts from 15 June 2020.
                    if (competition.Regles.InformationsSurLaDraft.DateMois < 7)
                    {
                        date_apres_draft = date_draft;
                    }
                    else
                    {
                        date_apres_draft = date_draft;
                    }

                    // Post-draft rows across all competitions: a row counts only if its period
                    // started on or after the draft date and ended by date_max.
                    var stats_apres_draft = stats.Where(u => u.DateDebutPeriode >= date_apres_draft && u.DateFinPeriode <= date_max).ToList();
                    // Same window as the previous line, limited to this competition. Its game
                    // count chooses between the no-games, one-game and multi-game templates below.
                    var stats_competitions_apres_draft = stats.Where(u => u.DateDebutPeriode >= date_apres_draft && u.DateFinPeriode <= date_max && u.IdCompetition == competition.Id).ToList();

                    // Counts distinct seasons after the draft. A period starting in July or later
                    // belongs to the season of that year; an earlier start belongs to the previous
                    // year's season. For example, October 2021 gives season 2021 and March 2022
                    // also gives 2021, so those two rows count as one season.
                    var nbAnneesSuivanteCompetition = stats_apres_draft.Select(u =>
                        new
                        {
                            AnneeDebut = u.DateDebutPeriode.Month >= 7 ? u.DateDebutPeriode.Year : u.DateDebutPeriode.Year - 1,
                            Stat = u
                        })
                    .GroupBy(u => u.AnneeDebut).Count();

                    // The larger of the cursus years recorded for the player in this competition
                    // and the distinct seasons found in the post-draft competition rows. The stats
                    // can therefore raise the cursus figure but never lower it.
                    var nbAnneesCompetition = Math.Max(joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(competition.Id, true).AnneesEffectuees, stats_competitions_apres_draft.Select(u =>
                        new
                        {
                            AnneeDebut = u.DateDebutPeriode.Month >= 7 ? u.DateDebutPeriode.Year : u.DateDebutPeriode.Year - 1,
                            Stat = u
                        })
                    .GroupBy(u => u.AnneeDebut).Count());

                    // The sums are held as doubles so the per-game divisions below produce
                    // fractional averages.
                    double nbGamesAfterDraft = stats_apres_draft.Sum(u => u.NbMatchsJoues);
                    double nbGamesAfterDraftCompetition = stats_competitions_apres_draft.Sum(u => u.NbMatchsJoues);

                    // Text describing the pick. Several templates insert it through their #details
                    // token.
                    var details_draft_pick = Drafts_SVC.RechercherDescriptionDraftPick(draft_pick, true);

                    // Drafted but no games in this competition since the draft: the sentence
                    // reports only the draft year and details and links the competition, the
                    // drafting team and the player.
                    if (nbGamesAfterDraftCompetition == 0)
                    {
                        s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_15" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", details_draft_pick);
                        s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                        s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                        s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                        used = true;
                    }
                    else if (nbGamesAfterDraftCompetition == 1)
                    {
                        // Per-game line. Minutes are seconds divided by 60 × games, for example
                        // 1,800 seconds over one game gives 30.0. Points, rebounds and assists are
                        // divided by the game count. Each value is rounded to one decimal and
                        // fills #nb4, #nb3, #nb2 and #nb1.
                        var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_competitions_apres_draft.Sum(u => u.SecondesPeriode) / (60 * nbGamesAfterDraftCompetition), 1).ToString()).Replace("#nb3", Math.Round(stats_competitions_apres_draft.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesAfterDraftCompetition, 1).ToString()).Replace("#nb2", Math.Round(stats_competitions_apres_draft.Sum(u => u.RebondsPeriodes) / (double)nbGamesAfterDraftCompetition, 1).ToString()).Replace("#nb1", Math.Round(stats_competitions_apres_draft.Sum(u => u.PointsTotalPeriode) / (double)nbGamesAfterDraftCompetition, 1).ToString());
                        s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_18" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", details_draft_pick).Replace("#stats", string_stats);
                        s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                        s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                        s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                        used = true;
                    }
                    else
                    {
                        // Post-draft rows grouped by team. For a club competition only ids below
                        // 50000 are kept; otherwise only ids above 50000; an id of exactly 50000
                        // is dropped in both cases. Groups follow the newest-first order of the
                        // rows.
                        var teams_with_games = stats_apres_draft.Where(u => isCompetitionClub && u.IdEquipe < 50000 || !isCompetitionClub && u.IdEquipe > 50000).GroupBy(u => u.IdEquipe).Select(u => new {u.Key, Liste = u.ToList()}).ToList();
                        // The number of distinct teams chooses the case below: one team (the
                        // drafting team), up to four, or more than four.
                        var nb_equipes_signatures = teams_with_games.Count;

                        // Single-team case. It applies only when the most recent post-draft row
                        // (index 0 after the newest-first sort) belongs to the team that made the
                        // pick.
                        if (nb_equipes_signatures == 1 && stats_apres_draft[0].IdEquipe == team.IdEquipe)
                        {
                            // The team must also be found by the club lookup with this competition
                            // as its championship. If this test fails, `used` stays false and the
                            // fallback path at the end of the narrative block writes the sentence
                            // instead.
                            if (teams_with_games[0].Key > 0 && EquipesClubs_SVC.RechercherEquipeParId(teams_with_games[0].Key).ChampionnatId == competition.Id)
                            {
                                var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_competitions_apres_draft.Sum(u => u.SecondesPeriode) / (60 * nbGamesAfterDraftCompetition), 1).ToString()).Replace("#nb3", Math.Round(stats_competitions_apres_draft.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesAfterDraftCompetition, 1).ToString()).Replace("#nb2", Math.Round(stats_competitions_apres_draft.Sum(u => u.RebondsPeriodes) / (double)nbGamesAfterDraftCompetition, 1).ToString()).Replace("#nb1", Math.Round(stats_competitions_apres_draft.Sum(u => u.PointsTotalPeriode) / (double)nbGamesAfterDraftCompetition, 1).ToString());


                                // Up to three post-draft seasons (counted across all competitions)
                                // uses the short template without pick details; longer careers use
                                // the template that includes #details.
                                if (nbAnneesSuivanteCompetition <= 3)
                                {
                                    s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_16" + string_sexe).Replace("#year", date_draft.Year.ToString());
                                    s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                    // A second clause is appended after a space and reports the
                                    // game count in this competition with its averages. The #j1
                                    // and #t1 links are added next to the clause that uses them.
                                    s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + string_sexe).Replace("#nb", nbGamesAfterDraftCompetition.ToString()).Replace("#stats", string_stats);
                                    s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                                }
                                else
                                {
                                    s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_6" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", details_draft_pick);
                                    s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                    s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + string_sexe).Replace("#nb", nbGamesAfterDraftCompetition.ToString()).Replace("#stats", string_stats);
                                    s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                                }

                                used = true;
                            }
                        }
                        else if (nb_equipes_signatures <= 4)
                        {
                            // Averages come from this competition's post-draft rows only, divided
                            // by this competition's post-draft game count.
                            var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_competitions_apres_draft.Sum(u => u.SecondesPeriode) / (60 * nbGamesAfterDraftCompetition), 1).ToString()).Replace("#nb3", Math.Round(stats_competitions_apres_draft.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesAfterDraftCompetition, 1).ToString()).Replace("#nb2", Math.Round(stats_competitions_apres_draft.Sum(u => u.RebondsPeriodes) / (double)nbGamesAfterDraftCompetition, 1).ToString()).Replace("#nb1", Math.Round(stats_competitions_apres_draft.Sum(u => u.PointsTotalPeriode) / (double)nbGamesAfterDraftCompetition, 1).ToString());
                            // With at most one season in the competition, a single sentence gives
                            // the game count and averages. Otherwise the sentence lists every team
                            // with its periods.
                            if (nbAnneesCompetition <= 1)
                            {
                                s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_17" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#nb", nbGamesAfterDraftCompetition.ToString()).Replace("#stats", string_stats);
                                s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                            }
                            else
                            {
                                // Builds text like "#t500 2019 - 2021; #t499 2022". Teams are
                                // separated by "; " and periods of the same team by ", ". A period
                                // shows both years only when its start and end years differ.
                                var tryString = string.Empty;
                                for (var i = 0; i < teams_with_games.Count; i++)
                                {
                                    if (i > 0)
                                        tryString += "; ";
                                    // Each team gets a fresh numbered token, and its link is
                                    // registered on the same sentence so the token can be resolved
                                    // when the text is displayed.
                                    var idlk = "#t" + idEquipe;
                                    var t = Equipes_SVC.RechercherEquipeParId(teams_with_games[i].Key);
                                    tryString += idlk + " ";
                                    s.Links.Add(new LinkSentence(idlk, t.NomCourtEquipe, t, false));
                                    idEquipe--;
                                    // The periods for this team are taken from the post-draft rows
                                    // across all competitions, not only this one. Each entry is
                                    // read as a start date at index 0 and an end date at index 1.
                                    var fenetreslist = GetPeriodesFromStats(teams_with_games[i].Key, stats_apres_draft, date_max);
                                    for (var d = 0; d < fenetreslist.Count; d++)
                                    {
                                        if (d > 0)
                                            tryString += ", ";
                                        if (fenetreslist[d][0].Year != fenetreslist[d][1].Year)
                                        {
                                            tryString += fenetreslist[d][0].Year + " - " + fenetreslist[d][1].Year;
                                        }
                                        else
                                        {
                                            tryString += fenetreslist[d][0].Year;
                                        }
                                    }
                                }

                                // #nb here is the season count in this competition, and #list is
                                // the team list built above.
                                s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_14" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#nb", nbAnneesCompetition.ToString()).Replace("#list", tryString);
                                s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                                // In this appended clause the game count comes from all post-draft
                                // rows, while string_stats was computed from this competition's
                                // rows only.
                                s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + string_sexe).Replace("#nb", nbGamesAfterDraft.ToString()).Replace("#stats", string_stats);
                            }

                            used = true;
                        }
                        else
                        {
                            var tryString = string.Empty;
                            for (var i = 0; i < teams_with_games.Count; i++)
                            {
                                if (i > 0)
                                    tryString += "; ";
                                var idlk = "#t" + idEquipe;
                                var t = Equipes_SVC.RechercherEquipeParId(teams_with_games[i].Key);
                                tryString += idlk + " ";
                                s.Links.Add(new LinkSentence(idlk, t.NomCourtEquipe, t, false));
                                idEquipe--;
                                var fenetreslist = GetPeriodesFromStats(teams_with_games[i].Key, stats_apres_draft, date_max);
                                for (var d = 0; d < fenetreslist.Count; d++)
                                {
                                    if (d > 0)
                                        tryString += ", ";
                                    if (fenetreslist[d][0].Year != fenetreslist[d][1].Year)
                                    {
                                        tryString += fenetreslist[d][0].Year + " - " + fenetreslist[d][1].Year;
                                    }
                                    else
                                    {
                                        tryString += fenetreslist[d][0].Year;
                                    }
                                }
                            }

                            // This average line divides by the post-draft game count across all
                            // competitions, not by the count for this competition.
                            var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_apres_draft.Sum(u => u.SecondesPeriode) / (60 * nbGamesAfterDraft), 1).ToString()).Replace("#nb3", Math.Round(stats_apres_draft.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesAfterDraft, 1).ToString()).Replace("#nb2", Math.Round(stats_apres_draft.Sum(u => u.RebondsPeriodes) / (double)nbGamesAfterDraft, 1).ToString()).Replace("#nb1", Math.Round(stats_apres_draft.Sum(u => u.PointsTotalPeriode) / (double)nbGamesAfterDraft, 1).ToString());

                            // #nb is one less than the number of listed teams. For example, five
                            // teams give 4.
                            s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_4" + string_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", details_draft_pick).Replace("#nb", (nb_equipes_signatures - 1).ToString()).Replace("#list", tryString);
                            s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                            s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                            s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + string_sexe).Replace("#nb", nbGamesAfterDraft.ToString()).Replace("#stats", string_stats);
                            used = true;
                        }
                    }

                    // Each branch that wrote text set `used`. The single-team case that fails its
                    // championship test adds nothing here.
                    if (used)
                        retour.Add(s);

                    // The pre-draft sentence follows only a draft sentence that was added, and
                    // only when the player has at most four post-draft seasons.
                    if (used && nbAnneesSuivanteCompetition <= 4)
                    {
                        var beforeDraftSentence = new Sentence();
                        // Rows whose period ended strictly before the draft date and by date_max,
                        // across all competitions.
                        var stats_avant_draft = stats.Where(u => u.DateFinPeriode <= date_max && u.DateFinPeriode < date_draft).ToList();
                        var nbAnneesAvantDraft = stats_avant_draft.Select(u =>
                            new
                            {
                                AnneeDebut = u.DateDebutPeriode.Month >= 7 ? u.DateDebutPeriode.Year : u.DateDebutPeriode.Year - 1,
                                Stat = u
                            })
                        .GroupBy(u => u.AnneeDebut).Count();
                        double nbGamesBeforeDraft = stats_avant_draft.Sum(u => u.NbMatchsJoues);
                        // Pre-draft rows grouped by team, using the same id range rule as the
                        // post-draft grouping.
                        var teams_before_draft = stats_avant_draft.Where(u => isCompetitionClub && u.IdEquipe < 50000 || !isCompetitionClub && u.IdEquipe > 50000).GroupBy(u => u.IdEquipe).Select(u => new {u.Key, Liste = u.ToList()}).ToList();
                        // If there were no pre-draft games, the divisor is zero. The double
                        // division then gives NaN rather than throwing.
                        var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_avant_draft.Sum(u => u.SecondesPeriode) / (60 * nbGamesBeforeDraft), 1).ToString()).Replace("#nb3", Math.Round(stats_avant_draft.Sum(u => u.PassesDecisivesPeriode) / nbGamesBeforeDraft, 1).ToString()).Replace("#nb2", Math.Round(stats_avant_draft.Sum(u => u.RebondsPeriodes) / nbGamesBeforeDraft, 1).ToString()).Replace("#nb1", Math.Round(stats_avant_draft.Sum(u => u.PointsTotalPeriode) / nbGamesBeforeDraft, 1).ToString());

                        // A single pre-draft team gets a season-based sentence. Several teams get
                        // a list.
                        if (teams_before_draft.Count == 1)
                        {
                            var previousTeam = Equipes_SVC.RechercherEquipeParId(teams_before_draft[0].Key);
                            // Latest end and earliest start among the pre-draft rows. These give
                            // the season label for the single-team case.
                            var lastDateBeforeDraft = stats_avant_draft.OrderByDescending(u => u.DateFinPeriode).FirstOrDefault().DateFinPeriode;
                            var firstDateBeforeDraft = stats_avant_draft.OrderBy(u => u.DateDebutPeriode).FirstOrDefault().DateDebutPeriode;
                            var year = firstDateBeforeDraft.Year;
                            var year2 = lastDateBeforeDraft.Year;
                            // A start in January to June moves the label back one year. For
                            // example, a start in February 2019 and an end in May 2019 give
                            // "2018/2019"; a start in October 2018 and an end in May 2019 also
                            // give "2018/2019".
                            if (firstDateBeforeDraft.Month <= 6)
                            {
                                year--;
                            }

                            // One season that spans exactly two consecutive years uses the season
                            // template. More than one season uses the seasons-count template. Any
                            // other case writes no text here.
                            if (nbAnneesAvantDraft <= 1 && year + 1 == year2)
                            {
                                beforeDraftSentence.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_22" + string_sexe).Replace("#nb", nbGamesBeforeDraft.ToString()).Replace("#season", year + "/" + year2).Replace("#stats", string_stats);
                                beforeDraftSentence.Links.Add(new LinkSentence("#t1", previousTeam.NomCourtEquipe, previousTeam, false));
                            }
                            else if (nbAnneesAvantDraft > 1)
                            {
                                beforeDraftSentence.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_21" + string_sexe).Replace("#nb", nbAnneesAvantDraft.ToString()).Replace("#stats", string_stats);
                                beforeDraftSentence.Links.Add(new LinkSentence("#t1", previousTeam.NomCourtEquipe, previousTeam, false));
                            }
                        }
                        else if (teams_before_draft.Count > 0)
                        {
                            // Same team list format as in the draft branch. It keeps decrementing
                            // the shared idEquipe counter, so these tokens differ from any used in
                            // the first sentence.
                            var tryString = string.Empty;
                            for (var i = 0; i < teams_before_draft.Count; i++)
                            {
                                if (i > 0)
                                    tryString += "; ";
                                var idlk = "#t" + idEquipe;
                                var t = Equipes_SVC.RechercherEquipeParId(teams_before_draft[i].Key);
                                tryString += idlk + " ";
                                beforeDraftSentence.Links.Add(new LinkSentence(idlk, t.NomCourtEquipe, t, false));
                                idEquipe--;
                                var fenetreslist = GetPeriodesFromStats(teams_before_draft[i].Key, stats_avant_draft, date_max);
                                for (var d = 0; d < fenetreslist.Count; d++)
                                {
                                    if (d > 0)
                                        tryString += ", ";
                                    if (fenetreslist[d][0].Year != fenetreslist[d][1].Year)
                                    {
                                        tryString += fenetreslist[d][0].Year + " - " + fenetreslist[d][1].Year;
                                    }
                                    else
                                    {
                                        tryString += fenetreslist[d][0].Year;
                                    }
                                }
                            }

                            // "#nb2" is replaced before "#nb". Because "#nb" is a prefix of
                            // "#nb2", the reverse order would overwrite the start of "#nb2" and
                            // leave a stray "2".
                            beforeDraftSentence.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_23" + string_sexe).Replace("#nb2", teams_before_draft.Count.ToString()).Replace("#nb", nbGamesBeforeDraft.ToString()).Replace("#list", tryString).Replace("#stats", string_stats);
                        }

                        retour.Add(beforeDraftSentence);
                    }
                }

                // Fallback path. It runs when there is no usable pick, or when no draft branch
                // wrote text.
                if (!used)
                {
                    var currentTeamStats = stats.Where(u => u.DateFinPeriode <= date_max && u.IdCompetition == competition.Id).ToList(); //Stats matchs dans cette compétition avant la date max
                    var allStats = stats.Where(u => u.DateFinPeriode <= date_max).ToList(); //Stats matchs toutes compétitions avant la date max
                    // Despite its name, this holds the number of distinct seasons (using the July
                    // season rule) among all rows up to date_max, not a number of teams.
                    var allTeamsWithGames = allStats.Select(u =>
                        new
                        {
                            AnneeDebut = u.DateDebutPeriode.Month >= 7 ? u.DateDebutPeriode.Year : u.DateDebutPeriode.Year - 1,
                            Stat = u
                        })
                    .GroupBy(u => u.AnneeDebut).Count();
                    // Same max rule as in the draft branch: the recorded cursus years or the
                    // seasons found in this competition's rows, whichever is larger.
                    var nbAnneesCompetition = Math.Max(joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(competition.Id, true).AnneesEffectuees, currentTeamStats.Select(u =>
                        new
                        {
                            AnneeDebut = u.DateDebutPeriode.Month >= 7 ? u.DateDebutPeriode.Year : u.DateDebutPeriode.Year - 1,
                            Stat = u
                        })
                    .GroupBy(u => u.AnneeDebut).Count());

                    double nbGames = allStats.Sum(u => u.NbMatchsJoues);
                    double nbGamesCompetition = currentTeamStats.Sum(u => u.NbMatchsJoues);

                    // Games in this competition choose between the narrative below and the branch
                    // for a player who never played in it.
                    if (nbGamesCompetition > 0)
                    {
                        // FirstOrDefault cannot be null here: a positive game sum means
                        // currentTeamStats has at least one row.
                        var lastDateGame = currentTeamStats.OrderByDescending(u => u.DateFinPeriode).FirstOrDefault().DateFinPeriode;
                        var firstDateGame = currentTeamStats.OrderBy(u => u.DateDebutPeriode).FirstOrDefault().DateDebutPeriode;
                        // Teams in this competition's rows, grouped with the same id range rule
                        // and newest-first order as elsewhere.
                        var teams_with_games = currentTeamStats.Where(u => isCompetitionClub && u.IdEquipe < 50000 || !isCompetitionClub && u.IdEquipe > 50000).GroupBy(u => u.IdEquipe).Select(u => new {u.Key, Liste = u.ToList()}).ToList();
                        var nbEquipes = teams_with_games.Count;

                        // True when the last competition game ended at least a year before
                        // date_max. For example, a last game ending 30 April 2020 with date_max 1
                        // May 2021 takes this branch; with date_max 1 March 2021 it takes the
                        // recent branch at the else below.
                        if (lastDateGame.AddYears(1) <= date_max)
                        {
                            // Several teams in the competition: the sentence lists each team with
                            // its periods.
                            if (nbEquipes > 1)
                            {
                                var tryString = string.Empty;
                                for (var i = 0; i < teams_with_games.Count; i++)
                                {
                                    if (i > 0)
                                        tryString += "; ";
                                    var idlk = "#t" + idEquipe;
                                    var t = Equipes_SVC.RechercherEquipeParId(teams_with_games[i].Key);
                                    tryString += idlk + " ";
                                    s.Links.Add(new LinkSentence(idlk, t.NomCourtEquipe, t, false));
                                    idEquipe--;
                                    var fenetreslist = GetPeriodesFromStats(teams_with_games[i].Key, currentTeamStats, date_max);
                                    for (var d = 0; d < fenetreslist.Count; d++)
                                    {
                                        if (d > 0)
                                            tryString += ", ";
                                        if (fenetreslist[d][0].Year != fenetreslist[d][1].Year)
                                        {
                                            tryString += fenetreslist[d][0].Year + " - " + fenetreslist[d][1].Year;
                                        }
                                        else
                                        {
                                            tryString += fenetreslist[d][0].Year;
                                        }
                                    }
                                }

                                // After the team list, a second clause gives either the seasons
                                // and game count (template 3) or only the game count (template
                                // 13), depending on whether the player has more than one season in
                                // the competition.
                                s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_5" + string_sexe).Replace("#list", tryString);
                                s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));


                                var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(currentTeamStats.Sum(u => u.SecondesPeriode) / (60 * nbGamesCompetition), 1).ToString()).Replace("#nb3", Math.Round(currentTeamStats.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb2", Math.Round(currentTeamStats.Sum(u => u.RebondsPeriodes) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb1", Math.Round(currentTeamStats.Sum(u => u.PointsTotalPeriode) / (double)nbGamesCompetition, 1).ToString());

                                if (nbAnneesCompetition > 1)
                                {
                                    s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_3" + string_sexe).Replace("#nb2", nbGamesCompetition.ToString()).Replace("#nb", nbAnneesCompetition.ToString()).Replace("#stats", string_stats);
                                }
                                else
                                {
                                    s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + string_sexe).Replace("#nb", nbGamesCompetition.ToString()).Replace("#stats", string_stats);
                                }
                            }
                            else
                            {
                                // One team: every figure below uses only that team's rows from
                                // this competition.
                                var teamID = teams_with_games[0].Key;
                                var team = Equipes_SVC.RechercherEquipeParId(teamID);
                                // The periods for this team decide between the several-windows
                                // text, the single-season text and the cross-year text.
                                var fenetreslist = GetPeriodesFromStats(teams_with_games[0].Key, currentTeamStats, date_max);
                                double nbGamesTeam = teams_with_games[0].Liste.Sum(u => u.NbMatchsJoues);


                                // Averages divide by this team's game count, not the whole
                                // competition's.
                                var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(teams_with_games[0].Liste.Sum(u => u.SecondesPeriode) / (60 * nbGamesTeam), 1).ToString()).Replace("#nb3", Math.Round(teams_with_games[0].Liste.Sum(u => u.PassesDecisivesPeriode) / nbGamesTeam, 1).ToString()).Replace("#nb2", Math.Round(teams_with_games[0].Liste.Sum(u => u.RebondsPeriodes) / nbGamesTeam, 1).ToString()).Replace("#nb1", Math.Round(teams_with_games[0].Liste.Sum(u => u.PointsTotalPeriode) / nbGamesTeam, 1).ToString());

                                // Several windows with the same team.
                                if (fenetreslist.Count > 1)
                                {
                                    //Plusieurs saisons en continu dans la même equipe

                                    if (id_equipe_signature == teamID)
                                    {
                                        //Annonce de début de carrière

                                        var tryString = string.Empty;
                                        // The loop runs from the last window to the first, with ",
                                        // " between windows and the localised "and" before the
                                        // final one. For windows [w0, w1, w2] the text is "w2, w1
                                        // and w0". A window shows "start-end" years, with no
                                        // spaces, when its years differ.
                                        for (var i = fenetreslist.Count - 1; i >= 0; i--)
                                        {
                                            if (i < fenetreslist.Count - 1 && i > 0)
                                                tryString += ", ";else if (i == 0)
                                                tryString += " " + Localisation.GetStringFromResources("LIST_AND") + " ";
                                            if (fenetreslist[i][0].Year != fenetreslist[i][1].Year)
                                            {
                                                tryString += fenetreslist[i][0].Year + "-" + fenetreslist[i][1].Year;
                                            }
                                            else
                                            {
                                                tryString += fenetreslist[i][0].Year;
                                            }
                                        }

                                        // When the team in the stats is the signing team, the
                                        // template without the competition link is used; otherwise
                                        // template 20 also links #c1.
                                        s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_19" + string_sexe).Replace("#list", tryString).Replace("#nb", nbGamesTeam.ToString()).Replace("#stats", string_stats);
                                        s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                        s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                                    }
                                    else
                                    {
                                        var tryString = string.Empty;
                                        for (var i = fenetreslist.Count - 1; i >= 0; i--)
                                        {
                                            if (i < fenetreslist.Count - 1 && i > 0)
                                                tryString += ", ";else if (i == 0)
                                                tryString += " " + Localisation.GetStringFromResources("LIST_AND") + " ";
                                            if (fenetreslist[i][0].Year != fenetreslist[i][1].Year)
                                            {
                                                tryString += fenetreslist[i][0].Year + "-" + fenetreslist[i][1].Year;
                                            }
                                            else
                                            {
                                                tryString += fenetreslist[i][0].Year;
                                            }
                                        }

                                        s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_20" + string_sexe).Replace("#list", tryString).Replace("#nb", nbGamesTeam.ToString()).Replace("#stats", string_stats);
                                        s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                        s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                                        s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                                    }
                                }
                                else if (fenetreslist[0][0].Year == fenetreslist[0][1].Year || fenetreslist[0][0].Year == fenetreslist[0][1].Year + 1)
                                {
                                    //En plein dans une année de championnat et une seule equipe
                                    if (id_equipe_signature == teamID)
                                    {
                                        //Annonce de début de carrière
                                        var year = fenetreslist[0][0].Year;
                                        var year2 = fenetreslist[0][1].Year;
                                        // A window within one year becomes a season label: a start
                                        // in January to June belongs to the season that began the
                                        // previous year. For example, January to April 2020 gives
                                        // "2019/2020" and September to December 2020 gives
                                        // "2020/2021".
                                        if (year == year2)
                                        {
                                            if (fenetreslist[0][0].Month <= 6)
                                            {
                                                year = fenetreslist[0][0].Year - 1;
                                            }

                                            year2 = year + 1;
                                        }

                                        // Season template for the signing team. The branch below
                                        // uses the same text but a different template that also
                                        // links the competition.
                                        s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_10" + string_sexe).Replace("#season", year + "/" + year2).Replace("#nb", nbGamesTeam.ToString()).Replace("#stats", string_stats);
                                        s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                        s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                                    }
                                    else
                                    {
                                        var year = fenetreslist[0][0].Year;
                                        var year2 = fenetreslist[0][1].Year;
                                        if (year == year2)
                                        {
                                            if (fenetreslist[0][0].Month <= 6)
                                            {
                                                year = fenetreslist[0][0].Year - 1;
                                            }

                                            year2 = year + 1;
                                        }

                                        s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_8" + string_sexe).Replace("#season", year + "/" + year2).Replace("#nb", nbGamesTeam.ToString()).Replace("#stats", string_stats);
                                        s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                        s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                                        s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                                    }
                                }
                                else
                                {
                                    // A single window that spans calendar years. The start and end
                                    // years fill #year and #year2 directly.
                                    if (id_equipe_signature == teamID)
                                    {
                                        //Annonce de début de carrière
                                        var year = fenetreslist[0][0].Year;
                                        var year2 = fenetreslist[0][1].Year;
                                        if (year == year2)
                                        {
                                            if (fenetreslist[0][0].Month <= 6)
                                            {
                                                year = fenetreslist[0][0].Year - 1;
                                            }

                                            year2 = year + 1;
                                        }

                                        // "#year2" is replaced before "#year" for the same prefix
                                        // reason as "#nb2" and "#nb".
                                        s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_9" + string_sexe).Replace("#year2", year2.ToString()).Replace("#year", year.ToString()).Replace("#nb", nbGamesTeam.ToString()).Replace("#stats", string_stats);
                                        s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                        s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                                    }
                                    else
                                    {
                                        var year = fenetreslist[0][0].Year;
                                        var year2 = fenetreslist[0][1].Year;
                                        if (year == year2)
                                        {
                                            if (fenetreslist[0][0].Month <= 6)
                                            {
                                                year = fenetreslist[0][0].Year - 1;
                                            }

                                            year2 = year + 1;
                                        }

                                        s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_7" + string_sexe).Replace("#year2", year2.ToString()).Replace("#year", year.ToString()).Replace("#nb", nbGamesTeam.ToString()).Replace("#stats", string_stats);
                                        s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                        s.Links.Add(new LinkSentence("#t1", team.NomCourtEquipe, team, false));
                                        s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                                    }
                                }
                            }

                            // Every path of the past-career branch writes text, so the sentence is
                            // always kept.
                            used = true;
                        }
                        else
                        {
                            // Recent career that fits one season label: first and last games in
                            // the same calendar year, or at most one year apart with the first
                            // game from July onwards. For example, October 2022 to March 2023
                            // qualifies, while March 2022 to March 2023 does not.
                            if (lastDateGame.Year == firstDateGame.Year || lastDateGame.Year - firstDateGame.Year <= 1 && firstDateGame.Month >= 7)
                            {
                                var year = firstDateGame.Year;
                                var year2 = lastDateGame.Year;
                                // Same rule as the other season labels: a first game in January to
                                // June moves the first year back by one. For example, February
                                // 2023 to May 2023 becomes "2022/2023".
                                if (firstDateGame.Month <= 6)
                                {
                                    year--;
                                }

                                s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_12" + string_sexe).Replace("#season", year + "/" + year2);
                                s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));

                                var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(currentTeamStats.Sum(u => u.SecondesPeriode) / (60 * nbGamesCompetition), 1).ToString()).Replace("#nb3", Math.Round(currentTeamStats.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb2", Math.Round(currentTeamStats.Sum(u => u.RebondsPeriodes) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb1", Math.Round(currentTeamStats.Sum(u => u.PointsTotalPeriode) / (double)nbGamesCompetition, 1).ToString());

                                s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + string_sexe).Replace("#nb", nbGamesCompetition.ToString()).Replace("#stats", string_stats);
                            }
                            else
                            {
                                // A recent career spanning more than one season: all teams in this
                                // competition are listed with their periods, then seasons and
                                // games are summarised.
                                var tryString = string.Empty;
                                for (var i = 0; i < teams_with_games.Count; i++)
                                {
                                    if (i > 0)
                                        tryString += "; ";
                                    var idlk = "#t" + idEquipe;
                                    var t = Equipes_SVC.RechercherEquipeParId(teams_with_games[i].Key);
                                    tryString += idlk + " ";
                                    s.Links.Add(new LinkSentence(idlk, t.NomCourtEquipe, t, false));
                                    idEquipe--;
                                    var fenetreslist = GetPeriodesFromStats(teams_with_games[i].Key, currentTeamStats, date_max);
                                    for (var d = 0; d < fenetreslist.Count; d++)
                                    {
                                        if (d > 0)
                                            tryString += ", ";
                                        if (fenetreslist[d][0].Year != fenetreslist[d][1].Year)
                                        {
                                            tryString += fenetreslist[d][0].Year + " - " + fenetreslist[d][1].Year;
                                        }
                                        else
                                        {
                                            tryString += fenetreslist[d][0].Year;
                                        }
                                    }
                                }

                                // #nb is the number of distinct teams found in this competition's
                                // rows.
                                s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_2" + string_sexe).Replace("#nb", nbEquipes.ToString()).Replace("#list", tryString);
                                s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                                s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));

                                var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(currentTeamStats.Sum(u => u.SecondesPeriode) / (60 * nbGamesCompetition), 1).ToString()).Replace("#nb3", Math.Round(currentTeamStats.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb2", Math.Round(currentTeamStats.Sum(u => u.RebondsPeriodes) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb1", Math.Round(currentTeamStats.Sum(u => u.PointsTotalPeriode) / (double)nbGamesCompetition, 1).ToString());

                                if (nbAnneesCompetition > 1)
                                {
                                    s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_3" + string_sexe).Replace("#nb2", nbGamesCompetition.ToString()).Replace("#nb", nbAnneesCompetition.ToString()).Replace("#stats", string_stats);
                                }
                                else
                                {
                                    s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + string_sexe).Replace("#nb", nbGamesCompetition.ToString()).Replace("#stats", string_stats);
                                }
                            }

                            // Set unconditionally, so a recent career in the competition always
                            // produces a sentence.
                            used = true;
                        }
                    }
                    else
                    {
                        //Le joueur n'a jamais joué dans cette compétition
                        //Parlons alors des autres équipes dans le domaine de compétition --
                        var teams_with_games2 = allStats.Where(u => isCompetitionClub && u.IdEquipe < 50000 || !isCompetitionClub && u.IdEquipe > 50000)
                            .GroupBy(u => u.IdEquipe).Select(u => new {u.Key, Liste = u.ToList()}).ToList();
                        var nbEquipes = teams_with_games2.Count;

                        // Only a signing announcement for a player with at least five such teams
                        // gets a sentence. Otherwise `used` stays false and no career sentence is
                        // added.
                        if (isSignature && nbEquipes >= 5)
                        {
                            var tryString = string.Empty;
                            for (var i = 0; i < teams_with_games2.Count; i++)
                            {
                                if (i > 0)
                                    tryString += "; ";
                                var idlk = "#t" + idEquipe;
                                var t = Equipes_SVC.RechercherEquipeParId(teams_with_games2[i].Key);
                                tryString += idlk + " ";
                                s.Links.Add(new LinkSentence(idlk, t.NomCourtEquipe, t, false));
                                idEquipe--;
                                // Periods here come from all rows up to date_max, since the player
                                // has none in this competition.
                                var fenetreslist = GetPeriodesFromStats(teams_with_games2[i].Key, allStats, date_max);
                                for (var d = 0; d < fenetreslist.Count; d++)
                                {
                                    if (d > 0)
                                        tryString += ", ";
                                    if (fenetreslist[d][0].Year != fenetreslist[d][1].Year)
                                    {
                                        tryString += fenetreslist[d][0].Year + " - " + fenetreslist[d][1].Year;
                                    }
                                    else
                                    {
                                        tryString += fenetreslist[d][0].Year;
                                    }
                                }
                            }

                            s.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_11" + string_sexe).Replace("#nb", nbEquipes.ToString()).Replace("#list", tryString);
                            s.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                            s.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));

                            // Averages use every row up to date_max across all competitions,
                            // divided by their total game count.
                            var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(allStats.Sum(u => u.SecondesPeriode) / (60 * nbGames), 1).ToString()).Replace("#nb3", Math.Round(allStats.Sum(u => u.PassesDecisivesPeriode) / (double)nbGames, 1).ToString()).Replace("#nb2", Math.Round(allStats.Sum(u => u.RebondsPeriodes) / (double)nbGames, 1).ToString()).Replace("#nb1", Math.Round(allStats.Sum(u => u.PointsTotalPeriode) / (double)nbGames, 1).ToString());

                            // allTeamsWithGames is a season count, so template 3 is chosen when
                            // the player has more than one season across all competitions.
                            if (allTeamsWithGames > 1)
                            {
                                s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_3" + string_sexe).Replace("#nb2", nbGames.ToString()).Replace("#nb", allTeamsWithGames.ToString()).Replace("#stats", string_stats);
                            }
                            else
                            {
                                s.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + string_sexe).Replace("#nb", nbGames.ToString()).Replace("#stats", string_stats);
                            }

                            used = true;
                        }
                    }

                    if (used)
                        retour.Add(s);
                }

                //'Cela ne concerne que les palmarès
                var listePalmares_Temp = RecompensesJoueur_SVC. RecherchePalmaresParIdJoueur(joueur.EtatCivil.IdJoueur).Where(u => u.Id_competition == competition.Id).ToList();
                if (listePalmares_Temp.Count > 1)
                {
                    Sentence extraSentence = new Sentence();
                    // Separate token counter for competition links in this sentence, starting at
                    // "#c500", so it never clashes with the fixed "#c1" token.
                    int triID = 500;

                    string tryString = string.Empty;
                    // Because of the filter above there is exactly one group, so
                    // liste_competitions.Count is 1 throughout this loop.
                    var liste_competitions = listePalmares_Temp.GroupBy(u => u.Id_competition).Select(u => new {IdCompetition = u.Key, Liste = u.ToList()}).ToList();
                    for (int i = 0; i < liste_competitions.Count; i++)
                    {
                        // With a single group, a linked competition prefix ("#c500: ") is written
                        // only when this competition is not the one with id
                        // Competition.Championnat_MELTANIA_ID; for that one the award names are
                        // listed without a prefix.
                        if (liste_competitions.Count > 1 || liste_competitions[i].IdCompetition != Competition.Championnat_MELTANIA_ID)
                        {
                            var competition_temp = Competitions_SVC.RechercherCompetitionParId(liste_competitions[i].IdCompetition);
                            if (i > 0)
                                tryString += "; ";
                            var idlk = "#c" + triID;
                            tryString += idlk + ": ";
                            extraSentence.Links.Add(new LinkSentence(idlk, competition_temp.NomCompetition, competition_temp, false));
                            triID -= 1;
                        }

                        // Groups identical awards by award type and phase, so repeats collapse
                        // into a count. For example, three awards of one kind plus one of another
                        // give "3x A, B".
                        var liste_rangs = liste_competitions[i].Liste.GroupBy(u => new {u.Type_recompense, u.IdPhase}).Select(u => new {u.Key, Liste = u.ToList()}).ToList();
                        for (int j = 0; j < liste_rangs.Count; j++)
                        {
                            if (j > 0)
                                tryString += ", ";
                            if (liste_rangs[j].Liste.Count > 1)
                                tryString += liste_rangs[j].Liste.Count + "x ";
                            tryString += Recompenses_SVC.RechercherLeNomDeLaRecompense(liste_rangs[j].Liste[0], false);
                        }
                    }

                    // Seven or more awards use competition template 52; fewer use the team
                    // description template 10. Both are prefixed with "<BR>".
                    if (listePalmares_Temp.Count >= 7)
                    {
                        extraSentence.Text += "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_52" + string_sexe).Replace("#list", tryString);
                    }
                    else
                    {
                        extraSentence.Text += "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_10" + string_sexe).Replace("#list", tryString);
                    }

                    retour.Add(extraSentence);
                }
            }
            else
            {
                // Stats-only mode: one line with the player's per-game figures in this
                // competition, or nothing when the player has no games.
                var extraSentence = new Sentence();
                extraSentence.Text = Localisation.GetStringFromResources("STATS_CAREER_PLAYER_COMPETITION" + string_sexe) + Localisation.GetColon();
                // Filters on the id_competition argument and on periods ended by date_max.
                var stats_competition = stats.Where(u => u.DateFinPeriode <= date_max && u.IdCompetition == id_competition).ToList();
                // Unlike the narrative sentences, the player link here is created with its last
                // argument set to true.
                extraSentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, true));
                extraSentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));

                var nbGamesCompetition = stats_competition.Sum(u => u.NbMatchsJoues);
                // Exactly one game uses the singular games text, which has no #nb token; any other
                // count uses the text with #nb.
                if (nbGamesCompetition == 1)
                {
                    // The divisor uses 60d so the division is done in doubles; for example 2,700
                    // seconds over one game gives 45.0 minutes.
                    var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_competition.Sum(u => u.SecondesPeriode) / (60d * nbGamesCompetition), 1).ToString()).Replace("#nb3", Math.Round(stats_competition.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb2", Math.Round(stats_competition.Sum(u => u.RebondsPeriodes) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb1", Math.Round(stats_competition.Sum(u => u.PointsTotalPeriode) / (double)nbGamesCompetition, 1).ToString());
                    extraSentence.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + string_stats;
                }
                else
                {
                    var string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_competition.Sum(u => u.SecondesPeriode) / (60d * nbGamesCompetition), 1).ToString()).Replace("#nb3", Math.Round(stats_competition.Sum(u => u.PassesDecisivesPeriode) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb2", Math.Round(stats_competition.Sum(u => u.RebondsPeriodes) / (double)nbGamesCompetition, 1).ToString()).Replace("#nb1", Math.Round(stats_competition.Sum(u => u.PointsTotalPeriode) / (double)nbGamesCompetition, 1).ToString());
                    extraSentence.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", nbGamesCompetition.ToString()) + ", " + string_stats;
                }

                // A zero game count skips the line. The averages built just before it divide by
                // zero and produce NaN, but they are discarded with the sentence.
                if (nbGamesCompetition > 0)
                    retour.Add(extraSentence);
            }

            // Each sentence's Links must stay with it, because its text holds only tokens that
            // those Links resolve.
            return retour;
        }

    }
}
