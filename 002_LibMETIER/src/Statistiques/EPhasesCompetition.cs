namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Le filtre de phase des statistiques d'une compétition : Toutes (255) prend toutes les phases, et marque les totaux de toutes les phases
	/// </summary>
	public enum EPhasesCompetition : byte
	{
		Toutes = 255
	}
}
