using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Statistiques
{
	/// <summary>
	/// Accès aux records sur un match de chaque compétition (table DYN_record_competition) et aux
	/// records d'une compétition sur une saison (les statistiques archivées)
	/// </summary>
	public class Records_Competitions_DAO
	{
		private const string nomClasse = "Records_Competitions_DAO";
		private const string TABLE = "DYN_record_competition";

		/// <summary>
		/// Les records de la compétition dans une phase (toutes pour EPhasesCompetition.Toutes), des types demandés (tous si null)
		/// </summary>
		public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUneCompetitionSurUnMatch(int id_competition, int id_phase, byte[] recordsAPrendre = null)
		{
			List<StatistiquesRecordJoueur> liste = new List<StatistiquesRecordJoueur>();
			try
			{
				liste = Records_DAO.Lire(TABLE, c =>
				{
					c.Parameters.AddWithValue("@id_competition", id_competition);
					c.Parameters.AddWithValue("@id_phase", id_phase);
					return "id_competition=@id_competition AND (@id_phase=" + (int)EPhasesCompetition.Toutes + " OR id_phase=@id_phase)";
				}, recordsAPrendre);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les records de la compétition, toutes phases, des types demandés (tous si null)
		/// </summary>
		public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUneCompetitionSurUnMatch(int id_competition, byte[] recordsAPrendre = null)
		{
			return RechercherTousLesRecordsDUneCompetitionSurUnMatch(id_competition, (int)EPhasesCompetition.Toutes, recordsAPrendre);
		}

		/// <summary>
		/// Tous les records, rangés par compétition
		/// </summary>
		public static Dictionary<int, List<StatistiquesRecordJoueur>> RechercherLesRecordsSurUnMatchParCompetition()
		{
			Dictionary<int, List<StatistiquesRecordJoueur>> records = new Dictionary<int, List<StatistiquesRecordJoueur>>();
			try
			{
				records = Records_DAO.Lire(TABLE, c => "1=1", null).GroupBy(u => u.IdCompetition).ToDictionary(u => u.Key, u => u.ToList());
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return records;
		}

		/// <summary>
		/// Supprime les records d'un type de la compétition dans une phase
		/// </summary>
		public static void SupprimerRecords(int id_competition, int id_phase, byte type)
		{
			try
			{
				Requete_DAO.Executer("DELETE FROM " + TABLE + " WHERE id_competition=@id_competition AND id_phase=@id_phase AND type=@type", c =>
				{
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
		/// Les saisons archivées des joueurs dans une compétition et une phase (toutes pour
		/// EPhasesCompetition.Toutes), de la meilleure à la moins bonne sur le type de record
		/// </summary>
		public static List<StatistiquesArchivesJoueur> RechercherLesRecordsDeLaCompetitionSurUnePhase(int id_competition, int id_phase, int nb_matchs, byte type_record, byte total_or_average)
		{
			List<StatistiquesArchivesJoueur> liste = new List<StatistiquesArchivesJoueur>();
			try
			{
				liste = Records_DAO.ClasserLesArchives(c =>
				{
					c.Parameters.AddWithValue("@id_competition", id_competition);
					c.Parameters.AddWithValue("@id_phase", id_phase);
					return "id_competition=@id_competition AND (@id_phase=" + (int)EPhasesCompetition.Toutes + " OR id_phase=@id_phase)";
				}, nb_matchs, type_record, total_or_average);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}
	}
}
