using System.Collections.Generic;

namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Ce que donne l'archivage des statistiques d'un joueur : ses lignes archivées (par équipe,
	/// compétition et phase) et ses records sur un match
	/// </summary>
	public class ArchivageStatistiques
	{
		public List<StatistiquesArchivesJoueur> Stats { get; set; }
		public List<RecordsJoueur> Records { get; set; }

		public ArchivageStatistiques()
		{
			Stats = new List<StatistiquesArchivesJoueur>();
			Records = new List<RecordsJoueur>();
		}
	}
}
