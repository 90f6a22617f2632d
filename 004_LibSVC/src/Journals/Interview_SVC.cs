using System;
using System.Collections.Generic;
using LibDAO.Journals;
using LibMETIER.Journal;

namespace LibSVC.Journals
{
	/// <summary>
	/// Les interviews d'après-match, que le journal rapporte
	/// </summary>
	public class Interview_SVC
	{
		private const string nomClasse = "Interview_SVC";

		/// <summary>Enregistre une interview et ses questions</summary>
		public static bool persisterInterview(Interview interview)
		{
			return Interview_DAO.persisterInterview(interview);
		}

		/// <summary>Les interviews des matchs d'un championnat joués après debut et jusqu'à fin comprise</summary>
		public static List<Interview> recupererInterviewChampionnatEntreDeuxDates(DateTime debut, DateTime fin, int id_championnat)
		{
			return Interview_DAO.recupererInterviewChampionnatEntreDeuxDates(debut, fin, id_championnat);
		}
	}
}
