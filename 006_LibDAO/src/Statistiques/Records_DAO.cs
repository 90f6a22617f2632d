using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Statistiques
{
	/// <summary>
	/// Ce que partagent les records sur un match des équipes et des compétitions : des lignes
	/// StatistiquesRecordJoueur d'une table de records, et le classement des totaux archivés
	/// </summary>
	internal static class Records_DAO
	{
		/// <summary>
		/// La valeur d'une ligne de DYN_stat_archive_joueur pour chaque type de record
		/// (StatistiquesRecordJoueur.TEMPS_DE_JEU ... EVALUATION)
		/// </summary>
		private static readonly string[] COLONNES_ARCHIVES = { "minutes", "points", "(reb_def + reb_off)", "reb_def", "reb_off", "passes", "interceptions", "contres",
			"tirs_reussis", "tirs_tentes", "troispts_reussis", "troispts_tentes", "lf_reussis", "lf_tentes", "balles_perdues", "evaluation" };

		/// <summary>
		/// "IN (@t0,@t1...)" pour les types de records demandés, vide pour tous
		/// </summary>
		private static string FiltreTypes(SQLiteCommand command, byte[] types)
		{
			if (types == null)
				return "";
			return " AND type IN (" + Requete_DAO.ParametresIn("t", types, (n, v) => command.Parameters.AddWithValue(n, v)) + ")";
		}

		/// <summary>
		/// Les records de la table que choisit la clause (posée par conditions avec ses
		/// paramètres), des types demandés (tous si null)
		/// </summary>
		internal static List<StatistiquesRecordJoueur> Lire(string table, Func<SQLiteCommand, string> conditions, byte[] types)
		{
			return Requete_DAO.Lire(c => "SELECT * FROM " + table + " WHERE " + conditions(c) + FiltreTypes(c, types), r => new StatistiquesRecordJoueur(r));
		}

		/// <summary>
		/// Ajoute dans la table tous les records des listes (les listes nulles sont passées)
		/// </summary>
		internal static void Persister(string table, List<List<StatistiquesRecordJoueur>> records)
		{
			DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
			foreach (StatistiquesRecordJoueur record in records.Where(u => u != null).SelectMany(u => u))
			{
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO " + table + " (id_joueur, id_equipe, id_competition, id_phase, type, valeur, id_equipe_contre, date) " +
					"VALUES (@id_joueur, @id_equipe, @id_competition, @id_phase, @type, @valeur, @id_equipe_contre, @date)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_joueur", record.IdJoueur);
					command.Parameters.AddWithValue("@id_equipe", record.IdEquipe);
					command.Parameters.AddWithValue("@id_competition", record.IdCompetition);
					command.Parameters.AddWithValue("@id_phase", record.IdPhase);
					command.Parameters.AddWithValue("@type", record.TypeRecord);
					command.Parameters.AddWithValue("@valeur", record.Valeur);
					command.Parameters.AddWithValue("@id_equipe_contre", record.IdEquipeContre);
					command.Parameters.AddWithValue("@date", DateMetier.RechercherNombreSecondesDansLaDate(record.Date));
					command.ExecuteNonQuery();
				}
			}
			if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
		}

		/// <summary>
		/// Les records sur une saison : les lignes archivées que choisit la clause, d'au moins
		/// nb_matchs matchs, de la meilleure à la moins bonne sur le type de record, en total
		/// (StatistiquesMoyennes.CUMULE) ou en moyenne par match
		/// </summary>
		internal static List<StatistiquesArchivesJoueur> ClasserLesArchives(Func<SQLiteCommand, string> conditions, int nb_matchs, byte type_record, byte total_or_average)
		{
			string valeur = COLONNES_ARCHIVES[type_record];
			if (total_or_average != StatistiquesMoyennes.CUMULE)
				valeur = valeur + " * 1.0 / match_joue";
			return Requete_DAO.Lire(c =>
			{
				c.Parameters.AddWithValue("@nb_matchs", nb_matchs);
				return "SELECT * FROM DYN_stat_archive_joueur WHERE " + conditions(c) + " AND match_joue >= @nb_matchs AND match_joue > 0 ORDER BY " + valeur + " DESC";
			}, r => new StatistiquesArchivesJoueur(r));
		}
	}
}
