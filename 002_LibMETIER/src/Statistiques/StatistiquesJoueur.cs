using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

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
		private int _idMatch;
		private byte _typeCompetition;
		private int _paysId;
		private byte _cinqMajeur;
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

		/// <summary>
		/// Lit une ligne de DYN_stat : la feuille de statistiques d'un joueur sur un match
		/// </summary>
		public StatistiquesJoueur(SQLiteDataReader r)
		{
			try
			{
				_idJoueur = Convert.ToInt32(r["id_joueur"]);
				_idEquipe = Convert.ToInt32(r["id_equipe"]);
				_idMatch = Convert.ToInt32(r["match_id"]);
				_idCompetition = Convert.ToInt32(r["id_competition"]);
				_typeCompetition = Convert.ToByte(r["type_competition"]);
				_paysId = Convert.ToInt32(r["pays_id"]);
				_cinqMajeur = Convert.ToByte(r["cinq_majeur"]);
				_idPhase = Convert.ToInt32(r["id_phase"]);
				_points = Convert.ToInt16(r["points"]);
				_tirsTentes = Convert.ToInt16(r["tirs_tentes"]);
				_tirsReussis = Convert.ToInt16(r["tirs_reussis"]);
				_troisPtsTentes = Convert.ToInt16(r["troispts_tentes"]);
				_troisPtsReussis = Convert.ToInt16(r["troispts_reussis"]);
				_lfTentes = Convert.ToInt16(r["lf_tentes"]);
				_lfReussis = Convert.ToInt16(r["lf_reussis"]);
				_rebondsDef = Convert.ToInt16(r["rebond_def"]);
				_rebondsOff = Convert.ToInt16(r["rebond_off"]);
				_contres = Convert.ToInt16(r["contres"]);
				_passesDecisives = Convert.ToInt16(r["passe_decisive"]);
				_interceptions = Convert.ToInt16(r["interceptions"]);
				_fautes = Convert.ToInt16(r["fautes"]);
				_fautesProvoquees = Convert.ToInt16(r["fautes_provoquees"]);
				_ballesPerdues = Convert.ToInt16(r["balles_perdues"]);
				_evaluation = Convert.ToInt16(r["evaluation"]);
				_tempsDeJeuEnMs = Convert.ToInt32(r["temps_de_jeu"]);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
			}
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
	
		public int IdMatch
		{
			get { return _idMatch; }
			set { _idMatch = value; }
		}

		/// <summary>
		/// Le type de la compétition du match (championnat, coupe ...)
		/// </summary>
		public byte TypeCompetition
		{
			get { return _typeCompetition; }
			set { _typeCompetition = value; }
		}

		public int PaysId
		{
			get { return _paysId; }
			set { _paysId = value; }
		}

		/// <summary>
		/// 1 si le joueur était dans le cinq de départ
		/// </summary>
		public byte CinqMajeur
		{
			get { return _cinqMajeur; }
			set { _cinqMajeur = value; }
		}
	}
}
