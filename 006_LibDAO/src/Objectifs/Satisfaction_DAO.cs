using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Objectifs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Objectifs.Satisfaction_DAO>;

namespace LibDAO.Objectifs
{
	/// <summary>
	/// Accès à la satisfaction autour des équipes (table DYN_satisfaction)
	/// </summary>
	public class Satisfaction_DAO
	{
		private const string nomClasse = "Satisfaction_DAO";

		/// <summary>
		/// La satisfaction autour de l'équipe, null si elle n'a pas encore de ligne
		/// </summary>
		public static Satisfaction RechercheSatisfactionByIdEquipe(int id_equipe)
		{
			Satisfaction satisfaction = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_satisfaction WHERE id_equipe=@id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							satisfaction = new Satisfaction(reader);
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return satisfaction;
		}

		/// <summary>
		/// Enregistre la satisfaction autour de l'équipe (la ligne est créée si l'équipe n'en a pas)
		/// </summary>
		public static void UpdateUneSatisfaction(Satisfaction satisfaction)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO DYN_satisfaction (id_equipe, satisfaction_dirigeant, satisfaction_supporter, renommee_champ, renommee_mondiale) " +
					"VALUES (@id_equipe, @satisfaction_dirigeant, @satisfaction_supporter, @renommee_champ, @renommee_mondiale)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", satisfaction.Id_equipe);
					command.Parameters.AddWithValue("@satisfaction_dirigeant", satisfaction.Satisfaction_dirigeant);
					command.Parameters.AddWithValue("@satisfaction_supporter", satisfaction.Satisfaction_supporter);
					command.Parameters.AddWithValue("@renommee_champ", satisfaction.Renommee_champ);
					command.Parameters.AddWithValue("@renommee_mondiale", satisfaction.Renommee_mondiale);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// La renommée des clubs prend celle de leur satisfaction : dans leur championnat et dans le monde
		/// </summary>
		public static void MAJEntreDynSatisfactionEtDynEquipe()
		{
			Executer("UPDATE DYN_equipe SET renomee=(SELECT renommee_mondiale FROM DYN_satisfaction s WHERE s.id_equipe=DYN_equipe.id_equipe), " +
				"renomee_nationale=(SELECT renommee_champ FROM DYN_satisfaction s WHERE s.id_equipe=DYN_equipe.id_equipe) " +
				"WHERE id_equipe IN (SELECT id_equipe FROM DYN_satisfaction)");
		}

		/// <summary>
		/// La renommée des équipes nationales prend celle de leur satisfaction dans le monde
		/// </summary>
		public static void MAJEntreDynSatisfactionEtDynEquipeNationale()
		{
			Executer("UPDATE DYN_equipe_nationale SET renomee=(SELECT renommee_mondiale FROM DYN_satisfaction s WHERE s.id_equipe=DYN_equipe_nationale.id_equipe) " +
				"WHERE id_equipe IN (SELECT id_equipe FROM DYN_satisfaction)");
		}
	}
}
