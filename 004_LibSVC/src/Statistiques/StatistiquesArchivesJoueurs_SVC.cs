/*
 * Serves archived per-player statistics; most methods pass their arguments straight to
 * StatistiquesArchivesJoueurs_DAO and return its result.
 * RechercherEvaluationDuJoueurParAnneeEtCompetition averages archived ratings and totals the
 * matches played. CalculerLesStatistiquesAArchiver builds archives from raw match statistics. It
 * filters them by date, groups them by team, competition, competition type and phase, and adds
 * each group into one StatistiquesArchivesJoueur and, for most groups, one RecordsJoueur. It can
 * then merge those records with the ones already stored and persist the results.
 */
using LibMETIER.Statistiques;

using LibDAO.Statistiques;
using System;
using System.Linq;
using System.Collections.Generic;


namespace LibSVC.Statistiques
{
    public class StatistiquesArchivesJoueurs_SVC
    {

        private const string nomClasse = "StatistiquesArchivesJoueurs_SVC";

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueur(int _idJoueur)
        {
            return (StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueur(_idJoueur));
        }

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDesJoueurs(List<int> joueurs)
        {
            return (StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDesJoueurs(joueurs));
        }

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDeLEquipe(int _idEquipe)
        {
            return (StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDeLEquipe(_idEquipe));
        }

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDeLaCompetition(int _idCompetition)
        {
            return (StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDeLaCompetition(_idCompetition));
        }

        public static bool EstCeQueLeJoueurADesStatistiquesArchivees(int id_joueur)
        {
            return (StatistiquesArchivesJoueurs_DAO.EstCeQueLeJoueurADesStatistiquesArchivees(id_joueur));
        }

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueurParAnnee(int _idJoueur,int annee)
        {
            // Uses the DAO overload that also takes the year.
            return (StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueur(_idJoueur,annee));
        }

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDUneEquipeParAnneeEtCompetition(int id_equipe,int id_competition,int annee)
        {
            return (StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDUneEquipeParAnneeEtCompetition(id_equipe,id_competition,annee));
        }

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesEquipeActuelParAnneeEtCompetition(LibMETIER.Equipes.Equipe e, int annee)
        {
            // The year is narrowed to short for this DAO call.
            return (StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesEquipeJoueur(e,(short)annee));
        }

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition(int id_joueur , int id_competition,int annee)
        {
            return (StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition(id_joueur,id_competition,annee));
        }

        /// <summary>
        /// Returns the plain mean of EvaluationParMatchs over the archived rows, not weighted by
        /// matches. nb_matchs is added to, not reset. Example: rows rated 10 and 14 with 3 and 5
        /// matches, and nb_matchs at 0 on entry, return 12 and leave nb_matchs at 8.
        /// </summary>
        public static double RechercherEvaluationDuJoueurParAnneeEtCompetition(int id_joueur, int id_competition, int annee, ref int nb_matchs)
        {
            List<StatistiquesArchivesJoueur> lst = StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition(id_joueur, id_competition, annee);
            double moyenne = 0;

            for (int i = 0; i < lst.Count; i++)
            {
                moyenne += lst[i].EvaluationParMatchs;
                nb_matchs += lst[i].NbMatchsJoues; 
            }

            // An empty list leaves the result at 0 and nb_matchs unchanged, and avoids dividing by
            // zero.
            if (lst.Count > 0)
                moyenne /= lst.Count;

            return (moyenne);
        }


        public static void InsererStatistiquesArchivesJoueurs(LibMETIER.Statistiques.StatistiquesArchivesJoueur stat)
        {
            // The object returned by the DAO insert is disposed at once; the caller gets nothing
            // back.
            StatistiquesArchivesJoueurs_DAO.InsererStatistiquesArchivesJoueurs(stat).Dispose();  
        }


        /// <summary>
        /// With no stats passed in, they are loaded for the player. Item2 is the date, and only
        /// rows dated on or before date_max (inclusive) are used. Example: team 5 with rows in
        /// competition 3, phases 1 and 2, plus rows in competition 0, yields three archive entries
        /// and two records. If an exception is logged, whatever was built before it is returned,
        /// and rows already inserted when persist is true remain stored.
        /// </summary>
        public static ArchivageStatistiques CalculerLesStatistiquesAArchiver(int id_joueur, bool persist,DateTime date_max,List < TupleStatsAndDatePlayer> _statsAUtiliser = null, bool merge_records =true, bool calculer_records = true)
        {
            ArchivageStatistiques _archi = new ArchivageStatistiques();

            try
            {
                if (_statsAUtiliser == null)
                    _statsAUtiliser = Statistiques_DAO.RechercherLesStatistiquesDUnJoueur(id_joueur);

                List<TupleStatsAndDatePlayer> statsAUtiliser = _statsAUtiliser.Where(u => u.Item2 <= date_max).ToList();
                

                if (statsAUtiliser.Count > 0)
                {
                    var groupementParEquipe = statsAUtiliser.GroupBy(u => u.Item1.IdEquipe).Select(grp => new { IdEquipe = grp.Key, Liste = grp.ToList() }).ToList();

                    for (int i = 0; i < groupementParEquipe.Count; i++)
                    {
                        int id_equipe = groupementParEquipe[i].IdEquipe;

                        // regroupment par competition
                        var groupementParCompetition = groupementParEquipe[i].Liste.GroupBy(u => u.Item1.IdCompetition).Select(grp => new { IdCompetition = grp.Key, Liste = grp.ToList() }).ToList();

                        // The period bounds are the earliest and latest dates over all of the
                        // team's rows, across every competition. Each archive for that team
                        // therefore shares the same period.
                        DateTime date_debut_globale = groupementParEquipe[i].Liste.Select(u => u.Item2).OrderBy(u => u).FirstOrDefault();
                        DateTime date_fin_globale = groupementParEquipe[i].Liste.Select(u => u.Item2).OrderByDescending(u => u).FirstOrDefault();

                        for (int j = 0; j < groupementParCompetition.Count; j++)
                        {
                            int id_competition = groupementParCompetition[j].IdCompetition;
                            var groupementParTypeDeCompetition = groupementParCompetition[j].Liste.GroupBy(u => u.Item1.TypeCompetition).Select(grp => new { TypeCompetition = grp.Key, Liste = grp.ToList() }).ToList();


                            for (int k = 0; k < groupementParTypeDeCompetition.Count; k++)
                            {
                                byte type_de_competition = groupementParTypeDeCompetition[k].TypeCompetition;
                                // A non-zero competition is archived one entry per phase, and each
                                // entry has its own record. Competition 0 takes the else branch:
                                // one entry per competition type, with phase 0 and no record.
                                if (id_competition != 0)
                                {
                                    // On archive alors _par phase_
                                    // à la maniere de l'historique
                                    var groupementParPhase = groupementParTypeDeCompetition[k].Liste.GroupBy(u => u.Item1.IdPhase).Select(grp => new { Phase = grp.Key, Liste = grp.ToList() }).ToList();
                                    for (int l = 0; l < groupementParPhase.Count; l++)
                                    {
                                        int id_phase = groupementParPhase[l].Phase;

                                        StatistiquesArchivesJoueur stat_archi = new StatistiquesArchivesJoueur(id_joueur, id_equipe, id_competition, type_de_competition, id_phase);
                                        RecordsJoueur record = new RecordsJoueur(id_joueur, id_competition, id_phase);

                                        for (int m = 0; m < groupementParPhase[l].Liste.Count; m++)
                                        {
                                            stat_archi.DateDebutPeriode = date_debut_globale;
                                            stat_archi.DateFinPeriode = date_fin_globale;


                                            stat_archi.AjouterStatistiques(groupementParPhase[l].Liste[m].Item1, groupementParPhase[l].Liste[m].Item2);

                                            // Records are skipped for competition type 2 or when
                                            // calculer_records is false. UpdateUnRecord is the
                                            // only call that uses Item3 of the tuple.
                                            if (calculer_records && type_de_competition != 2)
                                                record.UpdateUnRecord(groupementParPhase[l].Liste[m].Item1, groupementParPhase[l].Liste[m].Item2,groupementParPhase[l].Liste[m].Item3);

                                   
                                        }

                                        // The same condition as above, so a record is kept exactly
                                        // when it could have been updated.
                                        if (calculer_records && type_de_competition != 2)
                                            _archi.Records.Add(record);

                                        _archi.Stats.Add(stat_archi);

                                        if (persist)
                                            InsererStatistiquesArchivesJoueurs(stat_archi);

                                    }


                                }
                                else
                                {
                                    StatistiquesArchivesJoueur stat_archi = new StatistiquesArchivesJoueur(id_joueur, id_equipe, id_competition, type_de_competition, 0);


                                    for (int l = 0; l < groupementParTypeDeCompetition[k].Liste.Count; l++)
                                    {
                                        stat_archi.DateDebutPeriode = date_debut_globale;
                                        stat_archi.DateFinPeriode = date_fin_globale;

                                        stat_archi.AjouterStatistiques(groupementParTypeDeCompetition[k].Liste[l].Item1, groupementParTypeDeCompetition[k].Liste[l].Item2);


                                    }

                                    _archi.Stats.Add(stat_archi);
                                    if (persist)
                                        InsererStatistiquesArchivesJoueurs(stat_archi);


                                }

                            }
                        }
                    }


                    // Each new record is compared with the one stored for the same player,
                    // competition and phase. RefreshHasBeenAdded runs before MergerLesRecords, and
                    // the merged record is saved only when persist is true.
                    if (merge_records)
                    {
                        for (int t = 0; t < _archi.Records.Count; t++)
                        {
                            RecordsJoueur rec_deja_preset = Records_Joueurs_SVC.RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(_archi.Records[t].IdJoueur, _archi.Records[t].IdCompetition, _archi.Records[t].IdPhase);

                            _archi.Records[t].RefreshHasBeenAdded(rec_deja_preset);
                            _archi.Records[t].MergerLesRecords(rec_deja_preset, true);

                            if (persist)
                                Records_Joueurs_SVC.PersisterRecords(_archi.Records[t]);
                        }
                    }
                }


            }
            catch (Exception e) { LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod()); }

            return (_archi);

        }



    }
}
