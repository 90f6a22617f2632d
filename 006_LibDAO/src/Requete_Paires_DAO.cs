using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibDAO
{
	/// <summary>
	/// Les requêtes des DAO qui passent leurs paramètres en paires nom/valeur (P) : la classe DAO D
	/// les importe par using static LibDAO.Requete_Paires_DAO&lt;sa classe&gt;, et l'erreur est
	/// journalisée à son nom
	/// </summary>
	internal static class Requete_Paires_DAO<D>
	{
		private static readonly string nomClasse = typeof(D).Name;

		internal static KeyValuePair<string, object> P(string nom, object valeur)
		{
			return new KeyValuePair<string, object>(nom, valeur);
		}

		/// <summary>Passe à lire chaque ligne que rend la requête</summary>
		internal static void Lire(string requete, Action<SQLiteDataReader> lire, params KeyValuePair<string, object>[] parametres)
		{
			Commande(requete, parametres, "Lire", command =>
			{
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						lire(reader);
					}
					reader.Close();
				}
			});
		}

		/// <summary>La première colonne de la première ligne que rend la requête, ou 0</summary>
		internal static object Scalaire(string requete, params KeyValuePair<string, object>[] parametres)
		{
			object resultat = 0;
			Commande(requete, parametres, "Scalaire", command =>
			{
				resultat = command.ExecuteScalar();
				if (resultat == null || resultat == DBNull.Value)
					resultat = 0;
			});
			return resultat;
		}

		internal static void Executer(string requete, params KeyValuePair<string, object>[] parametres)
		{
			Commande(requete, parametres, "Executer", command => command.ExecuteNonQuery());
		}

		/// <summary>
		/// Ouvre la connexion de la partie si besoin, fait faire à la commande de la requête et de ses
		/// paramètres, referme la connexion si on l'a ouverte ; l'erreur est journalisée au nom de l'outil
		/// </summary>
		private static void Commande(string requete, KeyValuePair<string, object>[] parametres, string outil, Action<SQLiteCommand> faire)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					foreach (KeyValuePair<string, object> p in parametres)
						command.Parameters.AddWithValue(p.Key, p.Value);
					faire(command);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(outil)); }
		}
	}
}
