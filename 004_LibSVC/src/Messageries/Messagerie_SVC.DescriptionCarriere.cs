/*
 * Builds the list of Sentence objects that narrate a player's career up to date_max, each holding
 * localized text plus the links its #-placeholders refer to. Current and archived period
 * statistics are merged, filtered and grouped into seasons that start in July. They then feed, in
 * order: a draft-based or non-draft career sentence, a pre-draft sentence, a sentence for team ids
 * of 50000 and above, a best-season sentence and an awards sentence, with those last two skipped
 * for short descriptions, and finally the per-game stat lines. The local flags sentence_done and
 * stats_sentence_done decide which later sentences open with "<BR>" or are produced at all.
 */
using LibBDD;
using LibDAO;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibMEMOIRE;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibTRANSVERSE;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Returns the sentences in the order they are appended. The all-competition stats sentence
        /// is always added last, so the list is never empty. date_max bounds which periods count,
        /// by their end date. short_description drops the best-season and awards parts. Only
        /// players whose EtatCivil Sexe is 0 can take the draft path; every other player goes
        /// straight to RechercherDescriptionCarriereJoueurNonDrafte.
        /// </summary>
        public static List<Sentence> RechercherDescriptionCarriereJoueur(Joueur joueur, DateTime date_max, bool short_description = false)
        {
            var liste_sentence = new List<Sentence>();
            // Team labels built in loops count down from 500 ("#t500", "#t499", ...) so they never
            // match the fixed "#t1", "#c1" and "#j1" labels. The counter is passed by ref to
            // RechercherDescriptionCarriereJoueurNonDrafte, so numbering continues after that
            // call.
            int link_counter = 500;
            // The draft competition is looked up only when Sexe is 0. For any other value it stays
            // null, which makes draft null as well and skips the whole draft block below.
            var competitionDraft = ((JoueurEtatCivil)joueur.EtatCivil).Sexe == 0? Competitions_SVC.RechercherCompetitionParId(Competition.Championnat_MELTANIA_ID) : null;
            // The player's pick in the draft competition, or null when there is no competition. A
            // null pick sends the player to the non-draft description.
            var draft = competitionDraft != null ? Drafts_SVC.RechercherDraftPickByJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur, competitionDraft.Id) : null;
            // Suffix appended to most resource keys below to select the gendered variant of a
            // template. Keys used without it (CAREER_DESCRIPTION_4, _5 and _6, and the stats keys)
            // have a single form.
            string prefix_sexe = Design.Design_SVC.RechercherStringSexe(((JoueurEtatCivil)joueur.EtatCivil).Sexe);
            // Statistics computed up to date_max, passing false as is. The player's archived
            // statistics are appended to the same list, so it mixes both sources.
            var list_stats = StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur, false, date_max).Stats;
            list_stats.AddRange(StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur)); 
            // Keeps rows with a positive competition id and a TypeCompetition other than 2, newest
            // period first. Because GroupBy keeps first-appearance order, this ordering makes the
            // team lists built below start with the most recently joined team.
            list_stats = list_stats.Where(u => u.IdCompetition > 0 && u.TypeCompetition != (byte)2).OrderByDescending(u => u.DateDebutPeriode).ToList();
            // Periods ending on or before date_max; most counts and averages use this list.
            // list_stats is reused only for the pre-draft list, which applies the same date_max
            // bound.
            var list_stats_reg = list_stats.Where(u => u.DateFinPeriode <= date_max).ToList();
            // Stays null when the draft block does not run. The draft-competition stats line near
            // the end checks for that before using it.
            List<StatistiquesArchivesJoueur> list_stats_draft = null;
            Sentence sentence = new Sentence();
            // Total games held as a double, so every average below uses floating-point division
            // rather than integer division.
            double nb_match_saison = list_stats_reg.Sum(u => u.NbMatchsJoues);
            double nb_match_draft = 0;
            // Counts distinct seasons. A period starting before July belongs to the season that
            // began the previous year. Example: periods starting 2022-10 and 2023-03 both map to
            // 2022, giving one season; a period starting 2023-09 adds a second. The same
            // expression recurs below for other lists.
            int nb_saisons = list_stats_reg.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Objet = u })
                                                    .GroupBy(u => u.AnneeDebut)
                                                    .Select(u => new { AnneeDebut = u.Key, Liste = u.ToList() })
                                                    .ToList().Count();
            // Becomes true once a main career sentence exists. It controls whether the pre-draft
            // sentence is built, whether the non-draft fallback runs, and which template and
            // "<BR>" the 50000-and-above sentence uses.
            bool sentence_done = false;
            // The draft path needs both a pick and draft information in the competition rules,
            // because the draft date is built from that information.
            if (draft != null && competitionDraft.Regles.InformationsSurLaDraft != null)
            {
                // The team that made the pick (draft.idt). Several templates below link it as #t1,
                // and it is compared with the teams the player actually played for.
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(draft.idt);
                DateTime date_apres_draft = DateTime.MinValue;
                // Draft date: the pick year plus the month and day from the rules. Example: year
                // 2020, month 6, day 25 gives 2020-06-25. A month/day pair that does not exist in
                // that year makes the DateTime constructor throw.
                var date_draft = new DateTime(draft.annee, competitionDraft.Regles.InformationsSurLaDraft.DateMois, competitionDraft.Regles.InformationsSurLaDraft.DateJour);
                // A draft held before July feeds the season that starts later in the same calendar
                // year, so post-draft stats begin at the draft date. A draft in July or
                // later is already in the new season.
                if(competitionDraft.Regles.InformationsSurLaDraft.DateMois < 7)
                {
                    date_apres_draft = date_draft;                    
                }
                else
                {
                    date_apres_draft = date_draft;
                }
                // Every post-draft period in any competition. Averages in the more-than-four-teams
                // case and the pre-draft comparison rely on this wider set.
                var list_stats_draft_total = list_stats_reg.Where(u => u.DateDebutPeriode >= date_apres_draft && u.DateFinPeriode <= date_max).ToList();
                // The subset of post-draft periods played in the draft competition itself.
                list_stats_draft = list_stats_reg.Where(u => u.DateDebutPeriode >= date_apres_draft && u.DateFinPeriode <= date_max && u.IdCompetition == competitionDraft.Id).ToList();
                // Distinct seasons since the draft across all competitions, counted with the July
                // rule. Used only to choose between templates 16 and 6.
                int nb_saisons_depuis_draft = list_stats_draft_total.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Objet = u })
                                                        .GroupBy(u => u.AnneeDebut)
                                                        .Select(u => new { AnneeDebut = u.Key, Liste = u.ToList() })
                                                        .ToList().Count();
                // Years recorded for the player in the draft competition; the true argument is
                // passed as is.
                byte nb_annees = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(competitionDraft.Id, true).AnneesEffectuees;
                // Seasons in the draft competition: the larger of the recorded years and the
                // distinct seasons found in list_stats_draft. Example: 2 recorded years but stats
                // spanning 3 seasons gives 3.
                int nb_saisons_joueur_depuis_draft = Math.Max(nb_annees, list_stats_draft.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Objet = u })
                                                        .GroupBy(u => u.AnneeDebut)
                                                        .Select(u => new { AnneeDebut = u.Key, Liste = u.ToList() })
                                                        .ToList().Count);
                // Games since the draft in all competitions. The next total counts only the draft
                // competition. Together they choose the branch below.
                double nb_match_depuis_draft = list_stats_draft_total.Sum(u => u.NbMatchsJoues);
                nb_match_draft = list_stats_draft.Sum(u => u.NbMatchsJoues);
                // Text describing the pick, inserted wherever a template contains #details.
                string raw_draft = Drafts_SVC.RechercherDescriptionDraftPick(draft, true);
                // Runs when the player has at most one game in the draft competition but more than
                // one game since the draft overall. Its bool result is ignored here. The 0-game or
                // 1-game branch that follows then assigns sentence.Text.
                if (nb_match_draft <= 1 && nb_match_depuis_draft > 1)
                {
                    RechercherDescriptionCarriereJoueurNonDrafte(joueur, sentence, ref link_counter, prefix_sexe, date_max, list_stats_reg, nb_match_saison, nb_saisons);
                }
                // No game in the draft competition: the sentence gives only the draft year and
                // pick details. It links the competition, the drafting team and the player, and
                // starts with "<BR>".
                if(nb_match_draft == 0)
                {
                    sentence.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_15" + prefix_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", raw_draft);
                    sentence.Links.Add(new LinkSentence("#c1", competitionDraft.NomCompetition, competitionDraft, false));
                    sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                    sentence_done = true;
                }
                else if(nb_match_draft == 1)
                {
                    // STATS_DESCRIPTION has slots #nb1 to #nb4, filled here with points, rebounds,
                    // assists and minutes per game. Each value is rounded to one decimal by
                    // Math.Round, which rounds midpoints to even, and is printed in the current
                    // culture's number format.
                    var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                    var additional_content_8 = raw_stats
                                    .Replace("#nb4", Math.Round(list_stats_draft.Sum(u => u.SecondesPeriode) / (60 * nb_match_draft), 1).ToString())
                                    .Replace("#nb3", Math.Round(list_stats_draft.Sum(u => u.PassesDecisivesPeriode) / (nb_match_draft), 1).ToString())
                                    .Replace("#nb2", Math.Round(list_stats_draft.Sum(u => u.RebondsPeriodes) / (nb_match_draft), 1).ToString())
                                    .Replace("#nb1", Math.Round(list_stats_draft.Sum(u => u.PointsTotalPeriode) / (nb_match_draft), 1).ToString());
                    sentence.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_18" + prefix_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", raw_draft).Replace("#stats", additional_content_8);
                    sentence.Links.Add(new LinkSentence("#c1", competitionDraft.NomCompetition, competitionDraft, false));
                    sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                    sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                    sentence_done = true;
                }
                else
                {
                    // Several games in the draft competition. Post-draft periods are grouped by
                    // team, leaving out team ids of 50000 and above, which get their own sentence
                    // later.
                    var group_by_equipe = list_stats_draft_total.Where(u => u.IdEquipe < 50000)
                                            .GroupBy(u => u.IdEquipe).ToList();
                    var equipes_parcourus = group_by_equipe
                                            .Select(u => new { IdEquipe = u.Key, Liste = u.ToList() }).ToList();
                    int nb_equipes = equipes_parcourus.Count;
                    // A single team that is also the drafting team takes the "stayed with the
                    // drafting team" form. Zero teams, or one other team, fall to the next branch
                    // instead.
                    if(nb_equipes == 1 && equipes_parcourus[0].IdEquipe == equipe.IdEquipe)
                    {
                        // The team id must be positive and the club's ChampionnatId must be the
                        // draft competition. Otherwise nothing is built, sentence_done stays
                        // false, and the non-draft fallback below describes the player.
                        if (equipes_parcourus[0].IdEquipe > 0 && EquipesClubs_SVC.RechercherEquipeParId(equipes_parcourus[0].IdEquipe).ChampionnatId == competitionDraft.Id)
                        {
                            var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            var additional_content_8 = raw_stats
                                            .Replace("#nb4", Math.Round(list_stats_draft.Sum(u => u.SecondesPeriode) / (60 * nb_match_draft), 1).ToString())
                                            .Replace("#nb3", Math.Round(list_stats_draft.Sum(u => u.PassesDecisivesPeriode) / nb_match_draft, 1).ToString())
                                            .Replace("#nb2", Math.Round(list_stats_draft.Sum(u => u.RebondsPeriodes) / nb_match_draft, 1).ToString())
                                            .Replace("#nb1", Math.Round(list_stats_draft.Sum(u => u.PointsTotalPeriode) / nb_match_draft, 1).ToString());
                            // Up to three seasons since the draft uses template 16, which takes
                            // only the year. Longer careers use template 6, which also takes the
                            // pick details. Both then append template 1 with the game count and
                            // averages. Example: 150 games and 2250 points give 15 points per
                            // game.
                            if (nb_saisons_depuis_draft <= 3)
                            {
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_16" + prefix_sexe).Replace("#year", date_draft.Year.ToString());
                                sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                                sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + prefix_sexe).Replace("#nb", nb_match_draft.ToString()).Replace("#stats", additional_content_8);
                                sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                            }
                            else
                            {
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_6" + prefix_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", raw_draft);
                                sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                                sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + prefix_sexe).Replace("#nb", nb_match_draft.ToString()).Replace("#stats", additional_content_8);
                                sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                            }
                            sentence_done = true;
                        }
                    }
                    else if(nb_equipes <= 4)
                    {
                        var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        var additional_content_8 = raw_stats
                                        .Replace("#nb4", Math.Round(list_stats_draft.Sum(u => u.SecondesPeriode) / (60 * nb_match_draft), 1).ToString())
                                        .Replace("#nb3", Math.Round(list_stats_draft.Sum(u => u.PassesDecisivesPeriode) / nb_match_draft, 1).ToString())
                                        .Replace("#nb2", Math.Round(list_stats_draft.Sum(u => u.RebondsPeriodes) / nb_match_draft, 1).ToString())
                                        .Replace("#nb1", Math.Round(list_stats_draft.Sum(u => u.PointsTotalPeriode) / nb_match_draft, 1).ToString());
                        // With at most one season in the draft competition, one template carries
                        // the year, games and stats, and no team list is built.
                        if (nb_saisons_joueur_depuis_draft <= 1)
                        {
                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_1" + prefix_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#nb", nb_match_draft.ToString()).Replace("#stats", additional_content_8);
                            sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                        }
                        else
                        {
                            // Builds the team list text, e.g. "#t500 2021 - 2023, 2024; #t499 2019
                            // - 2021", linking each label to its team. Teams are separated by "; "
                            // and a team's periods by ", ".
                            string equipes_text = string.Empty;
                            for (int i = 0; i < equipes_parcourus.Count; i++)
                            {
                                if (i > 0) equipes_text += "; ";
                                var label = "#t"+link_counter;
                                var equipe_actuelle = Equipes_SVC.RechercherEquipeParId(equipes_parcourus[i].IdEquipe);
                                equipes_text += label + " ";
                                sentence.Links.Add(new LinkSentence(label, equipe_actuelle.NomCourtEquipe, equipe_actuelle, false));
                                // Decrementing after each use keeps every team label in this
                                // sentence distinct.
                                link_counter--;
                                // Each period is read as [0] start and [1] end, and only their
                                // years are printed.
                                var periods = GetPeriodesFromStats(equipes_parcourus[i].IdEquipe, list_stats_draft_total, date_max);
                                for (int j = 0; j < periods.Count; j++)
                                {
                                    if (j > 0)
                                    {
                                        equipes_text += ", ";
                                    }
                                    // A period that starts and ends in the same calendar year
                                    // prints one year; otherwise it prints "start - end".
                                    if (periods[j][0].Year != periods[j][1].Year)
                                    {
                                        equipes_text += periods[j][0].Year.ToString() + " - " + periods[j][1].Year.ToString();
                                    }
                                    else
                                    {
                                        equipes_text += periods[j][0].Year.ToString();
                                    }
                                }
                            }
                            // Template 14 takes the draft year, the season count in the draft
                            // competition and the team list. Template 13 then adds the
                            // all-competition game count since the draft, together with averages
                            // taken from the draft-competition rows.
                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_14" + prefix_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#nb", nb_saisons_joueur_depuis_draft.ToString()).Replace("#list", equipes_text);
                            sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                            sentence.Links.Add(new LinkSentence("#c1", competitionDraft.NomCompetition, competitionDraft, false));
                            sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + prefix_sexe).Replace("#nb", nb_match_depuis_draft.ToString()).Replace("#stats", additional_content_8);
                        }
                        sentence_done = true;
                    }
                    else
                    {
                        // More than four teams: the same team list is built, but the averages
                        // below use every post-draft period and game, not only the draft
                        // competition.
                        string equipes_text = string.Empty;
                        for (int i = 0; i < equipes_parcourus.Count; i++)
                        {
                            if (i > 0) equipes_text += "; ";
                            var label = "#t" + link_counter;
                            var equipe_actuelle = Equipes_SVC.RechercherEquipeParId(equipes_parcourus[i].IdEquipe);
                            equipes_text += label + " ";
                            sentence.Links.Add(new LinkSentence(label, equipe_actuelle.NomCourtEquipe, equipe_actuelle, false));
                            link_counter--;
                            var periods = GetPeriodesFromStats(equipes_parcourus[i].IdEquipe, list_stats_draft_total, date_max);
                            for (int j = 0; j < periods.Count; j++)
                            {
                                if (j > 0)
                                {
                                    equipes_text += ", ";
                                }
                                if (periods[j][0].Year != periods[j][1].Year)
                                {
                                    equipes_text += periods[j][0].Year.ToString() + " - " + periods[j][1].Year.ToString();
                                }
                                else
                                {
                                    equipes_text += periods[j][0].Year.ToString();
                                }
                            }
                        }

                        // Averages here divide by nb_match_depuis_draft, which is above 1 in this
                        // branch because nb_match_draft is already above 1.
                        var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        var additional_content_8 = raw_stats
                                        .Replace("#nb4", Math.Round(list_stats_draft_total.Sum(u => u.SecondesPeriode) / (60 * nb_match_depuis_draft), 1).ToString())
                                        .Replace("#nb3", Math.Round(list_stats_draft_total.Sum(u => u.PassesDecisivesPeriode) / nb_match_depuis_draft, 1).ToString())
                                        .Replace("#nb2", Math.Round(list_stats_draft_total.Sum(u => u.RebondsPeriodes) / nb_match_depuis_draft, 1).ToString())
                                        .Replace("#nb1", Math.Round(list_stats_draft_total.Sum(u => u.PointsTotalPeriode) / nb_match_depuis_draft, 1).ToString());
                        // #nb receives the number of teams minus one; for example, 6 teams give 5.
                        // The drafting team is linked separately as #t1.
                        sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_4" + prefix_sexe).Replace("#year", date_draft.Year.ToString()).Replace("#details", raw_draft)
                                    .Replace("#nb", (nb_equipes - 1).ToString()).Replace("#list", equipes_text);
                        sentence.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                        sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                        sentence.Text += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + prefix_sexe).Replace("#nb", nb_match_depuis_draft.ToString()).Replace("#stats", additional_content_8);
                        sentence_done = true;
                    }
                }
                // A sentence that was not built is not added here. It is reused by the non-draft
                // fallback further down.
                if(sentence_done)
                {
                    liste_sentence.Add(sentence);
                }
                // The pre-draft sentence is only considered once a main draft sentence exists.
                if(sentence_done)
                {
                    Sentence sentence_off = new Sentence();
                    // Pre-draft career: periods that ended before the draft date and by date_max,
                    // in any competition kept by the earlier filter.
                    var list_stats_off = list_stats.Where(u => u.DateFinPeriode <= date_max && u.DateFinPeriode < date_draft).ToList();
                    // Distinct pre-draft seasons, counted with the same July rule.
                    int nb_seasons_off = list_stats_off.Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Objet = u })
                                                        .GroupBy(u => u.AnneeDebut)
                                                        .Select(u => new { AnneeDebut = u.Key, Liste = u.ToList() })
                                                        .ToList().Count;
                    double nb_off = list_stats_off.Sum(u => u.NbMatchsJoues);
                    var group_by_equipe_off = list_stats_off.Where(u => u.IdEquipe < 50000)
                                            .GroupBy(u => u.IdEquipe).ToList();
                    var equipes_parcourus_off = group_by_equipe_off
                                            .Select(u => new { IdEquipe = u.Key, Liste = u.ToList() }).ToList();
                    // A single pre-draft team with an id below 50000. Its season label comes from
                    // the earliest start and the latest end.
                    if (equipes_parcourus_off.Count == 1)
                    {
                        var equipe_off = Equipes_SVC.RechercherEquipeParId(equipes_parcourus_off[0].IdEquipe);
                        // list_stats_off holds at least the row that formed the one team group, so
                        // FirstOrDefault returns an element here.
                        var date_max_off = list_stats_off.OrderByDescending(u => u.DateFinPeriode).FirstOrDefault().DateFinPeriode;
                        var date_min_off = list_stats_off.OrderBy(u => u.DateDebutPeriode).FirstOrDefault().DateDebutPeriode;
                        int annee_debut_off = date_min_off.Year;
                        int annee_fin_off = date_max_off.Year;
                        // A start from January to June belongs to the season that began the year
                        // before. Example: first start 2018-10 and last end 2019-04 give 2018 and
                        // 2019, so the label is "2018/2019".
                        if (date_min_off.Month <= 6) annee_debut_off--;
                        // One season with consecutive years uses template 22 with that season
                        // label. More than one season uses template 21 with the season count. Any
                        // other case, such as one season whose end year is two after its start
                        // year, sets no text.
                        if(nb_seasons_off <= 1 && annee_debut_off + 1 == annee_fin_off)
                        {
                            var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            var additional_content_8 = raw_stats
                                            .Replace("#nb4", Math.Round(list_stats_off.Sum(u => u.SecondesPeriode) / (60 * nb_off), 1).ToString())
                                            .Replace("#nb3", Math.Round(list_stats_off.Sum(u => u.PassesDecisivesPeriode) / nb_off, 1).ToString())
                                            .Replace("#nb2", Math.Round(list_stats_off.Sum(u => u.RebondsPeriodes) / nb_off, 1).ToString())
                                            .Replace("#nb1", Math.Round(list_stats_off.Sum(u => u.PointsTotalPeriode) / nb_off, 1).ToString());
                            sentence_off.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_22" + prefix_sexe).Replace("#nb", nb_off.ToString())
                                        .Replace("#season", annee_debut_off + "/" + annee_fin_off).Replace("#stats", additional_content_8);
                            // sentence_off is a separate Sentence, so reusing "#t1" here does not
                            // clash with the main sentence's #t1.
                            sentence_off.Links.Add(new LinkSentence("#t1", equipe_off.NomCourtEquipe, equipe_off, false));
                        }
                        else if(nb_seasons_off > 1)
                        {
                            var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            var additional_content_8 = raw_stats
                                            .Replace("#nb4", Math.Round(list_stats_off.Sum(u => u.SecondesPeriode) / (60 * nb_off), 1).ToString())
                                            .Replace("#nb3", Math.Round(list_stats_off.Sum(u => u.PassesDecisivesPeriode) / nb_off, 1).ToString())
                                            .Replace("#nb2", Math.Round(list_stats_off.Sum(u => u.RebondsPeriodes) / nb_off, 1).ToString())
                                            .Replace("#nb1", Math.Round(list_stats_off.Sum(u => u.PointsTotalPeriode) / nb_off, 1).ToString());
                            sentence_off.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_21" + prefix_sexe).Replace("#nb", nb_seasons_off.ToString())
                                        .Replace("#stats", additional_content_8);
                            sentence_off.Links.Add(new LinkSentence("#t1", equipe_off.NomCourtEquipe, equipe_off, false));
                        }
                    }
                    else if (equipes_parcourus_off.Count > 0)
                    {
                        string equipes_text = string.Empty;
                        for (int i = 0; i < equipes_parcourus_off.Count; i++)
                        {
                            if (i > 0) equipes_text += "; ";
                            var label = "#t" + link_counter;
                            var equipe_actuelle = Equipes_SVC.RechercherEquipeParId(equipes_parcourus_off[i].IdEquipe);
                            equipes_text += label + " ";
                            // These team links are added to sentence_off. Labels stay unique
                            // because link_counter keeps counting
                            // down.
                            sentence_off.Links.Add(new LinkSentence(label, equipe_actuelle.NomCourtEquipe, equipe_actuelle, false));
                            link_counter--;
                            var periods = GetPeriodesFromStats(equipes_parcourus_off[i].IdEquipe, list_stats_off, date_max);
                            for (int j = 0; j < periods.Count; j++)
                            {
                                if (j > 0)
                                {
                                    equipes_text += ", ";
                                }
                                if (periods[j][0].Year != periods[j][1].Year)
                                {
                                    equipes_text += periods[j][0].Year.ToString() + " - " + periods[j][1].Year.ToString();
                                }
                                else
                                {
                                    equipes_text += periods[j][0].Year.ToString();
                                }
                            }
                        }
                        var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        var additional_content_8 = raw_stats
                                        .Replace("#nb4", Math.Round(list_stats_off.Sum(u => u.SecondesPeriode) / (60 * nb_off), 1).ToString())
                                        .Replace("#nb3", Math.Round(list_stats_off.Sum(u => u.PassesDecisivesPeriode) / nb_off, 1).ToString())
                                        .Replace("#nb2", Math.Round(list_stats_off.Sum(u => u.RebondsPeriodes) / nb_off, 1).ToString())
                                        .Replace("#nb1", Math.Round(list_stats_off.Sum(u => u.PointsTotalPeriode) / nb_off, 1).ToString());
                        // #nb2 is replaced before #nb because "#nb" is a prefix of "#nb2". The
                        // reverse order would turn "#nb2" into the game count followed by "2".
                        sentence_off.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_23" + prefix_sexe).Replace("#nb2", equipes_parcourus_off.Count.ToString()).Replace("#nb", nb_off.ToString())
                                .Replace("#list", equipes_text).Replace("#stats", additional_content_8);
                    }
                    // Adds the pre-draft sentence only when one of the branches above wrote text
                    // into it.
                    if (sentence_off.Text.Length > 0)
                    {
                        liste_sentence.Add(sentence_off);
                    }
                }
            }
            // Fallback when no draft sentence was built, including every player with no pick. The
            // assignment inside the condition stores the helper's result in sentence_done, which
            // later steers the 50000-and-above sentence.
            if (!sentence_done)
            {
                if(sentence_done = RechercherDescriptionCarriereJoueurNonDrafte(joueur, sentence, ref link_counter, prefix_sexe, date_max, list_stats_reg, nb_match_saison, nb_saisons))
                {
                    liste_sentence.Add(sentence);
                }
            }
            // Rows whose team id is 50000 or more. They are excluded from every team grouping
            // above and get their own sentence and stats line.
            var list_stats_nat = list_stats_reg.Where(u => u.IdEquipe >= 50000).ToList();
            if(list_stats_nat.Count > 0)
            {
                Sentence sentence_nat = new Sentence();
                // The "<BR>" set here is set again inside the games branch. A row set with no
                // games produces no sentence at all.
                if(sentence_done)
                {
                    sentence_nat.Text = "<BR>";
                }
                double nb_match_nat_wc = list_stats_nat.Sum(u => u.NbMatchsJoues);
                if (nb_match_nat_wc > 0)
                {
                    // With a career sentence already present, template 33 is used, and only for
                    // more than one game. A single game then adds nothing.
                    if (sentence_done)
                    {
                        sentence_nat.Text = "<BR>";
                        if(nb_match_nat_wc > 1)
                        {
                            var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            var additional_content_8 = raw_stats
                                            .Replace("#nb4", Math.Round(list_stats_nat.Sum(u => u.SecondesPeriode) / (60 * nb_match_nat_wc), 1).ToString())
                                            .Replace("#nb3", Math.Round(list_stats_nat.Sum(u => u.PassesDecisivesPeriode) / nb_match_nat_wc, 1).ToString())
                                            .Replace("#nb2", Math.Round(list_stats_nat.Sum(u => u.RebondsPeriodes) / nb_match_nat_wc, 1).ToString())
                                            .Replace("#nb1", Math.Round(list_stats_nat.Sum(u => u.PointsTotalPeriode) / nb_match_nat_wc, 1).ToString());
                            sentence_nat.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_33" + prefix_sexe).Replace("#nb", nb_match_nat_wc.ToString())
                            .Replace("#stats", additional_content_8);
                            liste_sentence.Add(sentence_nat);
                        }
                    }
                    else if(nb_match_nat_wc > 1)
                    {
                        var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        var additional_content_8 = raw_stats
                                        .Replace("#nb4", Math.Round(list_stats_nat.Sum(u => u.SecondesPeriode) / (60 * nb_match_nat_wc), 1).ToString())
                                        .Replace("#nb3", Math.Round(list_stats_nat.Sum(u => u.PassesDecisivesPeriode) / nb_match_nat_wc, 1).ToString())
                                        .Replace("#nb2", Math.Round(list_stats_nat.Sum(u => u.RebondsPeriodes) / nb_match_nat_wc, 1).ToString())
                                        .Replace("#nb1", Math.Round(list_stats_nat.Sum(u => u.PointsTotalPeriode) / nb_match_nat_wc, 1).ToString());
                        sentence_nat.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_35" + prefix_sexe).Replace("#nb", nb_match_nat_wc.ToString())
                        .Replace("#stats", additional_content_8);
                        liste_sentence.Add(sentence_nat);
                    }
                }
            }
            if(!short_description)
            {
                // The best-season sentence needs at least four distinct seasons, counted over all
                // competitions.
                if(nb_saisons >= 4)
                {
                    Sentence sentence_carriere = new Sentence();
                    sentence_carriere.Text = "<BR>";
                    bool sentence_carriere_done = false;
                    // Club seasons (team ids below 50000) are grouped by season and ranked by
                    // evaluation per game, highest first. Example: 900 evaluation over 60 games
                    // (15) ranks above 700 over 50 games (14). The casts make the division
                    // floating-point.
                    var list_stats_carrriere_by_saisons = list_stats_reg.Where(u => u.IdEquipe < 50000).Select(u => new { AnneeDebut = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, Objet = u }).GroupBy(u => u.AnneeDebut).Select(u => new { AnneeDebut = u.Key, Liste = u.ToList() }).ToList().OrderByDescending(u => (double)u.Liste.Sum(v => v.Objet.EvaluationPeriode) / (double)u.Liste.Sum(v => v.Objet.NbMatchsJoues)).ToList();
                    if(list_stats_carrriere_by_saisons.Count > 0)
                    {
                        double nb_games = list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.NbMatchsJoues);
                        // When the best season is the current one (Calculs.GetAnneeDebut) and has
                        // more than 30 games, template 5 gives its averages without a season
                        // label.
                        if (list_stats_carrriere_by_saisons[0].AnneeDebut == Calculs.GetAnneeDebut() && nb_games > 30)
                        {
                            var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                            var additional_content_8 = raw_stats
                                            .Replace("#nb4", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.SecondesPeriode) / (60 * nb_games), 1).ToString())
                                            .Replace("#nb3", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.PassesDecisivesPeriode) / nb_games, 1).ToString())
                                            .Replace("#nb2", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.RebondsPeriodes) / nb_games, 1).ToString())
                                            .Replace("#nb1", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.PointsTotalPeriode) / nb_games, 1).ToString());
                            sentence_carriere.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_5")
                                .Replace("#stats", additional_content_8);
                            sentence_carriere_done = true;
                        }
                        else if(list_stats_carrriere_by_saisons.Count > 1)
                        {
                            nb_games = list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.NbMatchsJoues);
                            // If all of that season's rows share one team, template 6 is used with
                            // a "2021/2022"-style season label and a #t1 link to the team of its
                            // first row.
                            if (list_stats_carrriere_by_saisons[0].Liste.Select(u => u.Objet.IdEquipe).GroupBy(u => u).Count() == 1)
                            {
                                var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                                var additional_content_8 = raw_stats
                                                .Replace("#nb4", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.SecondesPeriode) / (60 * nb_games), 1).ToString())
                                                .Replace("#nb3", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.PassesDecisivesPeriode) / nb_games, 1).ToString())
                                                .Replace("#nb2", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.RebondsPeriodes) / nb_games, 1).ToString())
                                                .Replace("#nb1", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.PointsTotalPeriode) / nb_games, 1).ToString());
                                sentence_carriere.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_6").Replace("#stats", additional_content_8)
                                    .Replace("#season", list_stats_carrriere_by_saisons[0].AnneeDebut + "/" + (list_stats_carrriere_by_saisons[0].AnneeDebut + 1));
                                var equipe = Equipes_SVC.RechercherEquipeParId(list_stats_carrriere_by_saisons[0].Liste[0].Objet.IdEquipe);
                                sentence_carriere.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                            }
                            else
                            {
                                // Several teams in the best season: template 4 gives the season
                                // and averages with no team link.
                                var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                                var additional_content_8 = raw_stats
                                                .Replace("#nb4", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.SecondesPeriode) / (60 * nb_games), 1).ToString())
                                                .Replace("#nb3", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.PassesDecisivesPeriode) / nb_games, 1).ToString())
                                                .Replace("#nb2", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.RebondsPeriodes) / nb_games, 1).ToString())
                                                .Replace("#nb1", Math.Round(list_stats_carrriere_by_saisons[0].Liste.Sum(u => u.Objet.PointsTotalPeriode) / nb_games, 1).ToString());
                                sentence_carriere.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_4").Replace("#stats", additional_content_8)
                                    .Replace("#season", list_stats_carrriere_by_saisons[0].AnneeDebut + "/" + (list_stats_carrriere_by_saisons[0].AnneeDebut + 1));
                            }
                            sentence_carriere_done = true;
                        }
                    }
                    if (sentence_carriere_done)
                    {
                        liste_sentence.Add(sentence_carriere);
                    }
                }
                // The awards part reads the player's full awards list.
                var recompenses = RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur);
                // More than one award: awards are listed per competition, then per award type and
                // phase.
                if (recompenses.Count > 1)
                {
                    Sentence sentence_recompense = new Sentence();
                    // Competition labels count down from 500 as "#c500", "#c499", and so on. This
                    // counter is independent of link_counter because the awards have their own
                    // Sentence.
                    int counter_label = 500;
                    string content_recompense = string.Empty;
                    var recompensesByCompet = recompenses.GroupBy(u => u.Id_competition)
                        .Select(u => new { IdCompetition = u.Key, Liste = u.ToList() }).ToList();
                    for (int j = 0; j < recompensesByCompet.Count; j++)
                    {
                        // The competition label is written unless there is a single competition
                        // group and it is Championnat_MELTANIA_ID. In that case the list starts
                        // directly with award names.
                        if (recompensesByCompet.Count > 1 || recompensesByCompet[j].IdCompetition != Competition.Championnat_MELTANIA_ID)
                        {
                            var competition = Competitions_SVC.RechercherCompetitionParId(recompensesByCompet[j].IdCompetition);
                            if (j > 0) content_recompense += "; ";
                            var label = "#c" + counter_label;
                            content_recompense += label + ": ";
                            sentence_recompense.Links.Add(new LinkSentence(label, competition.NomCompetition, competition, false));
                            counter_label--;
                        }
                        // Awards of the same type in the same phase are merged. Example: three of
                        // them give "3x " followed by the name of the first one, so the content
                        // reads like "#c500: 3x A, B; #c499: C".
                        var recompensesByTypeRecompense = recompensesByCompet[j].Liste.GroupBy(u => new { u.Type_recompense, u.IdPhase }).Select(u => new { TypeEtPhase = u.Key, Liste = u.ToList() }).ToList();
                        for (int k = 0; k < recompensesByTypeRecompense.Count; k++)
                        {
                            if(k > 0) content_recompense += ", ";
                            if(recompensesByTypeRecompense[k].Liste.Count > 1)
                            {
                                content_recompense += recompensesByTypeRecompense[k].Liste.Count + "x ";
                            }
                            content_recompense += Recompenses_SVC.RechercherLeNomDeLaRecompense(recompensesByTypeRecompense[k].Liste[0], false);
                        }
                    }
                    // More than ten awards uses template 7, which also links the player as #j1.
                    // Two to ten awards use template 8 without that link.
                    if(recompenses.Count > 10)
                    {
                        sentence_recompense.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_7" + prefix_sexe).Replace("#list", content_recompense);
                        sentence_recompense.Links.Add(new LinkSentence("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt, joueur, false));
                    }
                    else
                    {
                        sentence_recompense.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_8" + prefix_sexe).Replace("#list", content_recompense);
                    }
                    liste_sentence.Add(sentence_recompense);
                }
                else if (recompenses.Count == 1 && recompenses[0].Type_recompense == 0)
                {
                    Sentence sentence_recompense = new Sentence();
                    var competition = Competitions_SVC.RechercherCompetitionParId(recompenses[0].Id_competition);
                    sentence_recompense.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_30" + prefix_sexe);
                    sentence_recompense.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition, false));
                    liste_sentence.Add(sentence_recompense);
                }
            }
            bool stats_sentence_done = false;
            // Stats lines start here. The draft-competition line needs a draft competition with at
            // least one game played in it.
            if(competitionDraft != null && list_stats_draft != null && list_stats_draft.Count > 0 && nb_match_draft > 0)
            {
                var nb_games = list_stats_draft.Sum(u => u.NbMatchsJoues);
                // The draft-competition line is skipped when those games are all of the player's
                // games, since it would then repeat the overall line.
                if (nb_games != list_stats_reg.Sum(u => u.NbMatchsJoues))
                {
                    stats_sentence_done = true;
                    Sentence sentenceS_comp = new Sentence();
                    // Only the first stats line opens with "<BR>"; stats_sentence_done records
                    // that one was already added.
                    sentenceS_comp.Text = "<BR>";
                    sentenceS_comp.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_STATS_C1") + LibLOCA.Localisation.GetColon();
                    sentenceS_comp.Links.Add(new LinkSentence("#c1", competitionDraft.NomCompetition, competitionDraft, false));
                    // NB_GAMES_1 is used for exactly one game and NB_GAMES_X, with #nb set to the
                    // count, for more. The averages are computed the same way in both branches.
                    if (nb_match_draft == 1)
                    {
                        var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        var additional_content_8 = raw_stats
                                        .Replace("#nb4", Math.Round(list_stats_draft.Sum(u => u.SecondesPeriode) / (60 * nb_match_draft), 1).ToString())
                                        .Replace("#nb3", Math.Round(list_stats_draft.Sum(u => u.PassesDecisivesPeriode) / (nb_match_draft), 1).ToString())
                                        .Replace("#nb2", Math.Round(list_stats_draft.Sum(u => u.RebondsPeriodes) / (nb_match_draft), 1).ToString())
                                        .Replace("#nb1", Math.Round(list_stats_draft.Sum(u => u.PointsTotalPeriode) / (nb_match_draft), 1).ToString());
                        sentenceS_comp.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + additional_content_8;
                    }
                    else
                    {
                        var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                        var additional_content_8 = raw_stats
                                        .Replace("#nb4", Math.Round(list_stats_draft.Sum(u => u.SecondesPeriode) / (60 * nb_match_draft), 1).ToString())
                                        .Replace("#nb3", Math.Round(list_stats_draft.Sum(u => u.PassesDecisivesPeriode) / (nb_match_draft), 1).ToString())
                                        .Replace("#nb2", Math.Round(list_stats_draft.Sum(u => u.RebondsPeriodes) / (nb_match_draft), 1).ToString())
                                        .Replace("#nb1", Math.Round(list_stats_draft.Sum(u => u.PointsTotalPeriode) / (nb_match_draft), 1).ToString());
                        sentenceS_comp.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", nb_match_draft.ToString()) + ", " + additional_content_8;
                    }
                    liste_sentence.Add(sentenceS_comp);
                }
            }
            // Stats line for team ids of 50000 and above. It uses the same singular/plural choice
            // and opens with "<BR>" only if no stats line came before it.
            if (list_stats_nat.Count > 0)
            {
                Sentence sentenceS_comp = new Sentence();
                if(!stats_sentence_done)
                {
                    sentenceS_comp.Text = "<BR>";
                }
                stats_sentence_done = true;
                double nb_games_comp = list_stats_nat.Sum(u => u.NbMatchsJoues);
                sentenceS_comp.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_STATS_NATIONAL") + LibLOCA.Localisation.GetColon();
                if (nb_games_comp == 1)
                {
                    var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                    var additional_content_8 = raw_stats
                                    .Replace("#nb4", Math.Round(list_stats_nat.Sum(u => u.SecondesPeriode) / (60 * nb_games_comp), 1).ToString())
                                    .Replace("#nb3", Math.Round(list_stats_nat.Sum(u => u.PassesDecisivesPeriode) / (nb_games_comp), 1).ToString())
                                    .Replace("#nb2", Math.Round(list_stats_nat.Sum(u => u.RebondsPeriodes) / (nb_games_comp), 1).ToString())
                                    .Replace("#nb1", Math.Round(list_stats_nat.Sum(u => u.PointsTotalPeriode) / (nb_games_comp), 1).ToString());
                    sentenceS_comp.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + additional_content_8;
                }
                else
                {
                    var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                    var additional_content_8 = raw_stats
                                    .Replace("#nb4", Math.Round(list_stats_nat.Sum(u => u.SecondesPeriode) / (60 * nb_games_comp), 1).ToString())
                                    .Replace("#nb3", Math.Round(list_stats_nat.Sum(u => u.PassesDecisivesPeriode) / (nb_games_comp), 1).ToString())
                                    .Replace("#nb2", Math.Round(list_stats_nat.Sum(u => u.RebondsPeriodes) / (nb_games_comp), 1).ToString())
                                    .Replace("#nb1", Math.Round(list_stats_nat.Sum(u => u.PointsTotalPeriode) / (nb_games_comp), 1).ToString());
                    sentenceS_comp.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", nb_games_comp.ToString()) + ", " + additional_content_8;
                }
                liste_sentence.Add(sentenceS_comp);
            }
            // The overall line is always added, so it is always the last element of the returned
            // list.
            var sentenceS_all = new Sentence();
            if(!stats_sentence_done)
            {
                sentenceS_all.Text = "<BR>";
            }
            sentenceS_all.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_STATS_ALL") + LibLOCA.Localisation.GetColon();
            // Zero games uses NB_GAMES_0 with no averages, so no division by nb_match_saison
            // happens in that case.
            if(nb_match_saison == 0)
            {
                sentenceS_all.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_0");
            }
            else if (nb_match_saison == 1)
            {
                // Exactly one game: each average equals the single game's total, with seconds
                // shown as minutes.
                var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                var additional_content_8 = raw_stats
                                .Replace("#nb4", Math.Round(list_stats_reg.Sum(u => u.SecondesPeriode) / (60 * nb_match_saison), 1).ToString())
                                .Replace("#nb3", Math.Round(list_stats_reg.Sum(u => u.PassesDecisivesPeriode) / (nb_match_saison), 1).ToString())
                                .Replace("#nb2", Math.Round(list_stats_reg.Sum(u => u.RebondsPeriodes) / (nb_match_saison), 1).ToString())
                                .Replace("#nb1", Math.Round(list_stats_reg.Sum(u => u.PointsTotalPeriode) / (nb_match_saison), 1).ToString());
                sentenceS_all.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + additional_content_8;
            }
            else
            {
                // More than one game: totals over every period in list_stats_reg are divided by
                // the game count. Example: 54000 seconds over 30 games gives 30 minutes.
                var raw_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION");
                var additional_content_8 = raw_stats
                                .Replace("#nb4", Math.Round(list_stats_reg.Sum(u => u.SecondesPeriode) / (60 * nb_match_saison), 1).ToString())
                                .Replace("#nb3", Math.Round(list_stats_reg.Sum(u => u.PassesDecisivesPeriode) / (nb_match_saison), 1).ToString())
                                .Replace("#nb2", Math.Round(list_stats_reg.Sum(u => u.RebondsPeriodes) / (nb_match_saison), 1).ToString())
                                .Replace("#nb1", Math.Round(list_stats_reg.Sum(u => u.PointsTotalPeriode) / (nb_match_saison), 1).ToString());
                sentenceS_all.Text += LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", nb_match_saison.ToString()) + ", " + additional_content_8;
            }
            liste_sentence.Add(sentenceS_all);
            // The result holds, in order: the main career sentence, the pre-draft sentence, the
            // 50000-and-above sentence, the best season, the awards, then the stats lines. Any
            // part can be missing except the final overall stats line.
            return liste_sentence;
        }
    }
}
