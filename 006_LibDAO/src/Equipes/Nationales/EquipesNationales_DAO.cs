/*
 * Reads and edits national teams and their call-ups in SQLite, using the connection handed out by
 * Connexion_Bdd. Each reader opens its own command and maps each row. When the second item of the
 * connection info says so, it then resets the shared connection. Any exception is logged with the
 * class and method name, and the caller gets whatever was built so far: an empty list, or null for
 * the counts. Every write goes through the generic Executer helper, which takes its SQL, a method
 * name for the log and named parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Equipes.Nationales;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO<LibDAO.Equipes.Nationales.EquipesNationales_DAO>;

namespace LibDAO.Equipes.Nationales
{
	/// <summary>
	/// Les sélections nationales (DYN_equipe_nationale) et les joueurs qu'elles appellent (DYN_selection)
	/// </summary>
	public class EquipesNationales_DAO
	{
		private const string nomClasse = "EquipesNationales_DAO";

		#region ACQUISITION

		/// <summary>Recherche toutes les sélections nationales</summary>
		public static List<EquipeNationale> RechercherToutesLesEquipes()
		{
			List<EquipeNationale> equipes = new List<EquipeNationale>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_equipe_nationale", sqlDBInfos.Item1))
				{
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// Each row is mapped by the EquipeNationale constructor, which also
							// receives the open connection.
							equipes.Add(new EquipeNationale(reader, sqlDBInfos.Item1));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipes")); }
			return equipes;
		}

		/// <summary>Recherche les titulaires ou les réservistes appelés par une sélection</summary>
		public static List<int> RechercherLesJoueursSelectionnes(int id_equipe, bool reserviste)
		{
			List<int> joueurs = new List<int>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT id_joueur FROM DYN_selection WHERE id_equipe = @id_equipe AND reserviste = @reserviste", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					// The flag is bound as 1 or 0, so true matches only rows whose reserviste
					// column equals 1.
					command.Parameters.AddWithValue("@reserviste", reserviste ? 1 : 0);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							joueurs.Add(Convert.ToInt32(reader["id_joueur"]));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesJoueursSelectionnes")); }
			return joueurs;
		}

		/// <summary>Recherche le nombre de titulaires (Item1) et de réservistes (Item2) appelés par une sélection</summary>
		public static Tuple<int, int> RechercherCountSelection(int id_equipe)
		{
			Tuple<int, int> compte = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// COUNT skips NULL, and a CASE without ELSE yields NULL, so each column counts
				// only its own rows. With 23 starters and 5 reservists the result is (23, 5). The
				// aggregate returns one row even for a team with no call-up, giving (0, 0), so
				// compte stays null only when the query throws.
				using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(CASE WHEN reserviste = 0 THEN 1 END), COUNT(CASE WHEN reserviste <> 0 THEN 1 END) "
					+ "FROM DYN_selection WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							compte = new Tuple<int, int>(Convert.ToInt32(reader[0]), Convert.ToInt32(reader[1]));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCountSelection")); }
			return compte;
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Appelle un joueur en sélection, titulaire (reserviste 0) ou réserviste</summary>
		public static void AjouterUnJoueurALaSelectionActuelle(int id_equipe, int id_joueur, byte reserviste)
		{
			// The reserviste byte is stored as given: 0 for a starter, while
			// RechercherCountSelection counts any other value as a reservist.
			Executer("INSERT INTO DYN_selection (id_equipe, id_joueur, reserviste) VALUES (@id_equipe, @id_joueur, @reserviste)", "AjouterUnJoueurALaSelectionActuelle",
				new SQLiteParameter("@id_equipe", id_equipe), new SQLiteParameter("@id_joueur", id_joueur), new SQLiteParameter("@reserviste", reserviste));
		}

		public static void RetirerUnJoueurDeLaSelectionActuelle(int id_equipe, int id_joueur)
		{
			// Removes the player from this team's call-up only; his rows for other teams are
			// untouched.
			Executer("DELETE FROM DYN_selection WHERE id_equipe = @id_equipe AND id_joueur = @id_joueur", "RetirerUnJoueurDeLaSelectionActuelle",
				new SQLiteParameter("@id_equipe", id_equipe), new SQLiteParameter("@id_joueur", id_joueur));
		}

		public static void SupprimerLaSelectionActuelle(int id_equipe)
		{
			// Empties the whole call-up of one team, starters and reservists alike.
			Executer("DELETE FROM DYN_selection WHERE id_equipe = @id_equipe", "SupprimerLaSelectionActuelle", new SQLiteParameter("@id_equipe", id_equipe));
		}

		/// <summary>
		/// Sets the en_selection flag on one national team only; club rows in DYN_equipe are not
		/// touched.
		/// </summary>
		public static void ChangerLeStatutEnSelection(int id_equipe, bool en_selection)
		{
			Executer("UPDATE DYN_equipe_nationale SET en_selection = @en_selection WHERE id_equipe = @id_equipe", "ChangerLeStatutEnSelection",
				new SQLiteParameter("@id_equipe", id_equipe), new SQLiteParameter("@en_selection", en_selection));
		}

		/// <summary>
		/// There is no WHERE clause, so the flag is set on every national team at once.
		/// </summary>
		public static void ChangerLeStatutEnSelectionDeToutesLesEquipes(bool en_selection)
		{
			Executer("UPDATE DYN_equipe_nationale SET en_selection = @en_selection", "ChangerLeStatutEnSelectionDeToutesLesEquipes", new SQLiteParameter("@en_selection", en_selection));
		}

		public static void ChangerLeStatutModifiableDeLEffectif(int id_equipe, bool modifiable)
		{
			Executer("UPDATE DYN_equipe_nationale SET effectif_modifiable = @effectif_modifiable WHERE id_equipe = @id_equipe", "ChangerLeStatutModifiableDeLEffectif",
				new SQLiteParameter("@id_equipe", id_equipe), new SQLiteParameter("@effectif_modifiable", modifiable));
		}

		/// <summary>
		/// Like ChangerLeStatutModifiableDeLEffectif, but for every row of DYN_equipe_nationale.
		/// </summary>
		public static void PasserTousLesEffectifsModifiables(bool modifiable)
		{
			Executer("UPDATE DYN_equipe_nationale SET effectif_modifiable = @effectif_modifiable", "PasserTousLesEffectifsModifiables", new SQLiteParameter("@effectif_modifiable", modifiable));
		}

		#endregion EDITION
	}
}
