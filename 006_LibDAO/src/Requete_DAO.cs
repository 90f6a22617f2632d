using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibDAO
{
	/// <summary>
	/// Ce que font toutes les requêtes des DAO : ouvrir la connexion de la partie si besoin, passer
	/// les paramètres, lire les lignes ou exécuter, refermer la connexion si on l'a ouverte, et
	/// journaliser l'erreur au nom de la classe et de la méthode appelantes
	/// </summary>
	internal static class Requete_DAO
	{
		internal static SQLiteParameter P(string nom, object valeur)
		{
			return new SQLiteParameter(nom, valeur);
		}

		/// <summary>La date telle qu'elle est stockée, en secondes</summary>
		internal static int Secondes(DateTime date)
		{
			return DateMetier.RechercherNombreSecondesDansLaDate(date);
		}

		/// <summary>
		/// Passe à lier un paramètre par valeur (@prefixe0, @prefixe1...) et rend leurs noms séparés par des
		/// virgules, pour un IN (...) ; rien pour une liste vide (IN () ne trouve rien, NOT IN () trouve tout)
		/// </summary>
		internal static string ParametresIn<T>(string prefixe, IEnumerable<T> valeurs, Action<string, object> lier)
		{
			List<string> noms = new List<string>();
			foreach (T valeur in valeurs)
			{
				noms.Add("@" + prefixe + noms.Count);
				lier(noms.Last(), valeur);
			}
			return String.Join(",", noms);
		}

		/// <summary>Lit les lignes que rend la requête</summary>
		internal static List<T> Lire<T>(string requete, Func<SQLiteDataReader, T> lecture, string nomClasse, string methode, params SQLiteParameter[] parametres)
		{
			List<T> liste = new List<T>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					command.Parameters.AddRange(parametres);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
							liste.Add(lecture(reader));
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod(methode)); }
			return liste;
		}

		/// <summary>La première colonne de la première ligne, ou 0</summary>
		internal static int LireEntier(string requete, string nomClasse, string methode, params SQLiteParameter[] parametres)
		{
			return Lire(requete, r => r.IsDBNull(0) ? 0 : Convert.ToInt32(r[0]), nomClasse, methode, parametres).FirstOrDefault();
		}

		/// <summary>Exécute la requête ; rend la première colonne de la première ligne qu'elle rend, ou 0</summary>
		internal static int Executer(string requete, string nomClasse, string methode, params SQLiteParameter[] parametres)
		{
			int retour = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					command.Parameters.AddRange(parametres);
					object valeur = command.ExecuteScalar();
					if (valeur != null && valeur != DBNull.Value)
						retour = Convert.ToInt32(valeur);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod(methode)); }
			return retour;
		}

		/// <summary>
		/// Les lignes de la requête que rend requete après avoir posé ses paramètres sur la commande,
		/// chacune construite par creer ; l'erreur remonte à l'appelant
		/// </summary>
		internal static List<T> Lire<T>(Func<SQLiteCommand, string> requete, Func<SQLiteDataReader, T> creer)
		{
			List<T> liste = new List<T>();
			DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
			using (SQLiteCommand command = new SQLiteCommand(sqlDBInfos.Item1))
			{
				command.CommandText = requete(command);
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						liste.Add(creer(reader));
					}
					reader.Close();
				}
			}
			if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			return liste;
		}

		/// <summary>
		/// Exécute une commande d'écriture posée par parametres ; l'erreur remonte à l'appelant
		/// </summary>
		internal static void Executer(string sql, Action<SQLiteCommand> parametres)
		{
			DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
			using (SQLiteCommand command = new SQLiteCommand(sql, sqlDBInfos.Item1))
			{
				parametres(command);
				command.ExecuteNonQuery();
			}
			if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
		}
	}

	/// <summary>
	/// Les requêtes de Requete_DAO au nom de la classe DAO D, qui les importe par
	/// using static LibDAO.Requete_DAO&lt;sa classe&gt; et n'a plus qu'à nommer sa méthode
	/// </summary>
	internal static class Requete_DAO<D>
	{
		private static readonly string nomClasse = typeof(D).Name;

		/// <summary>Lit les lignes que rend la requête</summary>
		internal static List<T> Lire<T>(string requete, Func<SQLiteDataReader, T> lecture, string methode, params SQLiteParameter[] parametres)
		{
			return Requete_DAO.Lire(requete, lecture, nomClasse, methode, parametres);
		}

		/// <summary>La première colonne de la première ligne, ou 0</summary>
		internal static int LireEntier(string requete, string methode, params SQLiteParameter[] parametres)
		{
			return Requete_DAO.LireEntier(requete, nomClasse, methode, parametres);
		}

		/// <summary>Exécute les instructions d'écriture de la requête</summary>
		internal static void Executer(string requete, string methode, params SQLiteParameter[] parametres)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					command.Parameters.AddRange(parametres);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(methode)); }
		}
	}
}
