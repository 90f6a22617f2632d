using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using static LibDAO.Requete_DAO;

namespace LibDAO.Competitions
{
	/// <summary>
	/// Les trophées des équipes et des coachs (DYN_trophee)
	/// </summary>
	public class Trophée_DAO
	{
		private const string nomClasse = "Trophée_DAO";

		private static List<Trophee> Trophees(string condition, string methode, params System.Data.SQLite.SQLiteParameter[] parametres)
		{
			return Lire("SELECT * FROM DYN_trophee WHERE " + condition + " ORDER BY saison_debut DESC, id", r => new Trophee(r), nomClasse, methode, parametres);
		}

		/// <summary>L'équipe qui a gagné la compétition le plus de fois, et son nombre de titres (null si personne ne l'a gagnée)</summary>
		public static Tuple<int, int> RechercherLEquipeLaPlusTitreeDeLaCompetition(int id_competition)
		{
			return Lire("SELECT id_equipe, COUNT(*) AS titres FROM DYN_trophee WHERE id_championnat = @id_competition AND position = 1 GROUP BY id_equipe ORDER BY titres DESC, MIN(saison_debut) LIMIT 1",
				r => new Tuple<int, int>(Convert.ToInt32(r[0]), Convert.ToInt32(r[1])), nomClasse, "RechercherLEquipeLaPlusTitreeDeLaCompetition", P("@id_competition", id_competition)).FirstOrDefault();
		}

		/// <summary>Les trophées du coach pour la saison</summary>
		public static List<Trophee> RechercherLesTropheesDuCoachParAnnee(int id_coach, int saison_debut)
		{
			return Trophees("id_coach = @id_coach AND saison_debut = @saison_debut", "RechercherLesTropheesDuCoachParAnnee", P("@id_coach", id_coach), P("@saison_debut", saison_debut));
		}

		/// <summary>Les trophées de l'équipe, de la saison la plus récente à la plus ancienne</summary>
		public static List<Trophee> RechercherTropheesParSaisonDesc(int id_equipe)
		{
			return Trophees("id_equipe = @id_equipe", "RechercherTropheesParSaisonDesc", P("@id_equipe", id_equipe));
		}

		/// <summary>Les trophées de l'équipe depuis cette saison, de la plus récente à la plus ancienne</summary>
		public static List<Trophee> RechercherTropheesParSaisonDesc(int id_equipe, int annee_min)
		{
			return Trophees("id_equipe = @id_equipe AND saison_debut >= @annee_min", "RechercherTropheesParSaisonDesc", P("@id_equipe", id_equipe), P("@annee_min", annee_min));
		}

		/// <summary>Le trophée de la compétition à cette place pour la saison</summary>
		public Trophee RechercherTropheeFromChampionnatAndAnnee(int id_championnat, int position, int saison_debut)
		{
			return Trophees("id_championnat = @id_championnat AND position = @position AND saison_debut = @saison_debut", "RechercherTropheeFromChampionnatAndAnnee",
				P("@id_championnat", id_championnat), P("@position", position), P("@saison_debut", saison_debut)).FirstOrDefault();
		}

		/// <summary>Les trophées du coach</summary>
		public List<Trophee> RechercherTropheesParCoach(int id_coach)
		{
			return Trophees("id_coach = @id_coach", "RechercherTropheesParCoach", P("@id_coach", id_coach));
		}

		/// <summary>Les trophées du coach depuis cette saison</summary>
		public List<Trophee> RechercherTropheesParCoach(int id_coach, short annee_debut)
		{
			return Trophees("id_coach = @id_coach AND saison_debut >= @annee_debut", "RechercherTropheesParCoach", P("@id_coach", id_coach), P("@annee_debut", annee_debut));
		}

		/// <summary>Enregistre un trophée</summary>
		public void AjouterUnNouveauTrophe(int id_equipe, int id_championnat, byte position, int pays_id, short saison_debut, short saison_fin, int id_coach)
		{
			Executer("INSERT INTO DYN_trophee (id_equipe, id_championnat, position, pays_id, saison_debut, saison_fin, id_coach) VALUES (@id_equipe, @id_championnat, @position, @pays_id, @saison_debut, @saison_fin, @id_coach)", nomClasse, "AjouterUnNouveauTrophe",
				P("@id_equipe", id_equipe), P("@id_championnat", id_championnat), P("@position", position), P("@pays_id", pays_id), P("@saison_debut", saison_debut), P("@saison_fin", saison_fin), P("@id_coach", id_coach));
		}
	}
}
