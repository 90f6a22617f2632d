namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Le type de compétition d'une ligne de statistiques (DYN_stat.type_competition), vu des
	/// records d'une compétition
	/// </summary>
	public enum TypeDeLaCompetition : byte
	{
		/// <summary>
		/// Un match de championnat
		/// </summary>
		Championnat = 0,
		/// <summary>
		/// Un match hors du championnat dont il porte l'identifiant : un amical, qui ne compte
		/// pas pour les records de la compétition
		/// </summary>
		Championnat_Etranger = 2,
		/// <summary>
		/// Un match de coupe
		/// </summary>
		Coupe = 50
	}
}
