/*
 * Builds the list of localized, linked sentences that describe one player's time with one team,
 * counting only data up to date_max. Per-period statistic rows feed three optional blocks, added
 * in order: a summary of periods, matches and per-match averages, which falls back to contract
 * dates when the stats give no period; an awards block; and at most one team-record sentence. The
 * record sentence compares the player with the leader of the first leaderboard, among points,
 * matches, rebounds and assists, where a sentence can be built for the player. With
 * uniquement_stats_carriere set, the method builds a single header-and-averages sentence instead.
 * Text comes from resource keys suffixed with the sex string, and placeholders such as #j1, #t1 or
 * #c500 are paired with LinkSentence entries that bind them to the player, team or competition
 * objects.
 */
using System;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Contrats;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using LibTRANSVERSE;
using LibSVC.Statistiques;
using LibSVC.Contrats;
using LibSVC.Joueurs;
using LibSVC.Competitions;
using LibMETIER.Statistiques.Totaux;
using LibMETIER.Recompenses;
using LibSVC.Design;
using LibSVC.Recompenses;
using LibCONSTANTES.IHM;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {

        /// <summary>
        /// Returns the sentences in display order; the list can be empty, for example when no
        /// period, award or leaderboard entry concerns this team. joueur, equipe and
        /// joueur.EtatCivil are dereferenced without checks, so callers must pass non-null objects.
        /// </summary>
        public static List<Sentence> RechercherDescriptionCarriereJoueurDansSonEquipe(Joueur joueur, Equipe equipe, DateTime date_max, bool uniquement_stats_carriere = false)
        {
            List<Sentence> liste = new List<Sentence>();
            // The sex string is appended to every gendered resource key below, so each message key
            // is looked up as its base name plus this suffix; neutral keys such as
            // STATS_DESCRIPTION and LIST_AND are used without it.
            string s_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);


            // Archived rows are kept only when their competition id is positive and their
            // competition type is not 2, newest start first; the leader's rows further down use
            // the same filter, so both careers are counted alike.
            var stats_archivees = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur.EtatCivil.IdJoueur).Where(u => u.IdCompetition > 0 && u.TypeCompetition != 2).OrderByDescending(u => u.DateDebutPeriode).ToList();
            // Rows computed up to date_max are appended after the sorted archived rows, so the
            // descending order holds only for the archived part of the combined list.
            stats_archivees.AddRange(StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(joueur.EtatCivil.IdJoueur, false, date_max, null, false, false).Stats);

            // The false branch builds the full narrative (summary, awards, record); the else
            // branch at the end builds only the career-with-team statistics sentence.
            if (uniquement_stats_carriere == false)
            {
                // Each period is read as a two-element array: element 0 is used as the start and
                // element 1 as the end, and only their Year parts reach the text.
                var liste_periodes = GetPeriodesFromStats(equipe.IdEquipe, stats_archivees, date_max);
                // Counts distinct season start years with this team, where a row starting before
                // July belongs to the previous year's season. A row starting March 2021 counts as
                // 2020 and one starting October 2021 as 2021, so those two rows give 2. The count
                // chooses between the period-list wording and the single-period wording below.
                int nb_total_equipes = stats_archivees.Where(u => u.IdEquipe == equipe.IdEquipe).Select(u => new { ANNEE_DEBUT = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, MATCH = u }).GroupBy(u => u.ANNEE_DEBUT).ToList().Count;

                // Cas où il n'a pas fait de matches, on recherche les périodes des contrats de joueurs
                if (liste_periodes.Count == 0)
                {
                    // Only reached when the stats gave no period, so contract dates stand in for
                    // match periods to date the stay with the team.
                    List<ContratJoueur> liste_contrats = Contrats_SVC.RechercherToutesLesAnciensContratsJoueur(joueur.EtatCivil.IdJoueur, 50);

                    // On fait une recherche du contrat en cours
                    ContratJoueur contrat_en_cours = Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);
                    // A null result is not added; the past contracts alone are then sorted and
                    // walked.
                    if (contrat_en_cours != null)
                        liste_contrats.Add(contrat_en_cours);

                    // On classe la liste des contrats par date de début de contrats descendante
                    liste_contrats = liste_contrats.OrderByDescending(u => u.DateDebutContrat).ToList();

                    // On recherche la période de temps où il est resté dans le même club
                    int debut = 0;
                    // debut and fin collect the earliest start year and the latest end year of the
                    // newest unbroken run of contracts with this team.
                    int fin = 0;
                    bool state = true;
                    // The walk starts at the newest contract and stops at the first contract with
                    // another team. Contracts A 2022-2024, A 2020-2022 and B 2018-2020, seen from
                    // team A, give debut 2020 and fin 2024. If the newest contract is with another
                    // team, the loop stops at once and both stay 0.
                    for (int i = 0; i < liste_contrats.Count && state; i++)
                    {
                        if (liste_contrats[i].Id_equipe == equipe.IdEquipe)
                        {
                            // 0 marks debut as unset, so the first matching contract always sets
                            // it and later ones can only lower it to an earlier start year.
                            if (debut == 0 || debut > liste_contrats[i].DateDebutContrat.Year)
                            {
                                debut = liste_contrats[i].DateDebutContrat.Year;
                            }
                            // fin only ever grows, keeping the latest end year among the matching
                            // contracts.
                            if (fin < liste_contrats[i].DateFinContrat.Year)
                            {
                                fin = liste_contrats[i].DateFinContrat.Year;
                            }
                        }
                        else
                        {
                            // Clearing state ends the for loop through its condition, so no
                            // contract older than the first other-team contract is examined.
                            state = false;
                        }

                    }


                    // On a trouvé la période de temps passée dans le club
                    if (debut > 0 && fin > 0)
                    {
                        // Both bounds fall on 1 January of their year, so this period carries only
                        // year precision, matching how periods are printed.
                        liste_periodes.Add(new DateTime[] { new DateTime(debut, 1, 1), new DateTime(fin, 1, 1) });
                    }

                }


                // Skipped when neither the stats nor the contracts gave a period, so no summary
                // sentence is produced.
                if (liste_periodes.Count > 0)
                {
                    // MATCHES
                    var matches_realises = stats_archivees.Where(u => u.DateFinPeriode <= date_max && u.IdEquipe == equipe.IdEquipe).ToList();
                    // Match rows are limited to this team and to periods ending by date_max.
                    // Summing into a double makes every average below a floating division: 47
                    // points over 3 matches give 15.666..., rounded to 15.7.
                    double nb_total_matches = matches_realises.Sum(u => u.NbMatchsJoues);
                    Sentence sentence = new Sentence();
                    // Zero matches, for example a stay known only from contracts, gives template 0
                    // with just the start year of period 0 and no statistics, so no average is
                    // computed on this path.
                    if (nb_total_matches == 0)
                    {
                        sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_0" + s_sexe).Replace("#year", liste_periodes[0][0].Year.ToString());
                    }
                    else if (nb_total_matches == 1)
                    {
                        // STATS 
                        string s_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round((matches_realises.Sum(u => u.SecondesPeriode) / (60d * nb_total_matches)), 1).ToString()).Replace("#nb3", Math.Round((matches_realises.Sum(u => u.PassesDecisivesPeriode) / nb_total_matches), 1).ToString()).Replace("#nb2", Math.Round((matches_realises.Sum(u => u.RebondsPeriodes) / nb_total_matches), 1).ToString()).Replace("#nb1", Math.Round((matches_realises.Sum(u => u.PointsTotalPeriode) / nb_total_matches), 1).ToString());

                        // STATS_DESCRIPTION gets one-decimal per-match averages: #nb1 from
                        // PointsTotalPeriode, #nb2 from RebondsPeriodes, #nb3 from
                        // PassesDecisivesPeriode and #nb4 in minutes as seconds divided by 60
                        // times the match count. For example, 5400 seconds over 3 matches gives
                        // 30. With exactly one match each average equals its total, and minutes
                        // are the seconds divided by 60.
                        sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_1" + s_sexe).Replace("#year", liste_periodes[0][0].Year.ToString()).Replace("#stats", s_stats);
                    }
                    else
                    {
                        // With several matches but a single period, template 2 gives the start
                        // year, the match count and the averages.
                        if (liste_periodes.Count == 1)
                        {
                            // STATS 
                            string s_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round((matches_realises.Sum(u => u.SecondesPeriode) / (60d * nb_total_matches)), 1).ToString()).Replace("#nb3", Math.Round((matches_realises.Sum(u => u.PassesDecisivesPeriode) / nb_total_matches), 1).ToString()).Replace("#nb2", Math.Round((matches_realises.Sum(u => u.RebondsPeriodes) / nb_total_matches), 1).ToString()).Replace("#nb1", Math.Round((matches_realises.Sum(u => u.PointsTotalPeriode) / nb_total_matches), 1).ToString());

                            sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_2" + s_sexe).Replace("#year", liste_periodes[0][0].Year.ToString()).Replace("#nb", nb_total_matches.ToString()).Replace("#stats", s_stats);
                        }
                        else
                        {
                            // The period text is built for the multi-period case only, so the list
                            // here has at least two entries.
                            string s_periodes = string.Empty;

                            // Periods are written from the last element to element 0. The last one
                            // gets no prefix, middle ones get a comma, and element 0 gets the
                            // localized conjunction, as in 2015-2017, 2019 and 2021-2023. With two
                            // periods the result is simply the last, then the conjunction, then
                            // element 0.
                            for (int i = liste_periodes.Count - 1; i >= 0; i--)
                            {
                                if (i < liste_periodes.Count - 1 && i > 0) { s_periodes += ", "; }
                                else if (i == 0) { s_periodes += " " + LibLOCA.Localisation.GetStringFromResources("LIST_AND") + " "; }

                                // A period whose start and end fall in the same year prints as one
                                // year instead of a range.
                                if (liste_periodes[i][0].Year != liste_periodes[i][1].Year)
                                {
                                    s_periodes += liste_periodes[i][0].Year + "-" + liste_periodes[i][1].Year;
                                }
                                else
                                {
                                    s_periodes += liste_periodes[i][0].Year;
                                }
                            }

                            // STATS 
                            string s_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round((matches_realises.Sum(u => u.SecondesPeriode) / (60d * nb_total_matches)), 1).ToString()).Replace("#nb3", Math.Round((matches_realises.Sum(u => u.PassesDecisivesPeriode) / nb_total_matches), 1).ToString()).Replace("#nb2", Math.Round((matches_realises.Sum(u => u.RebondsPeriodes) / nb_total_matches), 1).ToString()).Replace("#nb1", Math.Round((matches_realises.Sum(u => u.PointsTotalPeriode) / nb_total_matches), 1).ToString());


                            // More than one season year uses template 3 with the period list and
                            // the season count; otherwise template 2 is used with the year of
                            // period 0, and the list built above is not placed in the text.
                            if (nb_total_equipes > 1)
                            {
                                // #nb2 must be replaced before #nb, since replacing #nb first
                                // would turn each #nb2 into the match count followed by a literal
                                // 2.
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_3" + s_sexe).Replace("#list", s_periodes).Replace("#nb2", nb_total_equipes.ToString()).Replace("#nb", nb_total_matches.ToString()).Replace("#stats", s_stats);
                            }
                            else
                            {
                                sentence.Text = LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_2" + s_sexe).Replace("#year", liste_periodes[0][0].Year.ToString()).Replace("#nb", nb_total_matches.ToString()).Replace("#stats", s_stats);
                            }
                        }
                    }

                    // Every summary variant refers to the player as #j1 and the team as #t1; these
                    // two links bind those placeholders to the objects.
                    sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                    sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                    liste.Add(sentence);
                }

                // RECOMPENSES
                List<RecompenseIndividuelleJoueur> palmares = RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(joueur.EtatCivil.IdJoueur).Where(u => u.Id_equipe == equipe.IdEquipe && u.Id_competition > 0).ToList();


                // Cas où il y a plusieurs recompenses à afficher
                if (palmares.Count > 1)
                {
                    Sentence sentence = new Sentence();

                    // Competition link keys count down from #c500 (#c500, #c499, ...), one per
                    // competition named, so each competition in the list gets its own key in the
                    // sentence's links.
                    int cpt_c = 500;

                    string s_compet = string.Empty;

                    // Awards are grouped by competition; each group becomes one segment of the
                    // list, and segments are joined with a semicolon.
                    var compet = palmares.GroupBy(u => u.Id_competition).Select(u => new { ID_COMPET = u.Key, LISTE = u.ToList() }).ToList();

                    for (int i = 0; i < compet.Count; i++)
                    {

                        // A linked competition prefix is written for every group when there are
                        // two or more competitions, giving for example #c500: awards; #c499:
                        // awards. A single group gets a prefix too unless it is
                        // Competition.Championnat_MELTANIA_ID, in which case only the award names
                        // are written.
                        if (compet.Count > 1 || compet[i].ID_COMPET != Competition.Championnat_MELTANIA_ID)
                        {
                            if (i > 0)
                                s_compet += "; ";

                            string cle_lien = "#c" + cpt_c;
                            Competition comp = Competitions_SVC.RechercherCompetitionParId(compet[i].ID_COMPET);
                            s_compet += cle_lien + ": ";
                            sentence.Links.Add(new LinkSentence(cle_lien, comp.NomCompetition, comp, false));
                            cpt_c -= 1;
                        }

                        // Within a competition, awards sharing both type and phase merge into one
                        // entry. A group of several is prefixed with its count, so two identical
                        // awards read 2x followed by the name of the group's first award.
                        var liste_pr = compet[i].LISTE.GroupBy(u => new { u.Type_recompense, u.IdPhase }).Select(u => new { TYPE = u.Key, LISTE = u.ToList() }).ToList();

                        for (int j = 0; j < liste_pr.Count; j++)
                        {

                            if (j > 0)
                                s_compet += ", ";

                            if (liste_pr[j].LISTE.Count > 1)
                                s_compet += liste_pr[j].LISTE.Count + "x ";

                            s_compet += Recompenses_SVC.RechercherLeNomDeLaRecompense(liste_pr[j].LISTE[0], false);
                        };
                    }


                    // Seven or more awards use template 12, whose #t1 placeholder is renamed #t500
                    // and linked to the team; fewer awards use template 10. Both are prefixed with
                    // a <BR> tag.
                    if (palmares.Count >= 7)
                    {
                        sentence.Text = sentence.Text + "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_12" + s_sexe).Replace("#t1", "#t500").Replace("#list", s_compet);
                        sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));
                    }
                    else
                    {
                        sentence.Text = sentence.Text + "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_10" + s_sexe).Replace("#list", s_compet);
                    }

                    liste.Add(sentence);

                }
                else if (palmares.Count == 1)
                {
                    // A single award uses template 11 with the award's name and year, and its
                    // competition is linked under #c1.
                    Competition comp = Competitions_SVC.RechercherCompetitionParId(palmares[0].Id_competition);
                    Sentence sentence = new Sentence();

                    string _compet = Recompenses_SVC.RechercherLeNomDeLaRecompense(palmares[0], false);

                    sentence.Text = sentence.Text + "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_11" + s_sexe).Replace("#award", _compet).Replace("#year", palmares[0].Annee.ToString());
                    sentence.Links.Add(new LinkSentence("#c1", comp.NomCompetition, comp, false));


                    liste.Add(sentence);
                }


                // Ajout de la phrase totaux equipe - points
                bool ajout = false;
                // Team totals are filtered to the entry with IdCompetition 0 and IdPhase 255.
                // FirstOrDefault yields null when none matches, which skips the whole record part.
                // The ajout flag below records whether a record sentence was added, so at most one
                // is produced.
                TotauxStatistiquesEquipe totaux_points = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(equipe.IdEquipe, null, 10).Where(u => u.IdCompetition == 0 && u.IdPhase == 255).FirstOrDefault();

                if (totaux_points != null)
                {
                    // Each leaderboard is a list of tuples with the player id in Item1 and the
                    // value in Item2; element 0 is read as the leader, and a player's rank is
                    // their index plus one. The points block only runs when the player appears in
                    // NbPoints.
                    if (totaux_points.NbPoints.Where(u => u.Item1 == joueur.EtatCivil.IdJoueur).Count() > 0)
                    {
                        int id_top = totaux_points.NbPoints[0].Item1;
                        int nb_top = totaux_points.NbPoints[0].Item2;
                        // When the player leads the list, template 20 states the leading total and
                        // no comparison with another player follows.
                        if (id_top == joueur.EtatCivil.IdJoueur)
                        {
                            Sentence sentence = new Sentence();
                            sentence.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_20" + s_sexe).Replace("#nb", nb_top.ToString());
                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                            ajout = true;
                            liste.Add(sentence);
                        }
                        else
                        {
                            // Otherwise the leader is loaded so the sentence can compare the
                            // player's rank and total with the leader's total and periods with the
                            // team.
                            Joueur joueurTop = Joueurs_SVC.RechercherJoueurParId(id_top);


                            // index is the player's position in the list; index 2 gives rank 3,
                            // which ReplaceOrdinalNumber receives along with the current culture.
                            int index = totaux_points.NbPoints.FindIndex(u => u.Item1 == joueur.EtatCivil.IdJoueur);

                            // If the leader cannot be loaded, nothing is added and ajout stays
                            // false, so the matches-played leaderboard is tried next.
                            if (joueurTop != null && index > -1)
                            {
                                Sentence sentence = new Sentence();
                                string phrase = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21" + s_sexe).Replace("#nb2", totaux_points.NbPoints[index].Item2.ToString());
                                phrase = IHM_CONSTANTES.ReplaceOrdinalNumber(phrase, index + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                sentence.Text = phrase;
                                sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));

                                // The leader's rows use the same filter as the player's plus the
                                // date_max bound, and only archived rows are read for the leader.
                                var stats_archivees_joueur_top = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(id_top).Where(u => u.IdCompetition > 0 && u.TypeCompetition != 2 && u.DateFinPeriode <= date_max).OrderByDescending(u => u.DateDebutPeriode).ToList();

                                // Comparaison période
                                var liste_periodes_top = GetPeriodesFromStats(equipe.IdEquipe, stats_archivees_joueur_top, date_max);

                                // Season start years are counted for the leader with the same
                                // before-July rule as for the player.
                                int nb_total_equipes_top = stats_archivees_joueur_top.Where(u => u.IdEquipe == equipe.IdEquipe).Select(u => new { ANNEE_DEBUT = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, MATCH = u }).GroupBy(u => u.ANNEE_DEBUT).ToList().Count;

                                // Without stats, periods or more than one season year for the
                                // leader, template 21_4 gives only the leader and the leader's
                                // total. One period gives 21_2 with its start and end years, and
                                // several give 21_3 with the period list and the season count.
                                if (stats_archivees_joueur_top.Count == 0 || liste_periodes_top.Count == 0 || nb_total_equipes_top <= 1)
                                {
                                    // On comparera sur la période actuelle
                                    sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21_4" + s_sexe).Replace("#j1", "#j8").Replace("#nb", nb_top.ToString());
                                    // The comparison part's #j1 was renamed #j8 before this link
                                    // is added, so the leader has his own key, and the sentence's
                                    // #t1 link for the team stays in use.
                                    sentence.Links.Add(new LinkSentence("#j8", joueurTop.EtatCivil.NomCourt, joueurTop, false));

                                }
                                else
                                {
                                    if (liste_periodes_top.Count == 1)
                                    {
                                        // #year2 is replaced before #year so the end year is not
                                        // overwritten by the start year followed by a 2; the
                                        // part's #t1 becomes #t8 with its own team link.
                                        sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21_2" + s_sexe).Replace("#year2", liste_periodes_top[0][1].Year.ToString()).Replace("#year", liste_periodes_top[0][0].Year.ToString()).Replace("#j1", "#j8").Replace("#t1", "#t8").Replace("#nb", nb_top.ToString());
                                        sentence.Links.Add(new LinkSentence("#j8", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                        sentence.Links.Add(new LinkSentence("#t8", equipe.NomCourtEquipe, equipe, false));
                                    }
                                    else
                                    {
                                        string s_periodes = string.Empty;

                                        // Same last-to-first list building as in the summary,
                                        // applied to the leader's periods.
                                        for (int i = liste_periodes_top.Count - 1; i >= 0; i--)
                                        {
                                            if (i < liste_periodes_top.Count - 1 && i > 0) { s_periodes += ", "; }
                                            else if (i == 0) { s_periodes += " " + LibLOCA.Localisation.GetStringFromResources("LIST_AND") + " "; }

                                            if (liste_periodes_top[i][0].Year != liste_periodes_top[i][1].Year)
                                            {
                                                s_periodes += liste_periodes_top[i][0].Year + "-" + liste_periodes_top[i][1].Year;
                                            }
                                            else
                                            {
                                                s_periodes += liste_periodes_top[i][0].Year;
                                            }
                                        }

                                        // The season count (#nb2) goes in before the leader's
                                        // total (#nb) for the same prefix reason as in the
                                        // summary.
                                        sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_21_3" + s_sexe).Replace("#list", s_periodes).Replace("#j1", "#j8").Replace("#t1", "#t8").Replace("#nb2", nb_total_equipes_top.ToString()).Replace("#nb", nb_top.ToString());
                                        sentence.Links.Add(new LinkSentence("#j8", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                        sentence.Links.Add(new LinkSentence("#t8", equipe.NomCourtEquipe, equipe, false));

                                    }
                                }

                                liste.Add(sentence);
                                // Setting ajout keeps the matches, rebounds and assists
                                // leaderboards from adding a second record sentence.
                                ajout = true;
                            }
                        }
                    }
                    // Matches-played leaderboard, tried only when the points block added nothing
                    // and the player appears in MatchsJoues. It mirrors the points block with
                    // templates 26 and 27, and renames the comparison placeholders to #j500 and
                    // #t500.
                    if (ajout == false && totaux_points.MatchsJoues.Where(u => u.Item1 == joueur.EtatCivil.IdJoueur).Count() > 0 && totaux_points.MatchsJoues.Count > 0)
                    {
                        int id_top = totaux_points.MatchsJoues[0].Item1;
                        int nb_top = totaux_points.MatchsJoues[0].Item2;
                        // Leader case: template 26 with the top match count.
                        if (id_top == joueur.EtatCivil.IdJoueur)
                        {
                            Sentence sentence = new Sentence();
                            sentence.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_26" + s_sexe).Replace("#nb", nb_top.ToString());
                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                            ajout = true;
                            liste.Add(sentence);
                        }
                        else
                        {
                            Joueur joueurTop = Joueurs_SVC.RechercherJoueurParId(id_top);
                            // A leader that cannot be loaded leaves ajout false, so the rebounds
                            // leaderboard is tried next.
                            int index = totaux_points.MatchsJoues.FindIndex(u => u.Item1 == joueur.EtatCivil.IdJoueur);
                            if (joueurTop != null && index > -1)
                            {
                                Sentence sentence = new Sentence();
                                string phrase = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27" + s_sexe).Replace("#nb2", totaux_points.MatchsJoues[index].Item2.ToString());
                                phrase = IHM_CONSTANTES.ReplaceOrdinalNumber(phrase, index + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                sentence.Text = phrase;
                                sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));

                                var stats_archivees_joueur_top = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(id_top).Where(u => u.IdCompetition > 0 && u.TypeCompetition != 2 && u.DateFinPeriode <= date_max).OrderByDescending(u => u.DateDebutPeriode).ToList();

                                // Comparaison période
                                var liste_periodes_top = GetPeriodesFromStats(equipe.IdEquipe, stats_archivees_joueur_top, date_max);

                                int nb_total_equipes_top = stats_archivees_joueur_top.Where(u => u.IdEquipe == equipe.IdEquipe).Select(u => new { ANNEE_DEBUT = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, MATCH = u }).GroupBy(u => u.ANNEE_DEBUT).ToList().Count;

                                // Template 27_4, 27_2 or 27_3 is chosen by the same tests on the
                                // leader's stats, periods and season years as in the points block.
                                if (stats_archivees_joueur_top.Count == 0 || liste_periodes_top.Count == 0 || nb_total_equipes_top <= 1)
                                {
                                    // On comparera sur la période actuelle
                                    sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27_4" + s_sexe).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_top.ToString());
                                    // Both #j1 and #t1 of the comparison part were renamed #j500
                                    // and #t500 and get their own links, so they stay distinct
                                    // from the #t1 link of the opening clause.
                                    sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                    sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));

                                }
                                else
                                {
                                    if (liste_periodes_top.Count == 1)
                                    {
                                        sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27_2" + s_sexe).Replace("#year2", liste_periodes_top[0][1].Year.ToString()).Replace("#year", liste_periodes_top[0][0].Year.ToString()).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_top.ToString());
                                        sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                        sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));
                                    }
                                    else
                                    {
                                        string s_periodes = string.Empty;

                                        for (int i = liste_periodes_top.Count - 1; i >= 0; i--)
                                        {
                                            if (i < liste_periodes_top.Count - 1 && i > 0) { s_periodes += ", "; }
                                            else if (i == 0) { s_periodes += " " + LibLOCA.Localisation.GetStringFromResources("LIST_AND") + " "; }

                                            if (liste_periodes_top[i][0].Year != liste_periodes_top[i][1].Year)
                                            {
                                                s_periodes += liste_periodes_top[i][0].Year + "-" + liste_periodes_top[i][1].Year;
                                            }
                                            else
                                            {
                                                s_periodes += liste_periodes_top[i][0].Year;
                                            }
                                        }

                                        sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_27_3" + s_sexe).Replace("#list", s_periodes).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb2", nb_total_equipes_top.ToString()).Replace("#nb", nb_top.ToString());
                                        sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                        sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));
                                    }
                                }

                                liste.Add(sentence);
                                ajout = true;
                            }
                        }
                    }


                    // Rebounds leaderboard, third in the cascade, using template 22 for the leader
                    // case and 23 for a ranked player with a comparison.
                    if (ajout == false && totaux_points.NbRebonds.Where(u => u.Item1 == joueur.EtatCivil.IdJoueur).Count() > 0 && totaux_points.NbRebonds.Count > 0)
                    {
                        int id_top = totaux_points.NbRebonds[0].Item1;
                        int nb_top = totaux_points.NbRebonds[0].Item2;
                        // Leader case: template 22 with the top rebound total.
                        if (id_top == joueur.EtatCivil.IdJoueur)
                        {
                            Sentence sentence = new Sentence();
                            sentence.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_22" + s_sexe).Replace("#nb", nb_top.ToString());
                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                            ajout = true;
                            liste.Add(sentence);
                        }
                        else
                        {
                            // A missing leader leaves ajout false, letting the assists leaderboard
                            // run.
                            Joueur joueurTop = Joueurs_SVC.RechercherJoueurParId(id_top);
                            int index = totaux_points.NbRebonds.FindIndex(u => u.Item1 == joueur.EtatCivil.IdJoueur);
                            if (joueurTop != null && index > -1)
                            {
                                Sentence sentence = new Sentence();
                                string phrase = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_23" + s_sexe).Replace("#nb2", totaux_points.NbRebonds[index].Item2.ToString());
                                phrase = IHM_CONSTANTES.ReplaceOrdinalNumber(phrase, index + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                sentence.Text = phrase;
                                sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));

                                var stats_archivees_joueur_top = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(id_top).Where(u => u.IdCompetition > 0 && u.TypeCompetition != 2 && u.DateFinPeriode <= date_max).OrderByDescending(u => u.DateDebutPeriode).ToList();

                                // Comparaison période
                                var liste_periodes_top = GetPeriodesFromStats(equipe.IdEquipe, stats_archivees_joueur_top, date_max);

                                int nb_total_equipes_top = stats_archivees_joueur_top.Where(u => u.IdEquipe == equipe.IdEquipe).Select(u => new { ANNEE_DEBUT = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, MATCH = u }).GroupBy(u => u.ANNEE_DEBUT).ToList().Count;


                                // Same three-way template choice on the leader's history, using
                                // 23_4, 23_2 or 23_3.
                                if (stats_archivees_joueur_top.Count == 0 || liste_periodes_top.Count == 0 || nb_total_equipes_top <= 1)
                                {
                                    // On comparera sur la période actuelle
                                    sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_23_4" + s_sexe).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_top.ToString());
                                    sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                    sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));
                                }
                                else
                                {
                                    if (liste_periodes_top.Count == 1)
                                    {
                                        sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_23_2" + s_sexe).Replace("#year2", liste_periodes_top[0][1].Year.ToString()).Replace("#year", liste_periodes_top[0][0].Year.ToString()).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_top.ToString());
                                        sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                        sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));
                                    }
                                    else
                                    {
                                        string s_periodes = string.Empty;

                                        for (int i = liste_periodes_top.Count - 1; i >= 0; i--)
                                        {
                                            if (i < liste_periodes_top.Count - 1 && i > 0) { s_periodes += ", "; }
                                            else if (i == 0) { s_periodes += " " + LibLOCA.Localisation.GetStringFromResources("LIST_AND") + " "; }

                                            if (liste_periodes_top[i][0].Year != liste_periodes_top[i][1].Year)
                                            {
                                                s_periodes += liste_periodes_top[i][0].Year + "-" + liste_periodes_top[i][1].Year;
                                            }
                                            else
                                            {
                                                s_periodes += liste_periodes_top[i][0].Year;
                                            }
                                        }

                                        sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_23_3" + s_sexe).Replace("#list", s_periodes).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb2", nb_total_equipes_top.ToString()).Replace("#nb", nb_top.ToString());
                                        sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                        sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));
                                    }
                                }

                                liste.Add(sentence);
                                ajout = true;
                            }
                        }
                    }


                    // Assists leaderboard from NbPasses, last in the cascade, using templates 24
                    // and 25; if it adds nothing either, the method returns with no record
                    // sentence.
                    if (ajout == false && totaux_points.NbPasses.Where(u => u.Item1 == joueur.EtatCivil.IdJoueur).Count() > 0 && totaux_points.NbPasses.Count > 0)
                    {
                        int id_top = totaux_points.NbPasses[0].Item1;
                        int nb_top = totaux_points.NbPasses[0].Item2;
                        // Leader case: template 24 with the top assists total.
                        if (id_top == joueur.EtatCivil.IdJoueur)
                        {
                            Sentence sentence = new Sentence();
                            sentence.Text = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_24" + s_sexe).Replace("#nb", nb_top.ToString());
                            sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                            ajout = true;
                            liste.Add(sentence);
                        }
                        else
                        {
                            Joueur joueurTop = Joueurs_SVC.RechercherJoueurParId(id_top);
                            int index = totaux_points.NbPasses.FindIndex(u => u.Item1 == joueur.EtatCivil.IdJoueur);
                            // index is non-negative here, because the entry condition required the
                            // player to appear in NbPasses.
                            if (joueurTop != null)
                            {
                                Sentence sentence = new Sentence();
                                string phrase = "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_25" + s_sexe).Replace("#nb2", totaux_points.NbPasses[index].Item2.ToString());
                                phrase = IHM_CONSTANTES.ReplaceOrdinalNumber(phrase, index + 1, LibLOCA.Localisation.CurrentCulture, 255);
                                sentence.Text = phrase;
                                sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));

                                var stats_archivees_joueur_top = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(id_top).Where(u => u.IdCompetition > 0 && u.TypeCompetition != 2 && u.DateFinPeriode <= date_max).OrderByDescending(u => u.DateDebutPeriode).ToList();

                                // Comparaison période
                                var liste_periodes_top = GetPeriodesFromStats(equipe.IdEquipe, stats_archivees_joueur_top, date_max);

                                int nb_total_equipes_top = stats_archivees_joueur_top.Where(u => u.IdEquipe == equipe.IdEquipe).Select(u => new { ANNEE_DEBUT = u.DateDebutPeriode.Month < 7 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year, MATCH = u }).GroupBy(u => u.ANNEE_DEBUT).ToList().Count;


                                // Templates 25_4, 25_2 or 25_3 follow the same choice as for the
                                // other leaderboards.
                                if (stats_archivees_joueur_top.Count == 0 || liste_periodes_top.Count == 0 || nb_total_equipes_top <= 1)
                                {
                                    // On comparera sur la période actuelle
                                    sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_25_4" + s_sexe).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_top.ToString());
                                    sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                    sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));
                                }
                                else
                                {
                                    if (liste_periodes_top.Count == 1)
                                    {
                                        sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_25_2" + s_sexe).Replace("#year2", liste_periodes_top[0][1].Year.ToString()).Replace("#year", liste_periodes_top[0][0].Year.ToString()).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_top.ToString());
                                        sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                        sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));
                                    }
                                    else
                                    {
                                        string s_periodes = string.Empty;

                                        for (int i = liste_periodes_top.Count - 1; i >= 0; i--)
                                        {
                                            if (i < liste_periodes_top.Count - 1 && i > 0) { s_periodes += ", "; }
                                            else if (i == 0) { s_periodes += " " + LibLOCA.Localisation.GetStringFromResources("LIST_AND") + " "; }

                                            if (liste_periodes_top[i][0].Year != liste_periodes_top[i][1].Year)
                                            {
                                                s_periodes += liste_periodes_top[i][0].Year + "-" + liste_periodes_top[i][1].Year;
                                            }
                                            else
                                            {
                                                s_periodes += liste_periodes_top[i][0].Year;
                                            }
                                        }

                                        sentence.Text = sentence.Text + " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_TEAM_DESCRIPTION_25_3" + s_sexe).Replace("#list", s_periodes).Replace("#j1", "#j500").Replace("#t1", "#t500").Replace("#nb", nb_top.ToString());
                                        sentence.Links.Add(new LinkSentence("#j500", joueurTop.EtatCivil.NomCourt, joueurTop, false));
                                        sentence.Links.Add(new LinkSentence("#t500", equipe.NomCourtEquipe, equipe, false));

                                    }
                                }

                                liste.Add(sentence);
                                ajout = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // De la carrière effectuée dans l'équipe
                Sentence sentence = new Sentence();
                // Career-only mode builds one sentence: a localized header ending in a colon, then
                // the match count and per-match averages for this team's rows that end by
                // date_max.
                sentence.Text = LibLOCA.Localisation.GetStringFromResources("STATS_CAREER_PLAYER_TEAM" + s_sexe) + LibLOCA.Localisation.GetColon();

                var matches_realises = stats_archivees.Where(u => u.DateFinPeriode <= date_max && u.IdEquipe == equipe.IdEquipe).ToList();
                sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, true));
                sentence.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));

                // The (double) casts below make the point, rebound and assist averages floating
                // divisions; the minutes average already divides by 60d.
                var nb_total_matches = matches_realises.Sum(u => u.NbMatchsJoues);

                // Exactly one match uses the singular games phrase; any other count uses the
                // plural phrase with #nb set to the total.
                if (nb_total_matches == 1)
                {
                    // STATS 
                    string s_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round((matches_realises.Sum(u => u.SecondesPeriode) / (60d * nb_total_matches)), 1).ToString()).Replace("#nb3", Math.Round((matches_realises.Sum(u => u.PassesDecisivesPeriode) / (double)nb_total_matches), 1).ToString()).Replace("#nb2", Math.Round((matches_realises.Sum(u => u.RebondsPeriodes) / (double)nb_total_matches), 1).ToString()).Replace("#nb1", Math.Round((matches_realises.Sum(u => u.PointsTotalPeriode) / (double)nb_total_matches), 1).ToString());

                    sentence.Text = sentence.Text + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + s_stats;
                }
                else
                {
                    // STATS 
                    string s_stats = LibLOCA.Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round((matches_realises.Sum(u => u.SecondesPeriode) / (60d * nb_total_matches)), 1).ToString()).Replace("#nb3", Math.Round((matches_realises.Sum(u => u.PassesDecisivesPeriode) / (double)nb_total_matches), 1).ToString()).Replace("#nb2", Math.Round((matches_realises.Sum(u => u.RebondsPeriodes) / (double)nb_total_matches), 1).ToString()).Replace("#nb1", Math.Round((matches_realises.Sum(u => u.PointsTotalPeriode) / (double)nb_total_matches), 1).ToString());

                    sentence.Text = sentence.Text + LibLOCA.Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", nb_total_matches.ToString()) + ", " + s_stats;
                }

                // The sentence is returned only when at least one match was played; otherwise the
                // list stays empty in this mode.
                if (nb_total_matches > 0)
                {
                    liste.Add(sentence);
                }
            }

            // In full mode the list holds, in this order, the summary, the awards and the record
            // sentence, each one optional.
            return liste;
        }
    }
}
