/*
 * Builds the sentences that describe a player's individual award: first one about the player's
 * past wins of the same award type, then one giving the player's per-game averages over the period
 * the award covers. Each text comes from a localized resource whose key ends with the player's sex
 * suffix. Placeholders such as #c1, #c2 or #j1 are renamed to numbered tokens, and a LinkSentence
 * carrying the same token is added for each one. The counters nb_c and nb_j are shared by both
 * blocks and only ever decrease, so no two links in the result get the same token. Past awards and
 * statistics are taken only up to date_max.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.IHM;
using LibMETIER.Statistiques;
using LibSVC.Design;
using LibLOCA;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Joueurs;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.IHM;
using LibSVC.Matchs;
using LibCONSTANTES.Calendriers;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Rechercher la sentence
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="recompense"></param>
        /// <param name="date_max"></param>
        /// <returns></returns>
        public static List<Sentence> RechercherDescriptionRecompense(Joueur joueur, RecompenseIndividuelleJoueur recompense, DateTime date_max)
        {
            // The returned suffix is appended to every resource key below, so each message needs
            // one variant per value this call can return.
            string msg_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            List<Sentence> sentences = new List<Sentence>();

            // The competition of the award being described is used for its name and links, and its
            // type decides which past awards count as another competition.
            Competition competition = Competitions_SVC.RechercherCompetitionParId(recompense.Id_competition);
            // isClub picks which side of the 10000 competition-id boundary is searched for the
            // same award in other competitions.
            bool isClub = competition is CompetitionClub;

            //Parametres pour colorier les liens
            int nb_c = 500;
            // Links get tokens counting down from these values, for example #c500 then #c499, and
            // each token is paired with its LinkSentence by exact text.
            int nb_j = 500;

            //Date actuelle
            short annee_debut = Calculs.GetAnneeDebut();

            // Rechercher si le joueur a déjà eu ce type de récompense
            List<RecompenseIndividuelleJoueur> palmares_joueur_du_meme_type = RecompensesJoueur_SVC.RecherchePalmaresParIdJoueurHorsJournees(joueur.EtatCivil.IdJoueur, date_max);
            // Counts earlier awards of the same type in this same competition, leaving out the
            // award itself. This count picks the message branch below: 0, 1, or 2 and more.
            int nb_palmares_joueur_du_meme_type_dans_un_autre_mois = palmares_joueur_du_meme_type.Where(u => u.Type_recompense == recompense.Type_recompense && u.Id != recompense.Id && u.Id_competition == recompense.Id_competition).Count();
            // Collects same-type awards whose competition id falls on the side of the 10000
            // boundary that matches isClub, newest year first. The season list built later depends
            // on this descending order. The current award's competition is not left out here.
            List<RecompenseIndividuelleJoueur> palmares_joueur_du_meme_type_dans_une_autre_competition = palmares_joueur_du_meme_type.Where(u => u.Type_recompense == recompense.Type_recompense && u.Id != recompense.Id && ((isClub && u.Id_competition < 10000) || (!isClub && u.Id_competition >= 10000))).OrderByDescending(u => u.Annee).ToList();
            int nb_palmares_joueur_du_meme_type_dans_une_autre_competition = palmares_joueur_du_meme_type_dans_une_autre_competition.Count;

            //BLOC DE RECHERCHE DU PALMARES POUR LE CALENDRIER
            Sentence sentence_palmares = new Sentence();
            // The cases are 0, 1, and default. The default case covers two or more earlier wins in
            // this competition.
            switch (nb_palmares_joueur_du_meme_type_dans_un_autre_mois)
            {
                //CAS 1 : Il n'a jamais eu cette récompense
                case 0:

                    // Only award type 0 goes on to look at wins in other competitions. Every other
                    // type with no earlier win here gets the plain first-time message.
                    if (recompense.Type_recompense != 0)
                    {
                        sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_0" + msg_sexe);
                        break;
                    }

                    // With exactly one matching win elsewhere, the message names that competition
                    // (#c2) with its season and the current competition (#c1). Each gets its own
                    // decreasing token, for example #c500 and #c499.
                    if (nb_palmares_joueur_du_meme_type_dans_une_autre_competition == 1)
                    {
                        // FirstOrDefault cannot return null here because the list holds exactly
                        // one element.
                        RecompenseIndividuelleJoueur r = palmares_joueur_du_meme_type_dans_une_autre_competition.FirstOrDefault();
                        Competition competition_congratulation = Competitions_SVC.RechercherCompetitionParId(r.Id_competition);
                        sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_4" + msg_sexe).Replace("#c2", "#c" + nb_c).Replace("#year", Recompenses_SVC.RechercherSaisonAAfficher(competition_congratulation, r));
                        sentence_palmares.Links.Add(new LinkSentence("#c" + nb_c, competition_congratulation.NomCompetition, competition_congratulation));
                        nb_c--;
                        sentence_palmares.Text = sentence_palmares.Text.Replace("#c1", "#c" + nb_c);
                        sentence_palmares.Links.Add(new LinkSentence("#c" + nb_c, competition.NomCompetition, competition));
                        nb_c--;
                    }
                    else if (nb_palmares_joueur_du_meme_type_dans_une_autre_competition > 1)
                    {
                        //Rechercher les EditionID distincts
                        List<IGrouping<int, RecompenseIndividuelleJoueur>> editions_ids = palmares_joueur_du_meme_type_dans_une_autre_competition.GroupBy(u => u.Id_competition).ToList();

                        //Les récompenses sont uniquement réalisées en club ou en sélection pour un même type
                        int nb_edition_unique = editions_ids.Count();

                        //S'il y a qu'une seule compétition, on affiche les saisons
                        if (nb_edition_unique == 1)
                        {
                            // Every entry shares a single competition id in this branch, so the
                            // first entry gives the competition for every season shown.
                            Competition competition_congratulation = Competitions_SVC.RechercherCompetitionParId(palmares_joueur_du_meme_type_dans_une_autre_competition[0].Id_competition);
                            string saisons_concatenees = string.Empty;
                            // Walks the newest-first list backwards so seasons come out oldest
                            // first. A separator goes before each element except the first one
                            // written. For three seasons C (oldest), B and A, this gives "C", then
                            // "C, B", then "C, B and A". For two seasons it gives "B and A".
                            for (int i = palmares_joueur_du_meme_type_dans_une_autre_competition.Count - 1; i >= 0; i--)
                            {
                                // The last index is written first and gets no separator. Middle
                                // indexes get a comma, and index 0 gets the localized "and".
                                if (i > 0 && i < palmares_joueur_du_meme_type_dans_une_autre_competition.Count - 1)
                                    saisons_concatenees = saisons_concatenees + ", ";
                                else if (i == 0)
                                    saisons_concatenees = saisons_concatenees + " " + Localisation.GetStringFromResources("LIST_AND") + " ";
                                saisons_concatenees = saisons_concatenees + Recompenses_SVC.RechercherSaisonAAfficher(competition_congratulation, palmares_joueur_du_meme_type_dans_une_autre_competition[i]);
                            }
                            // #c2 must be replaced before #c1 is renamed. If #c1 were renamed
                            // first, its new token could be caught by a later replace.
                            sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_5" + msg_sexe).Replace("#c2", "#c" + nb_c).Replace("#list", saisons_concatenees);
                            sentence_palmares.Links.Add(new LinkSentence("#c" + nb_c, competition_congratulation.NomCompetition, competition_congratulation));
                            nb_c--;
                            sentence_palmares.Text = sentence_palmares.Text.Replace("#c1", "#c" + nb_c);
                            sentence_palmares.Links.Add(new LinkSentence("#c" + nb_c, competition.NomCompetition, competition));
                            nb_c--;
                        }
                        //S'il y en a plusieurs, on affiche les noms de compétitionss
                        else if (nb_edition_unique > 1)
                        {
                            // Each distinct competition becomes a link token in the list, in
                            // grouping order.
                            string competitions_concatenees = string.Empty;
                            for (int i = 0; i < editions_ids.Count; i++)
                            {
                                // The first item gets no separator, middle items get "; ", and the
                                // last gets the localized "and". For three competitions the list
                                // reads "#c500; #c499 and #c498", and the current competition then
                                // takes #c497.
                                if (i == editions_ids.Count - 1)
                                    competitions_concatenees = competitions_concatenees + " " + Localisation.GetStringFromResources("LIST_AND") + " ";
                                else if (i > 0)
                                    competitions_concatenees = competitions_concatenees + "; ";
                                competitions_concatenees = competitions_concatenees + "#c" + nb_c;
                                Competition competition_congratulation = Competitions_SVC.RechercherCompetitionParId(editions_ids[i].Key);
                                sentence_palmares.Links.Add(new LinkSentence("#c" + nb_c, competition_congratulation.NomCompetition, competition_congratulation));
                                nb_c--;
                            }
                            // #nb is the number of distinct competitions, not the number of
                            // awards.
                            sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_6" + msg_sexe).Replace("#c1", "#c" + nb_c).Replace("#nb", nb_edition_unique.ToString()).Replace("#list", competitions_concatenees);
                            sentence_palmares.Links.Add(new LinkSentence("#c" + nb_c, competition.NomCompetition, competition));
                            nb_c--;
                        }
                    }
                    else
                    {
                        // Reached when no award of type 0 matches on the other side of the
                        // boundary.
                        sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_0" + msg_sexe);
                    }
                    break;

                //CAS 2 : Il a déjà eu une fois cette récompense
                case 1:

                    //Rechercher la récompense passée avec la même compétition
                    //S'il y en a une et que la saison est de même niveau que la saison dernière, on affiche le message du type X fois à son palmarès
                    RecompenseIndividuelleJoueur recompense_palmares = palmares_joueur_du_meme_type_dans_une_autre_competition.Where(u => u.Id_competition == competition.Id).FirstOrDefault();

                    // In this case the earlier win looked up is in this same competition. That
                    // decides between "already won this season" (message 2) and "already won in
                    // season X" (message 1).
                    bool meme_milestone = false;
                    // Decides whether the earlier win falls in the current season, which starts in
                    // the year given by GetAnneeDebut. Periodicity 2 uses the month (from July of
                    // the start year, or any month of the next year); periodicity 1 works from the
                    // first date of the recorded week. For 3 and 4 the year is compared with the
                    // new award's year instead.
                    switch (recompense_palmares.Periodicite)
                    {
                        // For periodicity 3 and 4 the same season means the same recorded year as
                        // the new award.
                        case 3: meme_milestone = (recompense_palmares.Annee == recompense.Annee); break;
                        // For example, with start year 2020 and a MOIS_DEBUT_SAISON of 7, an award
                        // from September 2020 or from March 2021 matches.
                        case 2: meme_milestone = (recompense_palmares.Annee == annee_debut && recompense_palmares.Mois >= CompetitionCoupure.MOIS_DEBUT_SAISON) || recompense_palmares.Annee == annee_debut + 1; break;
                        case 4: meme_milestone = (recompense_palmares.Annee == recompense.Annee); break;
                        case 1:
                            //Récompense du joueur
                            DateTime premiere_date_recompense = Date_Utils.GetFirstDateOfWeek(recompense_palmares.Annee, recompense_palmares.Journee);
                            // A week starting from July of the start year to June of the next
                            // counts as the same season.
                            meme_milestone = (premiere_date_recompense.Month >= CompetitionCoupure.MOIS_DEBUT_SAISON && premiere_date_recompense.Year == annee_debut) || (premiere_date_recompense.Month < CompetitionCoupure.MOIS_DEBUT_SAISON && premiere_date_recompense.Year == annee_debut + 1);
                            break;
                    }
                    // A match in the current season picks message 2, which has no #year.
                    if (meme_milestone)
                    {
                        sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_2" + msg_sexe);
                    }
                    else
                    {
                        // Otherwise the season of the earlier win is shown, formatted by
                        // RechercherSaisonAAfficher for this competition.
                        sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_1" + msg_sexe).Replace("#year", Recompenses_SVC.RechercherSaisonAAfficher(competition, recompense_palmares));

                    }
                    break;

                //Cas3 : Il a au moins pour historique plus d'une récompense identique
                //On affiche l'ordre
                default:
                    //Rechercher le joueur qui a le record
                    int[] id_record = Recompenses_SVC.RechercherLeRecordManPourCeTypeDeRecompense(competition.Id, recompense.Type_recompense, date_max);

                    //Si le joueur courant est le man de ce type de récompense, on write sa place sans lui brancher un joueur ou une saison
                    if (id_record[0] == joueur.EtatCivil.IdJoueur)
                    {
                        // The player holds the record, so message 7 shows the player's running
                        // count (earlier wins plus this one) and links the competition.
                        sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_7" + msg_sexe).Replace("#nb", (nb_palmares_joueur_du_meme_type_dans_un_autre_mois + 1).ToString()).Replace("#c1", "#c" + nb_c);
                        sentence_palmares.Links.Add(new LinkSentence("#c" + nb_c, competition.NomCompetition, competition));
                        nb_c--;
                    }
                    //Si le joueur n'est pas le man et que le nb de titres du joueur courant est - 2 du record, on affiche la saison
                    else if (id_record[0] != joueur.EtatCivil.IdJoueur && id_record[1] - (nb_palmares_joueur_du_meme_type_dans_un_autre_mois + 1) <= 2 && id_record[0] > 0)
                    {
                        // The record holder is close enough, two wins or fewer ahead, so message 8
                        // shows the record total and links both the competition and the record
                        // holder. For example, with a record of 6 and 3 earlier wins, this award
                        // is the 4th, and 6 − 4 = 2 picks this branch. The id_record[0] > 0 test
                        // requires a positive holder id.
                        sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_8" + msg_sexe).Replace("#nb", id_record[1].ToString()).Replace("#c1", "#c" + nb_c).Replace("#j1", "#j" + nb_j);
                        // Fills the ordinal placeholder with the player's running count, for
                        // example 4 becomes the culture's form of "4th".
                        sentence_palmares.Text = IHM_CONSTANTES.ReplaceOrdinalNumber(sentence_palmares.Text, (nb_palmares_joueur_du_meme_type_dans_un_autre_mois + 1), Localisation.CurrentCulture);
                        sentence_palmares.Links.Add(new LinkSentence("#c" + nb_c, competition.NomCompetition, competition));
                        nb_c--;

                        // The holder's short name is the visible text of the #j link.
                        Joueur joueur_recompense = Joueurs_SVC.RechercherJoueurParId(id_record[0]);
                        sentence_palmares.Links.Add(new LinkSentence("#j" + nb_j, joueur_recompense.EtatCivil.NomCourt, joueur_recompense));
                        nb_j--;
                    }
                    //Si le joueur n'est pas le man et que l'écart de titres remporté est trop grand, on balance le nb de titre total remporté
                    else
                    {
                        // Message 3 shows only the player's total, with no links.
                        sentence_palmares.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_3" + msg_sexe).Replace("#nb", (nb_palmares_joueur_du_meme_type_dans_un_autre_mois + 1).ToString());
                    }
                    break;
            }

            // The history sentence is added only when some branch gave it text. Whether anything
            // was added also decides the <BR> prefix on the stats sentence further down.
            if (sentence_palmares.Text.Length > 0)
                sentences.Add(sentence_palmares);

            //BLOC DE RECHERCHE DES STATISTIQUES
            List<TupleStatsAndDatePlayer> stats_du_joueur_sur_la_competition = Statistiques_SVC.RechercherToutesLesStatistiquesDUnJoueur(joueur.EtatCivil.IdJoueur).Where(u => u.Item2 <= date_max && u.Item1.TypeCompetition != 2).ToList();

            //BLOC DE RECHERCHE DES STATISTIQUES
            Sentence sentence_stats = new Sentence();

            // Periodicity picks how the statistics are narrowed down to the award's period and
            // which heading opens the stats sentence. Values not listed keep every line that
            // passed the date and type filter, and leave the heading unset.
            switch (recompense.Periodicite)
            {
                // Keeps lines from the award's competition and phase whose match, looked up by id,
                // is on the award's matchday. Each line triggers one match lookup.
                case 0:
                    // Lines with TypeCompetition 2 have already been removed by the filter above.
                    stats_du_joueur_sur_la_competition = stats_du_joueur_sur_la_competition.Where
                        (u => u.Item1.IdCompetition == recompense.Id_competition &&
                        u.Item1.IdPhase == recompense.IdPhase &&
                        Calendrier_SVC.RechercherMatchParId(u.Item1.IdMatch).Journee == recompense.Journee).ToList();

                    // The heading text is followed by the culture's colon before the figures are
                    // appended.
                    sentence_stats.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_MONTH_DESCRIPTION_STATS") + Localisation.GetColon();
                    break;
                // Month awards keep lines from the award's month in the current season. Months
                // before 7 are matched against the year after the start year. For example, with
                // start year 2020, March means March 2021 and October means October 2020.
                case 2:
                    // Lines must also match the award's competition and phase.
                    stats_du_joueur_sur_la_competition = stats_du_joueur_sur_la_competition.Where(u => u.Item1.IdCompetition == recompense.Id_competition && u.Item1.IdPhase == recompense.IdPhase && u.Item2.Month == recompense.Mois && ((recompense.Mois < 7 && u.Item2.Year == annee_debut + 1) || (recompense.Mois >= 7 && u.Item2.Year == annee_debut))).ToList();
                    sentence_stats.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_MONTH_DESCRIPTION_STATS") + Localisation.GetColon();
                    break;
                case 1:
                    // The window runs from the first day of the award's week for 7 days. The end
                    // date is excluded.
                    DateTime debut_semaine = Date_Utils.GetFirstDateOfWeek(recompense.Annee, recompense.Journee);
                    DateTime fin_semaine = debut_semaine.AddDays(7);
                    stats_du_joueur_sur_la_competition = stats_du_joueur_sur_la_competition.Where(u => u.Item1.IdCompetition == recompense.Id_competition && u.Item1.IdPhase == recompense.IdPhase && u.Item2 >= debut_semaine && u.Item2 < fin_semaine).ToList();
                    sentence_stats.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_WEEK_DESCRIPTION_STATS") + Localisation.GetColon();
                    break;
                // When IdPhase is 255 every phase of the competition is kept, and the heading
                // links only the competition. Otherwise only that phase is kept, and the link also
                // carries the phase.
                case 3:
                    stats_du_joueur_sur_la_competition = stats_du_joueur_sur_la_competition.Where(u => u.Item1.IdCompetition == recompense.Id_competition && (recompense.IdPhase == 255 || u.Item1.IdPhase == recompense.IdPhase)).ToList();
                    if (recompense.IdPhase == 255)
                    {
                        sentence_stats.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_STATS_C1").Replace("#c1", "#c" + nb_c) + Localisation.GetColon();
                        sentence_stats.Links.Add(new LinkSentence("#c" + nb_c, competition.NomCompetition, competition));
                    }
                    else
                    {
                        sentence_stats.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_STATS_PHASE").Replace("#c1", "#c" + nb_c) + Localisation.GetColon();
                        sentence_stats.Links.Add(new LinkSentence("#c" + nb_c, competition.NomCompetition, competition, competition.Regles.RechercherPhaseDepuisId(recompense.IdPhase, true)));
                    }
                    // The token is consumed whichever heading was chosen.
                    nb_c--;
                    break;
                case 4:
                    stats_du_joueur_sur_la_competition = stats_du_joueur_sur_la_competition.Where(u => u.Item1.IdCompetition == recompense.Id_competition && u.Item1.IdPhase == recompense.IdPhase).ToList();
                    sentence_stats.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_SEASON_DESCRIPTION_STATS_PHASE").Replace("#c1", "#c" + nb_c) + Localisation.GetColon();
                    sentence_stats.Links.Add(new LinkSentence("#c" + nb_c, competition.NomCompetition, competition, competition.Regles.RechercherPhaseDepuisId(recompense.IdPhase, true)));
                    nb_c--;
                    break;
            }

            // With no matching lines the stats sentence is left out entirely.
            if (stats_du_joueur_sur_la_competition.Count > 0)
            {
                // Held as a double so the divisions below give fractional averages.
                double nb_games = stats_du_joueur_sur_la_competition.Count;
                // A single game uses the singular games message, and more than one uses the plural
                // with #nb.
                if (nb_games == 1.0)
                {
                    // Each placeholder gets the per-game average rounded to one decimal: #nb1 for
                    // points, #nb2 for rebounds, #nb3 for assists, and #nb4 for playing time
                    // divided by 60000 per game. For example, 45 points over 2 games gives 22.5.
                    string end = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_du_joueur_sur_la_competition.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_games), 1).ToString()).Replace("#nb3", Math.Round(stats_du_joueur_sur_la_competition.Sum(u => u.Item1.PassesDecisives) / nb_games, 1).ToString()).Replace("#nb2", Math.Round(stats_du_joueur_sur_la_competition.Sum(u => u.Item1.Rebonds) / nb_games, 1).ToString()).Replace("#nb1", Math.Round(stats_du_joueur_sur_la_competition.Sum(u => u.Item1.Points) / nb_games, 1).ToString());
                    sentence_stats.Text = sentence_stats.Text + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_1") + ", " + end;
                }
                else
                {
                    // Same averages as the single-game branch.
                    string end = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(stats_du_joueur_sur_la_competition.Sum(u => u.Item1.TempsDeJeu) / (60000.0 * nb_games), 1).ToString()).Replace("#nb3", Math.Round(stats_du_joueur_sur_la_competition.Sum(u => u.Item1.PassesDecisives) / nb_games, 1).ToString()).Replace("#nb2", Math.Round(stats_du_joueur_sur_la_competition.Sum(u => u.Item1.Rebonds) / nb_games, 1).ToString()).Replace("#nb1", Math.Round(stats_du_joueur_sur_la_competition.Sum(u => u.Item1.Points) / nb_games, 1).ToString());
                    // #nb is replaced with the game count formatted as a double, for example "3".
                    sentence_stats.Text = sentence_stats.Text + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_NB_GAMES_X").Replace("#nb", nb_games.ToString()) + ", " + end;

                }
                // A line break is added before the stats only when the history sentence was added
                // first.
                if (sentences.Count > 0)
                    sentence_stats.Text = "<BR>" + sentence_stats.Text;

                sentences.Add(sentence_stats);
            }

            // The list holds zero, one, or two sentences, always in the order history then
            // statistics.
            return sentences;

        }
    }
}
