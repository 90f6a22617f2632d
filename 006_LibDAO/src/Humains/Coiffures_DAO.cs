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
	/// Les coiffures (STA_coiffure) : pour chacune, le sexe, les couleurs de peau et de cheveux\nqui vont avec, écrites "0;10;20"
	/// </summary>
	public class Coiffures_DAO
	{
		private const string nomClasse = "Coiffures_DAO";

		public static List<Coiffure> RechercherToutesLesCoiffures()
		{
			List<Coiffure> coiffures = new List<Coiffure>();
			Lire("SELECT * FROM STA_coiffure ORDER BY type_coiffure", r => coiffures.Add(new Coiffure(Convert.ToByte(r["type_coiffure"]), Convert.ToByte(r["sexe"]),
				Liste(Convert.ToString(r["couleurs_peau"])), Liste(Convert.ToString(r["couleurs_cheveux"])))));
			return coiffures;
		}

		private static List<byte> Liste(string texte)
		{
			return texte.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(u => Convert.ToByte(u)).ToList();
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
