/*
 * Reads achievements from their own SQLite file, opened read-only. Both public lookups go through
 * one private helper, which opens a new connection for each call, binds at most one parameter and
 * builds one Achievement per row; an exception is logged and never rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibCONSTANTES.Achievements;
using LibMETIER.Achievements;
using LibTRANSVERSE.Helper;

namespace LibDAO.Achievements
{
	/// <summary>
	/// Les succès, lus dans le fichier local des succès (Achievements_CONSTANTES.GetLienAchievements), qui n'est pas
	/// celui de la partie
	/// </summary>
	public class Achievements_DAO
	{
		private const string nomClasse = "Achievements_DAO";

		/// <summary>Recherche tous les succès</summary>
		public static List<Achievement> RechercherTousLesAchievements()
		{
			return RechercherAchievements("SELECT * FROM STA_achievement ORDER BY cle", null, "RechercherTousLesAchievements");
		}

		/// <summary>Recherche un succès d'après sa clé (null s'il n'existe pas)</summary>
		public static Achievement RechercherAchievementDepuisLaCle(string cle)
		{
			List<Achievement> achievements = RechercherAchievements("SELECT * FROM STA_achievement WHERE cle = @cle", new SQLiteParameter("@cle", cle), "RechercherAchievementDepuisLaCle");
			// An unknown key and a failed read both give an empty list here, so both return null.
			return achievements.Count > 0 ? achievements[0] : null;
		}

		private static List<Achievement> RechercherAchievements(string requete, SQLiteParameter parametre, string methode)
		{
			List<Achievement> achievements = new List<Achievement>();
			try
			{
				// Read Only=True means these queries cannot change the achievements file.
				using (SQLiteConnection connexion = new SQLiteConnection("Data Source=" + Achievements_CONSTANTES.GetLienAchievements() + ";Read Only=True"))
				{
					connexion.Open();
					using (SQLiteCommand command = new SQLiteCommand(requete, connexion))
					{
						// A null parameter is for queries without placeholders, such as the full
						// listing.
						if (parametre != null)
						{
							command.Parameters.Add(parametre);
						}
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								achievements.Add(new Achievement(reader));
							}
						}
					}
				}
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(methode)); }
			// After an exception, any rows read before it stay in the list, so the result may be
			// partial or empty.
			return achievements;
		}
	}
}
