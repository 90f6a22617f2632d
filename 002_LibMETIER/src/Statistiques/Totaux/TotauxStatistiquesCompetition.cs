namespace LibMETIER.Statistiques.Totaux
{
	/// <summary>
	/// Les meilleurs totaux des joueurs d'une compétition, dans une phase ou dans toutes (255)
	/// </summary>
	public class TotauxStatistiquesCompetition : TotauxStatistiques
	{
		public TotauxStatistiquesCompetition(int id_competition, int id_phase, bool toutes_les_statistiques) : base(id_competition, id_phase, toutes_les_statistiques)
		{
		}
	}
}
