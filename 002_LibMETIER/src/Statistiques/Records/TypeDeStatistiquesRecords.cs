/*
 * Lists the team single-match record types with the same byte values as ERecords, both taken from
 * the StatistiquesRecordJoueur constants, so a value cast from one enum to the other keeps its
 * meaning.
 */
namespace LibMETIER.Statistiques.Records
{
	/// <summary>
	/// Les types de records d'une équipe sur un match, dans l'ordre des types de StatistiquesRecordJoueur
	/// </summary>
	public enum TypeDeStatistiquesRecords : byte
	{
		/// <summary>
		/// Changing a constant in StatistiquesRecordJoueur moves this member and its ERecords twin
		/// together, so the two enums stay aligned.
		/// </summary>
		TempsDeJeu = StatistiquesRecordJoueur.TEMPS_DE_JEU,
		Points = StatistiquesRecordJoueur.POINTS,
		Rebonds = StatistiquesRecordJoueur.REBONDS,
		RebondsDefensifs = StatistiquesRecordJoueur.REBONDS_DEFENSIFS,
		RebondsOffensifs = StatistiquesRecordJoueur.REBONDS_OFFENSIFS,
		PassesDécisives = StatistiquesRecordJoueur.PASSES_DECISIVES,
		Interceptions = StatistiquesRecordJoueur.INTERCEPTIONS,
		Contres = StatistiquesRecordJoueur.CONTRE,
		TirsReussis = StatistiquesRecordJoueur.TIRS_REUSSIS,
		TirsTentes = StatistiquesRecordJoueur.TIRS_TENTES,
		Tirs3ptsReussis = StatistiquesRecordJoueur.TIRS_3PTS_REUSSIS,
		Tirs3ptsTentes = StatistiquesRecordJoueur.TIRS_3PTS_TENTES,
		LfReussis = StatistiquesRecordJoueur.LANCERS_FRANCS_REUSSIS,
		LfTentes = StatistiquesRecordJoueur.LANCERS_FRANCS_TENTES,
		BallesPerdues = StatistiquesRecordJoueur.BALLES_PERDUES,
		Evaluation = StatistiquesRecordJoueur.EVALUATION
	}
}
