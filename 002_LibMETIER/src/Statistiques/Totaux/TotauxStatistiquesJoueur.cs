namespace LibMETIER.Statistiques.Totaux
{
	/// <summary>
	/// Les totaux d'un joueur avec une équipe dans une compétition et une phase : la somme de ses
	/// lignes archivées et de la saison en cours
	/// </summary>
	public class TotauxStatistiquesJoueur
	{
		public int IdJoueur { get; set; }
		public int IdCompetition { get; set; }
		public int IdPhase { get; set; }
		public int IdEquipe { get; set; }

		/// <summary>
		/// Les totaux ont été calculés sur toutes les statistiques, archivées et de la saison en cours
		/// </summary>
		public bool ToutesLesStatistiques { get; set; }

		/// <summary>
		/// La somme des lignes ajoutées, avec les moyennes par match qu'elle donne
		/// </summary>
		public StatistiquesArchivesJoueur Totaux { get; private set; }

		public TotauxStatistiquesJoueur(int id_joueur, int id_competition, int id_phase, int id_equipe, bool toutes_les_statistiques)
		{
			IdJoueur = id_joueur;
			IdCompetition = id_competition;
			IdPhase = id_phase;
			IdEquipe = id_equipe;
			ToutesLesStatistiques = toutes_les_statistiques;
			Totaux = new StatistiquesArchivesJoueur(id_joueur, id_equipe, id_competition, 0, id_phase);
		}

		/// <summary>
		/// Ajoute une ligne (une période) aux totaux ; la période des totaux s'étend à la sienne
		/// </summary>
		public void AjouterStatistiques(StatistiquesArchivesJoueur ligne)
		{
			if (Totaux.NbMatchsJoues == 0 || ligne.DateDebutPeriode < Totaux.DateDebutPeriode)
				Totaux.DateDebutPeriode = ligne.DateDebutPeriode;
			if (ligne.DateFinPeriode > Totaux.DateFinPeriode)
				Totaux.DateFinPeriode = ligne.DateFinPeriode;
			Totaux.TypeCompetition = ligne.TypeCompetition;
			Totaux.NbMatchsJoues += ligne.NbMatchsJoues;
			Totaux.SecondesPeriode += ligne.SecondesPeriode;
			Totaux.PointsTotalPeriode += ligne.PointsTotalPeriode;
			Totaux.TirsReussisPeriode += ligne.TirsReussisPeriode;
			Totaux.TirsTentesPeriode += ligne.TirsTentesPeriode;
			Totaux.TirsA3ptsReussisPeriode += ligne.TirsA3ptsReussisPeriode;
			Totaux.TirsA3ptsTentesPeriode += ligne.TirsA3ptsTentesPeriode;
			Totaux.LFReussisPeriode += ligne.LFReussisPeriode;
			Totaux.LFTentesPeriode += ligne.LFTentesPeriode;
			Totaux.RebondsDefensifsPeriode += ligne.RebondsDefensifsPeriode;
			Totaux.RebondsOffensifsPeriode += ligne.RebondsOffensifsPeriode;
			Totaux.PassesDecisivesPeriode += ligne.PassesDecisivesPeriode;
			Totaux.InterceptionsPeriode += ligne.InterceptionsPeriode;
			Totaux.ContresPeriode += ligne.ContresPeriode;
			Totaux.BallesPerduesPeriode += ligne.BallesPerduesPeriode;
			Totaux.FautesPeriode += ligne.FautesPeriode;
			Totaux.FautesProvoqueesPeriode += ligne.FautesProvoqueesPeriode;
			Totaux.EvaluationPeriode += ligne.EvaluationPeriode;
		}
	}
}
