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
	/// La part de chaque couleur de peau parmi les gens d'un pays (STA_pays_couleur_peau)
	/// </summary>
	public class Couleurs_Peau_DAO
	{
		private const string nomClasse = "Couleurs_Peau_DAO";

		/// <summary>Le poids de chaque couleur de peau chez les gens du pays</summary>
		public static RepartitionCouleurPeau RechercherToutesLesCouleursDePeauPossiblesPourLaNationalite(int id_pays)
		{
			Dictionary<byte, int> poids = new Dictionary<byte, int>();
			Lire("SELECT couleur_peau, poids FROM STA_pays_couleur_peau WHERE id_pays = @id_pays", r => poids[Convert.ToByte(r["couleur_peau"])] = Convert.ToInt32(r["poids"]), P("@id_pays", id_pays));
			return new RepartitionCouleurPeau(id_pays, poids);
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
