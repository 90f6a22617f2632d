using System;

namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Un joueur (Item1) et un total de statistique (Item2)
	/// </summary>
	[Serializable]
	public class TupleStatJoueur : Tuple<int, int>
	{
		public TupleStatJoueur(int id_joueur, int valeur) : base(id_joueur, valeur)
		{
		}
	}
}
