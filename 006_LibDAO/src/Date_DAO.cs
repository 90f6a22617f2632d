using System;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibDAO
{
	/// <summary>
	/// Accès à la date du jour de la partie (table DYN_date, une ligne)
	/// </summary>
	public class Date_DAO
	{
		private const string nomClasse = "Date_DAO";

		/// <summary>
		/// Enregistre la date du jour de la partie
		/// </summary>
		public void MiseAJourDeLaDate(byte date_jour, byte date_mois, short date_annee)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_date SET date_jour=@date_jour, date_mois=@date_mois, date_annee=@date_annee", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@date_jour", date_jour);
					command.Parameters.AddWithValue("@date_mois", date_mois);
					command.Parameters.AddWithValue("@date_annee", date_annee);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// La date du jour de la partie (DateTime.MinValue si elle ne peut être lue)
		/// </summary>
		public DateTime RecupererLaDate()
		{
			DateTime date = DateTime.MinValue;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT date_jour, date_mois, date_annee FROM DYN_date", sqlDBInfos.Item1))
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						date = new DateTime(Convert.ToInt32(reader["date_annee"]), Convert.ToInt32(reader["date_mois"]), Convert.ToInt32(reader["date_jour"]));
					}
					reader.Close();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return date;
		}
	}
}
