using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Statistiques
{
	/// <summary>
	/// Accès aux feuilles de statistiques des joueurs sur les matchs de la saison (table DYN_stat)
	/// </summary>
	public class Statistiques_DAO
	{
		private const string nomClasse = "Statistiques_DAO";

		/// <summary>
		/// Les lignes de DYN_stat avec la date du match et l'équipe adverse, lues dans le calendrier
		/// </summary>
		private const string SELECT_STATS_ET_DATES = "SELECT s.*, IFNULL(c.date, 0) AS date_match, " +
			"IFNULL(CASE WHEN c.equipe_home = s.id_equipe THEN c.equipe_away ELSE c.equipe_home END, 0) AS id_equipe_contre " +
			"FROM DYN_stat s LEFT JOIN DYN_calendrier c ON c.match_id = s.match_id ";

		#region Outils

		/// <summary>
		/// Ajoute à la commande un paramètre par identifiant et renvoie la liste "@p0,@p1..." d'un IN
		/// (vide pour une liste vide, qui ne trouve rien)
		/// </summary>
		private static string ParametresIn(SQLiteCommand command, string prefixe, List<int> ids)
		{
			return Requete_DAO.ParametresIn(prefixe, ids, (n, v) => command.Parameters.AddWithValue(n, v));
		}

		/// <summary>
		/// Les statistiques que choisit la clause (que rend conditions après avoir posé ses paramètres),
		/// chacune avec la date de son match et l'équipe adverse
		/// </summary>
		private static List<TupleStatsAndDatePlayer> LireStatistiquesEtDates(Func<SQLiteCommand, string> conditions)
		{
			return Requete_DAO.Lire(c => SELECT_STATS_ET_DATES + conditions(c),
				r => new TupleStatsAndDatePlayer(new StatistiquesJoueur(r), DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_match"])), Convert.ToInt32(r["id_equipe_contre"])));
		}

		/// <summary>
		/// Les lignes de DYN_stat que choisit la clause (que rend conditions après avoir posé ses paramètres)
		/// </summary>
		private static List<StatistiquesJoueur> LireStatistiques(Func<SQLiteCommand, string> conditions)
		{
			return Requete_DAO.Lire(c => "SELECT * FROM DYN_stat " + conditions(c), r => new StatistiquesJoueur(r));
		}

		/// <summary>
		/// Pour chaque joueur que rend la requête (que construit sql après avoir posé ses
		/// paramètres), la colonne valeur
		/// </summary>
		private static List<TupleStatJoueurDouble> LireJoueursEtValeurs(Func<SQLiteCommand, string> sql)
		{
			return Requete_DAO.Lire(sql, r => new TupleStatJoueurDouble(Convert.ToInt32(r["id_joueur"]), Convert.ToDouble(r["valeur"])));
		}

		#endregion

		#region Statistiques avec la date du match

		/// <summary>
		/// Toutes les statistiques d'un joueur sur la saison, avec les dates des matchs
		/// </summary>
		public static List<TupleStatsAndDatePlayer> RechercherLesStatistiquesDUnJoueur(int id_joueur)
		{
			List<TupleStatsAndDatePlayer> liste = new List<TupleStatsAndDatePlayer>();
			try
			{
				liste = LireStatistiquesEtDates(c => { c.Parameters.AddWithValue("@id_joueur", id_joueur); return "WHERE s.id_joueur=@id_joueur"; });
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Toutes les statistiques des joueurs donnés sur la saison, avec les dates des matchs
		/// </summary>
		public static List<TupleStatsAndDatePlayer> RechercherLesStatistiquesDesJoueurs(List<int> ids_joueurs)
		{
			List<TupleStatsAndDatePlayer> liste = new List<TupleStatsAndDatePlayer>();
			try
			{
				liste = LireStatistiquesEtDates(c => "WHERE s.id_joueur IN (" + ParametresIn(c, "j", ids_joueurs) + ")");
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Toutes les statistiques des joueurs d'une équipe sur la saison, avec les dates des matchs
		/// </summary>
		public static List<TupleStatsAndDatePlayer> RechercherLesStatistiquesDeLEquipe(int id_equipe)
		{
			List<TupleStatsAndDatePlayer> liste = new List<TupleStatsAndDatePlayer>();
			try
			{
				liste = LireStatistiquesEtDates(c => { c.Parameters.AddWithValue("@id_equipe", id_equipe); return "WHERE s.id_equipe=@id_equipe"; });
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Toutes les statistiques d'une compétition sur la saison, pour une phase ou pour toutes
		/// (EPhasesCompetition.Toutes), avec les dates des matchs
		/// </summary>
		public static List<TupleStatsAndDatePlayer> RechercherLesStatistiquesDeLaCompetition(int id_competition, int id_phase)
		{
			List<TupleStatsAndDatePlayer> liste = new List<TupleStatsAndDatePlayer>();
			try
			{
				liste = LireStatistiquesEtDates(c =>
				{
					c.Parameters.AddWithValue("@id_competition", id_competition);
					c.Parameters.AddWithValue("@id_phase", id_phase);
					return "WHERE s.id_competition=@id_competition AND (@id_phase=" + (int)EPhasesCompetition.Toutes + " OR s.id_phase=@id_phase)";
				});
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Toutes les statistiques de la saison, avec les dates des matchs
		/// </summary>
		public static List<TupleStatsAndDatePlayer> RechercherToutesLesStatistiques()
		{
			List<TupleStatsAndDatePlayer> liste = new List<TupleStatsAndDatePlayer>();
			try
			{
				liste = LireStatistiquesEtDates(c => "");
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		#endregion

		#region Statistiques des matchs

		public static bool EstCeQueLeJoueurADesStatistiques(int id_joueur)
		{
			bool existe = false;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_stat WHERE id_joueur=@id_joueur", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_joueur", id_joueur);
					existe = Convert.ToInt32(command.ExecuteScalar()) > 0;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return existe;
		}

		/// <summary>
		/// Les statistiques, pour l'équipe, des joueurs donnés
		/// </summary>
		public static List<StatistiquesJoueur> RechercherLesStatistiquesDesJoueursDUneEquipe(int id_equipe, List<int> joueurs)
		{
			List<StatistiquesJoueur> liste = new List<StatistiquesJoueur>();
			try
			{
				liste = LireStatistiques(c => { c.Parameters.AddWithValue("@id_equipe", id_equipe); return "WHERE id_equipe=@id_equipe AND id_joueur IN (" + ParametresIn(c, "j", joueurs) + ")"; });
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		public static List<StatistiquesJoueur> RechercherLesStatistiquesDUnMatch(int id_match)
		{
			List<StatistiquesJoueur> liste = new List<StatistiquesJoueur>();
			try
			{
				liste = LireStatistiques(c => { c.Parameters.AddWithValue("@match_id", id_match); return "WHERE match_id=@match_id"; });
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		public static List<StatistiquesJoueur> RechercherLesStatistiquesDesMatchs(List<int> ids_match)
		{
			List<StatistiquesJoueur> liste = new List<StatistiquesJoueur>();
			try
			{
				liste = LireStatistiques(c => "WHERE match_id IN (" + ParametresIn(c, "m", ids_match) + ")");
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les statistiques d'un joueur sur un match, null s'il n'y a pas joué
		/// </summary>
		public static StatistiquesJoueur RechercherLesStatistiquesDUnMatchPourUnJoueur(int id_match, int id_joueur)
		{
			StatistiquesJoueur stats = null;
			try
			{
				stats = LireStatistiques(c =>
				{
					c.Parameters.AddWithValue("@match_id", id_match);
					c.Parameters.AddWithValue("@id_joueur", id_joueur);
					return "WHERE match_id=@match_id AND id_joueur=@id_joueur";
				}).FirstOrDefault();
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return stats;
		}

		/// <summary>
		/// Les statistiques d'un joueur sur un match, null s'il n'y a pas joué
		/// </summary>
		public static StatistiquesJoueur RechercherStatistiquesJoueurMatch(int id_joueur, int id_match)
		{
			return RechercherLesStatistiquesDUnMatchPourUnJoueur(id_match, id_joueur);
		}

		/// <summary>
		/// Les statistiques des joueurs d'une équipe sur un match
		/// </summary>
		public static List<StatistiquesJoueur> RechercherStatistiquesEquipeMatch(int id_equipe, int id_match)
		{
			List<StatistiquesJoueur> liste = new List<StatistiquesJoueur>();
			try
			{
				liste = LireStatistiques(c =>
				{
					c.Parameters.AddWithValue("@match_id", id_match);
					c.Parameters.AddWithValue("@id_equipe", id_equipe);
					return "WHERE match_id=@match_id AND id_equipe=@id_equipe";
				});
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les statistiques d'une équipe sur un match : la somme de celles de ses joueurs, temps de jeu compris
		/// </summary>
		public static StatistiquesEquipe RechercherLesStatsdeLEquipePourUnMatch(int id_match, int id_equipe)
		{
			StatistiquesEquipe stats = new StatistiquesEquipe();
			try
			{
				foreach (StatistiquesJoueur statsJoueur in RechercherStatistiquesEquipeMatch(id_equipe, id_match))
				{
					stats.AddStats(statsJoueur, true);
				}
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return stats;
		}

		/// <summary>
		/// Les statistiques d'une compétition, de tous ses joueurs ou de ceux de la liste, sans les amicaux (type 2)
		/// </summary>
		public static List<StatistiquesJoueur> RechercherLesStatistiquesDUnChampionnat(int id_championnat, List<int> liste_joueurs_a_inclure = null)
		{
			List<StatistiquesJoueur> liste = new List<StatistiquesJoueur>();
			try
			{
				liste = LireStatistiques(c =>
				{
					c.Parameters.AddWithValue("@id_competition", id_championnat);
					return "WHERE id_competition=@id_competition AND type_competition <> 2" + (liste_joueurs_a_inclure == null ? "" : " AND id_joueur IN (" + ParametresIn(c, "j", liste_joueurs_a_inclure) + ")");
				});
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les joueurs qui ont joué dans la compétition cette saison
		/// </summary>
		public static List<int> RechercherTousLesJoueursQuiOntDesStatsDansLaCompetition(int id_competition)
		{
			List<int> liste = new List<int>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT DISTINCT id_joueur FROM DYN_stat WHERE id_competition=@id_competition", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_competition", id_competition);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							liste.Add(Convert.ToInt32(reader["id_joueur"]));
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Le nombre de points marqués dans la compétition par les joueurs de l'équipe partis du banc
		/// </summary>
		public static double RechercherLeNombreDePointsMarquesParLeBanc(int id_competition, int id_equipe)
		{
			double points = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT IFNULL(SUM(points), 0) FROM DYN_stat WHERE id_competition=@id_competition AND id_equipe=@id_equipe AND cinq_majeur=0", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_competition", id_competition);
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					points = Convert.ToDouble(command.ExecuteScalar());
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return points;
		}

		#endregion

		#region Moyennes des joueurs

		/// <summary>
		/// La moyenne par match d'une colonne pour chaque joueur de la composition, dans la compétition
		/// </summary>
		private static List<TupleStatJoueurDouble> RechercherLaMoyenneAPartirDeLaComposition(string colonne, List<CompositionEquipe> list, int id_competition, byte type_competition, int pays_id)
		{
			List<TupleStatJoueurDouble> liste = new List<TupleStatJoueurDouble>();
			try
			{
				liste = LireJoueursEtValeurs(c =>
				{
					c.Parameters.AddWithValue("@id_competition", id_competition);
					c.Parameters.AddWithValue("@type_competition", type_competition);
					c.Parameters.AddWithValue("@pays_id", pays_id);
					return "SELECT id_joueur, AVG(" + colonne + ") AS valeur FROM DYN_stat WHERE id_competition=@id_competition AND type_competition=@type_competition AND pays_id=@pays_id " +
						"AND id_joueur IN (" + ParametresIn(c, "j", list.Select(u => u.IdJoueur).ToList()) + ") GROUP BY id_joueur ORDER BY valeur DESC";
				});
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les points par match de chaque joueur de la composition dans la compétition, du meilleur au moins bon
		/// </summary>
		public static List<TupleStatJoueurDouble> RechercherLesStatistiquesPointsAPartirDeLaComposition(List<CompositionEquipe> list, int id_competition, byte type_competition, int pays_id)
		{
			return RechercherLaMoyenneAPartirDeLaComposition("points", list, id_competition, type_competition, pays_id);
		}

		/// <summary>
		/// L'évaluation par match de chaque joueur de la composition dans la compétition, du meilleur au moins bon
		/// </summary>
		public static List<TupleStatJoueurDouble> RechercherLesStatistiquesEvaluationAPartirDeLaComposition(List<CompositionEquipe> list, int id_competition, byte type_competition, int pays_id)
		{
			return RechercherLaMoyenneAPartirDeLaComposition("evaluation", list, id_competition, type_competition, pays_id);
		}

		/// <summary>
		/// Les joueurs des équipes données dont l'adresse (réussis sur tentés, en %) est au moins le
		/// pourcentage, ou au plus s'il faut ceux d'en dessous, avec un nombre de tentatives minimum
		/// </summary>
		private static List<TupleStatJoueurDouble> RechercherLesJoueursEnFonctionDeLeurAdresse(string reussis, string tentes, double pourcentage, List<EquipeClub> equipes, int nb_tentatives_minimum, bool en_dessous)
		{
			List<TupleStatJoueurDouble> liste = new List<TupleStatJoueurDouble>();
			try
			{
				liste = LireJoueursEtValeurs(c =>
				{
					c.Parameters.AddWithValue("@pourcentage", pourcentage);
					c.Parameters.AddWithValue("@nb_tentatives", nb_tentatives_minimum);
					return "SELECT id_joueur, SUM(" + reussis + ") * 100.0 / SUM(" + tentes + ") AS valeur FROM DYN_stat " +
						"WHERE id_equipe IN (" + ParametresIn(c, "e", equipes.Select(u => u.IdEquipe).ToList()) + ") GROUP BY id_joueur " +
						"HAVING SUM(" + tentes + ") >= @nb_tentatives AND SUM(" + tentes + ") > 0 AND valeur " + (en_dessous ? "<=" : ">=") + " @pourcentage ORDER BY valeur DESC";
				});
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		public static List<TupleStatJoueurDouble> RechercherTousLesJoueursEnFonctionDeLeurMoyenneA3Pts(double pourcentage, List<EquipeClub> equipes, int nb_tentatives_minimum, bool en_dessous)
		{
			return RechercherLesJoueursEnFonctionDeLeurAdresse("troispts_reussis", "troispts_tentes", pourcentage, equipes, nb_tentatives_minimum, en_dessous);
		}

		public static List<TupleStatJoueurDouble> RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxLF(double pourcentage, List<EquipeClub> equipes, int nb_tentatives_minimum, bool en_dessous)
		{
			return RechercherLesJoueursEnFonctionDeLeurAdresse("lf_reussis", "lf_tentes", pourcentage, equipes, nb_tentatives_minimum, en_dessous);
		}

		public static List<TupleStatJoueurDouble> RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxTirs(double pourcentage, List<EquipeClub> equipes, int nb_tentatives_minimum, bool en_dessous)
		{
			return RechercherLesJoueursEnFonctionDeLeurAdresse("tirs_reussis", "tirs_tentes", pourcentage, equipes, nb_tentatives_minimum, en_dessous);
		}

		#endregion

		#region Ecritures

		/// <summary>
		/// Enregistre la feuille de statistiques d'un joueur sur un match ; save_changes écrit aussi
		/// la partie dans son fichier
		/// </summary>
		public void AjouterStatistiqueJoueur(StatistiquesJoueur stats, int match_id, int id_joueur, int id_equipe, int id_championnat, byte type_competition, int pays_id, byte cinq_majeur, int id_phase, bool save_changes)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_stat (match_id, id_joueur, id_equipe, id_competition, type_competition, pays_id, cinq_majeur, id_phase, " +
					"points, tirs_tentes, tirs_reussis, troispts_tentes, troispts_reussis, lf_tentes, lf_reussis, rebond_def, rebond_off, passe_decisive, contres, interceptions, " +
					"fautes, fautes_provoquees, balles_perdues, evaluation, temps_de_jeu) VALUES (@match_id, @id_joueur, @id_equipe, @id_competition, @type_competition, @pays_id, " +
					"@cinq_majeur, @id_phase, @points, @tirs_tentes, @tirs_reussis, @troispts_tentes, @troispts_reussis, @lf_tentes, @lf_reussis, @rebond_def, @rebond_off, " +
					"@passe_decisive, @contres, @interceptions, @fautes, @fautes_provoquees, @balles_perdues, @evaluation, @temps_de_jeu)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@match_id", match_id);
					command.Parameters.AddWithValue("@id_joueur", id_joueur);
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					command.Parameters.AddWithValue("@id_competition", id_championnat);
					command.Parameters.AddWithValue("@type_competition", type_competition);
					command.Parameters.AddWithValue("@pays_id", pays_id);
					command.Parameters.AddWithValue("@cinq_majeur", cinq_majeur);
					command.Parameters.AddWithValue("@id_phase", id_phase);
					command.Parameters.AddWithValue("@points", stats.Points);
					command.Parameters.AddWithValue("@tirs_tentes", stats.TirsTentes);
					command.Parameters.AddWithValue("@tirs_reussis", stats.TirsReussis);
					command.Parameters.AddWithValue("@troispts_tentes", stats.TroisPtsTente);
					command.Parameters.AddWithValue("@troispts_reussis", stats.TroisPtsReussi);
					command.Parameters.AddWithValue("@lf_tentes", stats.LfTentes);
					command.Parameters.AddWithValue("@lf_reussis", stats.LfReussis);
					command.Parameters.AddWithValue("@rebond_def", stats.RebondsDef);
					command.Parameters.AddWithValue("@rebond_off", stats.RebondsOff);
					command.Parameters.AddWithValue("@passe_decisive", stats.PassesDecisives);
					command.Parameters.AddWithValue("@contres", stats.Contres);
					command.Parameters.AddWithValue("@interceptions", stats.Interceptions);
					command.Parameters.AddWithValue("@fautes", stats.Fautes);
					command.Parameters.AddWithValue("@fautes_provoquees", stats.FautesProvoquees);
					command.Parameters.AddWithValue("@balles_perdues", stats.BallesPerdues);
					command.Parameters.AddWithValue("@evaluation", stats.Evaluation);
					command.Parameters.AddWithValue("@temps_de_jeu", stats.TempsDeJeu);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
				if (save_changes) { Connexion_Bdd.SauvegarderPartie(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Vide les statistiques de la saison (elles sont archivées à la fin de la saison)
		/// </summary>
		public static void SupprimerToutesLesStatistiques()
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_stat", sqlDBInfos.Item1))
				{
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		#endregion
	}
}
