namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Le filtre de phase des statistiques d'une compétition : Toutes (0) prend toutes les phases
	/// </summary>
	public enum EPhasesCompetition : byte
	{
		Toutes = 0
	}
}
