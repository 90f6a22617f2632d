/*
 * Static service layer for player, team and competition statistics. Most methods pass straight
 * through to Statistiques_DAO. A few add logic of their own. The two team-average queries load a
 * championship's matches and feed the per-match rows to TrierParEquipe, which averages them per
 * team. Bench points are averaged over matches played. ArchiverToutesLesStatistiques first
 * archives every stat row per player. It then checks team and competition single-match records on
 * league rows only, and finally empties the statistics table. Methods with a try/catch log through
 * Monitoring and return an empty list or null, except the archive, which rethrows.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

using LibBDD;
using LibCONSTANTES;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibMETIER;
using LibMETIER.Equipes;
using LibDAO.Statistiques;
using LibDAO;
using LibDAO.Calendriers;
using LibMETIER.Calendrier;
using LibSVC.Calendriers;

namespace LibSVC.Statistiques
{
    public class Statistiques_SVC
    {
		#region Attributes

		/// <summary>
		/// Prefix for every Monitoring message from this class, combined as "Statistiques_SVC &gt;
		/// " plus the method name.
		/// </summary>
		private const String nomClasse = "Statistiques_SVC";

        #endregion

        #region Methodes

        #region Methodes en rapport avec la BDD
        /// <summary>
        /// Pass-through methods like this one have no try/catch, so any exception from the DAO
        /// reaches the caller, unlike the logging methods further down.
        /// </summary>
        public static List<TupleStatsAndDatePlayer> RechercherToutesLesStatistiquesDUnJoueur(int id_joueur)
        {
            return Statistiques_DAO.RechercherLesStatistiquesDUnJoueur(id_joueur);
        }

        public static bool EstCeQueLeJoueurADesStatistiques(int id_joueur)
        {
            return Statistiques_DAO.EstCeQueLeJoueurADesStatistiques(id_joueur);
        }
        public static List<StatistiquesJoueur> RechercherLesStatistiquesDesJoueursDUneEquipe(int _id_equipe, List<int> _listeJoueurs)
        {
            return Statistiques_DAO.RechercherLesStatistiquesDesJoueursDUneEquipe(_id_equipe, _listeJoueurs);
        }

        public static List<StatistiquesJoueur> RechercherLesStatistiquesDUnMatch(int id_match)
        {
            return Statistiques_DAO.RechercherLesStatistiquesDUnMatch(id_match);
        }

        public static List<StatistiquesJoueur> RechercherLesStatistiquesDesMatchs(List<int> ids_match)
        {
            return Statistiques_DAO.RechercherLesStatistiquesDesMatchs(ids_match);
        }

        /// <summary>
        /// Takes (id_match, id_joueur), the reverse of RechercherStatistiquesJoueurMatch below, so
        /// check argument order when switching between the two.
        /// </summary>
        public static StatistiquesJoueur RechercherLesStatistiquesDUnMatchPourUnJoueur(int id_match,int id_joueur)
        {
            return Statistiques_DAO.RechercherLesStatistiquesDUnMatchPourUnJoueur(id_match, id_joueur);
        }

        /// <summary>
        /// The optional player list defaults to null and is handed to the DAO unchanged; how null
        /// is handled is decided there.
        /// </summary>
        public static List<StatistiquesJoueur> RechercherToutesLesStatistiquesDUneCompetition(int id_championnat, List<int> liste_joueurs_a_inclure = null)
        {
            return Statistiques_DAO.RechercherLesStatistiquesDUnChampionnat(id_championnat,liste_joueurs_a_inclure);
        }

        /// <summary>
        /// Récupère les stats moyennes des équipes sur les matchs du championnat
        /// </summary>
        public static List<StatistiquesMoyennes> RechercherLesStatsdeLEquipe(CalendrierMatch cm)
        {
            // Starts as an empty list so that a failure anywhere in the try returns an empty
            // result rather than null.
            List<StatistiquesMoyennes> listeStat1 = new List<StatistiquesMoyennes>();
            try
            {
                // Matches are looked up through Calendrier_SVC from the CalendrierMatch, turned
                // into per-row StatistiquesMoyennes, then reduced to one averaged entry per team.
                List<StatistiquesMoyennes> listeStat = GererRecompenses_DAO.InitialisationListStatAvecToutesLesStats(Calendrier_SVC.RechercherMatchParChampionnat(cm));
                listeStat1 = TrierParEquipe(listeStat);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsdeLEquipe"));
            }
            return listeStat1;
        }
        /// <summary>
        /// Récupère les stats moyennes des équipes sur les matchs de la compétition
        /// </summary>
        /// <param name="id_competition"></param>
        public static List<StatistiquesMoyennes> RechercherLesStatsdeLaCompetition(int id_competition)
        {
            List<StatistiquesMoyennes> listeStat1 = new List<StatistiquesMoyennes>();
            try
            {
                // Same flow as RechercherLesStatsdeLEquipe, but the matches come from
                // Calendrier_DAO by competition id instead of through the calendar service.
                List<StatistiquesMoyennes> listeStat = GererRecompenses_DAO.InitialisationListStatAvecToutesLesStats(Calendrier_DAO.RechercherMatchParChampionnat(id_competition));
                listeStat1 = TrierParEquipe(listeStat);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsdeLaCompetition"));
            }
            return listeStat1;
        }


        public static StatistiquesEquipe RechercherLesStatsdeLEquipePourUnMatch(int id_match, int id_equipe)
        {
            // Stays null when the DAO throws, so callers must null-check the result.
            StatistiquesEquipe rep = null;
            try
            {
                rep = Statistiques_DAO.RechercherLesStatsdeLEquipePourUnMatch(id_match, id_equipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesStatsdeLEquipePourUnMatch"));
            }
            return rep;
        }

        /// <summary>
        /// Takes (id_joueur, id_match), the reverse order of
        /// RechercherLesStatistiquesDUnMatchPourUnJoueur.
        /// </summary>
        public static StatistiquesJoueur RechercherStatistiquesJoueurMatch(int id_joueur, int id_match)
        {
            return Statistiques_DAO.RechercherStatistiquesJoueurMatch(id_joueur, id_match);
        }
        public static List<StatistiquesJoueur> RechercherStatistiquesEquipeMatch(int id_equipe, int id_match)
        {
            return Statistiques_DAO.RechercherStatistiquesEquipeMatch(id_equipe, id_match);
        }

        /// <summary>
        /// The Points and Evaluation variants take identical arguments and differ only in the DAO
        /// query they call.
        /// </summary>
        public static List<TupleStatJoueurDouble> RechercherLesStatistiquesPointsAPartirDeLaComposition(List<CompositionEquipe> list, int id_competition, byte type_competition, int pays_id)
        {
            return Statistiques_DAO.RechercherLesStatistiquesPointsAPartirDeLaComposition(list, id_competition, type_competition, pays_id);
        }

        public static List<TupleStatJoueurDouble> RechercherLesStatistiquesEvaluationAPartirDeLaComposition(List<CompositionEquipe> list, int id_competition, byte type_competition, int pays_id)
        {
            return Statistiques_DAO.RechercherLesStatistiquesEvaluationAPartirDeLaComposition(list, id_competition, type_competition, pays_id);
        }

        public static double RechercherLeNombreDePointsInscritsParLeBancParMatch(int id_competition, int id_equipe)
        {
            // The bench total is divided by the team's matches played, e.g. 84 points over 12
            // matches gives 7.0. With zero matches the division is skipped and the raw DAO total
            // is returned, avoiding an Infinity or NaN double.
            double nb_points_bancs = Statistiques_DAO.RechercherLeNombreDePointsMarquesParLeBanc(id_competition, id_equipe);
            int nb_match = Calendrier_DAO.RechercherLeNombreDeMatchsJouesParLEquipe(id_competition,id_equipe);
            if (nb_match > 0)
            {
                nb_points_bancs = nb_points_bancs / nb_match;
            }
            return nb_points_bancs;
        }

        public static void AjouterStatistiqueJoueur(StatistiquesJoueur stats, int match_id, int id_joueur, int id_equipe, int id_championnat, byte type_competition, int pays_id, byte cinq_majeur, int id_phase, bool save_changes)
        {
            // The caller's StatistiquesJoueur object is modified in place, with team and match ids
            // set before the DAO call. Unlike the other calls here, this one goes through a new
            // Statistiques_DAO instance.
            stats.IdEquipe = id_equipe;
            stats.IdMatch = match_id;
            new Statistiques_DAO().AjouterStatistiqueJoueur(stats, match_id, id_joueur,  id_equipe,  id_championnat,  type_competition,  pays_id,  cinq_majeur, id_phase,  save_changes);
        }


        /// <summary>
        /// Archive toutes les statistiques des joueurs à partir de toutes les stats de la base
        /// </summary>
        public static void ArchiverToutesLesStatistiques()
        {
            try
            {
                //Etape 1 : récupérer toutes les stats
                List<TupleStatsAndDatePlayer> liste_stats = Statistiques_DAO.RechercherToutesLesStatistiques();

                //Etape 2 : Grouper par ID Joueur
                var liste_stats_by_id_joueur = (from u in liste_stats
                                                group u by u.Item1.IdJoueur into grp
                                                select new
                                                {

                                                    IdJoueur = grp.Key,
                                                    Liste = grp.ToList()
                                                }).ToList();


                // One archive call per distinct player, each receiving only that player's rows
                // from the single load above, with DateTime.MaxValue as the date argument.
                for (int i = 0; i < liste_stats_by_id_joueur.Count; i++)
                {
                    StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(liste_stats_by_id_joueur[i].IdJoueur, true, DateTime.MaxValue, liste_stats_by_id_joueur[i].Liste, true, true);
                }

                //Traitement des records sur la saison :
                #region Records équipes
                //Ensuite, on va vérifier si les records des équipes ont été battus
                Dictionary<int, List<StatistiquesRecordJoueur>> records_equipe = Records_Equipes_DAO.RechercherLesRecordsSurUnMatchParEquipe();

                //On groupe les statistiques par équipe pour faire un traitement efficace
                var liste_stats_by_id_equipe = (from u in liste_stats
                                                where u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)Constantes.Enumere.EnumTypeCompetition.Coupe && u.Item1.TypeCompetition != (byte)Constantes.Enumere.EnumTypeCompetition.Amical
                                                group u by u.Item1.IdEquipe into grp
                                                select new
                                                {
                                                    IdEquipe = grp.Key,
                                                    Liste = grp.ToList()
                                                }).ToList();


                // Only rows with a positive competition id that are neither cup nor friendly reach
                // the team records, so those matches can never set a team record. A team with no
                // stored record gets an empty list to compare against.
                for (int i = 0; i < liste_stats_by_id_equipe.Count; i++)
                {
                    Records_Equipes_SVC.ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours(liste_stats_by_id_equipe[i].IdEquipe, liste_stats_by_id_equipe[i].Liste, records_equipe.ContainsKey(liste_stats_by_id_equipe[i].IdEquipe) ? records_equipe[liste_stats_by_id_equipe[i].IdEquipe] : new List<StatistiquesRecordJoueur>());
                }

                #endregion

                #region Records compétitions
                //Ensuite, on va vérifier si les records des compétitions ont été battus
                Dictionary<int, List<StatistiquesRecordJoueur>> records_competiton = Records_Competitions_DAO.RechercherLesRecordsSurUnMatchParCompetition();

                //On groupe les statistiques par compétitions pour faire un traitement efficace
                var liste_stats_by_id_competition = (from u in liste_stats
                                                     where u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)Constantes.Enumere.EnumTypeCompetition.Coupe && u.Item1.TypeCompetition != (byte)Constantes.Enumere.EnumTypeCompetition.Amical
                                                     group u by u.Item1.IdCompetition into grp
                                                     select new
                                                     {
                                                         IdCompetition = grp.Key,
                                                         Liste = grp.ToList()
                                                     }).ToList();


                // Competition records use the same league-only filter as the team records. Each
                // competition is checked against its stored single-match records, or an empty list
                // when none exist yet.
                for (int i = 0; i < liste_stats_by_id_competition.Count; i++)
                {
                    Records_Competitions_SVC.ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours(liste_stats_by_id_competition[i].IdCompetition, liste_stats_by_id_competition[i].Liste, records_competiton.ContainsKey(liste_stats_by_id_competition[i].IdCompetition) ? records_competiton[liste_stats_by_id_competition[i].IdCompetition] : new List<StatistiquesRecordJoueur>());

                }
                #endregion


                //Et on supprime la table des stats
                SupprimerToutesLesStatistiques();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ArchiverToutesLesStatistiques"));
                // The statistics table is only cleared once everything is archived: a failure part
                // way goes on to the caller, whose transaction (NettoyerLaSaison) is rolled back, so
                // the statistics and what was archived of them stay as they were.
                throw;
            }
        }


        /// <summary>
        /// Public and callable on its own: it deletes the statistics without archiving them, so
        /// within the archive it must run only after every archive step above.
        /// </summary>
        public static void SupprimerToutesLesStatistiques()
        {
            Statistiques_DAO.SupprimerToutesLesStatistiques();
        }

        #endregion

        #region Methodes en rapport avec les statistiques

        /// <summary>
        /// Groups rows by team, then each team's rows by match. All rows of the team are summed
        /// with AjouterStatistiques, and the total is divided by the number of distinct matches.
        /// Example: 4 rows spread over 3 matches (two in one match) are summed and divided by 3, so
        /// several rows in the same match add up instead of being averaged. If an exception occurs,
        /// it is logged and the teams completed so far are returned.
        /// </summary>
        public static List<StatistiquesMoyennes> TrierParEquipe(List<StatistiquesMoyennes> stats)
        {
            List<StatistiquesMoyennes> stats_Par_Equipe = new List<StatistiquesMoyennes>();
            try
            {
                var stats1 = (from u in stats
                              group u by u.Id_equipe into grp
                              select new
                              {
                                  IdEquipe = grp.Key,
                                  Liste = grp.ToList()
                              }).ToList();
                // stats1 holds one entry per team, in the order each team first appears in the
                // input.
                for (int i = 0; i < stats1.Count; i++)
                {
                    var stats2 = (from u in stats1[i].Liste
                                  group u by u.Match_id into grp
                                  select new
                                  {
                                      IdMatch = grp.Key,
                                      Liste = grp.ToList()
                                  }).ToList();
                    // A fresh accumulator per team; only its team id is set here, the rest comes
                    // from the added rows.
                    StatistiquesMoyennes stats3 = new StatistiquesMoyennes();
                    stats3.Id_equipe = stats1[i].IdEquipe;
                    for (int j = 0; j < stats2.Count; j++)
                    {
                        for (int k = 0; k < stats2[j].Liste.Count; k++)
                        {
                            stats3.AjouterStatistiques(stats2[j].Liste[k], false);
                        }

                    }
                    // stats2.Count is at least 1, because every team group holds at least one row,
                    // so the divisor is never zero.
                    stats3.Diviser(stats2.Count);
                    stats_Par_Equipe.Add(stats3);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("TrierParEquipe"));
            }
            return stats_Par_Equipe;
        }
        #endregion

        #endregion
    }
}
