/*
 * Builds a player's career summary from archived per-period statistics. It groups the kept
 * statistics by team. With several teams, it lists each team with the year ranges of its stints,
 * which come from GetPeriodesFromStats. With one team, it picks a template by the number of
 * seasons. Every written text ends with per-game averages, and each placeholder for a player or
 * team is backed by a LinkSentence added to sentenceTeams.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Constantes;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.IHM;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibLOCA;
using LibSVC.Joueurs;
using LibMETIER;
using LibSVC.Equipes;


using LibMEMOIRE;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Fills sentenceTeams and returns true only when a text was written. With no kept
        /// statistics, sajGrp is empty and the sentence is left untouched. index_equipe is passed
        /// by ref so the caller sees the next free team placeholder number. femme is appended to
        /// every resource key to select a variant of each template.
        /// </summary>
        private static bool RechercherDescriptionCarriereJoueurNonDrafte(Joueur joueur, Sentence sentenceTeams, ref int index_equipe, string femme, DateTime date_max, List<StatistiquesArchivesJoueur> statsCarriere, double nb_matchs_joues_carriere, int nb_saisons_carriere)
        {
            bool newMess = false;
            // Only statistics with a team id below 50000 count as teams. The averages and the
            // period search below still read the full statsCarriere.
            List<StatistiquesArchivesJoueur> nes = statsCarriere.Where(u => u.IdEquipe < 50000).ToList();
            List<KeyValuePair<int, List<StatistiquesArchivesJoueur>>> sajGrp = nes.GroupBy(u => u.IdEquipe).Select(u => new KeyValuePair<int, List<StatistiquesArchivesJoueur>>(u.Key, u.ToList())).ToList();
            int nbEquipesDifferentes = sajGrp.Count;

            if (nbEquipesDifferentes >= 2)
            {
                string liste = string.Empty;
                for (int i = 0; i < sajGrp.Count; i++)
                {
                    if (i > 0)
                        liste += "; ";

                    // Team placeholders count down from index_equipe. For example, a start value
                    // of 3 with two teams gives "#t3" and "#t2" and leaves index_equipe at 1.
                    string s = "#t" + index_equipe;
                    Equipe eq = Equipes_SVC.RechercherEquipeParId(sajGrp[i].Key);
                    liste += s + " ";
                    sentenceTeams.Links.Add(new LinkSentence(s, eq.NomCourtEquipe, eq, false));
                    index_equipe--;

                    // Recherche des périodes
                    List<DateTime[]> dates = GetPeriodesFromStats(sajGrp[i].Key, statsCarriere, date_max);

                    // Stints of one team are joined with ", " and teams with "; ". For example,
                    // this gives "#t3 2018 - 2019, 2021; #t2 2020".
                    for (int j = 0; j < dates.Count; j++)
                    {
                        if (j > 0)
                            liste += ", ";

                        // A stint inside a single calendar year prints one year. A stint crossing
                        // years prints "start - end".
                        if (dates[j][0].Year != dates[j][1].Year)
                            liste += dates[j][0].Year + " - " + dates[j][1].Year;
                        else
                            liste += dates[j][0].Year;
                    }
                }

                // "#nb" is the count of distinct kept teams, and "#list" is the text built above.
                sentenceTeams.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_2" + femme).Replace("#nb", nbEquipesDifferentes.ToString()).Replace("#list", liste);
                sentenceTeams.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));

                // Placeholders are replaced longest first ("#nb4" to "#nb1", "#nb2" before "#nb").
                // Otherwise replacing "#nb" would corrupt "#nb2" into the value followed by "2".
                // Seconds are divided by 60 times the match count to give minutes per game, so
                // 36000 seconds over 20 matches gives 30. Each average is rounded to one decimal.
                // The stats string is completed before it is inserted, so its own placeholders
                // never meet the outer replacements.
                if (nb_saisons_carriere > 1)
                    sentenceTeams.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_3" + femme).Replace("#nb2", nb_matchs_joues_carriere.ToString()).Replace("#nb", nb_saisons_carriere.ToString()).Replace("#stats", Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(statsCarriere.Sum(u => u.SecondesPeriode) / (60 * nb_matchs_joues_carriere), 1).ToString()).Replace("#nb3", Math.Round(statsCarriere.Sum(u => u.PassesDecisivesPeriode) / nb_matchs_joues_carriere, 1).ToString()).Replace("#nb2", Math.Round(statsCarriere.Sum(u => u.RebondsPeriodes) / nb_matchs_joues_carriere, 1).ToString()).Replace("#nb1", Math.Round(statsCarriere.Sum(u => u.PointsTotalPeriode) / nb_matchs_joues_carriere, 1).ToString()));
                else
                    sentenceTeams.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_13" + femme).Replace("#nb", nb_matchs_joues_carriere.ToString()).Replace("#stats", Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(statsCarriere.Sum(u => u.SecondesPeriode) / (60 * nb_matchs_joues_carriere), 1).ToString()).Replace("#nb3", Math.Round(statsCarriere.Sum(u => u.PassesDecisivesPeriode) / nb_matchs_joues_carriere, 1).ToString()).Replace("#nb2", Math.Round(statsCarriere.Sum(u => u.RebondsPeriodes) / nb_matchs_joues_carriere, 1).ToString()).Replace("#nb1", Math.Round(statsCarriere.Sum(u => u.PointsTotalPeriode) / nb_matchs_joues_carriere, 1).ToString()));

                newMess = true;
            }
            else if (nbEquipesDifferentes == 1)
            {
                // Equipe
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(sajGrp[0].Key);

                // A career of two seasons or fewer at one team gets the short template with match
                // count and averages only. Longer careers state the season count first and then
                // append the competition sentence.
                if (nb_saisons_carriere <= 2)
                {
                    string stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(statsCarriere.Sum(u => u.SecondesPeriode) / (60 * nb_matchs_joues_carriere), 1).ToString()).Replace("#nb3", Math.Round(statsCarriere.Sum(u => u.PassesDecisivesPeriode) / nb_matchs_joues_carriere, 1).ToString()).Replace("#nb2", Math.Round(statsCarriere.Sum(u => u.RebondsPeriodes) / nb_matchs_joues_carriere, 1).ToString()).Replace("#nb1", Math.Round(statsCarriere.Sum(u => u.PointsTotalPeriode) / nb_matchs_joues_carriere, 1).ToString());
                    sentenceTeams.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_3" + femme).Replace("#nb", nb_matchs_joues_carriere.ToString()).Replace("#stats", stats);
                    sentenceTeams.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                    sentenceTeams.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                    newMess = true;
                }
                else
                {
                    sentenceTeams.Text = Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_DESCRIPTION_0" + femme).Replace("#nb", nb_saisons_carriere.ToString());
                    sentenceTeams.Links.Add(new LinkSentence("#j1", joueur.EtatCivil.NomCourt, joueur, false));
                    sentenceTeams.Links.Add(new LinkSentence("#t1", equipe.NomCourtEquipe, equipe, false));
                    string stats = Localisation.GetStringFromResources("STATS_DESCRIPTION").Replace("#nb4", Math.Round(statsCarriere.Sum(u => u.SecondesPeriode) / (60 * nb_matchs_joues_carriere), 1).ToString()).Replace("#nb3", Math.Round(statsCarriere.Sum(u => u.PassesDecisivesPeriode) / nb_matchs_joues_carriere, 1).ToString()).Replace("#nb2", Math.Round(statsCarriere.Sum(u => u.RebondsPeriodes) / nb_matchs_joues_carriere, 1).ToString()).Replace("#nb1", Math.Round(statsCarriere.Sum(u => u.PointsTotalPeriode) / nb_matchs_joues_carriere, 1).ToString());
                    sentenceTeams.Text += " " + Localisation.GetStringFromResources("MESSAGE_PLAYER_CAREER_COMPETITION_DESCRIPTION_1" + femme).Replace("#nb", nb_matchs_joues_carriere.ToString()).Replace("#stats", stats);
                    newMess = true;
                }
            }

            return newMess;
        }

        /// <summary>
        /// Les périodes qu'un joueur a passées dans une équipe, d'après ses statistiques archivées finies au plus
        /// tard à date_max : { début, fin } de chaque suite de périodes dans l'équipe sans passage par une autre
        /// </summary>
        private static List<DateTime[]> GetPeriodesFromStats(int id_equipe, List<StatistiquesArchivesJoueur> statistiques, DateTime date_max)
        {
            List<DateTime[]> periodes = new List<DateTime[]>();
            DateTime[] periodeEnCours = null;
            // Statistics ending after date_max are ignored, and the rest are walked in order of
            // start date. This lets an entry at another team split the target team's stints.
            foreach (StatistiquesArchivesJoueur statistique in statistiques.Where(u => u.DateFinPeriode <= date_max).OrderBy(u => u.DateDebutPeriode))
            {
                if (statistique.IdEquipe != id_equipe)
                {
                    // A period at any other team closes the current stint, so the next entry at
                    // id_equipe opens a new one.
                    periodeEnCours = null;
                }
                else if (periodeEnCours == null)
                {
                    // The array is added to the list by reference, so the later extensions of its
                    // end date update the entry already stored in periodes.
                    periodeEnCours = new DateTime[] { statistique.DateDebutPeriode, statistique.DateFinPeriode };
                    periodes.Add(periodeEnCours);
                }
                else if (statistique.DateFinPeriode > periodeEnCours[1])
                {
                    // The end date only moves forward. For example, periods at A from 2018 to 2019
                    // and from 2019 to 2020, then B, then A from 2021 to 2022, give the stints
                    // [2018, 2020] and [2021, 2022].
                    periodeEnCours[1] = statistique.DateFinPeriode;
                }
            }
            return periodes;
        }
    }
}
