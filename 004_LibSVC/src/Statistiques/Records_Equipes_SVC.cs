/*
 * Finds a team's best single-game player performances in each competition and phase, merges them
 * with the records already stored, archives the ones that are new or beaten, and builds per-player
 * total rankings. The private season scan turns raw player stat lines into a flat list of record
 * entries, one per category and per distinct player tied at the maximum. The public methods fold
 * that list into one RecordsEquipe per (IdCompetition, IdPhase) pair. The absolute variants merge
 * season buckets into stored ones, and archiving compares both sides before deleting or persisting
 * through Records_Equipes_DAO. Most methods log exceptions through Monitoring.Exception and return
 * what they had built.
 */
using System;
using System.Linq;
using LibMETIER.Statistiques;
using LibMETIER.Matchs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques.Records;
using LibMETIER.Statistiques.Totaux;
using LibDAO.Statistiques;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;

namespace LibSVC.Statistiques
{
    /// Classe des services de gestion de l'entité Records_Equipes
    // ---------------------------------------------------------------
    public class Records_Equipes_SVC
    {
        /// Name of the class
        private const string nomClasse = "Records_Equipes_SVC";
        /// <summary>Méthode qui recherche les records sur un match d'une équipe depuis les statistiques de la saison</summary>
        /// <param name="equipe">L'équipe que l'on souhaite traiter.</param>
        public static List<RecordsEquipe> RechercherLesRecordsDeLEquipeSurUnMatchSurLaSaisonEnCours(Equipe equipe, List<TupleStatsAndDatePlayer> statsSaisonEnCours = null, byte[] recordsAPrendre = null)
        {
            // Result list holding at most one RecordsEquipe per (IdCompetition, IdPhase) pair. It
            // stays empty when the search finds nothing, and after an exception it is returned as
            // filled so far, so callers never receive null from this method.
            List<RecordsEquipe> Liste = new List<RecordsEquipe>();
            try
            {
                // With statsSaisonEnCours null, the private search loads the team's stats itself;
                // with recordsAPrendre null, every category is searched. That search has no
                // handler of its own, so a failure in the load or the scan is caught below.
                List<StatistiquesRecordJoueur> statistiques = RechercherLesRecordsDeLEquipeSurUnMatchDeLaSaison(equipe.IdEquipe, statsSaisonEnCours, recordsAPrendre);

                // The flat list holds one entry per category and per distinct tied player, so many
                // entries share the same competition and phase and must be folded together here.
                for (int i = 0; i < statistiques.Count; i++)
                {
                    // Linear search on the pair of ids; -1 means this competition and phase has no
                    // bucket yet.
                    int indexRecord = Liste.FindIndex(u => u.IdCompetition == statistiques[i].IdCompetition && u.IdPhase == statistiques[i].IdPhase);
                    if (indexRecord == -1)
                    {
                        // The first entry met for a pair seeds its bucket. For example, entries
                        // for (competition 12, phase 1), (12, 2) and (12, 1) give two buckets, and
                        // the third entry goes into the first bucket.
                        RecordsEquipe nouveau = new RecordsEquipe(statistiques[i]);
                        Liste.Add(nouveau);
                    }
                    else
                    {
                        // Later entries for an existing pair are handed to that bucket through
                        // UpdateUnRecord instead of creating a second bucket for the same pair.
                        Liste[indexRecord].UpdateUnRecord(statistiques[i]);
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            // Buckets appear in the order in which each pair first shows up in the flat list,
            // which follows the grouping order of the season scan.
            return Liste;
        }
        /// <summary>Méthode qui recherche les records sur un match d'une équipe depuis les statistiques de la saison et en base de donnée</summary>
        /// <param name="equipe">L'équipe que l'on souhaite traiter.</param>
        public static List<RecordsEquipe> RechercherLesRecordsDeLEquipeSurUnMatchAbsolu(Equipe equipe, List<RecordsEquipe> recordsSaisonEnCours, byte[] recordsAPrendre = null)
        {
            // Stored records are loaded before the try. The loading method catches its own
            // exceptions and then returns an empty or partial list. The season buckets are merged
            // into this list, which becomes the result.
            List<RecordsEquipe> recordsEnBase = RechercherLesRecordsDeLEquipeSurUnMatchEnBase(equipe.IdEquipe, recordsAPrendre);
            try
            {
                // recordsSaisonEnCours arrives already folded, for example from
                // RechercherLesRecordsDeLEquipeSurUnMatchSurLaSaisonEnCours, so this overload does
                // no season read of its own.
                for (int i = 0; i < recordsSaisonEnCours.Count; i++)
                {
                    // Matching uses the same (IdCompetition, IdPhase) key as the folding, so a
                    // stored bucket and a season bucket meet at most once per pair.
                    int indexRecord = recordsEnBase.FindIndex(u => u.IdCompetition == recordsSaisonEnCours[i].IdCompetition && u.IdPhase == recordsSaisonEnCours[i].IdPhase);
                    if (indexRecord == -1)
                    {
                        // A pair seen only in the season data is appended as it is, after all
                        // stored pairs.
                        recordsEnBase.Add(recordsSaisonEnCours[i]);
                    }
                    else
                    {
                        // A pair present on both sides is combined by the stored bucket's
                        // MergerLesRecords, with the season bucket as its argument; the season
                        // bucket itself is not added.
                        recordsEnBase[indexRecord].MergerLesRecords(recordsSaisonEnCours[i]);
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            // If an exception stops the merge, the list is returned with the pairs processed up to
            // that point.
            return recordsEnBase;
        }
        /// <summary>Méthode qui recherche les records sur un match d'une équipe depuis les statistiques de la saison et en base de donnée</summary>
        /// <param name="equipe">L'équipe que l'on souhaite traiter.</param>
        public static List<RecordsEquipe> RechercherLesRecordsDeLEquipeSurUnMatchAbsolu(Equipe equipe, List<TupleStatsAndDatePlayer> _statistiquesSaisonEnCours, byte[] recordsAPrendre = null)
        {
            // Same merge as the overload taking folded season records, except that the season
            // buckets are computed here from raw stat lines.
            List<RecordsEquipe> recordsEnBase = RechercherLesRecordsDeLEquipeSurUnMatchEnBase(equipe.IdEquipe, recordsAPrendre);
            // A null _statistiquesSaisonEnCours makes the season search load the team's stats. The
            // same recordsAPrendre filter is given to both sides, so the stored and season buckets
            // cover the same categories.
            List<RecordsEquipe> recordsSaisonEnCours = RechercherLesRecordsDeLEquipeSurUnMatchSurLaSaisonEnCours(equipe, _statistiquesSaisonEnCours, recordsAPrendre);
            try
            {
                // From here the steps mirror the other overload: unmatched season pairs are
                // appended and matched ones are merged into the stored bucket.
                for (int i = 0; i < recordsSaisonEnCours.Count; i++)
                {
                    int indexRecord = recordsEnBase.FindIndex(u => u.IdCompetition == recordsSaisonEnCours[i].IdCompetition && u.IdPhase == recordsSaisonEnCours[i].IdPhase);
                    if (indexRecord == -1)
                    {
                        recordsEnBase.Add(recordsSaisonEnCours[i]);
                    }
                    else
                    {
                        recordsEnBase[indexRecord].MergerLesRecords(recordsSaisonEnCours[i]);
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            // The stored list, extended and merged, is the result; after an exception it holds
            // whatever was merged before it.
            return recordsEnBase;
        }
        /// <summary>Méthode qui recherche les records sur un match d'une équipe depuis les statistiques de la saison en cours</summary>
        /// <param name="id_equipe">id de l'équipe.</param>
        private static List<StatistiquesRecordJoueur> RechercherLesRecordsDeLEquipeSurUnMatchDeLaSaison(int id_equipe, List<TupleStatsAndDatePlayer> _statistiques = null, byte[] recordsAPrendre = null)
        {
            // Flat result with one StatistiquesRecordJoueur per category, per competition and
            // phase, and per distinct player holding that category's maximum. This method has no
            // try/catch, so any exception reaches the caller's handler.
            List <StatistiquesRecordJoueur> Liste = new List<StatistiquesRecordJoueur>();
            // Stat lines are read from the database only when the caller passes none; a
            // caller-supplied list is used without the filter below.
            if (_statistiques == null)
            {
                // Keeps only lines with a positive IdCompetition and a TypeCompetition other than
                // Publique.
                _statistiques = Statistiques_DAO.RechercherLesStatistiquesDeLEquipe(id_equipe).Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)TypeCompetition.Publique).ToList();
            }
            // Shared by all categories; each block reassigns it with its own maximum before
            // reading it, so no value leaks from one category into the next.
            int recordEquipe = 0;
            // Groups the stat lines by (IdCompetition, IdPhase) so that every record is computed
            // within one competition phase. Each tuple holds the competition id, the phase id and
            // the lines of that pair.
            List<Tuple<int, int, List<TupleStatsAndDatePlayer>>> queryCompetitionsSaison = _statistiques.GroupBy(u => new {u.Item1.IdCompetition, u.Item1.IdPhase}, (key, grp) => new { IdCompetition = key.IdCompetition, IdPhase = key.IdPhase, d = grp.ToList() }).Select(u => new Tuple<int,int, List<TupleStatsAndDatePlayer>>(u.IdCompetition, u.IdPhase, u.d)).ToList();
            // Every category below repeats the same steps on the group: take the maximum, skip the
            // category when that maximum is not positive, keep the lines equal to it in ascending
            // Item2 order, and add one entry per distinct player.
            for (int i = 0; i < queryCompetitionsSaison.Count; i++)
            {
                List<TupleStatsAndDatePlayer> statistiquesCompetition = queryCompetitionsSaison[i].Item3;
                // GroupBy yields no empty groups, so this test always passes here; it also
                // protects the Max calls below, which throw on an empty sequence.
                if (statistiquesCompetition.Count > 0)
                {
                    //Recherche des records en temps de jeu
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.TempsDeJeu))
                    {
                        // Maximum playing time over every line of this competition phase, compared
                        // on the raw TempsDeJeu value.
                        recordEquipe = statistiquesCompetition.Max(u => u.Item1.TempsDeJeu);
                        // A maximum of zero or less means nobody recorded this category in the
                        // phase, so no entry is made.
                        if (recordEquipe > 0)
                        {
                            // Player ids already credited in this category. A player who reached
                            // the maximum in several games gets only one entry.
                            List<int> joueursSansDoublons = new List<int>();
                            // All lines tied at the maximum, in ascending Item2 order, so the
                            // entry kept for a repeat holder is the one with the smallest Item2.
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => u.Item1.TempsDeJeu == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                // For example, lines for players 7, 9 and 7 tie at the maximum:
                                // player 7 is added from the first line, player 9 next, and the
                                // second line of player 7 is skipped, giving two entries.
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    // The stored value is TempsDeJeu divided by 1000 with integer
                                    // division, so 1845999 gives 1845, while the maximum and the
                                    // tie test above use the undivided value. The other categories
                                    // store the counted value unchanged.
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.TempsDeJeu, statistiques[j].Item1.TempsDeJeu / 1000));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en points
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.Points))
                    {
                        // Points are cast to int before taking the maximum, and the filter casts
                        // the same way, so the tie test and the stored value use the same int.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.Points);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            // Same tie rule as for playing time: every line whose points equal the
                            // maximum, smallest Item2 first.
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.Points == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    // Entry built from the stat line, both tuple items after it,
                                    // the Points record type and the points value; the same
                                    // constructor shape is used by every category.
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.Points, (int)statistiques[j].Item1.Points));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en tirs tentés
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.TirsTentes))
                    {
                        // From here on each category follows the pattern above, changing only the
                        // field read and the TypeDeStatistiquesRecords value stored; a change to
                        // one block usually has to be made in all sixteen.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.TirsTentes);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.TirsTentes == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.TirsTentes, (int)statistiques[j].Item1.TirsTentes));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en tirs réussis
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.TirsReussis))
                    {
                        // TirsReussis is searched independently of TirsTentes, so the holders of
                        // the two records can be different players from different games.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.TirsReussis);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.TirsReussis == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.TirsReussis, (int)statistiques[j].Item1.TirsReussis));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en 3 pts tentés
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.Tirs3ptsTentes))
                    {
                        // The TroisPtsTente field feeds the Tirs3ptsTentes record type; since the
                        // names differ, a change must update the Max, the Where and the stored
                        // value together.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.TroisPtsTente);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.TroisPtsTente == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.Tirs3ptsTentes, (int)statistiques[j].Item1.TroisPtsTente));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en 3 pts réussis
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.Tirs3ptsReussis))
                    {
                        // TroisPtsReussi maps to Tirs3ptsReussis the same way.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.TroisPtsReussi);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.TroisPtsReussi == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.Tirs3ptsReussis, (int)statistiques[j].Item1.TroisPtsReussi));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en LF tentés
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.LfTentes))
                    {
                        // Free-throw attempts use LfTentes under the LfTentes record type.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.LfTentes);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.LfTentes == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.LfTentes, (int)statistiques[j].Item1.LfTentes));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en LF réussis
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.LfReussis))
                    {
                        // LfReussis is compared independently of LfTentes, like the field-goal
                        // pair above.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.LfReussis);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.LfReussis == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.LfReussis, (int)statistiques[j].Item1.LfReussis));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en rebonds
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.Rebonds))
                    {
                        // The Rebonds category is derived: RebondsDef plus RebondsOff on the same
                        // line, so 6 defensive and 4 offensive give 10. The sum is cast to int
                        // after adding, and the same sum is recomputed in the filter and in the
                        // stored value.
                        recordEquipe = statistiquesCompetition.Max(u => (int)(u.Item1.RebondsDef + u.Item1.RebondsOff));
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            // Ties are detected on the combined sum, so a line with 7 and 3 ties
                            // with one with 6 and 4.
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)(u.Item1.RebondsDef + u.Item1.RebondsOff) == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.Rebonds, (int)(statistiques[j].Item1.RebondsDef + statistiques[j].Item1.RebondsOff)));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en rebonds offensifs
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.RebondsOffensifs))
                    {
                        // Offensive rebounds alone; one player can hold this record while another
                        // holds the combined one.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.RebondsOff);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.RebondsOff == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.RebondsOffensifs, (int)statistiques[j].Item1.RebondsOff));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Recherche des records en rebonds défensifs
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.RebondsDefensifs))
                    {
                        // Defensive rebounds alone, compared and stored like the offensive ones.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.RebondsDef);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.RebondsDef == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.RebondsDefensifs, (int)statistiques[j].Item1.RebondsDef));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Records en Contres
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.Contres))
                    {
                        // Blocks use the Contres field and record type.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.Contres);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.Contres == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.Contres, (int)statistiques[j].Item1.Contres));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Records en PasseDec
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.PassesDécisives))
                    {
                        // The PassesDecisives field is stored under the PassesDécisives record
                        // type, whose name carries an accented letter.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.PassesDecisives);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.PassesDecisives == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.PassesDécisives, (int)statistiques[j].Item1.PassesDecisives));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Records en Interceptions
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.Interceptions))
                    {
                        // Steals use the Interceptions field and record type.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.Interceptions);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.Interceptions == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.Interceptions, (int)statistiques[j].Item1.Interceptions));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Records en Balles perdues
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.BallesPerdues))
                    {
                        // BallesPerdues is ranked like the others, so the highest count in one
                        // game becomes the record.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.BallesPerdues);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.BallesPerdues == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.BallesPerdues, (int)statistiques[j].Item1.BallesPerdues));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                    //Records en Evaluation
                    if (recordsAPrendre == null || recordsAPrendre.Contains((byte)TypeDeStatistiquesRecords.Evaluation))
                    {
                        // Evaluation is the last of the sixteen categories, which must stay in
                        // step with the sixteen lists read back in
                        // ComparerEtInsererLesNouveauxRecords. A best Evaluation of zero or less
                        // gives no entry.
                        recordEquipe = statistiquesCompetition.Max(u => (int)u.Item1.Evaluation);
                        if (recordEquipe > 0)
                        {
                            List<int> joueursSansDoublons = new List<int>();
                            List<TupleStatsAndDatePlayer> statistiques = statistiquesCompetition.Where(u => (int)u.Item1.Evaluation == recordEquipe).OrderBy(u => u.Item2).ToList();
                            for (int j = 0; j < statistiques.Count; j++)
                            {
                                if (!joueursSansDoublons.Contains(statistiques[j].Item1.IdJoueur))
                                {
                                    Liste.Add(new StatistiquesRecordJoueur(statistiques[j].Item1, statistiques[j].Item2, statistiques[j].Item3, (byte)TypeDeStatistiquesRecords.Evaluation, (int)statistiques[j].Item1.Evaluation));
                                    joueursSansDoublons.Add(statistiques[j].Item1.IdJoueur);
                                }
                            }
                        }
                    }
                }
            }
            // Entries come out grouped by competition phase and, within a phase, by category in
            // the order above.
            return Liste;
        }
        /// <summary>Méthode qui recherche les records sur un match d'une équipe depuis la base de donnée</summary>
        /// <param name="id_equipe">id de l'équipe.</param>
        private static List<RecordsEquipe> RechercherLesRecordsDeLEquipeSurUnMatchEnBase(int id_equipe, byte[] recordsAPrendre = null)
        {
            // One RecordsEquipe per (IdCompetition, IdPhase) pair, built the same way as the
            // season buckets.
            List<RecordsEquipe> Liste = new List<RecordsEquipe>();
            try
            {
                // The DAO returns the stored record entries of the team for the requested
                // categories; recordsAPrendre, null included, is passed on unchanged.
                List<StatistiquesRecordJoueur> recordsConfondus = Records_Equipes_DAO.RechercherTousLesRecordsDUneEquipeSurUnMatch(id_equipe, recordsAPrendre);                
                for (int i = 0; i < recordsConfondus.Count; i++)
                {
                    // Same pairing key as the season folding, so stored and season buckets can be
                    // matched on it later.
                    int indexRecord = Liste.FindIndex(u => u.IdCompetition == recordsConfondus[i].IdCompetition && u.IdPhase == recordsConfondus[i].IdPhase);
                    if (indexRecord == -1)
                    {
                        // The first stored entry of a pair seeds its bucket.
                        RecordsEquipe nouveau = new RecordsEquipe(recordsConfondus[i]);
                        Liste.Add(nouveau);
                    }
                    else
                    {
                        // Further stored entries of the same pair go through UpdateUnRecord, as
                        // season entries do.
                        Liste[indexRecord].UpdateUnRecord(recordsConfondus[i]);
                    }
                }
            }
            catch(Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            // After an exception the list built so far is returned, so the absolute merges receive
            // an empty or partial list rather than null.
            return Liste;
        }
        /// <summary>
        /// Archives this season's records for one team: it recomputes them from the given stat
        /// lines, then compares each competition phase bucket with the stored entries passed in
        /// recordEquipeEnBase and writes the differences. The team is looked up only to call the
        /// season search, which reads its IdEquipe. Errors are logged and nothing is returned.
        /// </summary>
        public static void ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours(int idEquipe, List<TupleStatsAndDatePlayer> liste, List<StatistiquesRecordJoueur> recordEquipeEnBase)
        {
            try
            {
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(idEquipe);

                // recordsAPrendre is left null, so all sixteen categories are recomputed; a null
                // liste makes the season search load the team's stats itself.
                List<RecordsEquipe> recordsSurLaSaison = RechercherLesRecordsDeLEquipeSurUnMatchSurLaSaisonEnCours(equipe, liste);

                for (int i = 0; i < recordsSurLaSaison.Count; i++)
                {
                    // Only stored entries of the same competition and phase take part in the
                    // comparison; an empty selection leaves every category of the bucket to be
                    // persisted in full.
                    List<StatistiquesRecordJoueur> records = recordEquipeEnBase.Where(u => u.IdCompetition == recordsSurLaSaison[i].IdCompetition && u.IdPhase == recordsSurLaSaison[i].IdPhase).ToList();
                    // Each bucket is compared and persisted in its own call with its own handler,
                    // so a failure in one bucket is logged there and the loop moves on to the
                    // next.
                    ComparerEtInsererLesNouveauxRecords(recordsSurLaSaison[i], records);
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }
        /// <summary>
        /// For each category of one bucket, decides which new holders to write. A lower new value
        /// drops them, a higher one deletes the stored holders first, and an equal one keeps only
        /// players not already stored. The lists inside nouveauxRecords are changed in place and
        /// then persisted together.
        /// </summary>
        private static void ComparerEtInsererLesNouveauxRecords(RecordsEquipe nouveauxRecords, List<StatistiquesRecordJoueur> ancienRecords)
        {
            try
            {
                // Highest stored entry for the category being processed; reassigned for every
                // non-empty category.
                StatistiquesRecordJoueur ancien = null;

                // A null bucket leads to nothing being compared or persisted.
                if (nouveauxRecords != null)
                {
                    // Sixteen lists, one per category, matching the sixteen categories of the
                    // season scan. Each list is handled on its own, so their order has no effect
                    // on the outcome; null lists stay in place and are skipped below.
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

                    // Each pass handles one category of this bucket, reading the stored entries of
                    // the same record type.
                    for (int i = 0; i < recordsAInserer.Count; i++)
                    {
                        // Null or empty lists have no value to compare and are left as they are.
                        if (recordsAInserer[i] != null && recordsAInserer[i].Count > 0)
                        {
                            // Only the first new entry's type and value are read, since the season
                            // search gives every holder of one category the same maximum. Among
                            // stored entries of that type, the one with the highest Valeur is the
                            // reference.
                            ancien = ancienRecords.Where(u => u.TypeRecord == recordsAInserer[i][0].TypeRecord).OrderByDescending(u => u.Valeur).FirstOrDefault();
                            // With no stored entry of this type, the list is left untouched and
                            // every new holder is persisted.
                            if (ancien != null)
                            {
                                // A stored 25 against a new 22: the stored record still stands, so
                                // nothing new is written for this category.
                                if (ancien.Valeur > recordsAInserer[i][0].Valeur)
                                {
                                    // Clear() empties the list owned by nouveauxRecords, so the
                                    // bucket itself loses these holders as well.
                                    recordsAInserer[i].Clear();
                                }
                                else if (ancien.Valeur < recordsAInserer[i][0].Valeur)
                                {
                                    // A new 30 against a stored 25: the stored entries of this
                                    // type for this team, competition and phase are deleted before
                                    // the persist below writes the new holders.
                                    Records_Equipes_DAO.SupprimerRecords(ancien.IdEquipe, ancien.IdCompetition, ancien.IdPhase, ancien.TypeRecord);
                                }
                                else
                                {
                                    // Equal values, for example both 25: new holders whose
                                    // IdJoueur already appears among stored entries of this type
                                    // are removed, so only players who newly reached the record
                                    // are added.
                                    recordsAInserer[i].RemoveAll(u => ancienRecords.Where(v => v.TypeRecord == recordsAInserer[i][0].TypeRecord && u.IdJoueur == v.IdJoueur).Count() > 0);
                                }
                            }
                        }
                    }

                    // Receives all sixteen lists in one call, in whatever state the comparisons
                    // above left them.
                    Records_Equipes_DAO.PersisterRecords(recordsAInserer);
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }
        /// <summary>Recherche les records d'une équipe pour une phase en utilisant les stats archivées</summary>
        public static List<StatistiquesArchivesJoueur> RechercherLesRecordsDeLEquipeSurUnePhase(int id_equipe, int id_competition, int id_phase, int nb_matchs, byte type_record, byte total_or_average)
        {
            // Passes every argument unchanged to Records_Equipes_DAO; nb_matchs, type_record and
            // total_or_average are interpreted there.
            return Records_Equipes_DAO.RechercherLesRecordsDeLEquipeSurUnePhase(id_equipe, id_competition, id_phase, nb_matchs, type_record, total_or_average);
        }
        /// <summary>
        /// Returns the competition ids in which the team holds records over a season, read straight
        /// from the DAO without filtering or exception handling here.
        /// </summary>
        public static List<int> RechercherToutesLesCompetitionsOuLEquipeADesRecordsSurUneSaison(int id_equipe)
        {
            return Records_Equipes_DAO.RechercherToutesLesCompetitionsOuLEquipeADesRecordsSurUneSaison(id_equipe);
        }
        /// <summary>Recherche des totaux pour une équipe</summary>
        /// <param name="id_equipe">L'id de l'équipe à laquelle on s'intéresse</param>
        /// <returns>La liste des totaux des joueurs</returns>
        public static List<TotauxStatistiquesEquipe> RechercherLesTotauxDUneEquipe(int id_equipe, List<TupleStatsAndDatePlayer> _statistiquesSaisonEnCours = null, int nb_joueurs_par_categorie = 10)
        {
            // Rows come out in three blocks: one per competition and phase, then one per
            // competition with phase 255, then a single team-wide row with competition 0 and phase
            // 255.
            List<TotauxStatistiquesEquipe> Liste = new List<TotauxStatistiquesEquipe>();
            try
            {
                // Si les stats de la saison en cours ne sont pas renseignées, on va les chercher depuis les matchs de l'équipe
                if (_statistiquesSaisonEnCours == null)
                {
                    // Same filter as in the record search: positive competition id and a type
                    // other than Publique. A caller-supplied list is used as it is, without this
                    // filter.
                    _statistiquesSaisonEnCours = Statistiques_DAO.RechercherLesStatistiquesDeLEquipe(id_equipe).Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)TypeCompetition.Publique).ToList();
                }
                // Recherche des stats équipe dans la table archivage
                List<StatistiquesArchivesJoueur> statistiquesArchiveesEquipe = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDeLEquipe(id_equipe).Where(u => u.TypeCompetition != (byte)TypeCompetition.Publique).ToList();
                // Création des statistiques joueurs à partir des stats de la saison
                List<Tuple<Tuple<int, int, int, byte>, List<TupleStatsAndDatePlayer>>> queryCompetitionsSaison = _statistiquesSaisonEnCours.GroupBy(u => new Tuple<int, int, int, byte>(u.Item1.IdJoueur, u.Item1.IdCompetition, u.Item1.IdPhase, u.Item1.TypeCompetition), (key, grp) => new Tuple<Tuple<int, int, int, byte>, List<TupleStatsAndDatePlayer>>(key, grp.ToList())).ToList();
                // Season lines were grouped by player, competition, phase and competition type;
                // each group becomes one StatistiquesArchivesJoueur so that season play and
                // archived play, both without Publique competitions, can be summed together.
                for (int i = 0; i < queryCompetitionsSaison.Count; i++)
                {
                    //Création des objets joueurs provenant de la saison en cours
                    StatistiquesArchivesJoueur statistiquesSaison = new StatistiquesArchivesJoueur(queryCompetitionsSaison[i].Item1.Item1, id_equipe, queryCompetitionsSaison[i].Item1.Item2, queryCompetitionsSaison[i].Item1.Item4, queryCompetitionsSaison[i].Item1.Item3);
                    // The constructor takes player, team, competition, competition type and then
                    // phase, which is why the key items are read in the order 1, 2, 4, 3. Every
                    // line of the group is then added with its Item1 stats and its Item2.
                    for (int i2 = 0; i2 < queryCompetitionsSaison[i].Item2.Count; i2++)
                    {
                        statistiquesSaison.AjouterStatistiques(queryCompetitionsSaison[i].Item2[i2].Item1, queryCompetitionsSaison[i].Item2[i2].Item2);
                    }
                    // Appending to the archived list means one player can have both an archived
                    // row and a season row for the same competition phase; the groupings below add
                    // them together.
                    statistiquesArchiveesEquipe.Add(statistiquesSaison);
                }

                // Création des statistiques équipes pour chacune des compétitions/phases durant laquelle l'équipe à joué
                List<Tuple<int, int, List<StatistiquesArchivesJoueur>>> queryCompetitionsArchivees = statistiquesArchiveesEquipe.GroupBy(u => new Tuple<int, int>(u.IdCompetition, u.IdPhase), (key, grp) => new Tuple<int, int, List<StatistiquesArchivesJoueur>>(key.Item1, key.Item2, grp.ToList())).ToList();
                // Groups by (IdCompetition, IdPhase), giving one totals row per competition phase
                // in which the team has any archived or season stats.
                for (int j = 0; j < queryCompetitionsArchivees.Count; j++)
                {
                    // On initialise une ligne pour une compétition/phase
                    TotauxStatistiquesEquipe totaux = new TotauxStatistiquesEquipe(queryCompetitionsArchivees[j].Item1, queryCompetitionsArchivees[j].Item2, id_equipe, true);
                    // Regroupement des stats joueurs de la compétition par joueurs
                    List<Tuple<int, List<StatistiquesArchivesJoueur>>> queryStatsJoueurs = queryCompetitionsArchivees[j].Item3.GroupBy(u => u.IdJoueur, (key, grp) => new Tuple<int, List<StatistiquesArchivesJoueur>>(key, grp.ToList())).ToList();
                    // Calcul des totaux de l'équipe
                    totaux.NbTirsTentes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // Each category follows the same steps: sum each player's value over all of
                    // his rows in the group, sort descending, and keep the first
                    // nb_joueurs_par_categorie. Points of 40, 55 and 12 with a limit of 2 keep the
                    // players with 55 and 40. OrderByDescending is stable, so tied players keep
                    // their grouping order.
                    totaux.NbTirsReussis = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbRebondsOffensifs = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsOffensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbRebondsDefensifs = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsDefensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // NbRebonds sums the separate RebondsPeriodes field instead of adding the
                    // offensive and defensive sums.
                    totaux.NbRebonds = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsPeriodes))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbPoints = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.PointsTotalPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbPasses = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.PassesDecisivesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // NbSecondes sums SecondesPeriode as it is; no division is applied here,
                    // unlike the playing-time record.
                    totaux.NbSecondes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.SecondesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbLfTentes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.LFTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbInterceptions = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.InterceptionsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbLfReussis = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.LFReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbContres = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.ContresPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // Three-point attempts read TirsA3ptsTentesPeriode, and made ones read
                    // TirsA3ptsReussisPeriode on the next line.
                    totaux.Nb3ptsTentes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsA3ptsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.Nb3ptsReussis = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsA3ptsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbBallesPerdues = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.BallesPerduesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // NbFautes and NbFautesProvoquees have no counterpart among the sixteen record
                    // categories; they exist only in these rankings.
                    totaux.NbFautes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.FautesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    totaux.NbFautesProvoquees = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.FautesProvoqueesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    // MatchsJoues ranks players by NbMatchsJoues summed over their rows, so
                    // archived and season rows for the same phase both count. A limit of zero or
                    // less makes Take return empty lists in every category.
                    totaux.MatchsJoues = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.NbMatchsJoues))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList();
                    //Ajoute de la compétition/phase à la liste des compétitions pour l'équipe
                    Liste.Add(totaux);
                }
                // Création des statistiques équipes par compétition
                List<Tuple<int, int, List<StatistiquesArchivesJoueur>>> queryCompetitionsArchiveesParCompetitions = statistiquesArchiveesEquipe.GroupBy(u => new Tuple<int>(u.IdCompetition), (key, grp) => new Tuple<int, int, List<StatistiquesArchivesJoueur>>(key.Item1, 255, grp.ToList())).ToList();
                // The second pass groups by competition only, merging all its phases, and sets the
                // phase to 255 on these rows. A Tuple<int> key compares by value, so equal
                // competition ids form one group.
                for (int j = 0; j < queryCompetitionsArchiveesParCompetitions.Count; j++)
                {
                    // On initialise une ligne pour une compétition/phase
                    TotauxStatistiquesEquipe totaux = new TotauxStatistiquesEquipe(queryCompetitionsArchiveesParCompetitions[j].Item1, queryCompetitionsArchiveesParCompetitions[j].Item2, id_equipe, true);
                    // Regroupement des stats joueurs de la compétition par joueurs
                    List<Tuple<int, List<StatistiquesArchivesJoueur>>> queryStatsJoueurs = queryCompetitionsArchiveesParCompetitions[j].Item3.GroupBy(u => u.IdJoueur, (key, grp) => new Tuple<int, List<StatistiquesArchivesJoueur>>(key, grp.ToList())).ToList();
                    // Calcul des totaux de l'équipe
                    totaux.NbTirsTentes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    // Same sums and top-N cut as the per-phase block, now across every phase of
                    // the competition: 30 points in phase 1 and 25 in phase 2 count as 55.
                    totaux.NbTirsReussis = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbRebondsOffensifs = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsOffensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbRebondsDefensifs = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsDefensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    // The same separate rebound field is summed here, so the per-competition
                    // rebound totals match the sum of the per-phase ones.
                    totaux.NbRebonds = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsPeriodes))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbPoints = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.PointsTotalPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbPasses = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.PassesDecisivesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbSecondes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.SecondesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbLfTentes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.LFTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbInterceptions = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.InterceptionsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbLfReussis = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.LFReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbContres = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.ContresPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.Nb3ptsTentes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsA3ptsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.Nb3ptsReussis = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsA3ptsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbBallesPerdues = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.BallesPerduesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbFautes = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.FautesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    totaux.NbFautesProvoquees = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.FautesProvoqueesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;                    
                    // The cut is applied after summing across phases, so a player outside the top
                    // N of every phase can still enter the top N of the competition.
                    totaux.MatchsJoues = queryStatsJoueurs.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.NbMatchsJoues))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                    //Ajoute de la compétition/phase à la liste des compétitions pour l'équipe
                    Liste.Add(totaux);
                }
                // Création des statistiques équipes tout confondus
                TotauxStatistiquesEquipe totTousConfondus = new TotauxStatistiquesEquipe(0, 255, id_equipe, true);
                // Regroupement des stats joueurs de la compétition par joueurs
                List<Tuple<int, List<StatistiquesArchivesJoueur>>> queryStatsJoueursTousConfondus = statistiquesArchiveesEquipe.GroupBy(u => u.IdJoueur, (key, grp) => new Tuple<int, List<StatistiquesArchivesJoueur>>(key, grp.ToList())).ToList();
                // Calcul des totaux de l'équipe
                totTousConfondus.NbTirsTentes = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                // The team-wide row is built from every archived and season row of the team,
                // grouped only by player, so a player's totals span all competitions and phases.
                totTousConfondus.NbTirsReussis = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbRebondsOffensifs = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsOffensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbRebondsDefensifs = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsDefensifsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbRebonds = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.RebondsPeriodes))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbPoints = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.PointsTotalPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbPasses = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.PassesDecisivesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                // Seconds are summed across everything the player has played for the team, with no
                // cut before the final Take.
                totTousConfondus.NbSecondes = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.SecondesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbLfTentes = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.LFTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbInterceptions = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.InterceptionsPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbLfReussis = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.LFReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbContres = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.ContresPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.Nb3ptsTentes = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsA3ptsTentesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.Nb3ptsReussis = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.TirsA3ptsReussisPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbBallesPerdues = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.BallesPerduesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbFautes = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.FautesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                totTousConfondus.NbFautesProvoquees = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.FautesProvoqueesPeriode))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                // The team-wide MatchsJoues ranking completes the single row added last.
                totTousConfondus.MatchsJoues = queryStatsJoueursTousConfondus.Select(u => new TupleStatJoueur(u.Item1, u.Item2.Sum(v => v.NbMatchsJoues))).OrderByDescending(u => u.Item2).Take(nb_joueurs_par_categorie).ToList(); ;
                //Ajoute des stats à la liste
                Liste.Add(totTousConfondus);
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            // After an exception, the rows built before it are returned; since the team-wide row
            // is added last, its presence shows that the whole computation finished.
            return Liste;
            }
    }
}
