using System;
using System.Collections.Generic;
using static LibDAO.Requete_DAO;

namespace LibDAO.Competitions.Nationales
{
	/// <summary>
	/// Les compétitions de sélections : où elles se jouent chaque année (DYN_competition_nationale_lieu)
	/// et les sélections qualifiées (DYN_competition_nationale_qualifiee)
	/// </summary>
	public class CompetitionsNationales_DAO
	{
		private const string nomClasse = "CompetitionsNationales_DAO";

		/// <summary>Le pays qui accueille la compétition cette année (0 s'il n'est pas encore choisi)</summary>
		public static int RechercherLeLieuDeLaCompetition(int id_competition, int annee)
		{
			return LireEntier("SELECT id_pays FROM DYN_competition_nationale_lieu WHERE id_competition = @id_competition AND annee = @annee", nomClasse, "RechercherLeLieuDeLaCompetition",
				P("@id_competition", id_competition), P("@annee", annee));
		}

		/// <summary>Le pays qui accueille la compétition cette année</summary>
		public static void InsererLieuCompetition(int id_pays, int id_competition, int annee)
		{
			Executer("INSERT INTO DYN_competition_nationale_lieu (id_competition, annee, id_pays) VALUES (@id_competition, @annee, @id_pays)", nomClasse, "InsererLieuCompetition",
				P("@id_competition", id_competition), P("@annee", annee), P("@id_pays", id_pays));
		}

		/// <summary>Une sélection qualifiée pour la compétition de cette année</summary>
		public static void AjouterEquipeQualifiee(int id_competition, int id_equipe, short annee, byte type_qualification)
		{
			Executer("INSERT INTO DYN_competition_nationale_qualifiee (id_competition, id_equipe, annee, type_qualification) VALUES (@id_competition, @id_equipe, @annee, @type_qualification)", nomClasse, "AjouterEquipeQualifiee",
				P("@id_competition", id_competition), P("@id_equipe", id_equipe), P("@annee", annee), P("@type_qualification", type_qualification));
		}

		/// <summary>Les sélections qualifiées pour la compétition de cette année, dans l'ordre de leur qualification</summary>
		public static List<int> RechercherEquipesQualifiees(int id_competition, short annee)
		{
			return Lire("SELECT id_equipe FROM DYN_competition_nationale_qualifiee WHERE id_competition = @id_competition AND annee = @annee ORDER BY rowid", r => Convert.ToInt32(r[0]), nomClasse, "RechercherEquipesQualifiees",
				P("@id_competition", id_competition), P("@annee", annee));
		}
	}
}
