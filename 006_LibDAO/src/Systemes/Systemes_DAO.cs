/*
 * Reads, inserts or updates, and deletes rows of DYN_systeme through the thread's current
 * connection from Connexion_Bdd. Each method asks for that connection, runs one parameterized
 * command, and closes the connection only when Item2 says this call opened it, so a connection
 * already opened by a caller or a transaction stays open for it. Errors go to Monitoring and are
 * swallowed: a search returns what it had read, a write simply stops.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Systemes;
using LibTRANSVERSE.Helper;

namespace LibDAO.Systemes
{
	/// <summary>
	/// Les systèmes de jeu inscrits dans la partie (DYN_systeme) : leur nom, qui est celui de leur fichier XML, et
	/// leur protection
	/// </summary>
	public class Systemes_DAO
	{
		/// <summary>
		/// Prefix of the method name in the messages sent to Monitoring.
		/// </summary>
		private const string nomClasse = "Systemes_DAO";

		/// <summary>Recherche tous les systèmes inscrits</summary>
		public List<Systeme> RechercherTousLesSystemes()
		{
			return RechercherSystemes("SELECT * FROM DYN_systeme ORDER BY id_systeme", null);
		}

		/// <summary>Recherche les systèmes d'une protection (0 modifiables, 1 livrés visibles, 2 cachés)</summary>
		public List<Systeme> RechercherTousLesSystemes(byte protection)
		{
			return RechercherSystemes("SELECT * FROM DYN_systeme WHERE protection = @protection ORDER BY id_systeme", new SQLiteParameter("@protection", protection));
		}

		/// <summary>
		/// Shared by both searches; parametre is null when the query has no filter, and each row
		/// read becomes a Systeme built from the reader.
		/// </summary>
		private List<Systeme> RechercherSystemes(string requete, SQLiteParameter parametre)
		{
			List<Systeme> systemes = new List<Systeme>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					if (parametre != null)
					{
						command.Parameters.Add(parametre);
					}
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							systemes.Add(new Systeme(reader));
						}
					}
				}
				// Closed here only if this call opened it, otherwise the caller keeps using it.
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesSystemes")); }
			// After an error this holds the rows read before it, possibly none.
			return systemes;
		}

		/// <summary>Inscrit un système, ou met à jour celui qui l'est déjà ; un nouveau système reçoit son identifiant</summary>
		public void PersisterUnSysteme(Systeme systeme)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO DYN_systeme (id_systeme, nom, protection) VALUES (@id_systeme, @nom, @protection)", sqlDBInfos.Item1))
				{
					// An id of zero or less is sent as NULL, so the row is inserted instead of
					// replacing an existing system.
					command.Parameters.AddWithValue("@id_systeme", systeme.IdSysteme > 0 ? (object)systeme.IdSysteme : DBNull.Value);
					command.Parameters.AddWithValue("@nom", systeme.Nom);
					command.Parameters.AddWithValue("@protection", systeme.Protection);
					command.ExecuteNonQuery();
					// The inserted row's id is written back, so a new system leaves with its id
					// and an existing one, say id 4, gets 4 again.
					systeme.IdSysteme = Convert.ToInt32(sqlDBInfos.Item1.LastInsertRowId);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterUnSysteme")); }
		}

		/// <summary>Désinscrit un système</summary>
		public static void SupprimerUnSysteme(Systeme systeme)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_systeme WHERE id_systeme = @id_systeme", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_systeme", systeme.IdSysteme);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerUnSysteme")); }
		}
	}
}
