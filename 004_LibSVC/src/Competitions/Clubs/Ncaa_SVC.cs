/*
 * Builds the university championship's conference standings and RPI. The first method loads
 * standings from the DAO and fills each team's conference wins and losses from calendar results.
 * CalculerLesRPI takes such a list, tallies records and opponents from the played matches of its
 * phase, then mixes three win fractions per team. Both methods log any exception to Monitoring and
 * return whatever they built before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Classements;
using LibMETIER.Classements;
using LibMETIER.Matchs;
using LibSVC.Calendriers;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Clubs
{
    /// <summary>
    /// Les classements du championnat universitaire : les résultats dans la conférence et le RPI
    /// </summary>
    public class Ncaa_SVC
    {
        private const string nomClasse = "Ncaa_SVC";

        /// <summary>
        /// Le classement d'une conférence par position, avec pour chaque équipe ses victoires et
        /// défaites contre les équipes de sa conférence
        /// </summary>
        public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionConfAsc(int id_competition, short annee, short conference, int id_phase)
        {
            // The DAO load sits outside the try, so only the per-team filling below is guarded.
            List<ClassementConference> classements = Classements_DAO.RechercherLesClassementsConferencesOrderByPositionConfAsc(id_competition, annee, conference, id_phase);
            try
            {
                foreach (ClassementConference classement in classements)
                {
                    // The result array holds wins at index 0 and losses at index 1.
                    int[] resultats = Calendrier_SVC.RechercherResultatsMatchsConference(id_competition, classement.IdEquipe, id_phase, classement.Conference);
                    classement.VictoiresConference = (short)resultats[0];
                    classement.DefaitesConference = (short)resultats[1];
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return classements;
        }

        /// <summary>
        /// Le RPI de chaque équipe classée, sur les matchs joués de sa phase : 0,25 x sa part de
        /// victoires + 0,5 x la part moyenne de ses adversaires + 0,25 x celle des adversaires de ses adversaires
        /// </summary>
        public static List<ClassementConferenceNCAA> CalculerLesRPI(List<ClassementConference> classements)
        {
            List<ClassementConferenceNCAA> retour = new List<ClassementConferenceNCAA>();
            try
            {
                // An empty input gives an empty list, since the competition and phase are read
                // from the first entry.
                if (classements.Count == 0)
                    return retour;
                // Every entry is taken to share the first entry's competition and phase; matches
                // with a null result are left out as unplayed.
                List<TupleGameAndResult> matchs = Calendrier_SVC.RechercherMatchSelonCompetition(classements[0].IdCompetition, classements[0].IdPhase).Where(u => u.Item2 != null).ToList();
                Dictionary<int, List<int>> adversaires = new Dictionary<int, List<int>>();
                Dictionary<int, int[]> bilans = new Dictionary<int, int[]>();
                foreach (TupleGameAndResult match in matchs)
                {
                    // Only a strictly higher home score makes the home team the winner, so an
                    // equal score counts for the away team.
                    int gagnant = match.Item2.ScoreHome > match.Item2.ScoreAway ? match.Item1.EquipeHome : match.Item1.EquipeAway;
                    foreach (int equipe in new[] { match.Item1.EquipeHome, match.Item1.EquipeAway })
                    {
                        if (!bilans.ContainsKey(equipe)) { bilans[equipe] = new int[2]; adversaires[equipe] = new List<int>(); }
                        bilans[equipe][equipe == gagnant ? 0 : 1]++;
                        // An opponent is added once per match, so one met twice weighs twice in
                        // the averages.
                        adversaires[equipe].Add(equipe == match.Item1.EquipeHome ? match.Item1.EquipeAway : match.Item1.EquipeHome);
                    }
                }
                // Win fraction is wins over games played, and 0 for a team with no games: 3 wins
                // and 1 loss give 0.75.
                Func<int, double> part = equipe => bilans.ContainsKey(equipe) && bilans[equipe][0] + bilans[equipe][1] > 0 ? (double)bilans[equipe][0] / (bilans[equipe][0] + bilans[equipe][1]) : 0;
                Func<int, double> part_adversaires = equipe => adversaires.ContainsKey(equipe) && adversaires[equipe].Count > 0 ? adversaires[equipe].Average(part) : 0;
                foreach (ClassementConference classement in classements)
                {
                    double oowp = adversaires.ContainsKey(classement.IdEquipe) && adversaires[classement.IdEquipe].Count > 0 ? adversaires[classement.IdEquipe].Average(part_adversaires) : 0;
                    // With a fraction of 0.75, opponents at 0.5 and their opponents at 0.6, the
                    // RPI is 0.1875 + 0.25 + 0.15 = 0.5875.
                    retour.Add(new ClassementConferenceNCAA(classement, 0.25 * part(classement.IdEquipe) + 0.5 * part_adversaires(classement.IdEquipe) + 0.25 * oowp));
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return retour;
        }
    }
}
