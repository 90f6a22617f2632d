using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;

namespace LibDAO.Humains
{
	/// <summary>
	/// Les désirs de retraite des joueurs pour la fin de la saison (DYN_retraite)
	/// </summary>
	public class Retraite_DAO
	{
		private const string nomClasse = "Retraite_DAO";

		public static List<Retraite> RechercherTousLesDesirsDeRetraites()
		{
			List<Retraite> retraites = new List<Retraite>();
			Lire("SELECT * FROM DYN_retraite", r => retraites.Add(new Retraite(r)));
			return retraites;
		}

		/// <summary>Le désir de retraite du joueur (null s'il n'en a pas)</summary>
		public static Retraite RechercherLeDesirDeRetraiteDUnJoueur(int id_joueur)
		{
			Retraite retraite = null;
			Lire("SELECT * FROM DYN_retraite WHERE id_joueur = @id_joueur", r => retraite = new Retraite(r), P("@id_joueur", id_joueur));
			return retraite;
		}

		public static void InsererDesDesirsDeRetraite(List<Retraite> retraites)
		{
			foreach (Retraite retraite in retraites)
				Executer("INSERT INTO DYN_retraite (id_joueur, type_retraite) VALUES (@id_joueur, @type)", P("@id_joueur", retraite.IdJoueur), P("@type", retraite.ChoixRetraite));
		}

		public static void SupprimerTousLesDesirsDeRetraites()
		{
			Executer("DELETE FROM DYN_retraite");
		}

		#region OUTILS

		private static KeyValuePair<string, object> P(string nom, object valeur)
		{
			return new KeyValuePair<string, object>(nom, valeur);
		}

		private static void Lire(string requete, Action<SQLiteDataReader> lire, params KeyValuePair<string, object>[] parametres)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					foreach (KeyValuePair<string, object> p in parametres)
						command.Parameters.AddWithValue(p.Key, p.Value);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							lire(reader);
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Lire")); }
		}

		private static object Scalaire(string requete, params KeyValuePair<string, object>[] parametres)
		{
			object resultat = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					foreach (KeyValuePair<string, object> p in parametres)
						command.Parameters.AddWithValue(p.Key, p.Value);
					resultat = command.ExecuteScalar();
					if (resultat == null || resultat == DBNull.Value)
						resultat = 0;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Scalaire")); }
			return resultat;
		}

		private static void Executer(string requete, params KeyValuePair<string, object>[] parametres)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					foreach (KeyValuePair<string, object> p in parametres)
						command.Parameters.AddWithValue(p.Key, p.Value);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Executer")); }
		}

		#endregion OUTILS
	}
}
