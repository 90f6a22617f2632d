/*
 * Reads and writes injury data in SQLite: the catalogue of injury types, each player's injury
 * history, and the injured flag on the player row. Each method runs one command on the connection
 * from Connexion_Bdd.getCurrentSQLiteConnection. It resets that connection afterwards when the
 * returned info's second item is true. Any exception is logged through Monitoring, and the method
 * then returns what it had: an empty or partly filled list, or nothing.
 * RechercherDerniereBlessureDuJoueur relies on the ordering of the history query.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Joueurs.Blessures;
using LibTRANSVERSE.Helper;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// Accès aux blessures : les types de blessure (STA_blessure), les blessures subies par les
	/// joueurs (DYN_blessure_historique) et l'état blessé du joueur (DYN_joueur.blesse)
	/// </summary>
	public class Blessures_DAO
	{
		private const string nomClasse = "Blessures_DAO";

		#region ACQUISITION
		/// <summary>Tous les types de blessure, par identifiant</summary>
		public static List<Blessure> RechercherToutesLesBlessures()
		{
			List<Blessure> blessures = new List<Blessure>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Injury types come back ordered by id.
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_blessure ORDER BY id", sqlDBInfos.Item1))
				{
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							blessures.Add(new Blessure(reader));
						}
						reader.Close();
					}
				}
				// When an exception is thrown before this line, the reset is skipped.
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesBlessures")); }
			return blessures;
		}

		/// <summary>Toutes les blessures du joueur, de la plus récente à la plus ancienne</summary>
		public static List<BlessureHistorique> RechercherToutesLesBlessuresDuJoueur(int id_joueur)
		{
			List<BlessureHistorique> blessures = new List<BlessureHistorique>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Newest start date first. Injuries starting at the same stored second are ordered
				// by higher id first. RechercherDerniereBlessureDuJoueur depends on this order.
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_blessure_historique WHERE id_joueur = @id_joueur ORDER BY date_debut DESC, id DESC", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_joueur", id_joueur);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							blessures.Add(new BlessureHistorique(reader));
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesBlessuresDuJoueur")); }
			return blessures;
		}

		/// <summary>La blessure la plus récente du joueur, null s'il ne s'est jamais blessé</summary>
		public static BlessureHistorique RechercherDerniereBlessureDuJoueur(int id_joueur)
		{
			// Loads the whole history to take its first element. With start dates of 10 March and
			// 2 January, index 0 holds the 10 March injury. A failed query also gives an empty
			// list, so it returns null, just as it does for a player never injured.
			List<BlessureHistorique> blessures = RechercherToutesLesBlessuresDuJoueur(id_joueur);
			return blessures.Count > 0 ? blessures[0] : null;
		}
		#endregion

		#region MISE A JOUR
		/// <summary>Met à jour l'état blessé du joueur (0 : apte)</summary>
		public static void UpdateBlessureJoueur(int id_joueur, byte blessure)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// An unknown joueur_id matches no row and raises no error.
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_joueur SET blesse = @blesse WHERE joueur_id = @id_joueur", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@blesse", blessure);
					command.Parameters.AddWithValue("@id_joueur", id_joueur);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateBlessureJoueur")); }
		}

		/// <summary>Ajoute une blessure à l'historique du joueur</summary>
		public static void AjouterBlessureHistorique(BlessureHistorique blessure)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// No id is given, so the database assigns one. The BlessureHistorique object is
				// not updated with that id.
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_blessure_historique (id_joueur, date_debut, duree, id_blessure) VALUES (@id_joueur, @date_debut, @duree, @id_blessure)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_joueur", blessure.IdJoueur);
					// The start date is stored as a number of seconds from DateMetier, the same
					// encoding that the logo and interest DAOs use for their dates.
					command.Parameters.AddWithValue("@date_debut", DateMetier.RechercherNombreSecondesDansLaDate(blessure.DateDebutBlessure));
					command.Parameters.AddWithValue("@duree", blessure.DureeBlessure);
					command.Parameters.AddWithValue("@id_blessure", blessure.IdBlessure);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterBlessureHistorique")); }
		}
		#endregion
	}
}
