using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using static LibDAO.Requete_DAO;
using static LibDAO.Requete_DAO<LibDAO.Competitions.Clubs.ConferenceChampionnat_DAO>;

namespace LibDAO.Competitions.Clubs
{
	/// <summary>
	/// Les conférences et divisions des championnats (STA_conference_championnat, STA_division_championnat)
	/// et les équipes qui y jouent (DYN_equipe)
	/// </summary>
	public class ConferenceChampionnat_DAO
	{
		private const string nomClasse = "ConferenceChampionnat_DAO";

		/// <summary>Les conférences du championnat</summary>
		public static List<ConferenceChampionnat> getConferences(int id_competition)
		{
			return Lire("SELECT * FROM STA_conference_championnat WHERE id_competition = @id_competition ORDER BY id", r => new ConferenceChampionnat(r), "getConferences", P("@id_competition", id_competition));
		}

		/// <summary>La conférence de cet id</summary>
		public static ConferenceChampionnat RechercherConferenceParId(int conference_id)
		{
			return Lire("SELECT * FROM STA_conference_championnat WHERE id = @id", r => new ConferenceChampionnat(r), "RechercherConferenceParId", P("@id", conference_id)).FirstOrDefault();
		}

		/// <summary>La division de cet id</summary>
		public static DivisionChampionnat RechercherDivisionParId(int division_id)
		{
			return Lire("SELECT * FROM STA_division_championnat WHERE id = @id", r => new DivisionChampionnat(r), "RechercherDivisionParId", P("@id", division_id)).FirstOrDefault();
		}

		/// <summary>La conférence où joue l'équipe (0 si elle n'en a pas)</summary>
		public static int getConferenceByEquipe(int idt)
		{
			return LireEntier("SELECT conference FROM DYN_equipe WHERE id_equipe = @idt", nomClasse, "getConferenceByEquipe", P("@idt", idt));
		}

		/// <summary>Les équipes de la conférence du championnat</summary>
		public static List<int> RechercherEquipesParConferences(int id_conference, int id_competition)
		{
			return Lire("SELECT id_equipe FROM DYN_equipe WHERE conference = @id_conference AND championnat_id = @id_competition ORDER BY id_equipe", r => Convert.ToInt32(r[0]), "RechercherEquipesParConferences",
				P("@id_conference", id_conference), P("@id_competition", id_competition));
		}

		/// <summary>Les équipes de la division du championnat</summary>
		public static List<EquipeDivision> RechercherEquipesDeLaDivision(int id_competition, byte division)
		{
			return Lire("SELECT * FROM DYN_equipe WHERE championnat_id = @id_competition AND division = @division ORDER BY id_equipe", r => new EquipeDivision(r), "RechercherEquipesDeLaDivision",
				P("@id_competition", id_competition), P("@division", division));
		}

		/// <summary>La conférence et la division de l'équipe dans le championnat (null si elle n'en a pas)</summary>
		public static EquipeDivision RechercherLaDivisionDuChampionnatParEquipe(int id_competition, int id_equipe)
		{
			return Lire("SELECT * FROM DYN_equipe WHERE championnat_id = @id_competition AND id_equipe = @id_equipe", r => new EquipeDivision(r), "RechercherLaDivisionDuChampionnatParEquipe",
				P("@id_competition", id_competition), P("@id_equipe", id_equipe)).FirstOrDefault();
		}

		/// <summary>Le nombre d'équipes de la conférence du championnat qui en a le plus</summary>
		public static int RechercherLeNombreDEquipesDeLaPlusGrosseConference(int id_competition)
		{
			return LireEntier("SELECT MAX(nombre) FROM (SELECT COUNT(*) AS nombre FROM DYN_equipe WHERE championnat_id = @id_competition GROUP BY conference)", nomClasse, "RechercherLeNombreDEquipesDeLaPlusGrosseConference",
				P("@id_competition", id_competition));
		}

		/// <summary>Les divisions du championnat</summary>
		public static List<DivisionChampionnat> RechercherLesDivisionsDuChampionnat(int id_competition)
		{
			return Lire("SELECT * FROM STA_division_championnat WHERE id_competition = @id_competition ORDER BY id", r => new DivisionChampionnat(r), "RechercherLesDivisionsDuChampionnat", P("@id_competition", id_competition));
		}

		/// <summary>Les divisions d'une conférence du championnat</summary>
		public static List<DivisionChampionnat> RechercherLesDivisionsDuChampionnatParConference(int id_competition, int id_conference)
		{
			return Lire("SELECT * FROM STA_division_championnat WHERE id_competition = @id_competition AND id_conference = @id_conference ORDER BY id", r => new DivisionChampionnat(r), "RechercherLesDivisionsDuChampionnatParConference",
				P("@id_competition", id_competition), P("@id_conference", id_conference));
		}

		/// <summary>Les équipes de chaque conférence du championnat, par id de conférence</summary>
		public static Dictionary<int, int[]> RechercherToutesLesEquipesParConference(int id_competition)
		{
			return Lire("SELECT conference, id_equipe FROM DYN_equipe WHERE championnat_id = @id_competition ORDER BY conference, id_equipe", r => new int[] { Convert.ToInt32(r[0]), Convert.ToInt32(r[1]) },
				"RechercherToutesLesEquipesParConference", P("@id_competition", id_competition))
				.GroupBy(u => u[0]).ToDictionary(g => g.Key, g => g.Select(u => u[1]).ToArray());
		}
	}
}
