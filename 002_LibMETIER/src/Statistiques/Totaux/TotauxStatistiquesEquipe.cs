namespace LibMETIER.Statistiques.Totaux
{
	/// <summary>
	/// Les meilleurs totaux des joueurs d'une équipe dans une compétition et une phase ; la
	/// compétition 0 et la phase 255 donnent les totaux de toutes les compétitions
	/// </summary>
	public class TotauxStatistiquesEquipe : TotauxStatistiques
	{
		public int IdEquipe { get; set; }

		public TotauxStatistiquesEquipe(int id_competition, int id_phase, int id_equipe, bool toutes_les_statistiques) : base(id_competition, id_phase, toutes_les_statistiques)
		{
			IdEquipe = id_equipe;
		}
	}
}
