namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Les constantes des statistiques
	/// </summary>
	public static class Constantes
	{
		/// <summary>
		/// Les énumérations des statistiques
		/// </summary>
		public static class Enumere
		{
			/// <summary>
			/// Le type de compétition d'une ligne de statistiques (DYN_stat.type_competition)
			/// </summary>
			public enum EnumTypeCompetition : byte
			{
				/// <summary>
				/// Un match de championnat
				/// </summary>
				Championnat = 0,
				/// <summary>
				/// Un match amical
				/// </summary>
				Amical = 2,
				/// <summary>
				/// Un match de coupe, qui ne compte pas pour les records des équipes et des
				/// compétitions
				/// </summary>
				Coupe = 50,
				/// <summary>
				/// Un match des étoiles
				/// </summary>
				AllStar = 60
			}
		}
	}
}
