/*
 * Builds a player's records and statistic totals by combining rows already stored in the database
 * with figures computed from current statistics. Stored record rows are grouped by competition and
 * phase into RecordsJoueur objects. Raw statistic tuples are grouped by team, competition,
 * competition type and phase and replayed through UpdateUnRecord. The merge methods then fold the
 * computed entries into the stored ones, so each competition-phase pair appears at most once.
 * Totals follow the same pattern, using archived statistics plus statistics computed by
 * StatistiquesArchivesJoueurs_SVC. The record methods catch and log exceptions and return what
 * they built so far; the totals methods let exceptions propagate.
 */
using LibBDD;
using LibCONSTANTES;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Statistiques
{
    /// <summary>
    /// Stateless service: every member is static, and the only field is the constant used to label
    /// log entries.
    /// </summary>
    public class Records_Joueurs_SVC
    {
        /// <summary>
        /// Prefixed to the current method name in every Monitoring.Exception call, giving labels
        /// such as "Records_Joueurs_SVC &gt; MethodName".
        /// </summary>
        private const string nomClasse = "Records_Joueurs_SVC";

        /// <summary>
        /// Returns the player's stored record rows as one flat list, not grouped; the DAO does the
        /// work.
        /// </summary>
        public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUnJoueurEnBase(int id_joueur)
        {
            return LibDAO.Statistiques.StatistiquesRecordJoueur_DAO.RechercherTousLesRecordsDUnJoueur(id_joueur);
        }

        /// <summary>
        /// Turns the flat stored rows into one RecordsJoueur per distinct (competition, phase) pair
        /// of the player.
        /// </summary>
        public static List<RecordsJoueur> RechercherTousLesRecordsDUnJoueurParCompetitionEnBase(int id_joueur)
        {
            List<RecordsJoueur> records_au_total = new List<RecordsJoueur>();
            // On any exception the error is logged and the list is returned holding only the
            // groups finished before the failure, so callers may get a partial or empty list.
            try
            {
                // The anonymous key groups on both fields together: rows for (5, 1), (5, 1) and
                // (5, 2) give two groups, one with two rows and one with one.
                var groupes = RechercherTousLesRecordsDUnJoueurEnBase(id_joueur).GroupBy(u => new { u.IdCompetition, u.IdPhase })
                    .Select(u => new { u.Key.IdCompetition, u.Key.IdPhase, Records = u.ToList() })
                    .ToList();

                for (int i = 0; i < groupes.Count; i++)
                {
                    RecordsJoueur record_au_total = new RecordsJoueur(id_joueur, groupes[i].IdCompetition, groupes[i].IdPhase);

                    // Each stored row of the group is applied in turn, with false as the second
                    // argument, to the aggregate created for that pair.
                    for (int j = 0; j < groupes[i].Records.Count; j++)
                        record_au_total.UpdateUnRecord(groupes[i].Records[j], false);

                    records_au_total.Add(record_au_total);
                }
            }
            catch (Exception e)
            {
                // The exception is logged, not rethrown.
                Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return records_au_total;
        }

        /// <summary>
        /// Batch form of the per-player grouping, with the DAO query filtered by types_records. The
        /// result holds one entry per requested id, including players with no rows.
        /// </summary>
        public static Dictionary<int, List<RecordsJoueur>> RechercherTousLesRecordsDesJoueursEnBase(List<int> ids_joueurs, byte[] types_records)
        {
            Dictionary<int, List<RecordsJoueur>> records_au_total_all_joueurs = new Dictionary<int, List<RecordsJoueur>>();
            try
            {
                // Seeding every id first means a player with no stored rows still gets an empty
                // list. A duplicate id makes Add throw; the exception is caught below, and the
                // dictionary is returned with only the ids added before it.
                for (int i = 0; i < ids_joueurs.Count; i++)
                    records_au_total_all_joueurs.Add(ids_joueurs[i], new List<RecordsJoueur>());

                // One DAO call loads all requested players at once, and its result is then read by
                // player id.
                Dictionary<int, List<StatistiquesRecordJoueur>> records = LibDAO.Statistiques.StatistiquesRecordJoueur_DAO.RechercherTousLesRecordsDesJoueurs(ids_joueurs, types_records);
                foreach (var id_joueur in ids_joueurs)
                {
                    // Groups are built per player, so two players sharing a competition and phase
                    // still get separate RecordsJoueur objects.
                    var groupes = records[id_joueur].GroupBy(u => new { u.IdCompetition, u.IdPhase })
                                                    .Select(u => new { u.Key.IdCompetition, u.Key.IdPhase, Records = u.ToList() })
                                                    .ToList();

                    for (int i = 0; i < groupes.Count; i++)
                    {
                        RecordsJoueur record_totaux = new RecordsJoueur(id_joueur, groupes[i].IdCompetition, groupes[i].IdPhase);

                        for (int j = 0; j < groupes[i].Records.Count; j++)
                            record_totaux.UpdateUnRecord(groupes[i].Records[j], false);

                       records_au_total_all_joueurs[id_joueur].Add(record_totaux);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return records_au_total_all_joueurs;
        }

        /// <summary>
        /// Merges stored records with records computed from current statistics, player by player,
        /// using the same types_records filter for both sources.
        /// </summary>
        public static Dictionary<int, List<RecordsJoueur>> RechercherLesRecordsSurUnMatchDesJoueurs(List<int> ids_joueurs, byte[] types_records)
        {
            Dictionary<int, List<RecordsJoueur>> records_au_total = RechercherTousLesRecordsDesJoueursEnBase(ids_joueurs, types_records);
            try
            {
                // The season records can hold several entries for the same (competition, phase)
                // for one player, one per team and competition type. The merge below folds them
                // together.
                Dictionary<int, List<RecordsJoueur>> records_saison = CalculerLesRecordsDesJoueursSurLaSaison(ids_joueurs, types_records);

                foreach (var id_joueur in ids_joueurs)
                {
                    List<RecordsJoueur> recordsSaisonsJoueur = records_saison[id_joueur];
                    for (int i = 0; i < recordsSaisonsJoueur.Count; i++)
                    {
                        // For a pair absent from the list, the season entry is appended. Otherwise
                        // it is merged into the first matching entry. Example: stored (5, 1),
                        // season (5, 1) and (5, 2) gives two entries: (5, 1) merged and (5, 2)
                        // appended. A second season (5, 2) would then merge into the appended one,
                        // because the search runs on the list as it grows.
                        if (records_au_total[id_joueur].Count(u => u.IdCompetition == recordsSaisonsJoueur[i].IdCompetition && recordsSaisonsJoueur[i].IdPhase == u.IdPhase) == 0)
                            records_au_total[id_joueur].Add(recordsSaisonsJoueur[i]);
                        else
                            records_au_total[id_joueur][records_au_total[id_joueur].FindIndex(u => u.IdCompetition == recordsSaisonsJoueur[i].IdCompetition && recordsSaisonsJoueur[i].IdPhase == u.IdPhase)].MergerLesRecords(recordsSaisonsJoueur[i], false);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return records_au_total;
        }

        /// <summary>
        /// Single-player form of the merge, with the current-season records supplied by the caller
        /// instead of computed here. Season entries for a pair not stored yet are added to the
        /// result as the caller's own entries.
        /// </summary>
        public static List<RecordsJoueur> CalculerTousLesRecordsDuJoueurPourLAffichage(int id_joueur, List<RecordsJoueur> records_saisons_en_cours)
        {
            List<RecordsJoueur> records_au_total = RechercherTousLesRecordsDUnJoueurParCompetitionEnBase(id_joueur);
            try
            {
                for (int i = 0; i < records_saisons_en_cours.Count; i++)
                {
                    // The same two-step test as in the batch method: Count finds whether the pair
                    // exists, then FindIndex locates the first match to merge into.
                    if (records_au_total.Count(u => u.IdCompetition == records_saisons_en_cours[i].IdCompetition && records_saisons_en_cours[i].IdPhase == u.IdPhase) == 0)
                        records_au_total.Add(records_saisons_en_cours[i]);
                    else
                        records_au_total[records_au_total.FindIndex(u => u.IdCompetition == records_saisons_en_cours[i].IdCompetition && records_saisons_en_cours[i].IdPhase == u.IdPhase)].MergerLesRecords(records_saisons_en_cours[i], false);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return records_au_total;
        }

        public static List<RecordsJoueur> RechercherLesRecordsDuJoueurDeLaSaison(int id_joueur)
        {
            // Reads the Records part of the computed archive result for this player. The same call
            // with the last flag set to false is used for totals, where the Stats part is read
            // instead.
            return StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(id_joueur, false, DateTime.MaxValue, null, false, true).Records;
        }

        /// <summary>
        /// Looks up a single stored aggregate for one (competition, phase) of the player,
        /// delegating to the DAO.
        /// </summary>
        public static RecordsJoueur RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(int id_joueur, int id_competition, int id_phase)
        {
            return LibDAO.Statistiques.StatistiquesRecordJoueur_DAO.RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(id_joueur, id_competition, id_phase);
        }

        /// <summary>
        /// Computes records from raw statistic tuples for several players. Tuples are nested by
        /// team, then competition, then competition type, then phase, and one RecordsJoueur is
        /// built per leaf group.
        /// </summary>
        public static Dictionary<int, List<RecordsJoueur>> CalculerLesRecordsDesJoueursSurLaSaison(List<int> ids_joueurs, byte[] types_records)
        {
            Dictionary<int, List<RecordsJoueur>> records_all_joueurs = new Dictionary<int, List<RecordsJoueur>>();
            try
            {
                // Pre-seeding gives players without tuples an empty list rather than a missing
                // key.
                for ( int i = 0; i < ids_joueurs.Count(); i++)
                    records_all_joueurs.Add(ids_joueurs[i], new List<RecordsJoueur>());

                // A single query loads tuples for all players. Each player's share is then
                // filtered out by Item1.IdJoueur.
                List<TupleStatsAndDatePlayer> stats_a_cumuler = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDesJoueurs(ids_joueurs);
                for (int i = 0; i < ids_joueurs.Count; i++)
                {
                    List<TupleStatsAndDatePlayer> stats_a_cumuler_joueur = stats_a_cumuler.Where(u => u.Item1.IdJoueur == ids_joueurs[i]).ToList();
                    if (stats_a_cumuler_joueur.Count > 0)
                    {

                        // Team is the outermost grouping, so a player who appeared for two teams
                        // in the same competition and phase gets two separate RecordsJoueur
                        // entries here.
                        var ListeTeam = stats_a_cumuler_joueur
                                           .GroupBy(u => u.Item1.IdEquipe)
                                           .Select(grp => new { IdEquipe = grp.Key, Liste = grp.ToList() })
                                           .ToList();

                        for (int i_team = 0; i_team < ListeTeam.Count(); i_team++)
                        {
                            int id_team = ListeTeam[i_team].IdEquipe;

                            var ListeCompetitions = ListeTeam[i_team].Liste
                                                                     .GroupBy(u => u.Item1.IdCompetition)
                                                                     .Select(grp => new { IdCompetition = grp.Key, Liste = grp.ToList() })
                                                                     .ToList();

                            DateTime startDate = ListeTeam[i_team].Liste.Select(u => u.Item2).OrderBy(u => u).FirstOrDefault();
                            DateTime endDate = ListeTeam[i_team].Liste.Select(u => u.Item2).OrderByDescending(u => u).FirstOrDefault();


                            for (int i_competition = 0; i_competition < ListeCompetitions.Count(); i_competition++)
                            {
                                int id_competition = ListeCompetitions[i_competition].IdCompetition;

                                // The extra split by TypeCompetition means one competition id can
                                // also yield several entries if its tuples carry different type
                                // values.
                                var ListeTypeCompetitions = ListeCompetitions[i_competition].Liste
                                                                                            .GroupBy(u => u.Item1.TypeCompetition)
                                                                                            .Select(grp => new { TypeCompetition = grp.Key, Liste = grp.ToList() })
                                                                                            .ToList();

                                for (int i_type_competition = 0; i_type_competition < ListeTypeCompetitions.Count(); i_type_competition++)
                                {
                                    byte type_competition = ListeTypeCompetitions[i_type_competition].TypeCompetition;

                                    // Tuples whose competition id is 0 produce no record at all.
                                    if (id_competition != 0)
                                    {
                                        var ListePhases = ListeTypeCompetitions[i_type_competition].Liste
                                                                                                   .GroupBy(u => u.Item1.IdPhase)
                                                                                                   .Select(grp => new { Phase = grp.Key, Liste = grp.ToList() })
                                                                                                   .ToList();

                                        for (int i_phase = 0; i_phase < ListePhases.Count; i_phase++)
                                        {
                                            int phase = ListePhases[i_phase].Phase;

                                            // Every tuple of the phase group is fed to
                                            // UpdateUnRecord with all three of its parts: the
                                            // statistics, the date and the third item.
                                            RecordsJoueur records_totaux = new RecordsJoueur(ids_joueurs[i], id_competition, phase);
                                            for (int i_stat = 0; i_stat < ListePhases[i_phase].Liste.Count; i_stat++)
                                                records_totaux.UpdateUnRecord(ListePhases[i_phase].Liste[i_stat].Item1, ListePhases[i_phase].Liste[i_stat].Item2, ListePhases[i_phase].Liste[i_stat].Item3);

                                            // Entries are appended in grouping order, with no
                                            // merging; merging happens in
                                            // RechercherLesRecordsSurUnMatchDesJoueurs.
                                            records_all_joueurs[ids_joueurs[i]].Add(records_totaux);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return records_all_joueurs;
        }

        /// <summary>
        /// Writes one aggregated record through the DAO.
        /// </summary>
        public static void PersisterRecords(RecordsJoueur record)
        {
            LibDAO.Statistiques.StatistiquesRecordJoueur_DAO.PersisterRecords(record);
        }
        
        /// <summary>
        /// Builds one TotauxStatistiquesJoueur per (team, competition, phase) for one player, from
        /// archived rows plus the current rows not archived yet. Nothing is caught, so a DAO or
        /// computation failure reaches the caller.
        /// </summary>
        public static List<TotauxStatistiquesJoueur> RechercherLesTotauxDuJoueur(Joueur joueur, bool load_everything = true)
        {
            List<TotauxStatistiquesJoueur> retour = new List<TotauxStatistiquesJoueur>();
            List<StatistiquesArchivesJoueur> statistiques = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur.EtatCivil.IdJoueur);
            // The current statistics are computed with a null tuple list, so that method does its
            // own loading here. The batch version passes preloaded tuples instead.
            statistiques.AddRange(StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(joueur.EtatCivil.IdJoueur, false, DateTime.MaxValue, null, false, false).Stats);

            // Archived and computed rows share the same key, so a team's past and current figures
            // for the same competition and phase end up in one totals object.
            var ListeTeams = statistiques.GroupBy(u => new { u.IdEquipe, u.IdCompetition, u.IdPhase })
                                         .Select(u => new { u.Key, Liste = u.ToList() })
                                         .ToList();

            for (int i = 0; i < ListeTeams.Count; i++)
            {
                // load_everything is passed through to each totals object and is not used
                // otherwise here.
                TotauxStatistiquesJoueur totaux = new TotauxStatistiquesJoueur(joueur.EtatCivil.IdJoueur, ListeTeams[i].Key.IdCompetition, ListeTeams[i].Key.IdPhase, ListeTeams[i].Key.IdEquipe, load_everything);
                for (int j = 0; j < ListeTeams[i].Liste.Count; j++)
                    totaux.AjouterStatistiques(ListeTeams[i].Liste[j]);
                retour.Add(totaux);
            }

            return retour;
        }

        /// <summary>
        /// Batch form of the totals lookup. The result holds one entry per requested player, and
        /// the key of each grouped totals object picks its list.
        /// </summary>
        public static Dictionary<int, List<TotauxStatistiquesJoueur>> RechercherLesTotauxDesJoueurs(List<int> joueurs, bool load_everything = true)
        {
            Dictionary<int, List<TotauxStatistiquesJoueur>> retour = new Dictionary<int, List<TotauxStatistiquesJoueur>>();

            // Raw tuples and archived rows are each loaded once for all players, then split per
            // player.
            List<TupleStatsAndDatePlayer> statistiques = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDesJoueurs(joueurs);
            List<StatistiquesArchivesJoueur> statistiques_joueur = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDesJoueurs(joueurs);

            for (int i_joueurs = 0; i_joueurs < joueurs.Count; i_joueurs++)
            {
                // A duplicate id makes this Add throw, and with no catch the exception reaches the
                // caller.
                retour.Add(joueurs[i_joueurs], new List<TotauxStatistiquesJoueur>());

                // Each player's computed rows are appended to the same list that holds the
                // archived rows of all players. The player's own tuples are passed in so the
                // computation does not query them again.
                statistiques_joueur.AddRange(StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(joueurs[i_joueurs], false, DateTime.MaxValue, statistiques.Where(u => u.Item1.IdJoueur == joueurs[i_joueurs]).ToList(), false, false).Stats);
            }

            // The player id is part of the key here, because the combined list mixes every
            // player's rows.
            var ListeTeams = statistiques_joueur.GroupBy(u => new { u.IdJoueur, u.IdEquipe, u.IdCompetition, u.IdPhase })
                                                .Select(u => new { u.Key, Liste = u.ToList() })
                                                .ToList();

            for (int i = 0; i < ListeTeams.Count; i++)
            {
                TotauxStatistiquesJoueur totaux = new TotauxStatistiquesJoueur(ListeTeams[i].Key.IdJoueur, ListeTeams[i].Key.IdCompetition, ListeTeams[i].Key.IdPhase, ListeTeams[i].Key.IdEquipe, load_everything);
                for (int j = 0; j < ListeTeams[i].Liste.Count; j++)
                    totaux.AjouterStatistiques(ListeTeams[i].Liste[j]);
                // Each totals object goes to the list of the player named in its group key.
                retour[ListeTeams[i].Key.IdJoueur].Add(totaux);
            }

            return retour;
        }

    }
}
