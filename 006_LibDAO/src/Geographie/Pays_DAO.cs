/*
 * Reads Pays objects in one of two ways: from the game's own DYN_pays table by a list of ids, or
 * from the BASE_PAR_DEFAUT database through a separate connection that is disposed at the end.
 * Failures are logged and give an empty list or null.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;

namespace LibDAO.Geographie
{
	public class Pays_DAO
	{
		private const string nomClasse = "Pays_DAO";

		/// <summary>Recherche les pays de la partie dont l'id est dans la liste</summary>
		public static List<Pays> RechercherDesPaysParId(List<int> liste_id)
		{
			List<Pays> listePays = new List<Pays>();
			try
			{
				// An empty list returns an empty result without opening a command.
				if (liste_id.Count > 0)
				{
					DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
					using (SQLiteCommand command = new SQLiteCommand(sqlDBInfos.Item1))
					{
						// The lambda binds each name and value that ParametresIn passes to it on
						// this command. Rows come back in SQLite's order, and ids with no row are
						// simply absent.
						command.CommandText = "SELECT * FROM DYN_pays WHERE id IN (" + Requete_DAO.ParametresIn("id", liste_id, (n, v) => command.Parameters.AddWithValue(n, v)) + ")";
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								listePays.Add(new Pays(reader, sqlDBInfos.Item1, true));
							}
							reader.Close();
						}
					}
					if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
				}
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("RechercherDesPaysParId")); }
			return listePays;
		}

		/// <summary>Recherche un pays dans la base de départ des parties (BASE_PAR_DEFAUT), null s'il n'y est pas</summary>
		public static Pays RechercherPaysParIdDansLaBDDInitiale(int id_pays)
		{
			Pays pays = null;
			try
			{
				// This connection is owned here and disposed by using, so no reset of the current
				// connection follows.
				using (SQLiteConnection connexion = Connexion_Bdd.ProvisoireDocument(Connexion_Bdd.BASE_PAR_DEFAUT))
				{
					using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_pays WHERE id = @id", connexion))
					{
						command.Parameters.AddWithValue("@id", id_pays);
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							if (reader.Read())
							{
								pays = new Pays(reader, connexion, true);
							}
							reader.Close();
						}
					}
				}
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("RechercherPaysParIdDansLaBDDInitiale")); }
			return pays;
		}
	}
}
