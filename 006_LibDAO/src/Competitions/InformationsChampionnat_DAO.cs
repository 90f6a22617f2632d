/*
 * Reads and writes league news in DYN_information_championnat, one row per item, each holding a
 * date, the league id, a subject, a type, nine integer fields and one text field. Reads fetch one
 * item by id, all items of a league newest first, or just their count, while writes add an item or
 * purge the old ones. Dates pass through Secondes both when an item is stored and when the purge
 * cutoff is set, so the SQL compares like values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using static LibDAO.Requete_DAO;

namespace LibDAO.Competitions
{
	/// <summary>
	/// Les informations des ligues (DYN_information_championnat)
	/// </summary>
	public class InformationsChampionnat_DAO
	{
		/// <summary>
		/// Given, with each method name, to the Requete_DAO helpers to tag the call.
		/// </summary>
		private const string nomClasse = "InformationsChampionnat_DAO";

		public static InformationChampionnat RechercherInformationCompetitionParId(int id)
		{
			// FirstOrDefault gives the default value when no item has this id.
			return Lire("SELECT * FROM DYN_information_championnat WHERE id = @id", r => new InformationChampionnat(r), nomClasse, "RechercherInformationCompetitionParId", P("@id", id)).FirstOrDefault();
		}

		/// <summary>Les informations de la compétition, de la plus récente à la plus ancienne</summary>
		public static List<InformationChampionnat> RechercherLesInformationsCompetition(int id_competition)
		{
			// The id breaks ties between items of the same date, the higher id first.
			return Lire("SELECT * FROM DYN_information_championnat WHERE ligue_id = @ligue_id ORDER BY date DESC, id DESC", r => new InformationChampionnat(r), nomClasse, "RechercherLesInformationsCompetition", P("@ligue_id", id_competition));
		}

		public static int RechercherLeNombreDInformationsDeLaCompetition(int id_competition)
		{
			return LireEntier("SELECT COUNT(*) FROM DYN_information_championnat WHERE ligue_id = @ligue_id", nomClasse, "RechercherLeNombreDInformationsDeLaCompetition", P("@ligue_id", id_competition));
		}

		/// <summary>Publie une information dans la ligue</summary>
		public static void envoyerInformationLigue(DateTime date, int ligue_id, string sujet, int type, int info1, int info2, int info3, int info4, int info5, int info6, int info7, int info8, int info9, string info10)
		{
			Executer("INSERT INTO DYN_information_championnat (date, ligue_id, sujet, type, info1, info2, info3, info4, info5, info6, info7, info8, info9, info10) VALUES (@date, @ligue_id, @sujet, @type, @info1, @info2, @info3, @info4, @info5, @info6, @info7, @info8, @info9, @info10)",
				nomClasse, "envoyerInformationLigue", P("@date", Secondes(date)), P("@ligue_id", ligue_id), P("@sujet", sujet), P("@type", type), P("@info1", info1), P("@info2", info2), P("@info3", info3),
				P("@info4", info4), P("@info5", info5), P("@info6", info6), P("@info7", info7), P("@info8", info8), P("@info9", info9), P("@info10", info10));
		}

		/// <summary>Supprime les informations d'avant la date</summary>
		public void SupprimerInfosLigue(DateTime date)
		{
			// The comparison is strictly before, so an item dated exactly at the cutoff is kept.
			Executer("DELETE FROM DYN_information_championnat WHERE date < @date", nomClasse, "SupprimerInfosLigue", P("@date", Secondes(date)));
		}
	}
}
