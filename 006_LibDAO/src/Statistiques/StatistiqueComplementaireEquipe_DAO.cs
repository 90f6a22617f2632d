using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Statistiques
{
	/// <summary>
	/// Accès aux séries en cours des équipes dans leurs compétitions (table DYN_stat_equipe_complementaire)
	/// </summary>
	public class StatistiqueComplementaireEquipe_DAO
	{
		private const string nomClasse = "StatistiqueComplementaireEquipe_DAO";

		/// <summary>
		/// Exécute une écriture de la série de l'équipe dans la compétition
		/// </summary>
		private static void Ecrire(string sql, StatistiqueComplementaireEquipe stat)
		{
			Requete_DAO.Executer(sql, command =>
			{
				command.Parameters.AddWithValue("@id_equipe", stat.IdEquipe);
				command.Parameters.AddWithValue("@id_championnat", stat.IdCompetition);
				command.Parameters.AddWithValue("@serie", stat.Serie);
			});
		}

		/// <summary>
		/// Les séries que choisit la clause (posée par conditions avec ses paramètres)
		/// </summary>
		private static List<StatistiqueComplementaireEquipe> Lire(Func<SQLiteCommand, string> conditions)
		{
			return Requete_DAO.Lire(c => "SELECT * FROM DYN_stat_equipe_complementaire " + conditions(c), r => new StatistiqueComplementaireEquipe(r));
		}

		public static void InsererEquipe(StatistiqueComplementaireEquipe stat)
		{
			try
			{
				Ecrire("INSERT INTO DYN_stat_equipe_complementaire (id_equipe, id_championnat, serie) VALUES (@id_equipe, @id_championnat, @serie)", stat);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Enregistre la série de l'équipe dans la compétition
		/// </summary>
		public static void MAJStat(StatistiqueComplementaireEquipe stat)
		{
			try
			{
				Ecrire("UPDATE DYN_stat_equipe_complementaire SET serie=@serie WHERE id_equipe=@id_equipe AND id_championnat=@id_championnat", stat);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Les séries de l'équipe dans ses compétitions
		/// </summary>
		public static List<StatistiqueComplementaireEquipe> RecupererListStatComplementaire(int id_equipe)
		{
			List<StatistiqueComplementaireEquipe> liste = new List<StatistiqueComplementaireEquipe>();
			try
			{
				liste = Lire(c => { c.Parameters.AddWithValue("@id_equipe", id_equipe); return "WHERE id_equipe=@id_equipe"; });
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Toutes les séries, rangées par équipe
		/// </summary>
		public static Dictionary<int, List<StatistiqueComplementaireEquipe>> RecupererListStatComplementaireParEquipe()
		{
			Dictionary<int, List<StatistiqueComplementaireEquipe>> series = new Dictionary<int, List<StatistiqueComplementaireEquipe>>();
			try
			{
				series = Lire(c => "").GroupBy(u => u.IdEquipe).ToDictionary(u => u.Key, u => u.ToList());
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return series;
		}

		/// <summary>
		/// Vide les séries (une nouvelle saison commence)
		/// </summary>
		public static void ViderLaTable()
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_stat_equipe_complementaire", sqlDBInfos.Item1))
				{
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}
	}
}
