using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Le record d'un joueur pour un type de statistique, dans une compétition et une phase
	/// (une ligne de DYN_record_joueur)
	/// </summary>
	[Serializable]
	public class StatistiquesRecordJoueur
	{
		#region Types de records
		public const byte TEMPS_DE_JEU = 0;
		public const byte POINTS = 1;
		public const byte REBONDS = 2;
		public const byte REBONDS_DEFENSIFS = 3;
		public const byte REBONDS_OFFENSIFS = 4;
		public const byte PASSES_DECISIVES = 5;
		public const byte INTERCEPTIONS = 6;
		public const byte CONTRE = 7;
		public const byte TIRS_REUSSIS = 8;
		public const byte TIRS_TENTES = 9;
		public const byte TIRS_3PTS_REUSSIS = 10;
		public const byte TIRS_3PTS_TENTES = 11;
		public const byte LANCERS_FRANCS_REUSSIS = 12;
		public const byte LANCERS_FRANCS_TENTES = 13;
		public const byte BALLES_PERDUES = 14;
		public const byte EVALUATION = 15;

		public const byte TYPE_RECORD_0_TEMPS_JEU = TEMPS_DE_JEU;
		public const byte TYPE_RECORD_1_POINTS = POINTS;
		public const byte TYPE_RECORD_2_REBONDS = REBONDS;
		public const byte TYPE_RECORD_3_REBOND_DEFENSIF = REBONDS_DEFENSIFS;
		public const byte TYPE_RECORD_4_REBOND_OFFENSIF = REBONDS_OFFENSIFS;
		public const byte TYPE_RECORD_5_PASSES_DECISIVES = PASSES_DECISIVES;
		public const byte TYPE_RECORD_6_INTERCEPTIONS = INTERCEPTIONS;
		public const byte TYPE_RECORD_7_CONTRES = CONTRE;
		public const byte TYPE_RECORD_8_TIRS_REUSSIS = TIRS_REUSSIS;
		public const byte TYPE_RECORD_9_TIRS_TENTES = TIRS_TENTES;
		public const byte TYPE_RECORD_10_3PTS_REUSSIS = TIRS_3PTS_REUSSIS;
		public const byte TYPE_RECORD_11_3PTS_TENTES = TIRS_3PTS_TENTES;
		public const byte TYPE_RECORD_12_LF_REUSSIS = LANCERS_FRANCS_REUSSIS;
		public const byte TYPE_RECORD_13_LF_TENTES = LANCERS_FRANCS_TENTES;
		public const byte TYPE_RECORD_14_BALLES_PERDUES = BALLES_PERDUES;
		public const byte TYPE_RECORD_15_EVALUATION = EVALUATION;
		#endregion

		private int _idJoueur;
		private int _idCompetition;
		private int _idPhase;
		private byte _typeRecord;
		private int _valeur;
		private int _idEquipe;
		private int _idEquipeContre;
		private DateTime _date;

		public StatistiquesRecordJoueur(int id_joueur, int id_competition, int id_phase, byte type_record, int valeur, int id_equipe, int id_equipe_contre, DateTime date)
		{
			_idJoueur = id_joueur;
			_idCompetition = id_competition;
			_idPhase = id_phase;
			_typeRecord = type_record;
			_valeur = valeur;
			_idEquipe = id_equipe;
			_idEquipeContre = id_equipe_contre;
			_date = date;
		}

		/// <summary>
		/// Le record d'un joueur fait sur un match : ses statistiques du match (joueur, compétition,
		/// phase, équipe), la date du match, l'équipe adverse, le type et la valeur du record
		/// </summary>
		public StatistiquesRecordJoueur(StatistiquesJoueur stats, DateTime date, int id_equipe_contre, byte type_record, int valeur)
			: this(stats.IdJoueur, stats.IdCompetition, stats.IdPhase, type_record, valeur, stats.IdEquipe, id_equipe_contre, date)
		{
		}

		/// <summary>
		/// Lit une ligne de DYN_record_joueur, dont la date est en secondes (DateMetier)
		/// </summary>
		public StatistiquesRecordJoueur(SQLiteDataReader r)
		{
			try
			{
				_idJoueur = Convert.ToInt32(r["id_joueur"]);
				_idCompetition = Convert.ToInt32(r["id_competition"]);
				_idPhase = Convert.ToInt32(r["id_phase"]);
				_typeRecord = Convert.ToByte(r["type"]);
				_valeur = Convert.ToInt32(r["valeur"]);
				_idEquipe = Convert.ToInt32(r["id_equipe"]);
				_idEquipeContre = Convert.ToInt32(r["id_equipe_contre"]);
				_date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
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

		public byte TypeRecord
		{
			get { return _typeRecord; }
			set { _typeRecord = value; }
		}

		public int Valeur
		{
			get { return _valeur; }
			set { _valeur = value; }
		}

		public int IdEquipe
		{
			get { return _idEquipe; }
			set { _idEquipe = value; }
		}

		/// <summary>
		/// L'adversaire du match du record
		/// </summary>
		public int IdEquipeContre
		{
			get { return _idEquipeContre; }
			set { _idEquipeContre = value; }
		}

		public DateTime Date
		{
			get { return _date; }
			set { _date = value; }
		}

		/// <summary>
		/// Le record est nouveau : il faut l'insérer en base
		/// </summary>
		public bool HasBeenAdded { get; set; }

		/// <summary>
		/// Le record a changé : il faut le mettre à jour en base
		/// </summary>
		public bool HasBeenModified { get; set; }
	}
}
