using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Statistiques
{
	/// <summary>
	/// Accès aux records sur un match des joueurs de chaque équipe (table DYN_record_equipe) et aux
	/// records d'une équipe sur une saison (ses statistiques archivées)
	/// </summary>
	public class Records_Equipes_DAO
	{
		private const string nomClasse = "Records_Equipes_DAO";
		private const string TABLE = "DYN_record_equipe";

		/// <summary>
		/// Tous les records de l'équipe, toutes compétitions et phases, des types demandés (tous si null)
		/// </summary>
		public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUneEquipeSurUnMatch(int id_equipe, byte[] recordsAPrendre = null)
		{
			List<StatistiquesRecordJoueur> liste = new List<StatistiquesRecordJoueur>();
			try
			{
				liste = Records_DAO.Lire(TABLE, c => { c.Parameters.AddWithValue("@id_equipe", id_equipe); return "id_equipe=@id_equipe"; }, recordsAPrendre);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Tous les records, rangés par équipe
		/// </summary>
		public static Dictionary<int, List<StatistiquesRecordJoueur>> RechercherLesRecordsSurUnMatchParEquipe()
		{
			Dictionary<int, List<StatistiquesRecordJoueur>> records = new Dictionary<int, List<StatistiquesRecordJoueur>>();
			try
			{
				records = Records_DAO.Lire(TABLE, c => "1=1", null).GroupBy(u => u.IdEquipe).ToDictionary(u => u.Key, u => u.ToList());
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return records;
		}

		/// <summary>
		/// Supprime les records d'un type de l'équipe dans une compétition et une phase
		/// </summary>
		public static void SupprimerRecords(int id_equipe, int id_competition, int id_phase, byte type)
		{
			try
			{
				Requete_DAO.Executer("DELETE FROM " + TABLE + " WHERE id_equipe=@id_equipe AND id_competition=@id_competition AND id_phase=@id_phase AND type=@type", c =>
				{
					c.Parameters.AddWithValue("@id_equipe", id_equipe);
					c.Parameters.AddWithValue("@id_competition", id_competition);
					c.Parameters.AddWithValue("@id_phase", id_phase);
					c.Parameters.AddWithValue("@type", type);
				});
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Ajoute tous les records des listes
		/// </summary>
		public static void PersisterRecords(List<List<StatistiquesRecordJoueur>> records)
		{
			try
			{
				Records_DAO.Persister(TABLE, records);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Les saisons archivées des joueurs de l'équipe dans une compétition et une phase (toutes
		/// pour EPhasesCompetition.Toutes), de la meilleure à la moins bonne sur le type de record
		/// </summary>
		public static List<StatistiquesArchivesJoueur> RechercherLesRecordsDeLEquipeSurUnePhase(int id_equipe, int id_competition, int id_phase, int nb_matchs, byte type_record, byte total_or_average)
		{
			List<StatistiquesArchivesJoueur> liste = new List<StatistiquesArchivesJoueur>();
			try
			{
				liste = Records_DAO.ClasserLesArchives(c =>
				{
					c.Parameters.AddWithValue("@id_equipe", id_equipe);
					c.Parameters.AddWithValue("@id_competition", id_competition);
					c.Parameters.AddWithValue("@id_phase", id_phase);
					return "id_equipe=@id_equipe AND id_competition=@id_competition AND (@id_phase=" + (int)EPhasesCompetition.Toutes + " OR id_phase=@id_phase)";
				}, nb_matchs, type_record, total_or_average);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les compétitions où l'équipe a des saisons archivées
		/// </summary>
		public static List<int> RechercherToutesLesCompetitionsOuLEquipeADesRecordsSurUneSaison(int id_equipe)
		{
			List<int> liste = new List<int>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT DISTINCT id_competition FROM DYN_stat_archive_joueur WHERE id_equipe=@id_equipe AND id_competition > 0", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							liste.Add(Convert.ToInt32(reader["id_competition"]));
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}
	}
}
