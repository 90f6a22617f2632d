namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Les statistiques moyennes d'une équipe dans une compétition (un championnat, ou une coupe)
	/// </summary>
	public class StatistiquesEquipeMoyenne : StatistiquesMoyennes
	{
		/// <summary>
		/// La compétition
		/// </summary>
		public int IdChampionnat { get; set; }

		/// <summary>
		/// L'équipe
		/// </summary>
		public int IdEquipe
		{
			get { return Id_equipe; }
			set { Id_equipe = value; }
		}

		/// <summary>
		/// 1 pour une coupe, 0 pour un championnat
		/// </summary>
		public byte Coupe { get; set; }
	}
}
