namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Les statistiques d'une équipe sur un match : la somme de celles de ses joueurs
	/// </summary>
	public class StatistiquesEquipe : Statistiques
	{
	}
}
