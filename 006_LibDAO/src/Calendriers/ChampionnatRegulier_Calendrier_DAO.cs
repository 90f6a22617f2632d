using System;
using System.Collections.Generic;
using LibMETIER.Calendrier;
using static LibDAO.Requete_DAO;

namespace LibDAO.Calendriers
{
	/// <summary>
	/// Les matchs de playoffs du calendrier vus depuis les séries (DYN_playoff_correspondance)
	/// </summary>
	public class ChampionnatRegulier_Calendrier_DAO
	{
		private const string nomClasse = "ChampionnatRegulier_Calendrier_DAO";

		/// <summary>
		/// Les matchs d'une série de playoffs qui n'ont pas encore de résultat ; condition_conference_groupe
		/// est la suite de la condition (" AND DYN_playoff_correspondance.conference=... AND ...groupe=...") que l'appelant construit
		/// </summary>
		public static List<PlayoffsCorrespondance> RechercherMatchPlayoffsNotInResultats(int id_competition, int tour, short annee, int index_match, int id_phase, string condition_conference_groupe)
		{
			return Lire("SELECT * FROM DYN_playoff_correspondance WHERE DYN_playoff_correspondance.id_match NOT IN (SELECT id_match FROM DYN_resultat) AND DYN_playoff_correspondance.id_competition = @id_competition AND DYN_playoff_correspondance.tour = @tour AND DYN_playoff_correspondance.annee = @annee AND DYN_playoff_correspondance.index_match = @index_match AND DYN_playoff_correspondance.id_phase = @id_phase " + condition_conference_groupe + " ORDER BY match_nb",
				r => new PlayoffsCorrespondance(r), nomClasse, "RechercherMatchPlayoffsNotInResultats",
				P("@id_competition", id_competition), P("@tour", tour), P("@annee", annee), P("@index_match", index_match), P("@id_phase", id_phase));
		}
	}
}
