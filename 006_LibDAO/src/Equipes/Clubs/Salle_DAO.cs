using System;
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
		private const string nomClasse = "Salle_DAO";

		/// <summary>Ajoute une salle ; elle reçoit son identifiant</summary>
		public static void InsererSalle(SalleXML salle)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_salle (nom_stade, id_ville, propriete, affluence, recettes, demandeTravaux, travaux) "
					+ "VALUES (@nom_stade, @id_ville, @propriete, @affluence, @recettes, 0, 0)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@nom_stade", salle.NomSalle);
					command.Parameters.AddWithValue("@id_ville", salle.IdVille);
					command.Parameters.AddWithValue("@propriete", String_Utils.CompressString(salle.ProprietesStr));
					command.Parameters.AddWithValue("@affluence", String_Utils.CompressString(salle.AffluenceStr));
					command.Parameters.AddWithValue("@recettes", String_Utils.CompressString(salle.RecettesStr));
					command.ExecuteNonQuery();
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
				if (equipe.Salle != null)
				{
					equipe.Salle.NomSalle = nom_salle;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateNomSalle")); }
		}

		/// <summary>Supprime les salles qu'aucune équipe n'occupe</summary>
		public static void SupprimerLesSallesDEquipesInexistantes()
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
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
