using System;

namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Les statistiques d'un joueur sur un match (Item1), la date du match (Item2) et l'équipe
	/// adverse (Item3)
	/// </summary>
	public class TupleStatsAndDatePlayer : Tuple<StatistiquesJoueur, DateTime, int>
	{
		public TupleStatsAndDatePlayer(StatistiquesJoueur stats, DateTime date, int id_equipe_contre) : base(stats, date, id_equipe_contre)
		{
		}
	}
}
