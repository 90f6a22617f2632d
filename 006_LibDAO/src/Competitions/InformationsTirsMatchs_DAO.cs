using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Matchs.Joue.Scores;
using LibTRANSVERSE.Helper;

namespace LibDAO.Competitions
{
	/// <summary>
	/// Le nombre de tirs attendu par équipe sur un match, selon la compétition et la durée du match
	/// (STA_informations_tirs_matchs ; id_competition 0 donne les valeurs par défaut de cette durée)
	/// </summary>
	public class InformationsTirsMatchs_DAO
	{
		private const string nomClasse = "InformationsTirsMatchs_DAO";

		/// <summary>
		/// Recherche les bornes de tirs d'un match de cette compétition et de cette durée, sinon celles de cette
		/// durée par défaut ; sans l'une ni l'autre, aucune borne (zéro)
		/// </summary>
		public static InformationsTirsMatchs RechercherLesInformationsEnFonctionDuMatch(int id_competition, int duree_match)
		{
			InformationsTirsMatchs informations = new InformationsTirsMatchs();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_informations_tirs_matchs WHERE duree_match = @duree_match "
					+ "AND id_competition IN (@id_competition, 0) ORDER BY id_competition DESC LIMIT 1", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_competition", id_competition);
					command.Parameters.AddWithValue("@duree_match", duree_match);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							informations = new InformationsTirsMatchs(reader);
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesInformationsEnFonctionDuMatch")); }
			return informations;
		}
	}
}
