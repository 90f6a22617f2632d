/*
 * Builds the localized sentences that describe one player's season, starting on 1 July of
 * annee_debut and ending at date_max, optionally limited to one competition. All of the player's
 * game stats are fetched once and split into two lists on IdEquipe (below 50000, or 50000 and
 * above). Each list becomes a sentence of per-game averages, and the first list can add a
 * best-game sentence. An optional awards sentence comes last. Every resource key gets the player's
 * sex suffix, and each sentence after the first starts with "<BR>", so the caller gets the pieces
 * in display order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using LibBDD;
using LibDAO.Calendriers;
using LibDAO.Competitions;
using LibDAO.Equipes;
using LibDAO.Joueurs;
using LibDAO.Matchs;
using LibDAO.Recompenses;
using LibDAO.Statistiques;
using LibLOCA;
using LibMEMOIRE;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibMETIER.Utilitaires;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using UnityEngine;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Returns an empty list when nothing qualifies. Every Sentence carries its placeholder
        /// links, such as #j1 for the player, #c1 for the competition and #t1 for a team, so the
        /// caller can turn those tokens into links.
        /// </summary>
        public static List<Sentence> RechercherDescriptionSaisonJoueur(Joueur joueur, Competition competition, short annee_debut, DateTime date_max, bool displayIfNoGames, bool displayAwards = true)
        {
            List<Sentence> liste_sentences = new List<Sentence>();

            // The suffix is added to every resource key below, so each message key must exist in
            // one variant per value this returns.
            String id_end_sentence = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            // The season window starts on 1 July of annee_debut. The awards filter below uses the
            // same July boundary for monthly awards.
            DateTime date_debut_saison = new DateTime(annee_debut, 7, 1);
            // adb is compared with annee_debut only in the no-games case, where it decides whether
            // the "no games" sentence may appear at all.
            short adb = Calculs.GetAnneeDebut();

            // Fetched once and filtered twice below: into list, for team ids under 50000, and into
            // list2, for ids of 50000 or more.
            List<TupleStatsAndDatePlayer> list_all_stats = Statistiques_SVC.RechercherToutesLesStatistiquesDUnJoueur(joueur.EtatCivil.IdJoueur);

            // Keeps only games that have a competition id above 0, a TypeCompetition other than 2,
            // a team id under 50000, the requested competition if there is one, and a date within
            // the window, both ends included. The sort by Evaluation, highest first, lets the
            // best-game sentence take the first element.
            List<TupleStatsAndDatePlayer> list = list_all_stats.Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != 2 && u.Item1.IdEquipe < 50000 && (competition == null || u.Item1.IdCompetition == competition.Id) && u.Item2 <= date_max && u.Item2 >= date_debut_saison).OrderByDescending(u => u.Item1.Evaluation).ToList();

            // Held as a double so the averages below divide in floating point instead of integer
            // arithmetic.
            Double count = list.Count;
            Boolean added = false;

            Sentence sentence = new Sentence();

            // If there are no games, displayIfNoGames is false, or annee_debut is earlier than
            // adb, this branch adds nothing. The stats section then depends only on list2.
            if (list.Count == 0 && displayIfNoGames && adb <= annee_debut)
            {
                if (competition == null)
                {
                    // Key 4 is used for all competitions and key 5 for one named competition; both
                    // take only the player link.
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_4" + id_end_sentence);
                    sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                }
                else
                {
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_5" + id_end_sentence);
                    sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                }
                added = true;

                if (added)
                {
                    liste_sentences.Add(sentence);
                }
            }
            else if (list.Count == 1)
            {
                if (competition == null)
                {
                    // Each #nbN value is a per-game average rounded to one decimal. Example: 30
                    // points over 4 games gives 30 / 4 = 7.5 for #nb1. TempsDeJeu is divided by
                    // 60000 times the game count, so 3,000,000 over 2 games gives 25. Each sum
                    // goes through ToString and Double.Parse before the division.
                    string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                        .Replace("#nb4", Math.Round(Double.Parse(list.Sum(u => u.Item1.TempsDeJeu).ToString()) / (Double.Parse("60000") * count), 1).ToString())
                        .Replace("#nb3", Math.Round(Double.Parse(list.Sum(u => u.Item1.PassesDecisives).ToString()) / count, 1).ToString())
                        .Replace("#nb2", Math.Round(Double.Parse(list.Sum(u => u.Item1.Rebonds).ToString()) / count, 1).ToString())
                        .Replace("#nb1", Math.Round(Double.Parse(list.Sum(u => u.Item1.Points).ToString()) / count, 1).ToString());

                    // With a single game the averages equal that game's own figures. Key 3, or key
                    // 6 with a competition, states them without a game count.
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_3" + id_end_sentence).Replace("#stats", string_stats);
                    sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                }
                else
                {
                    string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                        .Replace("#nb4", Math.Round(Double.Parse(list.Sum(u => u.Item1.TempsDeJeu).ToString()) / (Double.Parse("60000") * count), 1).ToString())
                        .Replace("#nb3", Math.Round(Double.Parse(list.Sum(u => u.Item1.PassesDecisives).ToString()) / count, 1).ToString())
                        .Replace("#nb2", Math.Round(Double.Parse(list.Sum(u => u.Item1.Rebonds).ToString()) / count, 1).ToString())
                        .Replace("#nb1", Math.Round(Double.Parse(list.Sum(u => u.Item1.Points).ToString()) / count, 1).ToString());

                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_6" + id_end_sentence).Replace("#stats", string_stats);
                    sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                }
                added = true;

                if (added)
                {
                    liste_sentences.Add(sentence);
                }
            }
            else if (list.Count > 1)
            {
                if (competition == null)
                {
                    string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                        .Replace("#nb4", Math.Round(Double.Parse(list.Sum(u => u.Item1.TempsDeJeu).ToString()) / (Double.Parse("60000") * count), 1).ToString())
                        .Replace("#nb3", Math.Round(Double.Parse(list.Sum(u => u.Item1.PassesDecisives).ToString()) / count, 1).ToString())
                        .Replace("#nb2", Math.Round(Double.Parse(list.Sum(u => u.Item1.Rebonds).ToString()) / count, 1).ToString())
                        .Replace("#nb1", Math.Round(Double.Parse(list.Sum(u => u.Item1.Points).ToString()) / count, 1).ToString());

                    // #nb is replaced before #stats is inserted. The other order would let "#nb"
                    // match the start of any "#nb1" to "#nb4" left in the template and overwrite
                    // the stats text.
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_0" + id_end_sentence).
                        Replace("#nb", count.ToString()).Replace("#stats", string_stats);
                    sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                }
                else
                {
                    string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION")
                        .Replace("#nb4", Math.Round(Double.Parse(list.Sum(u => u.Item1.TempsDeJeu).ToString()) / (Double.Parse("60000") * count), 1).ToString())
                        .Replace("#nb3", Math.Round(Double.Parse(list.Sum(u => u.Item1.PassesDecisives).ToString()) / count, 1).ToString())
                        .Replace("#nb2", Math.Round(Double.Parse(list.Sum(u => u.Item1.Rebonds).ToString()) / count, 1).ToString())
                        .Replace("#nb1", Math.Round(Double.Parse(list.Sum(u => u.Item1.Points).ToString()) / count, 1).ToString());

                    // Same as the all-competitions case but with key 7 and an extra #c1 link for
                    // the requested competition.
                    sentence.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_7" + id_end_sentence).
                        Replace("#nb", count.ToString()).Replace("#stats", string_stats);
                    sentence.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur));
                    sentence.Links.Add(new LinkSentence("#c1", competition.NomCompetition, competition));
                }
                // added is always true at this point, so the summary sentence is always added and
                // the best-game sentence below always starts with a break.
                added = true;

                if (added)
                {
                    liste_sentences.Add(sentence);
                }

                Sentence sentence_s = new Sentence();

                // Because list is sorted by Evaluation, highest first, v is the highest-rated
                // game. With equal ratings the sort keeps the order that came from the stats
                // query.
                var v = list.FirstOrDefault();

                // The best-game sentence needs at least 5 games, a positive Item3, which is used
                // below as a team id, and an Evaluation above 3. Example: 6 games whose best
                // Evaluation is 3 produce no sentence.
                if (list.Count >= 5 && v != null && v.Item3 > 0 && v.Item1.Evaluation > 3)
                {
                    if (added)
                    {
                        sentence_s.Text = "<BR>";
                    }

                    // The competition is looked up only to read IdContinent. The team from Item3
                    // becomes the #t1 link.
                    Competition cp = Competitions_SVC.RechercherCompetitionParId(v.Item1.IdCompetition);
                    Equipe eqv = Equipes_SVC.RechercherEquipeParId(v.Item3);

                    // Both branches put the game's Evaluation into #nb.
                    if (cp.IdContinent == 1)
                    {
                        string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION");

                        // Unlike the season averages, these are the single game's raw figures, and
                        // only TempsDeJeu is scaled (divided by 60000 and rounded to one decimal).
                        String resultat = string_stats.Replace("#nb4", Math.Round(Convert.ToDouble(v.Item1.TempsDeJeu) / (Double.Parse("60000")), 1).ToString())
                                                .Replace("#nb3", v.Item1.PassesDecisives.ToString())
                                                .Replace("#nb2", v.Item1.Rebonds.ToString())
                                                .Replace("#nb1", v.Item1.Points.ToString());

                        // Appended with += so the "<BR>" set above stays in front. #date uses the
                        // current localization culture's short date format.
                        sentence_s.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_2" + id_end_sentence)
                            .Replace("#date", v.Item2.ToString("d", Localisation.CurrentCulture))
                            .Replace("#nb", v.Item1.Evaluation.ToString())
                            .Replace("#stats", resultat);

                        sentence_s.Links.Add(new LinkSentence("#t1", eqv.NomCourtEquipe, eqv));
                    }
                    else
                    {
                        string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION");

                        // This branch builds the same text and link as the IdContinent == 1
                        // branch.
                        String resultat = string_stats.Replace("#nb4", Math.Round(Convert.ToDouble(v.Item1.TempsDeJeu) / (Double.Parse("60000")), 1).ToString())
                                                .Replace("#nb3", v.Item1.PassesDecisives.ToString())
                                                .Replace("#nb2", v.Item1.Rebonds.ToString())
                                                .Replace("#nb1", v.Item1.Points.ToString());

                        sentence_s.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_2" + id_end_sentence)
                            .Replace("#date", v.Item2.ToString("d", Localisation.CurrentCulture))
                            .Replace("#nb", v.Item1.Evaluation.ToString())
                            .Replace("#stats", resultat);

                        sentence_s.Links.Add(new LinkSentence("#t1", eqv.NomCourtEquipe, eqv));
                    }
                }

                // A sentence whose text stayed empty, because the best-game conditions failed, is
                // dropped instead of adding a blank entry.
                if (sentence_s.Text.Length > 0)
                {
                    liste_sentences.Add(sentence_s);
                }
            }
            
            // These are the same season and competition-type filters as list, but only for teams
            // with ids of 50000 or more. The competition argument is applied here too, so only
            // that competition's games are counted when a single competition was requested.
            var list2 = list_all_stats.Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != 2 && u.Item1.IdEquipe >= 50000 && (competition == null || u.Item1.IdCompetition == competition.Id) && u.Item2 <= date_max && u.Item2 >= date_debut_saison).OrderByDescending(u => u.Item1.Evaluation).ToList();
            // Also held as a double so its averages divide in floating point. The sentence chosen
            // depends on whether list had any games (count) and whether list2 has exactly one
            // game.
            double count2 = list2.Count;
            if (count2 > 0)
            {
                Sentence sentence_intuitu = new Sentence();

                // When list had games, keys 32 and 33 are used. When it had none, keys 34 and 35
                // are used, so the wording can differ with or without games in list.
                if (count > 0)
                {
                    // Prefixes a break only when earlier sentences exist, so a list2 sentence
                    // never leads the result with a stray break in this branch.
                    if (liste_sentences.Count > 0)
                    {
                        sentence_intuitu.Text = "<BR>";
                    }

                    if (count2 == 1)
                    {
                        string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION");

                        String resultat = string_stats.Replace("#nb4", Math.Round(Double.Parse(list2.Sum(u => u.Item1.TempsDeJeu).ToString()) / (Double.Parse("60000") * count2), 1).ToString())
                                                        .Replace("#nb3", Math.Round(Double.Parse(list2.Sum(u => u.Item1.PassesDecisives).ToString()) / count2, 1).ToString())
                                                        .Replace("#nb2", Math.Round(Double.Parse(list2.Sum(u => u.Item1.Rebonds).ToString()) / count2, 1).ToString())
                                                        .Replace("#nb1", Math.Round(Double.Parse(list2.Sum(u => u.Item1.Points).ToString()) / count2, 1).ToString());

                        // With one game the averages equal that game's figures, and #date shows
                        // the date of list2[0], that single game.
                        sentence_intuitu.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_32" + id_end_sentence).Replace("#date", list2[0].Item2.ToString("d", Localisation.CurrentCulture))
                            .Replace("#stats", resultat);
                    }
                    else
                    {
                        string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION");

                        String resultat = string_stats.Replace("#nb4", Math.Round(Double.Parse(list2.Sum(u => u.Item1.TempsDeJeu).ToString()) / (Double.Parse("60000") * count2), 1).ToString())
                                                        .Replace("#nb3", Math.Round(Double.Parse(list2.Sum(u => u.Item1.PassesDecisives).ToString()) / count2, 1).ToString())
                                                        .Replace("#nb2", Math.Round(Double.Parse(list2.Sum(u => u.Item1.Rebonds).ToString()) / count2, 1).ToString())
                                                        .Replace("#nb1", Math.Round(Double.Parse(list2.Sum(u => u.Item1.Points).ToString()) / count2, 1).ToString());

                        // With several games, #nb gets the game count (for example 3) and #stats
                        // gets the averages, computed as in the earlier summary.
                        sentence_intuitu.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_33" + id_end_sentence).Replace("#nb", count2.ToString()).Replace("#stats", resultat);
                    }
                }
                else
                {
                    // In this branch count is 0, and the text always starts with a break, whether
                    // or not a "no games" sentence was added before it.
                    sentence_intuitu.Text = "<BR>";

                    if (count2 == 1)
                    {
                        string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION");

                        String resultat = string_stats.Replace("#nb4", Math.Round(Double.Parse(list2.Sum(u => u.Item1.TempsDeJeu).ToString()) / (Double.Parse("60000") * count2), 1).ToString())
                                                        .Replace("#nb3", Math.Round(Double.Parse(list2.Sum(u => u.Item1.PassesDecisives).ToString()) / count2, 1).ToString())
                                                        .Replace("#nb2", Math.Round(Double.Parse(list2.Sum(u => u.Item1.Rebonds).ToString()) / count2, 1).ToString())
                                                        .Replace("#nb1", Math.Round(Double.Parse(list2.Sum(u => u.Item1.Points).ToString()) / count2, 1).ToString());

                        sentence_intuitu.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_34" + id_end_sentence).Replace("#date", list2[0].Item2.ToString("d", Localisation.CurrentCulture))
                            .Replace("#stats", resultat);
                    }
                    else
                    {
                        string string_stats = Localisation.GetStringFromResources("STATS_DESCRIPTION");

                        String resultat = string_stats.Replace("#nb4", Math.Round(Double.Parse(list2.Sum(u => u.Item1.TempsDeJeu).ToString()) / (Double.Parse("60000") * count2), 1).ToString())
                                                        .Replace("#nb3", Math.Round(Double.Parse(list2.Sum(u => u.Item1.PassesDecisives).ToString()) / count2, 1).ToString())
                                                        .Replace("#nb2", Math.Round(Double.Parse(list2.Sum(u => u.Item1.Rebonds).ToString()) / count2, 1).ToString())
                                                        .Replace("#nb1", Math.Round(Double.Parse(list2.Sum(u => u.Item1.Points).ToString()) / count2, 1).ToString());

                        sentence_intuitu.Text += Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_35" + id_end_sentence).Replace("#nb", count2.ToString()).Replace("#stats", resultat);
                    }
                }

                // Added unconditionally: every path above sets text for the list2 sentence
                // whenever list2 has games.
                liste_sentences.Add(sentence_intuitu);
            }

            if (displayAwards)
            {
                // Periodicite 3 and 2 awards match on the start year alone. Periodicite 1 awards
                // also need a month inside the July-to-June season. Example: with annee_debut N,
                // months 7 to 12 of year N and months 1 to 6 of year N+1 qualify. Any other
                // Periodicite value is excluded.
                List<RecompenseIndividuelleJoueur> list_recompenses_joueur = RecompensesJoueur_SVC.RecherchePalmaresParIdJoueur(joueur.EtatCivil.IdJoueur).
                Where(u => (((u.Periodicite == 3 && u.Annee == annee_debut) || (u.Periodicite == 2 && u.Annee == annee_debut) || (u.Periodicite == 1 && ((u.Annee == annee_debut && u.Mois >= 7) || (u.Annee == annee_debut + 1 && u.Mois < 7)))) && (competition == null || u.Id_competition == competition.Id)))
                .ToList();

                // A single award produces a sentence only when its Type_recompense is 0 (the
                // branch below). A single award of any other type, or no award, adds nothing.
                if (list_recompenses_joueur.Count > 1)
                {
                    Sentence sentence_l = new Sentence();
                    // p numbers the competition link placeholders #c500, #c499 and so on, one per
                    // listed competition, so each link in the sentence has its own token.
                    int p = 500;
                    string string_respect = string.Empty;
                    // Groups awards by competition, keeping the order in which each competition
                    // first appears in the award list.
                    List<CompetitionEtListe<int, List<RecompenseIndividuelleJoueur>>> liste_finale = list_recompenses_joueur.GroupBy(u => u.Id_competition).Select(u => new CompetitionEtListe<int, List<RecompenseIndividuelleJoueur>>(u.Key, u.ToList())).ToList();
                    for (int j = 0; j < liste_finale.Count; j++)
                    {
                        // When the only group is the competition with Championnat_MELTANIA_ID, no
                        // competition label or link is written, and the sentence holds only the
                        // award names.
                        if (!(liste_finale.Count == 1 && liste_finale[j].IdCompetition == Competition.Championnat_MELTANIA_ID))
                        {
                            Competition c = Competitions_SVC.RechercherCompetitionParId(liste_finale[j].IdCompetition);

                            if (j > 0)
                            {
                                // Separators give the form "#c500: A, 2x B; #c499: C". Semicolons
                                // separate competitions and commas separate award groups.
                                string_respect += "; ";
                            }
                            string n = "#c" + p.ToString(); ;
                            string_respect += n + ": ";

                            sentence_l.Links.Add(new LinkSentence(n, c.NomCompetition, c));

                            p--;
                        }

                        // Inside one competition, awards with the same Type_recompense and IdPhase
                        // form one group. The merge follows whatever equality Paire defines for
                        // GroupBy.
                        List<CleEtListe<Paire<byte, int>, List<RecompenseIndividuelleJoueur>>> list_recompenses_finale = liste_finale[j].Liste.GroupBy(u => new Paire<byte, int>(u.Type_recompense, u.IdPhase)).Select(u => new CleEtListe<Paire<byte, int>, List<RecompenseIndividuelleJoueur>>(u.Key, u.ToList())).ToList();

                        for (int k = 0; k < list_recompenses_finale.Count; k++)
                        {
                            if (k > 0)
                            {
                                string_respect += ", ";
                            }

                            if (list_recompenses_finale[k].Liste.Count > 1)
                            {
                                // Repeated awards are counted rather than listed. Example: three
                                // entries in one group give "3x " followed by a single name.
                                string_respect += list_recompenses_finale[k].Liste.Count + "x ";
                            }

                            // The name is taken from the first award of the group, so every member
                            // of the group is assumed to share its display name.
                            string_respect += Recompenses_SVC.RechercherLeNomDeLaRecompense(list_recompenses_finale[k].Liste[0], false);
                        }
                    }

                    // The whole "#list" text is placed into key 31 at once. The #cN tokens inside
                    // it are matched by the links added to sentence_l in the loop.
                    sentence_l.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_31" + id_end_sentence).Replace("#list", string_respect);
                    liste_sentences.Add(sentence_l);
                }
                else if (list_recompenses_joueur.Count == 1 && list_recompenses_joueur[0].Type_recompense == 0)
                {
                    Sentence sentence_l = new Sentence();
                    Competition c = Competitions_SVC.RechercherCompetitionParId(list_recompenses_joueur[0].Id_competition);
                    // Key 30 takes no award name, only the #c1 link to the award's competition.
                    sentence_l.Text = "<BR>" + Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_30" + id_end_sentence);

                    sentence_l.Links.Add(new LinkSentence("#c1", c.NomCompetition, c));

                    liste_sentences.Add(sentence_l);
                }
            }

            return liste_sentences;
        }
    }
}
