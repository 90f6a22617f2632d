/*
 * Computes per-match competition records and season leaderboards for players from statistic rows,
 * and archives new records. Records are built from two sources. Stored records are read through
 * Records_Competitions_DAO and grouped into one RecordsCompetition per phase. Current-season bests
 * come from RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch, and the two sources are
 * then merged or compared phase by phase. The archive path passes season bests to
 * ComparerEtInsererLesNouveauxRecords, which deletes beaten stored records and persists new or
 * newly tying ones. RechercherLesTotauxDUneCompetition adds current-season rows to archived rows
 * and keeps the top players per statistic, first per phase and then across all phases, while most
 * methods log exceptions through Monitoring and return what they had built so far.
 */
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibMEMOIRE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

namespace LibSVC.Statistiques
{
    /// <summary>
    /// Only static members and one constant are declared here, so calls share no state. Each method
    /// builds its own lists and RecordsCompetition objects and hands them back to the caller.
    /// </summary>
    public class Records_Competitions_SVC
    {
        /// <summary>
        /// Combined with MethodInfoHelper.GetCurrentMethod() to form the location text of each
        /// Monitoring.Exception call below: the class name, then " &gt; ", then the method.
        /// </summary>
        private const string nomClasse = "Records_Competitions_SVC";

        #region Méthodes

        /// <summary>
        /// For each phase listed in competition.Regles.ListePhases, returns the stored records
        /// merged with this season's bests, and returns the season-only records per phase through
        /// recordsSaisonActuelle. Both sources are matched to a phase by IdPhase. Passing _stats
        /// skips the statistics query inside the best-statistics search. recordsAPrendre limits
        /// which record types that search computes.
        /// </summary>
        public static List<RecordsCompetition> RechercherLesRecordsDeLaCompetitionSurUnMatch(LibMETIER.Competitions.Competition competition, out List<RecordsCompetition> recordsSaisonActuelle, List<TupleStatsAndDatePlayer> _stats = null, byte[] recordsAPrendre = null)
        {
            List<RecordsCompetition> liste = new List<RecordsCompetition>();
            // Assigned before the try so the out list is never null, even when an exception cuts
            // the loop short; callers then see only the phases handled before the failure.
            recordsSaisonActuelle = new List<RecordsCompetition>();
            try
            {
                // One query for every phase of the competition, grouped into at most one
                // RecordsCompetition per IdPhase. This is why the FirstOrDefault lookup further
                // down never has two candidates for a phase.
                List<RecordsCompetition> recordsBDD = RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase(competition.Id, recordsAPrendre);
                // EPhasesCompetition.Toutes is only the phase filter handed to the statistics
                // query. The rows are still grouped by their own IdPhase, so each returned best
                // carries the IdPhase of the rows it came from, which the per-phase filter below
                // matches.
                List<StatistiquesRecordJoueur> lesRecords = RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch(competition.Id, (int)EPhasesCompetition.Toutes, _stats, recordsAPrendre);
                // The loop follows the competition's phase list, not the data. A stored or season
                // record whose phase is not in ListePhases is left out. A listed phase with no
                // statistics still yields an empty RecordsCompetition in both lists.
                for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
                {
                    // A new record object for each listed phase, keyed by competition and phase
                    // id. Only this phase's season bests are folded into it.
                    RecordsCompetition recordsSaison = new RecordsCompetition(competition.Id, competition.Regles.ListePhases[i].Id);
                    // Season bests arrive as one flat list across phases and record types. This
                    // picks those of the current phase, and each is folded into recordsSaison
                    // through UpdateUnRecord.
                    var recordsCetPhase = lesRecords.Where(u => u.IdPhase == competition.Regles.ListePhases[i].Id).ToList();
                    for (int j = 0; j < recordsCetPhase.Count; j++)
                    {
                        recordsSaison.UpdateUnRecord(recordsCetPhase[j], prendreEnCompte_Match2TourComme2Matchs: false);
                    }
                    // Added before any merge, so the out list holds the season-only view of every
                    // handled phase whatever is stored.
                    recordsSaisonActuelle.Add(recordsSaison);

                    var recordActuel = recordsBDD.Where(u => u.IdPhase == competition.Regles.ListePhases[i].Id).FirstOrDefault();
                    // When the phase has no stored records, the season record is returned
                    // unchanged in place of a merged one.
                    if (recordActuel != null)
                    {
                        // The merge is applied to the object read from the base, so the returned
                        // entry for this phase is the stored record updated with the season bests.
                        recordActuel.MergerLesRecords(recordsSaison, prendreEnCompte_Match2TourComme2Matchs: false);
                        liste.Add(recordActuel);
                    }
                    else
                    {
                        // In this branch the same RecordsCompetition instance sits in both liste
                        // and recordsSaisonActuelle, so changing one list's entry for this phase
                        // also changes the other.
                        liste.Add(recordsSaison);
                    }
                }
            }
            catch (Exception _e)
            {
                // The exception is logged and the phases processed so far are returned; the caller
                // gets no sign that the list may be incomplete.
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return liste;
        }

        /// <summary>
        /// Single-phase variant. It reads the stored records of id_phase, merges in the season
        /// records the caller already computed, and returns the stored object updated in place.
        /// </summary>
        public static RecordsCompetition RechercherLesRecordsDeLaCompetitionSurUnMatch(int id_competition, int id_phase, RecordsCompetition recordsSaisonEnCours, byte[] recordsAPrendre = null)
        {
            // Called outside the try, but the callee catches its own exceptions. It returns the
            // RecordsCompetition it had filled so far, which is empty if the query itself failed,
            // so a failed read leaves only season data after the merge.
            var recordsTotaux = RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase(id_competition, id_phase, recordsAPrendre);
            try
            {
                // If the merge throws, the stored records are still returned, but without the
                // season values that had not yet been merged.
                recordsTotaux.MergerLesRecords(recordsSaisonEnCours, prendreEnCompte_Match2TourComme2Matchs:false);
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return recordsTotaux;
        }

        /// <summary>
        /// Builds records from season statistics only; no stored record is read. It returns one
        /// RecordsCompetition per distinct (IdCompetition, IdPhase) pair found among the
        /// best-statistic rows, in the order each pair first appears.
        /// </summary>
        public static List<RecordsCompetition> RechercherLesRecordsDeLaCompetitionSurUnMatchDeLaSaison(int id_competition, int id_phase, List<TupleStatsAndDatePlayer> _statistiques = null, byte[] recordsAPrendre = null)
        {
            List<RecordsCompetition> liste = new List<RecordsCompetition>();
            try
            {
                // When _statistiques is given, it is used without the Championnat_Etranger filter
                // that the query path applies. The caller must already have removed those rows if
                // they should not count.
                List<StatistiquesRecordJoueur> statistiques = RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch(id_competition, id_phase, _statistiques, recordsAPrendre);
                for (int i = 0; i < statistiques.Count; i++)
                {
                    // Linear search for an existing entry with the same competition and phase. For
                    // example, rows for (5, 1), (5, 2), (5, 1) create entries for (5, 1) and (5,
                    // 2), and the third row updates the first entry.
                    int index = liste.FindIndex(u => u.IdCompetition == statistiques[i].IdCompetition && u.IdPhase == statistiques[i].IdPhase);
                    if (index == -1)
                    {
                        RecordsCompetition recordCompetition = new RecordsCompetition(statistiques[i].IdCompetition, statistiques[i].IdPhase);
                        recordCompetition.UpdateUnRecord(statistiques[i], prendreEnCompte_Match2TourComme2Matchs: false);
                        liste.Add(recordCompetition);
                    }
                    else
                    {
                        liste[index].UpdateUnRecord(statistiques[i], prendreEnCompte_Match2TourComme2Matchs: false);
                    }
                }
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return liste;
        }

        /// <summary>
        /// Reads the stored records of one competition phase and folds each row into a single
        /// RecordsCompetition through UpdateUnRecord.
        /// </summary>
        private static RecordsCompetition RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase(int id_competition, int id_phase, byte[] recordsAPrendre = null)
        {
            // Created before the try, so a non-null object is returned even when the query fails.
            // It is then empty or holds only the rows folded before the failure.
            RecordsCompetition recordsTotaux = new RecordsCompetition(id_competition, id_phase);
            try
            {
                List<StatistiquesRecordJoueur> statistiques = LibDAO.Statistiques.Records_Competitions_DAO.RechercherTousLesRecordsDUneCompetitionSurUnMatch(id_competition, id_phase, recordsAPrendre);
                for (int i = 0; i < statistiques.Count; i++)
                {
                    recordsTotaux.UpdateUnRecord(statistiques[i], prendreEnCompte_Match2TourComme2Matchs: false);
                }
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return recordsTotaux;
        }

        /// <summary>
        /// All-phase counterpart of the private reader. One query covers the whole competition and
        /// is split by IdPhase into one RecordsCompetition per phase that has stored rows. Phases
        /// without stored rows get no entry, and the list is empty if the query fails.
        /// </summary>
        public static List<RecordsCompetition> RechercherLesRecordsDeLaCompetitionSurUnMatchEnBase(int id_competition, byte[] recordsAPrendre = null)
        {
            List<RecordsCompetition> recordsTotaux = new List<RecordsCompetition>();
            try
            {
                // GroupBy keeps the order in which each IdPhase first appears in the query result,
                // and that becomes the order of the returned list.
                var recordsEnBaseParPhases = LibDAO.Statistiques.Records_Competitions_DAO.RechercherTousLesRecordsDUneCompetitionSurUnMatch(id_competition, recordsAPrendre)
                    .GroupBy(u => u.IdPhase)
                    .Select(u => new { Phase = u.Key, Liste = u.ToList()}).ToList();
                for (int i = 0; i < recordsEnBaseParPhases.Count; i++)
                {
                    // Each phase group becomes its own record object, keyed with the group's
                    // IdPhase, so records of different phases are never mixed.
                    RecordsCompetition oLesRecordsBDD = new RecordsCompetition(id_competition, recordsEnBaseParPhases[i].Phase);
                    for (int j = 0; j < recordsEnBaseParPhases[i].Liste.Count; j++)
                    {
                        oLesRecordsBDD.UpdateUnRecord(recordsEnBaseParPhases[i].Liste[j], prendreEnCompte_Match2TourComme2Matchs: false);
                    }

                    recordsTotaux.Add(oLesRecordsBDD);
                }                
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return recordsTotaux;
        }

        /// <summary>
        ///  Afin de reduire les appels à la BDD, je peux appeler la méthode directement avec la liste des statistiques. 
        ///  Sinon, la méthode la rechercher elle même...
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="_statistiques"></param>
        /// <returns></returns>
        public static List<StatistiquesRecordJoueur> RechercherLesMeilleuresStatistiquesDUneCompetitionSurUnMatch(int id_competition, int id_phase, List<TupleStatsAndDatePlayer> _statistiques = null, byte[] recordsAPrendre = null)
        {
            /*
             *  16 types de stats à rechercher, à mettre dans une liste record_competiton
             *  
            */
            List<StatistiquesRecordJoueur> liste = new List<StatistiquesRecordJoueur>();
            try
            {
                // Statistics are loaded here only when none are passed in, and only this path
                // drops rows whose TypeCompetition is Championnat_Etranger. Passing a list in lets
                // a caller reuse one query for several calls.
                if (_statistiques == null)
                {
                    _statistiques = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDeLaCompetition(id_competition, id_phase)
                        .Where(u => u.Item1.TypeCompetition != (byte)TypeDeLaCompetition.Championnat_Etranger).ToList();
                }

                // Shared by every record type. Each block assigns it before reading it, so no
                // value carries over from one type to the next.
                int maximum = 0;

                // Records are found per (IdCompetition, IdPhase) group. The same player can hold a
                // record in several phases, and a list covering several competitions yields
                // separate bests for each.
                var stats = _statistiques
                    .GroupBy(u => new { IdCompetition = u.Item1.IdCompetition, IdPhase = u.Item1.IdPhase })
                    .Select(u => new { IdCompetition = u.Key.IdCompetition, IdPhase = u.Key.IdPhase, Liste = u.ToList()}).ToList();             

                // Groups are processed in the order they first appear in _statistiques, and all
                // selected types are appended for one group before the next group starts.
                for (int i = 0; i < stats.Count; i++)
                {
                    List<TupleStatsAndDatePlayer> statsCompetition = stats[i].Liste;

                    if (statsCompetition.Count > 0)
                    {
                        /*
                         *  TEMPS DE JEU
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_EnMinutes))
                        {
                            // Every block below follows one pattern. A type is skipped when
                            // recordsAPrendre is non-null and lacks it. Otherwise the group
                            // maximum is taken, and nothing is emitted when that maximum is zero
                            // or less. For playing time, both the maximum and the tie test use the
                            // raw TempsDeJeu value.
                            maximum = statsCompetition.Max(u => u.Item1.TempsDeJeu);
                            if (maximum > 0)
                            {
                                // Tracks the players already emitted for this type, so a player
                                // who reached the maximum in several rows is recorded once.
                                List<int> listePlayer = new List<int>();                                
                                // All rows equal to the maximum, in ascending Item2 order. The
                                // first row kept for a player is therefore the one with the
                                // smallest Item2.
                                var listeMax = statsCompetition.Where(u => u.Item1.TempsDeJeu == maximum).OrderBy(u => u.Item2).ToList();
                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        // The stored value is TempsDeJeu / 1000 in integer
                                        // division, which truncates. Rows with 1500 and 1999 both
                                        // give 1, but only the 1999 row can be the maximum,
                                        // because the comparison above uses the raw value.
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_EnMinutes, listeMax[j].Item1.TempsDeJeu / 1000));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        /*
                         *  POINTS
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_Points))
                        {
                            // Worked case: a maximum of 30 reached by player 7 in two rows and by
                            // player 9 in one gives two entries, both with value 30. Player 7 is
                            // recorded with the row that has the smaller Item2, and player 9 with
                            // his single row.
                            maximum = statsCompetition.Max(u => u.Item1.Points);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.Points == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_Points, listeMax[j].Item1.Points));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        /*
                         *  TIRS TENTES
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_TirsTentes))
                        {
                            // The blocks down to LfReussis repeat the points block. Only the
                            // property read and the ERecords value passed to
                            // StatistiquesRecordJoueur change, so ties and zero maxima are handled
                            // the same way.
                            maximum = statsCompetition.Max(u => u.Item1.TirsTentes);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.TirsTentes == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_TirsTentes, listeMax[j].Item1.TirsTentes));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);
                                    }
                                }
                            }
                        }

                        /*
                         *  TIRS REUSSIS
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_TirsReussis))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.TirsReussis);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.TirsReussis == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_TirsReussis, listeMax[j].Item1.TirsReussis));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  3PTS TENTES
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_TroisPointsTentes))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.TroisPtsTente);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.TroisPtsTente == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_TroisPointsTentes, listeMax[j].Item1.TroisPtsTente));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  3PTS REUSSIS
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_TroisPointsReussis))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.TroisPtsReussi);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.TroisPtsReussi == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_TroisPointsReussis, listeMax[j].Item1.TroisPtsReussi));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  LF TENTES
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_LancersFrancsTentes))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.LfTentes);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.LfTentes == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_LancersFrancsTentes, listeMax[j].Item1.LfTentes));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  LF REUSSIS
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_LancersFrancsReussis))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.LfReussis);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.LfReussis == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_LancersFrancsReussis, listeMax[j].Item1.LfReussis));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  REBONDS
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_Rebonds))
                        {
                            // The maximum is taken over RebondsDef + RebondsOff, so a row with 8 +
                            // 4 = 12 beats a row with 11 + 0 = 11 even though the second has more
                            // RebondsDef. The stored value is the same sum.
                            maximum = statsCompetition.Max(u => u.Item1.RebondsDef + u.Item1.RebondsOff);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.RebondsDef + u.Item1.RebondsOff == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_Rebonds, listeMax[j].Item1.RebondsDef + listeMax[j].Item1.RebondsOff));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  REBONDS OFFENSIFS
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_RebondsOffensifs))
                        {
                            // RebondsOff and RebondsDef are also judged on their own, so one row
                            // can hold the combined record and a split record at the same time.
                            maximum = statsCompetition.Max(u => u.Item1.RebondsOff);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.RebondsOff == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_RebondsOffensifs, listeMax[j].Item1.RebondsOff));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  REBONDS DEFENSIFS
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_RebondsDefensifs))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.RebondsDef);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.RebondsDef == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_RebondsDefensifs, listeMax[j].Item1.RebondsDef));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  CONTRES
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_Contres))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.Contres);                            
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.Contres == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_Contres, listeMax[j].Item1.Contres));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  PASSES DECISIVES
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_PassesDecisives))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.PassesDecisives);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.PassesDecisives == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_PassesDecisives, listeMax[j].Item1.PassesDecisives));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  INTERCEPTIONS
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_Interceptions))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.Interceptions);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.Interceptions == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_Interceptions, listeMax[j].Item1.Interceptions));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  BALLES PERDUES
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_BallesPerdues))
                        {
                            maximum = statsCompetition.Max(u => u.Item1.BallesPerdues);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.BallesPerdues == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_BallesPerdues, listeMax[j].Item1.BallesPerdues));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }

                        /*
                         *  EVALUATION
                         */
                        if (recordsAPrendre == null || recordsAPrendre.Contains((byte)ERecords.Records_Evaluation))
                        {
                            // Because of the greater-than-zero test, a group whose best Evaluation
                            // is zero or negative yields no Evaluation record at all.
                            maximum = statsCompetition.Max(u => u.Item1.Evaluation);
                            if (maximum > 0)
                            {
                                List<int> listePlayer = new List<int>();
                                var listeMax = statsCompetition.Where(u => u.Item1.Evaluation == maximum).OrderBy(u => u.Item2).ToList();

                                for (int j = 0; j < listeMax.Count; j++)
                                {
                                    if (!listePlayer.Contains(listeMax[j].Item1.IdJoueur))
                                    {
                                        liste.Add(new StatistiquesRecordJoueur(listeMax[j].Item1, listeMax[j].Item2, listeMax[j].Item3, (byte)ERecords.Records_Evaluation, listeMax[j].Item1.Evaluation));
                                        listePlayer.Add(listeMax[j].Item1.IdJoueur);                                        
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            // On an exception, the records gathered before it are returned. Groups and types are
            // handled in order, so the ones after the failure are simply absent.
            return liste;
        }

        #endregion

        #region METHODES DE L'ARCHIVAGE

        /// <summary>
        ///  Je sauvegarde les records de tous les joueurs ayants participé à toutes les compétitions de la saison en cours.
        /// </summary>
        /// <param name="idCompetition"></param>
        /// <param name="liste"></param>
        /// <param name="recordCompetitionEnBase"></param>
        public static void ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours(int idCompetition, List<TupleStatsAndDatePlayer> liste, List<StatistiquesRecordJoueur> recordCompetitionEnBase)
        {
            // Archive path. Season records are computed from liste alone, and each (competition,
            // phase) result is compared with the matching rows of recordCompetitionEnBase. Only
            // records that beat or tie the stored ones are written.
            try
            {                
                // Only archives_competition.Id is used afterwards. If this lookup yields null,
                // reading Id throws, the catch logs it and nothing is archived.
                LibMETIER.Competitions.Competition archives_competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(idCompetition);

                /// en fait, je recherche les records avec les stats savegardées en paramètre : c'est à dire les stats de la saison en cours SANS les stats archivées de cette saison.
                // Autrement, je garderais ce qu'il y a en base.
                List<RecordsCompetition> recordsSurLaSaison = RechercherLesRecordsDeLaCompetitionSurUnMatchDeLaSaison(archives_competition.Id, (int)EPhasesCompetition.Toutes, liste);
                // recordsSurLaSaison has one entry per (competition, phase) pair present in liste.
                // Pairs are handled one at a time, and each pair writes to the base before the
                // next one is compared.
                for (int i = 0; i < recordsSurLaSaison.Count; i++)
                {
                    // Only stored records of the same competition and phase are compared, so a
                    // phase is never judged against another phase's records.
                    var recordCompetitionPhaseEnBase = recordCompetitionEnBase.Where(u => u.IdCompetition == recordsSurLaSaison[i].IdCompetition && u.IdPhase == recordsSurLaSaison[i].IdPhase).ToList();
                    ComparerEtInsererLesNouveauxRecords(recordsSurLaSaison[i], recordCompetitionPhaseEnBase);
                }
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        ///  Une fois les records de la Saison archivées, nous pouvons les comparer à ce qu'il y a en base.
        ///  Nous pourrons déterminer si les records des archives en base sont les records "officiels".
        /// </summary>
        /// <param name="nouveauxRecords"></param>
        /// <param name="ancienRecords"></param>
        private static void ComparerEtInsererLesNouveauxRecords(RecordsCompetition nouveauxRecords, List<StatistiquesRecordJoueur> ancienRecords)
        {
            try
            {
                StatistiquesRecordJoueur record = null;
                #region Nouveau Record

                // A null input does nothing, not even the final persist call.
                if (nouveauxRecords != null)
                {
                    // Sixteen lists, one per record type, gathered so they can be filtered in one
                    // loop and then passed together to PersisterRecords.
                    List<List<StatistiquesRecordJoueur>> recordsAInserer = new List<List<StatistiquesRecordJoueur>>()
                    {
                        nouveauxRecords.Record3ptsReussis,
                        nouveauxRecords.Record3ptsTentes,
                        nouveauxRecords.RecordBallesPerdues,
                        nouveauxRecords.RecordContres,
                        nouveauxRecords.RecordEvaluation,
                        nouveauxRecords.RecordInterceptions,
                        nouveauxRecords.RecordLfReussis,
                        nouveauxRecords.RecordLfTentes,
                        nouveauxRecords.RecordTempsDeJeu,
                        nouveauxRecords.RecordPassesDecisives,
                        nouveauxRecords.RecordPoints,
                        nouveauxRecords.RecordRebonds,
                        nouveauxRecords.RecordRebondsDefensifs,
                        nouveauxRecords.RecordRebondsOffensifs,
                        nouveauxRecords.RecordTirsReussis,
                        nouveauxRecords.RecordTirsTentes
                    };
                    /*
                     *  Pour chaque liste d'un type de record de la saison en cours, je comparais les records de la saison en cours avec les records archivés.
                     *  Si c'est un record, je le mets à jour.
                     *  Sinon, je jette.
                     */
                    for (int i = 0; i < recordsAInserer.Count; i++)
                    {
                        // Null or empty lists are skipped. The first entry stands for the whole
                        // list: its TypeRecord selects the stored rows, and its Valeur is compared
                        // with them.
                        if (recordsAInserer[i] != null && recordsAInserer[i].Count > 0)
                        {
                            // The highest stored Valeur of the same type. The caller passes rows
                            // of a single competition and phase, so this row's IdCompetition and
                            // IdPhase identify what SupprimerRecords deletes.
                            record = ancienRecords
                                .Where(u => u.TypeRecord == recordsAInserer[i][0].TypeRecord)
                                .OrderByDescending(u => u.Valeur)
                                .FirstOrDefault();
                            // When no stored record of this type exists, every season entry is
                            // kept and inserted.
                            if (record != null)
                            {
                                // Three outcomes, shown with a stored points record of 40 held by
                                // player 3. A season value of 38 empties the list, so nothing is
                                // written. A value of 42 deletes the stored rows of that type for
                                // the phase, and the 42 entries are inserted. A value of 40 by
                                // players 3 and 8 removes player 3, who already holds the record,
                                // and inserts only player 8.
                                if (record.Valeur > recordsAInserer[i][0].Valeur)
                                {
                                    // Si le record des archives est supérieur au nouveaux record, je jette.
                                    recordsAInserer[i].Clear();
                                }
                                else if (record.Valeur < recordsAInserer[i][0].Valeur)
                                {
                                    // je dois mettre à jour la base de donnée et le supprimer les records des archives.
                                    LibDAO.Statistiques.Records_Competitions_DAO.SupprimerRecords(record.IdCompetition, record.IdPhase, record.TypeRecord);
                                }
                                else
                                {
                                    // Il y a un ou plusieurs cas d'égalité dans les records. Je supprime uniquement la liste des records existants.
                                    recordsAInserer[i].RemoveAll(u => ancienRecords.Where(v => v.TypeRecord == recordsAInserer[i][0].TypeRecord && u.IdJoueur == v.IdJoueur).Count() > 0);
                                }
                            }
                        }
                    }
                    // One call for all sixteen lists, emptied ones included. Deletions were
                    // already sent inside the loop, so if this call throws, the catch logs the
                    // error after the beaten stored records have been removed.
                    LibDAO.Statistiques.Records_Competitions_DAO.PersisterRecords(recordsAInserer);
                }
                #endregion
            }
            catch (Exception _e)
            {
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #region GETTER SAISON

        /// <summary>
        /// Je recherche les records d'une compétiton sur un match parmis les statistiques archivées.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        /// <param name="nb_matchs"></param>
        /// <param name="type_record"></param>
        /// <param name="total_or_average"></param>
        /// <returns></returns>
        public static List<StatistiquesArchivesJoueur> RechercherLesRecordsDeLaCompetitionSurUnePhase(int id_competition, int id_phase, int nb_matchs, byte type_record, byte total_or_average)
        {
            // Passes the arguments straight to Records_Competitions_DAO. There is no try/catch
            // here, so any exception from that call is not logged by this class.
            return LibDAO.Statistiques.Records_Competitions_DAO.RechercherLesRecordsDeLaCompetitionSurUnePhase(id_competition, id_phase, nb_matchs, type_record, total_or_average);
        }

        /// <summary>
        ///  Je recherche les totaux des statistiques sur une compétition précisé.
        ///  Je surcharge cette méthode si jamais nous n'avons pas en paramètre la liste des statistiques.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="_statistiquesSaisonEnCours"></param>
        /// <param name="nb_joueurs_par_categorie"></param>
        /// <returns></returns>
        public static List<LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition> RechercherLesTotauxDUneCompetition(int id_competition, List<TupleStatsAndDatePlayer> _statistiquesSaisonEnCours = null, int nb_joueurs_par_categorie = 10)
        {
            // Builds leaderboards of cumulative totals. Archived per-player rows and
            // current-season rows are summed per player, sorted in descending order and cut to
            // nb_joueurs_par_categorie per statistic. This is done first for each (competition,
            // phase) and then for each competition over all phases. A limit of 0 gives empty
            // rankings.
            List<LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition> liste = new List<LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition>();
            try
            {
                // Season rows are loaded only when none are given. A given list is used as is,
                // without the IdCompetition > 0 and Championnat_Etranger filters applied here.
                if (_statistiquesSaisonEnCours == null)
                {
                    // Here the all-phases value is cast to byte, whereas the record search passes
                    // it as int to the same DAO method.
                    _statistiquesSaisonEnCours = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDeLaCompetition(id_competition, (byte)EPhasesCompetition.Toutes)
                        .Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)TypeDeLaCompetition.Championnat_Etranger).ToList();
                }
                // Archived rows get the same TypeCompetition filter, so both sources exclude
                // Championnat_Etranger when they are loaded here.
                List<StatistiquesArchivesJoueur> archives = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDeLaCompetition(id_competition).Where(u => u.TypeCompetition != (byte)TypeDeLaCompetition.Championnat_Etranger).ToList();                
                // Season rows are grouped by player, competition, phase and competition type,
                // giving each player one summary per phase to add to the archived rows.
                var playersSurLaSaisonGroup = _statistiquesSaisonEnCours
                    .GroupBy(u => new { idJoueur = u.Item1.IdJoueur, idCompetition = u.Item1.IdCompetition, idPhase = u.Item1.IdPhase, typeCompetition = u.Item1.TypeCompetition })
                    .Select(u => new { Cle = u.Key, Liste = u.ToList() }).ToList();
                for (int j = 0; j < playersSurLaSaisonGroup.Count; j++)
                {
                    // Built from the group key, then filled by AjouterStatistiques with each row
                    // of the group and its Item2.
                    StatistiquesArchivesJoueur stats = new StatistiquesArchivesJoueur(playersSurLaSaisonGroup[j].Cle.idJoueur, 0, playersSurLaSaisonGroup[j].Cle.idCompetition, playersSurLaSaisonGroup[j].Cle.typeCompetition, playersSurLaSaisonGroup[j].Cle.idPhase);
                    for (int k = 0; k < playersSurLaSaisonGroup[j].Liste.Count; k++)
                    {
                        stats.AjouterStatistiques(playersSurLaSaisonGroup[j].Liste[k].Item1, playersSurLaSaisonGroup[j].Liste[k].Item2);
                    }
                    // Appended after the archived rows, so in the groupings below a player's
                    // season summary follows his archived rows and is summed with them.
                    archives.Add(stats);
                }                

                // Per-phase pass: each (IdCompetition, IdPhase) group yields one
                // TotauxStatistiquesCompetition.
                var statsCompetition = archives.GroupBy(u => new { idCompetition = u.IdCompetition, idPhase = u.IdPhase }).Select(u => new { idCompetition = u.Key.idCompetition, idPhase = u.Key.idPhase, Liste = u.ToList() }).ToList();
                for (int i = 0; i < statsCompetition.Count; i++)
                {
                    // pour chaque compétition, j'ai un total differents.
                    LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition totaux = new LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition(statsCompetition[i].idCompetition, statsCompetition[i].idPhase, true);
                    // Rows are grouped by player within the phase, so an archived row and a season
                    // summary of the same player are added together.
                    var liste_joueurs_archives = statsCompetition[i].Liste.GroupBy(u => u.IdJoueur).Select(u => new { IdJoueur = u.Key, Liste = u.Select(v => v).ToList() }).ToList();
                    // Every statistic follows one pattern: sum the property per player, sort
                    // descending by that sum, and keep the first nb_joueurs_par_categorie.
                    // OrderByDescending is stable, so equal sums keep the player order of the
                    // grouping. With a limit of 3 and sums 50, 40, 40, 40, the player with 50 and
                    // the first two players with 40 are kept.
                    totaux.NbTirsTentes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbTirsReussis = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbRebondsOffensifs = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsOffensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbRebondsDefensifs = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsDefensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // NbRebonds sums RebondsPeriodes directly rather than adding
                    // RebondsOffensifsPeriode and RebondsDefensifsPeriode.
                    totaux.NbRebonds = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsPeriodes))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbPoints = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PointsTotalPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbPasses = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PassesDecisivesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // SecondesPeriode is summed unchanged; no division is applied here, unlike the
                    // TempsDeJeu record.
                    totaux.NbSecondes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.SecondesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbLfTentes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbInterceptions = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.InterceptionsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbLfReussis = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbContres = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.ContresPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.Nb3ptsTentes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.Nb3ptsReussis = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbBallesPerdues = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.BallesPerduesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbFautes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbFautesProvoquees = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesProvoqueesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();                    
                    // On classe aussi les joueurs en fonction de leur nombre de matchs joués sur cette compétition.
                    totaux.MatchsJoues = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.NbMatchsJoues))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // Per-phase totals come first in the returned list.
                    liste.Add(totaux);
                }
                //on doit faire idem mais pour toutes les phases d'une compétition.

                var statsCompetitions = archives.GroupBy(u => new { idCompetition = u.IdCompetition}).Select(u => new { idCompetition = u.Key.idCompetition, idPhase = (int)EPhasesCompetition.Toutes, Liste = u.ToList() }).ToList();
                // All-phase pass: the same rows are regrouped by competition alone and labelled
                // with EPhasesCompetition.Toutes as phase. A player's totals from every phase,
                // archived and current, are added into one ranking.
                for (int i = 0; i < statsCompetitions.Count; i++)
                {
                    // pour chaque compétition, j'ai un total differents.
                    LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition totaux = new LibMETIER.Statistiques.Totaux.TotauxStatistiquesCompetition(statsCompetitions[i].idCompetition, statsCompetitions[i].idPhase, true);
                    // A player who appears in several phases now has all those rows in one group,
                    // so 120 points in one phase and 80 in another rank as 200.
                    var liste_joueurs_archives = statsCompetitions[i].Liste.GroupBy(u => u.IdJoueur).Select(u => new { IdJoueur = u.Key, Liste = u.Select(v => v).ToList() }).ToList();
                    // Same sum, sort and cut as the per-phase pass, applied to the wider groups.
                    totaux.NbTirsTentes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbTirsReussis = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbRebondsOffensifs = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsOffensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbRebondsDefensifs = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsDefensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbRebonds = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.RebondsPeriodes))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbPoints = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PointsTotalPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbPasses = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.PassesDecisivesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbSecondes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.SecondesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbLfTentes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbInterceptions = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.InterceptionsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbLfReussis = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.LFReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbContres = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.ContresPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.Nb3ptsTentes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.Nb3ptsReussis = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.TirsA3ptsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbBallesPerdues = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.BallesPerduesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbFautes = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbFautesProvoquees = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.FautesProvoqueesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // On classe aussi les joueurs en fonction de leur nombre de matchs joués sur cette compétition.
                    totaux.MatchsJoues = liste_joueurs_archives.Select(u => new LibMETIER.Statistiques.TupleStatJoueur(u.IdJoueur, u.Liste.Sum(v => v.NbMatchsJoues))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // All-phase totals are appended after every per-phase total; callers can tell
                    // the two kinds apart only by IdPhase.
                    liste.Add(totaux);
                }
            }
            catch (Exception _e)
            {
                // If anything fails, the totals built so far are returned. A failure during the
                // first pass leaves out all the all-phase totals.
                Monitoring.Exception(_e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return liste;
        }

        #endregion
    }
}
