/*
 * Builds the bracket slots of an elimination phase, where each series is two consecutive
 * CompetitionBracket entries sharing an id_serie, one per seat. First-round seats come from
 * mirrored group ranks of a pool phase, or from fixed seeding tables applied to a ranking phase,
 * to a qualified-teams list, or to no source phase. Later rounds point each seat at a series of
 * the previous round. GenererDesBracketsPremierTourParDefaut picks the first-round builder from
 * the runtime types of the two phases. Each generating method catches its own exceptions, logs
 * them through Monitoring and returns whatever it had built, while RechercherTourInitialDeLaPhase
 * reads a built list back to find the earliest round present for a conference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using LibTRANSVERSE.Helper;
using LibMETIER.Competitions.Phases;
using LibCONSTANTES.Calendriers;
using LibSVC.Competitions.Phases.PhasesClassements;

namespace LibSVC.Competitions.Phases
{
    public class CompetitionBrackets_SVC
    {
        #region Méthodes

        /// <summary>
        /// Génère des brackets pour la phase futur
        /// </summary>
        /// <param name="phase_future">Objet qui contient les données de la phase pour laquelle on veut générer les brackets.</param>
        /// <param name="phase_precedente">Objet qui contient les données de la phase précédente. Peut être null.</param>
        /// <param name="nombre_equipe">Le nombre d'équipe.</param>
        public static List<CompetitionBracket> GenererDesBracketsPremierTourParDefaut(int id_competition, byte tour, PhaseCompetition phase_future, PhaseCompetition phase_precedente, int nombre_equipe, int id_conference = 0, byte id_groupe = 0)
        {
            List<CompetitionBracket> list = new List<CompetitionBracket>();
            try
            {
                // When both phases are given, only two type pairings are handled; any other pair
                // leaves the list empty, as does a null phase_future with a non-null
                // phase_precedente.
                if (phase_future != null && phase_precedente != null)
                {
                    // The pool test comes first, so a previous phase that matches both PhasePoules
                    // and PhaseClassement gets the mirrored group layout.
                    if (phase_future is PhaseElimination && phase_precedente is PhasePoules)
                    {
                        list = GenererLesBracketsPremierTourPourEliminationDepuisPoules(id_competition, tour, (PhaseElimination)phase_future, (PhaseClassement)phase_precedente, id_conference, id_groupe);
                    }
                    else
                    if (phase_future is PhaseElimination && phase_precedente is PhaseClassement)
                    {
                        
                        // Reached for a ranking phase that is not pools; here nombre_equipe, not
                        // the ranking's group data, picks the seeding table.
                        list = GenererBracketsPremierTourPourElimination(id_competition, tour, (PhaseElimination)phase_future, (PhaseClassement)phase_precedente, nombre_equipe, id_conference, id_groupe);
                    }
                }
                else
                if (phase_precedente == null)
                {
                    // Only ProvenanceEquipes 2 or 3 leads to a build, and other values return the
                    // empty list. With both phases null, reading ProvenanceEquipes throws, and the
                    // catch below returns the empty list.
                    if (phase_future.ProvenanceEquipes == 3 || phase_future.ProvenanceEquipes == 2)
                    {
                        list = GenererBracketsPremierTourPourEliminationDepuisAutreCompetition(id_competition, tour, (PhaseElimination)phase_future, nombre_equipe);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged, not rethrown, so callers see an empty or partly built
                // list rather than an error.
                Monitoring.Exception(ex, "CompetitionBrackets_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererDesBracketsPremierTourParDefaut"));
            }
            return list;
        }
        private const string nomClasse = "CompetitionBrackets_SVC";

        /// <summary>
        /// Pairs the first half of the pool groups with the second half in mirror order, and within
        /// each group pair rank p meets rank Q+1-p of the other, Q being
        /// NombreEquipesQualifieesParGroupe. Example: 4 groups from 1 with Q=2 give series 0 to 3
        /// as 1st of group 1 v 2nd of group 4, then 2nd of group 1 v 1st of group 4, then the same
        /// two for groups 2 and 3.
        /// </summary>
        private static List<CompetitionBracket> GenererLesBracketsPremierTourPourEliminationDepuisPoules(int id_competition, byte tour, PhaseElimination phase_future, PhaseClassement phase_precedente, int id_conference, byte id_groupe)
        {
            List<CompetitionBracket> list = new List<CompetitionBracket>();
            try
            {
                Calculs.GetAnneeDebut();

                // Rounding up keeps the middle group of an odd count: 3 groups give 2, so group 2
                // is visited and is its own mirror.
                int moitie_groupes = Convert.ToInt32(Math.Ceiling((double)phase_precedente.NombreGroupes / 2));

                int id_serie = 0;
                for (int numero_groupe = phase_precedente.NumeroDepartGroupes; numero_groupe < moitie_groupes + phase_precedente.NumeroDepartGroupes; numero_groupe++)
                {
                    // Mirror is counted from NumeroDepartGroupes: with 4 groups starting at 1,
                    // group 1 meets group 4 and group 2 meets group 3.
                    int numero_groupe_miroir = (2 * phase_precedente.NumeroDepartGroupes + phase_precedente.NombreGroupes - 1 - numero_groupe);
                    for (int position = 1; position <= phase_precedente.NombreEquipesQualifieesParGroupe; position++)
                    {
                        int position_miroir = (phase_precedente.NombreEquipesQualifieesParGroupe + 1) - position;
                        // A group that is its own mirror would produce each pairing twice (p v
                        // Q+1-p and back), so the second one is skipped; with 3 groups from 1 and
                        // Q=2, group 2 yields only its 1st v its 2nd.
                        if (numero_groupe == numero_groupe_miroir && position_miroir < position)
                            continue;

                        // Each seat passes the rank as position, the group number and the previous
                        // phase's Ordre, and both seats share the byte-cast id_serie.
                        list.Add(new CompetitionBracket(0, phase_future.Id, tour, (short)position, 0, (byte)numero_groupe, id_competition, phase_precedente.Ordre, 0, 0, 0, (byte)id_serie, Convert.ToByte(1), id_conference, id_groupe, 0));
                        list.Add(new CompetitionBracket(0, phase_future.Id, tour, (short)position_miroir, 0, (byte)numero_groupe_miroir, id_competition, phase_precedente.Ordre, 0, 0, 0, (byte)id_serie, Convert.ToByte(1), id_conference, id_groupe, 0));

                        // Series numbers run on across groups rather than restarting per group.
                        id_serie++;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "CompetitionBrackets_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererLesBracketsPremierTourPourEliminationDepuisPoules"));
            }
            return list;
        }

        /// <summary>
        /// Draws first-round series from the future phase's qualified teams using seeding tables of
        /// seed numbers, where t1[k] meets t2[k] in series k. The default table serves 8 teams:
        /// 1v8, 4v5, 3v6, 2v7.
        /// </summary>
        private static List<CompetitionBracket> GenererBracketsPremierTourPourEliminationDepuisAutreCompetition(int id_competition, byte tour, PhaseElimination phase_future, int nombre_equipe)
        {
            List<CompetitionBracket> list = new List<CompetitionBracket>();
            try
            {
                // Convert.ToInt32 rounds halves to the even integer, so 5 teams give 2 series and
                // 7 teams give 4.
                int nb_series = Convert.ToInt32(nombre_equipe / 2d);
                int id_serie = 0;

                int[] t1 = new int[] { 1, 4, 3, 2 };
                int[] t2 = new int[] { 8, 5, 6, 7 };

                // Counts without a case keep the 8-team table. nb_series must not exceed the table
                // length, or indexing t1 throws, the catch logs it and the series already built
                // are returned. 16 teams pair 1v16, 4v13, 6v11, 8v9, 7v10, 5v12, 3v14, 2v15.
                switch(nombre_equipe)
                {
                    case 4:
                        t1 = new int[] { 1, 2 };
                        t2 = new int[] { 4, 3 };
                        break;
                    case 16:
                        t1 = new int[] { 1, 4, 6, 8, 7, 5, 3, 2 };
                        t2 = new int[] { 16, 13, 11, 9, 10, 12, 14, 15 };
                        break;
                    // The 6-team table pairs seeds straight from the ends: 1v6, 2v5 and 3v4.
                    case 6:
                        t1 = new int[] { 1, 2, 3 };
                        t2 = new int[] { 6, 5, 4 };
                        break;
                    case 2:
                        t1 = new int[] { 1 };
                        t2 = new int[] { 2 };
                        break;
                }

                while (id_serie < nb_series)
                {
                    int order1 = t1[id_serie];
                    int order2 = t2[id_serie];

                    // Seeds are 1-based, so ListeEquipesQualifiees must be in seed order and hold
                    // at least as many teams as the highest seed drawn.
                    var equipe1 = phase_future.ListeEquipesQualifiees[order1 - 1];
                    var equipe2 = phase_future.ListeEquipesQualifiees[order2 - 1];

                    // Each seat copies its team's origin group, competition, phase and conference,
                    // plus the team's Id, and passes 3 in the slot where the ranking-based
                    // builders pass 0.
                    list.Add(new CompetitionBracket(0, phase_future.Id, tour, (short)order1, 0, equipe1.GroupeOrigine, equipe1.IdCompetitionOrigine, equipe1.PhaseOrigine, 3, 0, 0, (byte)id_serie, Convert.ToByte(1), equipe1.IdConferenceOrigine, equipe1.GroupeOrigine, equipe1.Id));
                    list.Add(new CompetitionBracket(0, phase_future.Id, tour, (short)order2, 0, equipe2.GroupeOrigine, equipe2.IdCompetitionOrigine, equipe2.PhaseOrigine, 3, 0, 0, (byte)id_serie, Convert.ToByte(1), equipe2.IdConferenceOrigine, equipe2.GroupeOrigine, equipe2.Id));

                    id_serie++;
                }
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "CompetitionBrackets_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererBracketsPremierTourPourEliminationDepuisAutreCompetition"));
            }

            return list;
        }

        /// <summary>
        /// Uses the same table-driven pairing as the other-competition builder, but each seat holds
        /// only its seed position, group 1 and the previous phase's Ordre, and the last argument,
        /// which holds the team Id there, is 0.
        /// </summary>
        private static List<CompetitionBracket> GenererBracketsPremierTourPourElimination(int id_competition, byte tour, PhaseElimination phase_future, PhaseClassement phase_precedente, int nombre_equipe, int id_conference, byte id_groupe)
        {
            List<CompetitionBracket> list = new List<CompetitionBracket>();
            try
            {
                // Rounding is the same as above, and the chosen table must hold at least nb_series
                // entries or the loop stops on an index exception.
                int nb_series = Convert.ToInt32(nombre_equipe / 2d);
                int id_serie = 0;

                // Same seeding tables as for another competition, but only the 2-, 4-, 6-, 8- and
                // 16-team layouts are covered here.
                int[] t1 = new int[] { 1, 4, 3, 2 };
                int[] t2 = new int[] { 8, 5, 6, 7 };
                if (nombre_equipe == 2)
                {
                    t1 = new int[] { 1 };
                    t2 = new int[] { 2 };
                }
                else
                if (nombre_equipe == 4)
                {
                    t1 = new int[] {1, 2};
                    t2 = new int[] { 4, 3};
                }
                else
                if (nombre_equipe == 16)
                {
                    t1 = new int[] { 1, 4, 6, 8, 7, 5, 3, 2 };
                    t2 = new int[] { 16, 13, 11, 9, 10, 12, 14, 15 };
                }
                else
                if (nombre_equipe == 6)
                {
                    t1 = new int[] { 1, 2, 3 };
                    t2 = new int[] { 6, 5, 4 };
                }

                while (id_serie < nb_series)
                {
                    int order1 = t1[id_serie];
                    int order2 = t2[id_serie];

                    list.Add(new CompetitionBracket(0, phase_future.Id, tour, (short)order1, 0, 1, id_competition, phase_precedente.Ordre, 0, 0, 0, (byte)id_serie, Convert.ToByte(1), id_conference, id_groupe, 0));
                    list.Add(new CompetitionBracket(0, phase_future.Id, tour, (short)order2, 0, 1, id_competition, phase_precedente.Ordre, 0, 0, 0, (byte)id_serie, Convert.ToByte(1), id_conference, id_groupe, 0));

                    id_serie++;
                }
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "CompetitionBrackets_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererBracketsPremierTourPourElimination"));
            }
            return list;
        }

        /// <summary>
        /// Calcule le nombre et les numéros de séries de la phase.
        /// </summary>
        public static List<CompetitionBracket> GenererBracketsPremierTourSansProvenance(int id_competition, byte tour, PhaseElimination phase_future, int nombre_equipe, int id_conference = 0, byte id_groupe = 0)
        {
            List<CompetitionBracket> list = new List<CompetitionBracket>();
            try
            {
                int nb_series = Convert.ToInt32(nombre_equipe / 2d);
                int id_serie = 0;

                int[] t1 = new int[] { 1, 4, 3, 2 };
                int[] t2 = new int[] { 8, 5, 6, 7 };

                switch (nombre_equipe)
                {
                    case 2:
                        t1 = new int[] { 1 };
                        t2 = new int[] { 2 };
                        break;
                    case 4:
                        t1 = new int[] { 1, 2 };
                        t2 = new int[] { 4, 3 };
                        break;
                    case 16:
                        t1 = new int[] { 1, 4, 6, 8, 7, 5, 3, 2 };
                        t2 = new int[] { 16, 13, 11, 9, 10, 12, 14, 15 };
                        break;
                    case 6:
                        t1 = new int[] { 1, 2, 3 };
                        t2 = new int[] { 6, 5, 4 };
                        break;
                    case 32:
                    case 64:
                    case 128:
                        // For these sizes seed i+1 meets seed n-i: with 32 teams, series 0 is
                        // 1v32, series 1 is 2v31, up to series 15 as 16v17.
                        t1 = new int[nombre_equipe / 2];
                        t2 = new int[nombre_equipe / 2];
                        for (int i = 0; i < t1.Length; i++)
                        {
                            t1[i] = (i + 1);
                            t2[i] = (nombre_equipe - i);
                        }
                        break;
                }

                while (id_serie < nb_series)
                {
                    int order1 = t1[id_serie];
                    int order2 = t2[id_serie];

                    // 0 is passed where the ranking-based builder passes the previous phase's
                    // Ordre.
                    list.Add(new CompetitionBracket(0, phase_future.Id, tour, (short)order1, 0, 1, id_competition, 0, 0, 0, 0, (byte)id_serie, Convert.ToByte(1), id_conference, id_groupe, 0));
                    list.Add(new CompetitionBracket(0, phase_future.Id, tour, (short)order2, 0, 1, id_competition, 0, 0, 0, 0, (byte)id_serie, Convert.ToByte(1), id_conference, id_groupe, 0));

                    id_serie++;
                }
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "CompetitionBrackets_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererBracketsPremierTourSansProvenance"));
            }
            return list;
        }

        /// <summary>
        /// Génère des brackets pour la phase futur 
        /// </summary>
        public static List<CompetitionBracket> GenererDesBracketsTourSuivantParDefaut(int id_competition, byte tour_futur, PhaseCompetition phase_future, PhaseCompetition phase_precedente, int NbSeries, byte tour_precedent, int id_conference = 0, byte id_groupe = 0)
        {
            List<CompetitionBracket> list = new List<CompetitionBracket>();
            try
            {
                int i = 0;
                while (i < NbSeries)
                {
                    // debut and fin are cast to byte, so they stay distinct only while NbSeries is
                    // at most 128; at i = 128, debut is 256 and wraps to 0.
                    int debut = i * 2;
                    int fin = (i * 2) + 1;
                    list.Add(new CompetitionBracket(0, phase_future.Id, tour_futur, 0, 0, 0, id_competition, phase_future.Ordre, Convert.ToByte(1), (byte)debut, tour_precedent, (byte)i, Convert.ToByte(1), id_conference, id_groupe, 0));
                    list.Add(new CompetitionBracket(0, phase_future.Id, tour_futur, 0, 0, 0, id_competition, phase_future.Ordre, Convert.ToByte(1), (byte)fin, tour_precedent, (byte)i, Convert.ToByte(1), id_conference, id_groupe, 0));
                    i++;
                }
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, "CompetitionBrackets_SVC > " + MethodInfoHelper.GetCurrentMethod("GenererDesBracketsTourSuivantParDefaut"));
            }
            return list;
        }

        #endregion

        /// <summary>
        /// Returns the first round in ORDRE_DES_TOURS that has at least one bracket for the
        /// conference. Without any bracket for that conference, the round comes from the team count
        /// instead. There is no catch, so a null list throws to the caller.
        /// </summary>
        public static Byte RechercherTourInitialDeLaPhase(List<CompetitionBracket> list, int id_conference, int NombreEquipe)
        {
            if (list.Count > 0 && list.Where(u => u.IdConference == id_conference).Count() > 0)
            {
                List<Byte> ordres_tours = Calendrier_CONSTANTES.ORDRE_DES_TOURS;

                var tour_initial = ordres_tours[0];
                
                int i = 0;
                while (i < ordres_tours.Count && list.Where(u => u.Tour == ordres_tours[i] && u.IdConference == id_conference).Count() == 0)
                {
                    i++;
                }
                // When no round matched, the scan ends one past the last index, so it steps back
                // and returns the last round in the order.
                if (i >= ordres_tours.Count) i--;
                return ordres_tours[i];
            }
            return Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(NombreEquipe);
        }
    }
}
