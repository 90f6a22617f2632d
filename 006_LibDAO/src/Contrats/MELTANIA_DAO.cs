using System;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibDAO.Contrats
{
	/// <summary>
	/// Les barèmes de la ligue MELTANIA : l'échelle des salaires des joueurs choisis au premier tour
	/// de la draft (STA_meltania_rookie_scale)
	/// </summary>
	public class MELTANIA_DAO
	{
		private const string nomClasse = "MELTANIA_DAO";

		/// <summary>
		/// Recherche le salaire annuel d'un joueur choisi à cette place du premier tour de la draft,
		/// pour sa saison après la draft (1 à 3) ; 0 si l'échelle ne le donne pas
		/// </summary>
		public static int RechercherSalairePremierTourDraft(int position, int num_saison)
		{
			int salaire = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT salaire FROM STA_meltania_rookie_scale WHERE position = @position AND saison = @saison", sqlDBInfos.Item1))
				{
					command.Parameters.Add(new SQLiteParameter("@position", System.Data.DbType.Int32) { Value = position });
					command.Parameters.Add(new SQLiteParameter("@saison", System.Data.DbType.Int32) { Value = num_saison });
					object resultat = command.ExecuteScalar();
					if (resultat != null && resultat != DBNull.Value)
						salaire = Convert.ToInt32(resultat);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalairePremierTourDraft")); }
			return salaire;
		}
	}
}
