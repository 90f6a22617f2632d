/*
 * Reads and writes the languages attached to people in SQLite, using the DYN_joueur_langue table
 * for players and DYN_coach_langue for coaches. The public entry points take a LangueDeLHumain and
 * dispatch on its TypeHumain to a table-specific private helper, so one object shape serves both
 * tables, with IdHumain filling id_joueur or id_coach. Every operation gets its connection from
 * Connexion_Bdd.getCurrentSQLiteConnection and, when the returned flag is set, calls
 * resetCurrentSQLiteConnection once its work is done. Exceptions never escape: each method passes
 * them to Monitoring.Exception and returns whatever it had built so far. The Id on the language
 * object is a stored marker that PersisterLangue reads to choose between INSERT and UPDATE.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Geographie;
using LibTRANSVERSE.Const;
using LibTRANSVERSE.Helper;

namespace LibDAO.Geographie
{
	public class Langues_DAO
	{
		/// <summary>
		/// Class name put in front of every message sent to Monitoring.Exception, so logged
		/// failures show which DAO raised them.
		/// </summary>
		private const string nomClasse = "Langues_DAO";
		#region METHODES PUBLIQUES

		#region ACQUISITION
		/// <summary>Recherche toutes les langues parlées par les joueurs</summary>
		public static List<LangueDeLHumain> RechercherToutesLesLanguesParleesParLesJoueurs()
		{
			// Declared with the base type but filled only with LangueDuJoueur instances built from
			// player rows; coach languages are not read here.
			List<LangueDeLHumain> toutesLesLanguesParleesParLesJoueurs = new List<LangueDeLHumain>();
			try
			{
				// Item1 is the connection the commands run on; Item2 tells whether that connection
				// must be reset after use, which is checked further down.
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// The SELECT has no filter, so every player language row in the table is loaded on
				// each call.
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur_langue ", sqlDBInfos.Item1))
				{
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// The LangueDuJoueur constructor maps each row straight from the
							// reader, so the column layout returned by SELECT * must match what
							// that constructor reads.
							toutesLesLanguesParleesParLesJoueurs.Add(new LangueDuJoueur(reader));
						}
						reader.Close();
					}
				}
				// The reset happens only when the flag from getCurrentSQLiteConnection asks for
				// it, and only after the reader and the command have been disposed.
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesLanguesParleesParLesJoueurs")); }
			// On failure the list holds the rows read before the exception, which may be none.
			return toutesLesLanguesParleesParLesJoueurs;
		}

		/// <summary>Permet de retourner un dictionnaire des langues parlées par les joueurs</summary>
		public static Dictionary<int, List<LangueDuJoueur>> RechercherToutesLesLanguesParleesParJoueur()
		{
			// Keyed by the IdHumain of each row, with one list per player that keeps the order in
			// which the rows are read.
			Dictionary<int, List<LangueDuJoueur>> toutesLesLanguesParleesParLesJoueurs = new Dictionary<int, List<LangueDuJoueur>>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur_langue ", sqlDBInfos.Item1))
				{
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							LangueDuJoueur langueDuJoueur = new LangueDuJoueur(reader);
							// Groups rows by player: rows (7, language 1), (7, language 3) and (9,
							// language 1) give {7: [1, 3], 9: [1]}. A player with no row gets no
							// key, not an empty list.
							if (toutesLesLanguesParleesParLesJoueurs.ContainsKey(langueDuJoueur.IdHumain))
							{
								toutesLesLanguesParleesParLesJoueurs[langueDuJoueur.IdHumain].Add(langueDuJoueur);
							}
							else
							{
								toutesLesLanguesParleesParLesJoueurs.Add(langueDuJoueur.IdHumain, new List<LangueDuJoueur>() { langueDuJoueur });
							}
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesLanguesParleesParJoueur")); }
			// The same failure rule applies as above: a partly filled dictionary is returned after
			// the exception is logged.
			return toutesLesLanguesParleesParLesJoueurs;
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Permet de rajouter une langue en base de données</summary>
		public static void AjouterLangue(LangueDeLHumain langue)
		{
			try
			{
				// Only player and coach types are handled; any other TypeHumain value falls
				// through the switch and nothing is written.
				switch (langue.TypeHumain)
				{
					case (int)TypeHumain.joueur:
						AjouterLangueJoueur(langue);
						break;
					case (int)TypeHumain.coach_club:
						AjouterLangueCoach(langue);
						break;
				}
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("AjouterLangue").ToString()); }
		}

		/// <summary>Permet de persister une langue en base de données</summary>
		public static void PersisterLangue(LangueDeLHumain langue)
		{
			try
			{
				// Uses the same dispatch as AjouterLangue, so an unknown type is ignored without
				// any message.
				switch (langue.TypeHumain)
				{
					case (int)TypeHumain.joueur:
						PersisterLangueJoueur(langue);
						break;
					case (int)TypeHumain.coach_club:
						PersisterLangueCoach(langue);
						break;
				}
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("PersisterLangue").ToString()); }
		}

		/// <summary>
		/// Inserts or updates one player language row; the update uses (id_joueur, id_langue) as
		/// the key.
		/// </summary>
		private static void PersisterLangueJoueur(LangueDeLHumain langue)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// An Id of 0 means the object has not been stored yet. After a successful insert,
				// Id is set to 1 so that a later call updates the row instead of inserting it
				// again.
				if (langue.Id == 0)
				{
					using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_joueur_langue  (id_joueur, id_langue, apprentissage) VALUES(@id_joueur, @id_langue, @apprentissage)", sqlDBInfos.Item1))
					{
						command.Prepare();
						command.Parameters.Add(new SQLiteParameter("@apprentissage", System.Data.DbType.Single) { Value = langue.Apprentissage });
						command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = langue.IdHumain });
						command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
						command.ExecuteNonQuery();
						// Reached only when ExecuteNonQuery did not throw, so Id stays 0 after a
						// failed insert and the next call tries the INSERT again.
						langue.Id = 1;
					}
				}
				else
				{
					// Changes only the apprentissage value. The player and language ids select the
					// row and are never changed; if no row matches, nothing is updated.
					using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur_langue SET apprentissage=@apprentissage WHERE id_joueur=@id_joueur AND id_langue=@id_langue", sqlDBInfos.Item1))
					{
						command.Parameters.Add(new SQLiteParameter("@apprentissage", System.Data.DbType.Single) { Value = langue.Apprentissage });
						command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = langue.IdHumain });
						command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
						command.ExecuteNonQuery();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("PersisterLangueJoueur")); }
		}

		/// <summary>
		/// Coach counterpart of PersisterLangueJoueur; it writes to DYN_coach_langue with IdHumain
		/// as id_coach.
		/// </summary>
		private static void PersisterLangueCoach(LangueDeLHumain langue)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Follows the same Id marker rule as for players: 0 inserts, any other value
				// updates.
				if (langue.Id == 0)
				{
					using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_coach_langue  (id_coach, id_langue, apprentissage) VALUES(@id_coach, @id_langue, @apprentissage)", sqlDBInfos.Item1))
					{
						command.Prepare();
						command.Parameters.Add(new SQLiteParameter("@apprentissage", System.Data.DbType.Single) { Value = langue.Apprentissage });
						command.Parameters.Add(new SQLiteParameter("@id_coach", System.Data.DbType.Int32) { Value = langue.IdHumain });
						command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
						command.ExecuteNonQuery();
						langue.Id = 1;
					}
				}
				else
				{
					using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach_langue SET apprentissage=@apprentissage WHERE id_coach=@id_coach AND id_langue=@id_langue", sqlDBInfos.Item1))
					{
						command.Parameters.Add(new SQLiteParameter("@apprentissage", System.Data.DbType.Single) { Value = langue.Apprentissage });
						command.Parameters.Add(new SQLiteParameter("@id_coach", System.Data.DbType.Int32) { Value = langue.IdHumain });
						command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
						command.ExecuteNonQuery();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("PersisterLangueCoach")); }
		}

		/// <summary>
		/// Inserts without looking at Id, so calling it twice for the same pair issues two INSERTs;
		/// what happens then depends on the constraints of the table.
		/// </summary>
		private static void AjouterLangueJoueur(LangueDeLHumain langue)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_joueur_langue  (id_joueur, id_langue, apprentissage) VALUES(@id_joueur, @id_langue, @apprentissage)", sqlDBInfos.Item1))
				{
					command.Parameters.Add(new SQLiteParameter("@apprentissage", System.Data.DbType.Single) { Value = langue.Apprentissage });
					command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = langue.IdHumain });
					command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
					command.ExecuteNonQuery();
					langue.Id = 1;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueJoueur")); }
		}

		/// <summary>
		/// Coach version of the insert that does not check Id; it stores IdHumain in id_coach.
		/// </summary>
		private static void AjouterLangueCoach(LangueDeLHumain langue)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_coach_langue  (id_coach, id_langue, apprentissage) VALUES(@id_coach, @id_langue, @apprentissage)", sqlDBInfos.Item1))
				{
					command.Parameters.Add(new SQLiteParameter("@apprentissage", System.Data.DbType.Single) { Value = langue.Apprentissage });
					command.Parameters.Add(new SQLiteParameter("@id_coach", System.Data.DbType.Int32) { Value = langue.IdHumain });
					command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
					command.ExecuteNonQuery();
					langue.Id = 1;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueCoach")); }
		}
		#endregion

		#region EDITEUR

		/// <summary>Permet de rajouter une langue en base de données</summary>
		public static SQLiteCommand AjouterLangueEditeur(LangueDeLHumain langue)
		{
			// Stays null when TypeHumain is neither player nor coach, or when the helper fails
			// before creating its command, so callers must handle a null return.
			SQLiteCommand command = null;
			try
			{
				switch (langue.TypeHumain)
				{
					case (int)TypeHumain.joueur:
						command = AjouterLangueJoueurEditeur(langue);
						break;
					case (int)TypeHumain.coach_club:
						command = AjouterLangueCoachEditeur(langue);
						break;
				}
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueEditeur").ToString()); }
			return command;
		}

		/// <summary>
		/// Runs the INSERT at once and then returns the command it has already executed instead of
		/// disposing it, which leaves disposal to the caller.
		/// </summary>
		private static SQLiteCommand AjouterLangueJoueurEditeur(LangueDeLHumain langue)
		{
			SQLiteCommand command = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				command = new SQLiteCommand("INSERT INTO DYN_joueur_langue  (id_joueur, id_langue, apprentissage) VALUES(@id_joueur, @id_langue, @apprentissage)", sqlDBInfos.Item1);
				command.Prepare();
				command.Parameters.Add(new SQLiteParameter("@apprentissage", System.Data.DbType.Single) { Value = langue.Apprentissage });
				command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = langue.IdHumain });
				command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
				command.ExecuteNonQuery();
				langue.Id = 1;
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueJoueurEditeur")); }
			// Null only if the exception happened before the command was created; otherwise the
			// command is returned even when running it threw.
			return command;
		}

		/// <summary>
		/// Coach counterpart of AjouterLangueJoueurEditeur, with the same rules for the return
		/// value and disposal.
		/// </summary>
		private static SQLiteCommand AjouterLangueCoachEditeur(LangueDeLHumain langue)
		{
			SQLiteCommand command = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				command = new SQLiteCommand("INSERT INTO DYN_coach_langue  (id_coach, id_langue, apprentissage) VALUES(@id_coach, @id_langue, @apprentissage)", sqlDBInfos.Item1);
				command.Prepare();
				command.Parameters.Add(new SQLiteParameter("@apprentissage", System.Data.DbType.Single) { Value = langue.Apprentissage });
				command.Parameters.Add(new SQLiteParameter("@id_coach", System.Data.DbType.Int32) { Value = langue.IdHumain });
				command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
				command.ExecuteNonQuery();
				langue.Id = 1;
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("AjouterLangueCoachEditeur")); }
			return command;
		}

		#endregion EDITEUR

		#region SUPPRESSION
		/// <summary>Supprime toutes les langues parlées par le joueur</summary>
		public static SQLiteCommand SupprimerToutesLesLanguesParleesEditeur(LibMETIER.Joueurs.Joueur joueur)
		{
			SQLiteCommand command = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Removes all of the player's languages in one statement, matched on
				// EtatCivil.IdJoueur rather than on a LangueDeLHumain.
				command = new SQLiteCommand("DELETE FROM DYN_joueur_langue WHERE id_joueur=@id_joueur", sqlDBInfos.Item1);
				command.Prepare();
				command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = joueur.EtatCivil.IdJoueur });
				command.ExecuteNonQuery();
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("SupprimerToutesLesLanguesParleesEditeur")); }
			// The returned command has already been executed; it is handed back with its parameter
			// still attached and is not disposed here.
			return command;
		}

		/// <summary>Supprime toutes les langues parlées par le coach</summary>
		public static SQLiteCommand SupprimerToutesLesLanguesParleesEditeur(LibMETIER.Coachs.Coach coach)
		{
			SQLiteCommand command = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Removes all of the coach's languages, matched on IdCoach; a coach with no rows
				// leaves the table unchanged.
				command = new SQLiteCommand("DELETE FROM DYN_coach_langue WHERE id_coach=@id_coach", sqlDBInfos.Item1);
				command.Prepare();
				command.Parameters.Add(new SQLiteParameter("@id_coach", System.Data.DbType.Int32) { Value = coach.IdCoach });
				command.ExecuteNonQuery();
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("SupprimerToutesLesLanguesParleesEditeur")); }
			return command;
		}

		/// <summary>Permet de supprimer une langue en base de données</summary>
		public static SQLiteCommand SupprimerLangueEditeur(LangueDeLHumain langue)
		{
			SQLiteCommand command = null;
			try
			{
				// Only player and coach types are deleted; for any other value nothing runs and
				// null is returned.
				switch (langue.TypeHumain)
				{
					case (int)TypeHumain.joueur:
						command = SupprimerLangueJoueurEditeur(langue);
						break;
					case (int)TypeHumain.coach_club:
						command = SupprimerLangueCoachEditeur(langue);
						break;
				}
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("SupprimerLangueEditeur").ToString()); }
			return command;
		}

		/// <summary>
		/// Deletes the single row that matches both the player id and the language id; the command
		/// is executed before it is returned.
		/// </summary>
		private static SQLiteCommand SupprimerLangueJoueurEditeur(LangueDeLHumain langue)
		{
			SQLiteCommand command = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				command = new SQLiteCommand("DELETE FROM DYN_joueur_langue WHERE id_joueur=@id_joueur AND id_langue=@id_langue", sqlDBInfos.Item1);
				command.Prepare();
				command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = langue.IdHumain });
				command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
				command.ExecuteNonQuery();
				langue.Id = 1;
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("SupprimerLangueJoueurEditeur")); }
			return command;
		}

		/// <summary>
		/// Coach version of the single-row delete, using IdHumain as id_coach.
		/// </summary>
		private static SQLiteCommand SupprimerLangueCoachEditeur(LangueDeLHumain langue)
		{
			SQLiteCommand command = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				command = new SQLiteCommand("DELETE FROM DYN_coach_langue  WHERE id_coach=@id_coach AND id_langue=@id_langue", sqlDBInfos.Item1);
				command.Prepare();
				command.Parameters.Add(new SQLiteParameter("@id_coach", System.Data.DbType.Int32) { Value = langue.IdHumain });
				command.Parameters.Add(new SQLiteParameter("@id_langue", System.Data.DbType.Int32) { Value = langue.IdLangue });
				command.ExecuteNonQuery();
				langue.Id = 1;
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("SupprimerLangueCoachEditeur")); }
			return command;
		}

		#endregion SUPPRESSION

		#endregion METHODES PUBLIQUES

	}
}
