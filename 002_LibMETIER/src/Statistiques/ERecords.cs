/*
 * Names each single-match record type a player can hold, with values taken from the
 * StatistiquesRecordJoueur constants. Casting a member to byte gives the TypeRecord stored with a
 * record, and casting that byte back gives the member.
 */
namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Les types de records sur un match, dans l'ordre des types de StatistiquesRecordJoueur
	/// </summary>
	public enum ERecords : byte
	{
		/// <summary>
		/// Values run from 0 here to 15 for Records_Evaluation, one member per constant.
		/// </summary>
		Records_EnMinutes = StatistiquesRecordJoueur.TEMPS_DE_JEU,
		Records_Points = StatistiquesRecordJoueur.POINTS,
		/// <summary>
		/// Rebonds stays a member of its own, beside its defensive and offensive parts.
		/// </summary>
		Records_Rebonds = StatistiquesRecordJoueur.REBONDS,
		Records_RebondsDefensifs = StatistiquesRecordJoueur.REBONDS_DEFENSIFS,
		Records_RebondsOffensifs = StatistiquesRecordJoueur.REBONDS_OFFENSIFS,
		Records_PassesDecisives = StatistiquesRecordJoueur.PASSES_DECISIVES,
		Records_Interceptions = StatistiquesRecordJoueur.INTERCEPTIONS,
		Records_Contres = StatistiquesRecordJoueur.CONTRE,
		Records_TirsReussis = StatistiquesRecordJoueur.TIRS_REUSSIS,
		Records_TirsTentes = StatistiquesRecordJoueur.TIRS_TENTES,
		Records_TroisPointsReussis = StatistiquesRecordJoueur.TIRS_3PTS_REUSSIS,
		Records_TroisPointsTentes = StatistiquesRecordJoueur.TIRS_3PTS_TENTES,
		Records_LancersFrancsReussis = StatistiquesRecordJoueur.LANCERS_FRANCS_REUSSIS,
		Records_LancersFrancsTentes = StatistiquesRecordJoueur.LANCERS_FRANCS_TENTES,
		Records_BallesPerdues = StatistiquesRecordJoueur.BALLES_PERDUES,
		Records_Evaluation = StatistiquesRecordJoueur.EVALUATION
	}
}
