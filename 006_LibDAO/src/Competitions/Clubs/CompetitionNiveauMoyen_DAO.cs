using System;
using System.Linq;
using LibMETIER.Competitions.Clubs;
using static LibDAO.Requete_DAO;

namespace LibDAO.Competitions.Clubs
{
	/// <summary>
	/// Le niveau moyen des compétitions par réputation et par sexe (STA_competition_niveau_moyen),
	/// catégorie 0 pour les professionnels, 1 pour les espoirs
	/// </summary>
	public class CompetitionNiveauMoyen_DAO
	{
		private const string nomClasse = "CompetitionNiveauMoyen_DAO";

		/// <summary>Le niveau des professionnels de la tranche de réputation la plus haute qui ne dépasse pas celle-ci</summary>
		public static CompetitionNiveauMoyenPro RechercheCompetitionProNiveauMoyenByReputation(int reputation, byte sexe)
		{
			return Lire("SELECT * FROM STA_competition_niveau_moyen WHERE categorie = 0 AND sexe = @sexe AND reputation <= @reputation ORDER BY reputation DESC LIMIT 1", r => new CompetitionNiveauMoyenPro(r), nomClasse,
				"RechercheCompetitionProNiveauMoyenByReputation", P("@sexe", sexe), P("@reputation", reputation)).FirstOrDefault();
		}

		/// <summary>Le niveau des espoirs de cet âge, de la tranche de réputation la plus haute qui ne dépasse pas celle-ci</summary>
		public static CompetitionNiveauMoyenEspoir RechercherCompetitionEspoirPrixMoyen(int reputation, byte sexe, byte age)
		{
			return Lire("SELECT * FROM STA_competition_niveau_moyen WHERE categorie = 1 AND sexe = @sexe AND age = @age AND reputation <= @reputation ORDER BY reputation DESC LIMIT 1", r => new CompetitionNiveauMoyenEspoir(r), nomClasse,
				"RechercherCompetitionEspoirPrixMoyen", P("@sexe", sexe), P("@age", age), P("@reputation", reputation)).FirstOrDefault();
		}

		/// <summary>Le niveau de la compétition selon sa catégorie d'âge, sa réputation et son sexe</summary>
		public static CompetitionNiveauMoyen RechercheCompetitionNiveauMoyenByReputation(CompetitionClub competition)
		{
			if (competition.CategorieAgeCalendrier == 1)
				return RechercherCompetitionEspoirPrixMoyen(competition.Reputation, competition.Sexe, competition.Regles.AgeMinEspoirs);
			return RechercheCompetitionProNiveauMoyenByReputation(competition.Reputation, competition.Sexe);
		}

		/// <summary>Les salaires annuels moyens des professionnels de la tranche de réputation</summary>
		public static void UpdateSalaireAnnuelPro(int reputation, byte sexe, int salaire_titulaire, int salaire_bon, int salaire_remplacant, int salaire_mauvais)
		{
			Executer("UPDATE STA_competition_niveau_moyen SET salaire_annuel_titulaire = @titulaire, salaire_annuel_bon = @bon, salaire_annuel_remplacant = @remplacant, salaire_annuel_mauvais = @mauvais WHERE categorie = 0 AND sexe = @sexe AND reputation = @reputation",
				nomClasse, "UpdateSalaireAnnuelPro", P("@titulaire", salaire_titulaire), P("@bon", salaire_bon), P("@remplacant", salaire_remplacant), P("@mauvais", salaire_mauvais), P("@sexe", sexe), P("@reputation", reputation));
		}
	}
}
