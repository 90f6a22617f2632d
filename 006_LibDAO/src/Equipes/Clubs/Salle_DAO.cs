/*
 * Stores the halls of club teams in DYN_salle, compressing the properties, attendance and receipts
 * strings with String_Utils.CompressString on every write. InsererSalle creates a row and writes
 * the new id back onto the SalleXML, and UpdateSalle rewrites the three compressed fields. The
 * other methods rename a hall, set its works flags, list every hall with the team using it, or
 * delete the halls no team refers to. Each method gets the current connection, resets it when
 * DatabaseInfos flags it, and logs exceptions to Monitoring instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibTRANSVERSE.Helper;

namespace LibDAO.Equipes.Clubs
{
	/// <summary>
	/// Les salles des clubs (DYN_salle) ; leurs trois arbres XML sont stockés compressés
	/// </summary>
	public class Salle_DAO
	{
		/// <summary>
		/// Prefix of the location logged with each caught exception.
		/// </summary>
		private const string nomClasse = "Salle_DAO";

		/// <summary>Ajoute une salle ; elle reçoit son identifiant</summary>
		public static void InsererSalle(SalleXML salle)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// A new hall starts with both works flags at 0: no request and no works under way.
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_salle (nom_stade, id_ville, propriete, affluence, recettes, demandeTravaux, travaux) "
					+ "VALUES (@nom_stade, @id_ville, @propriete, @affluence, @recettes, 0, 0)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@nom_stade", salle.NomSalle);
					command.Parameters.AddWithValue("@id_ville", salle.IdVille);
					// Each of the three strings is compressed before it is bound, as UpdateSalle
					// does, so both writers store the same format.
					command.Parameters.AddWithValue("@propriete", String_Utils.CompressString(salle.ProprietesStr));
					command.Parameters.AddWithValue("@affluence", String_Utils.CompressString(salle.AffluenceStr));
					command.Parameters.AddWithValue("@recettes", String_Utils.CompressString(salle.RecettesStr));
					command.ExecuteNonQuery();
					// The id assigned by SQLite is copied onto the object, so the caller holds the
					// new key without reading the row back.
					salle.IdSalle = Convert.ToInt32(sqlDBInfos.Item1.LastInsertRowId);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererSalle")); }
		}

		/// <summary>Renomme la salle d'une équipe</summary>
		public static void UpdateNomSalle(EquipeClub equipe, string nom_salle)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_salle SET nom_stade = @nom_stade WHERE id_salle = @id_salle", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@nom_stade", nom_salle);
					command.Parameters.AddWithValue("@id_salle", equipe.IdSalle);
					command.ExecuteNonQuery();
				}
				// The in-memory hall is renamed only after the update has run, and only when the
				// team has its hall loaded; otherwise only the database changes.
				if (equipe.Salle != null)
				{
					equipe.Salle.NomSalle = nom_salle;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateNomSalle")); }
		}

		/// <summary>Recherche toutes les salles, avec l'équipe qui les occupe (0 pour aucune)</summary>
		public static List<SalleXML> RechercherToutesLesSalles()
		{
			List<SalleXML> salles = new List<SalleXML>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// The correlated subquery keeps one row per hall. When several teams share a hall,
				// the smallest team id is reported, and IFNULL turns a hall with no team into 0.
				using (SQLiteCommand command = new SQLiteCommand("SELECT s.*, IFNULL((SELECT MIN(e.id_equipe) FROM DYN_equipe e WHERE e.id_salle = s.id_salle), 0) AS id_equipe FROM DYN_salle s", sqlDBInfos.Item1))
				{
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							SalleXML salle = new SalleXML(reader);
							// Set after the constructor, so the team id from the subquery is the
							// value the object ends up with.
							salle.IdEquipe = Convert.ToInt32(reader["id_equipe"]);
							salles.Add(salle);
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesSalles")); }
			return salles;
		}

		/// <summary>Enregistre les propriétés, l'affluence et les recettes d'une salle</summary>
		public static void UpdateSalle(SalleXML salle)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// The name, town and works flags are left unchanged.
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_salle SET propriete = @propriete, affluence = @affluence, recettes = @recettes WHERE id_salle = @id_salle", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@propriete", String_Utils.CompressString(salle.ProprietesStr));
					command.Parameters.AddWithValue("@affluence", String_Utils.CompressString(salle.AffluenceStr));
					command.Parameters.AddWithValue("@recettes", String_Utils.CompressString(salle.RecettesStr));
					command.Parameters.AddWithValue("@id_salle", salle.IdSalle);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateSalle")); }
		}

		/// <summary>Met une salle en travaux, ou l'en sort ; des travaux commencés ne sont plus une demande</summary>
		public static void ModifierTravaux(int id_salle, bool en_travaux)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Example: starting works (@travaux 1) also clears a pending request, while ending
				// them (@travaux 0) keeps demandeTravaux as it was.
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_salle SET travaux = @travaux, demandeTravaux = CASE WHEN @travaux = 1 THEN 0 ELSE demandeTravaux END WHERE id_salle = @id_salle", sqlDBInfos.Item1))
				{
					// Bound as an integer so that the SQL comparison @travaux = 1 matches.
					command.Parameters.AddWithValue("@travaux", en_travaux ? 1 : 0);
					command.Parameters.AddWithValue("@id_salle", id_salle);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierTravaux")); }
		}

		/// <summary>Supprime les salles qu'aucune équipe n'occupe</summary>
		public static void SupprimerLesSallesDEquipesInexistantes()
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// The IS NOT NULL filter matters. Under SQL rules, a NULL inside a NOT IN list
				// makes the test unknown for every hall, and then nothing would be deleted.
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_salle WHERE id_salle NOT IN (SELECT id_salle FROM DYN_equipe WHERE id_salle IS NOT NULL)", sqlDBInfos.Item1))
				{
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesSallesDEquipesInexistantes")); }
		}
	}
}
