using System.Collections.Generic;

namespace LibMETIER.Statistiques.Totaux
{
	/// <summary>
	/// Les meilleurs totaux des joueurs dans une compétition et une phase (255 pour toutes les
	/// phases), catégorie par catégorie : chaque liste donne les joueurs (Item1) et leur total
	/// (Item2), du plus grand au plus petit
	/// </summary>
	public abstract class TotauxStatistiques
	{
		public int IdCompetition { get; set; }
		public int IdPhase { get; set; }

		/// <summary>
		/// Les totaux ont été calculés sur toutes les statistiques, archivées et de la saison en cours
		/// </summary>
		public bool ToutesLesStatistiques { get; set; }

		public List<TupleStatJoueur> MatchsJoues { get; set; }
		public List<TupleStatJoueur> NbSecondes { get; set; }
		public List<TupleStatJoueur> NbPoints { get; set; }
		public List<TupleStatJoueur> NbTirsTentes { get; set; }
		public List<TupleStatJoueur> NbTirsReussis { get; set; }
		public List<TupleStatJoueur> Nb3ptsTentes { get; set; }
		public List<TupleStatJoueur> Nb3ptsReussis { get; set; }
		public List<TupleStatJoueur> NbLfTentes { get; set; }
		public List<TupleStatJoueur> NbLfReussis { get; set; }
		public List<TupleStatJoueur> NbRebonds { get; set; }
		public List<TupleStatJoueur> NbRebondsOffensifs { get; set; }
		public List<TupleStatJoueur> NbRebondsDefensifs { get; set; }
		public List<TupleStatJoueur> NbPasses { get; set; }
		public List<TupleStatJoueur> NbInterceptions { get; set; }
		public List<TupleStatJoueur> NbContres { get; set; }
		public List<TupleStatJoueur> NbBallesPerdues { get; set; }
		public List<TupleStatJoueur> NbFautes { get; set; }
		public List<TupleStatJoueur> NbFautesProvoquees { get; set; }

		protected TotauxStatistiques(int id_competition, int id_phase, bool toutes_les_statistiques)
		{
			IdCompetition = id_competition;
			IdPhase = id_phase;
			ToutesLesStatistiques = toutes_les_statistiques;
			MatchsJoues = new List<TupleStatJoueur>();
			NbSecondes = new List<TupleStatJoueur>();
			NbPoints = new List<TupleStatJoueur>();
			NbTirsTentes = new List<TupleStatJoueur>();
			NbTirsReussis = new List<TupleStatJoueur>();
			Nb3ptsTentes = new List<TupleStatJoueur>();
			Nb3ptsReussis = new List<TupleStatJoueur>();
			NbLfTentes = new List<TupleStatJoueur>();
			NbLfReussis = new List<TupleStatJoueur>();
			NbRebonds = new List<TupleStatJoueur>();
			NbRebondsOffensifs = new List<TupleStatJoueur>();
			NbRebondsDefensifs = new List<TupleStatJoueur>();
			NbPasses = new List<TupleStatJoueur>();
			NbInterceptions = new List<TupleStatJoueur>();
			NbContres = new List<TupleStatJoueur>();
			NbBallesPerdues = new List<TupleStatJoueur>();
			NbFautes = new List<TupleStatJoueur>();
			NbFautesProvoquees = new List<TupleStatJoueur>();
		}
	}
}
