using System;

namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Un joueur (Item1) et une valeur de statistique décimale (Item2), un pourcentage ou une moyenne
	/// </summary>
	public class TupleStatJoueurDouble : Tuple<int, double>
	{
		public TupleStatJoueurDouble(int id_joueur, double valeur) : base(id_joueur, valeur)
		{
		}
	}
}
