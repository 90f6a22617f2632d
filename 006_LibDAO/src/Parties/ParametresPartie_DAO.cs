/*
 * Writes the game settings into DYN_param_partie; any exception is passed to Monitoring.Exception
 * and goes no further.
 */
using System;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibDAO.Parties
{
	/// <summary>
	/// Accès aux paramètres de la partie (table DYN_param_partie, une ligne)
	/// </summary>
	public class ParametresPartie_DAO
	{
		private const string nomClasse = "ParametresPartie_DAO";

		/// <summary>
		/// Enregistre les paramètres de la partie ; l'entraînement n'en fait pas partie
		/// </summary>
		public static void MettreAJourTousLesParametres(bool display_important_messages, byte frequence_auto_save, bool avoid_club_offers, bool avoid_international_offers, string path_mod_associe, string id_mod_associe)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// The UPDATE has no WHERE clause, so it rewrites every row; if the table holds no
				// row, nothing is saved and no error is raised.
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_param_partie SET display_important_messages=@display, frequence_auto_save=@frequence, avoid_club_offers=@clubs, " +
					"avoid_international_offers=@internationales, path_mod_associe=@path, id_mod_associe=@id_mod", sqlDBInfos.Item1))
				{
					// Booleans are stored as 1 or 0 rather than bound as bool.
					command.Parameters.AddWithValue("@display", display_important_messages ? 1 : 0);
					command.Parameters.AddWithValue("@frequence", frequence_auto_save);
					command.Parameters.AddWithValue("@clubs", avoid_club_offers ? 1 : 0);
					command.Parameters.AddWithValue("@internationales", avoid_international_offers ? 1 : 0);
					// A null path or mod id is stored as an empty string, never as NULL.
					command.Parameters.AddWithValue("@path", path_mod_associe ?? "");
					command.Parameters.AddWithValue("@id_mod", id_mod_associe ?? "");
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}
	}
}
