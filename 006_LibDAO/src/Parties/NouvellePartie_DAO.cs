using System;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibDAO.Parties
{
	/// <summary>
	/// Accès à la base d'une nouvelle partie
	/// </summary>
	public class NouvellePartie_DAO
	{
		private const string nomClasse = "NouvellePartie_DAO";

		/// <summary>
		/// L'année de la base : la saison de la partie commence le 1er juillet de cette année
		/// </summary>
		public static int RechercherDateDebutPartie()
		{
			int annee = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT date_annee FROM DYN_date", sqlDBInfos.Item1))
				{
					annee = Convert.ToInt32(command.ExecuteScalar());
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return annee;
		}

		/// <summary>
		/// Allège la base d'une nouvelle partie : les historiques des saisons passées (statistiques
		/// archivées, récompenses et records) sont supprimés
		/// </summary>
		public static void AllegerLaBaseDeDonnees()
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_stat_archive_joueur; DELETE FROM DYN_recompense_individuelle_joueur; DELETE FROM DYN_recompense_individuelle_coach; " +
					"DELETE FROM DYN_record_joueur; DELETE FROM DYN_record_equipe; DELETE FROM DYN_record_competition", sqlDBInfos.Item1))
				{
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}
	}
}
