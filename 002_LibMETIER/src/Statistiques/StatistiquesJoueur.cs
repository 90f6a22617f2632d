namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Les statistiques d'un joueur sur un match, avec l'équipe, la compétition et la phase où il
	/// les a faites
	/// </summary>
	public class StatistiquesJoueur : Statistiques
	{
		private int _idJoueur;
		private int _idEquipe;
		private int _idCompetition;
		private int _idPhase;
		/// <summary>
		/// La note qui départage les joueurs pour l'homme du match
		/// </summary>
		public double valeurHommeDuMatch;

		/// <summary>
		/// Une ligne vide pour un joueur, par exemple une action d'un match à ajouter à ses totaux
		/// </summary>
		public StatistiquesJoueur(int id_joueur)
		{
			_idJoueur = id_joueur;
		}

		public StatistiquesJoueur(int id_joueur, int id_equipe, int id_competition, int id_phase) : this(id_joueur)
		{
			_idEquipe = id_equipe;
			_idCompetition = id_competition;
			_idPhase = id_phase;
		}

		public int IdJoueur
		{
			get { return _idJoueur; }
			set { _idJoueur = value; }
		}

		public int IdEquipe
		{
			get { return _idEquipe; }
			set { _idEquipe = value; }
		}

		public int IdCompetition
		{
			get { return _idCompetition; }
			set { _idCompetition = value; }
		}

		public int IdPhase
		{
			get { return _idPhase; }
			set { _idPhase = value; }
		}
	}
}
