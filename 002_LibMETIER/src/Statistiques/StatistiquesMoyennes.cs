using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Les totaux de plusieurs matchs, que l'on lit cumulés ou en moyenne par match. Une ligne lue en
	/// base (un joueur sur un ensemble de matchs, ou sur un match) porte aussi le joueur, l'équipe,
	/// la part des matchs commencés dans le cinq et la phase la plus avancée où il a joué ; ses
	/// valeurs (Points, Rebonds ...) sont alors les moyennes par match.
	/// </summary>
	public class StatistiquesMoyennes
	{
		/// <summary>
		/// Valeur du paramètre des méthodes ...CumuleOuMoyen pour lire le total
		/// </summary>
		public const byte CUMULE = 1;
		/// <summary>
		/// Valeur du paramètre des méthodes ...CumuleOuMoyen pour lire la moyenne par match
		/// </summary>
		public const byte MOYENNE = 0;

		private int _nbMatch;
		private double _points;
		private double _troisPtsReussis;
		private double _troisPtsTentes;
		private double _tirReussis;
		private double _tirTentes;
		private double _lfReussis;
		private double _lfTentes;
		private double _passesDecisives;
		private double _rebondsDef;
		private double _rebondsOff;
		private double _contres;
		private double _ballesPerdues;
		private double _interceptions;
		private double _fautes;
		private double _evaluation;

		public StatistiquesMoyennes()
		{
		}

		/// <summary>
		/// Lit une ligne de moyennes d'un joueur : id_joueur, id_equipe, match_id, nb_match, les
		/// valeurs par match, cinq_majeur (part des matchs commencés) et ordre_phase_max
		/// </summary>
		public StatistiquesMoyennes(SQLiteDataReader r)
		{
			try
			{
				Id_joueur = Convert.ToInt32(r["id_joueur"]);
				Id_equipe = Convert.ToInt32(r["id_equipe"]);
				Match_id = Convert.ToInt32(r["match_id"]);
				_nbMatch = Convert.ToInt32(r["nb_match"]);
				_points = Convert.ToDouble(r["points"]);
				_troisPtsReussis = Convert.ToDouble(r["troispts_reussis"]);
				_troisPtsTentes = Convert.ToDouble(r["troispts_tentes"]);
				_tirReussis = Convert.ToDouble(r["tirs_reussis"]);
				_tirTentes = Convert.ToDouble(r["tirs_tentes"]);
				_lfReussis = Convert.ToDouble(r["lf_reussis"]);
				_lfTentes = Convert.ToDouble(r["lf_tentes"]);
				_passesDecisives = Convert.ToDouble(r["passe_decisive"]);
				_rebondsDef = Convert.ToDouble(r["rebond_def"]);
				_rebondsOff = Convert.ToDouble(r["rebond_off"]);
				_contres = Convert.ToDouble(r["contres"]);
				_ballesPerdues = Convert.ToDouble(r["balles_perdues"]);
				_interceptions = Convert.ToDouble(r["interceptions"]);
				_fautes = Convert.ToDouble(r["fautes"]);
				_evaluation = Convert.ToDouble(r["evaluation"]);
				CinqMajeurMoyen = Convert.ToDouble(r["cinq_majeur"]);
				OrdrePhaseMax = Convert.ToByte(r["ordre_phase_max"]);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
			}
		}

		/// <summary>
		/// Ajoute les chiffres d'un match aux totaux
		/// </summary>
		/// <param name="stats">Les statistiques du match</param>
		/// <param name="compter_un_match">Si le match compte dans le nombre de matchs</param>
		public void AjouterStatistiques(Statistiques stats, bool compter_un_match = true)
		{
			if (stats == null)
				return;
			if (compter_un_match)
				_nbMatch++;
			_points += stats.Points;
			_troisPtsReussis += stats.TroisPtsReussi;
			_troisPtsTentes += stats.TroisPtsTente;
			_tirReussis += stats.TirsReussis;
			_tirTentes += stats.TirsTentes;
			_lfReussis += stats.LfReussis;
			_lfTentes += stats.LfTentes;
			_passesDecisives += stats.PassesDecisives;
			_rebondsDef += stats.RebondsDef;
			_rebondsOff += stats.RebondsOff;
			_contres += stats.Contres;
			_ballesPerdues += stats.BallesPerdues;
			_interceptions += stats.Interceptions;
			_fautes += stats.Fautes;
			_evaluation += stats.Evaluation;
		}

		/// <summary>
		/// Ajoute les valeurs d'une autre ligne (par exemple celle d'un joueur sur un match aux
		/// totaux de son équipe)
		/// </summary>
		public void AjouterStatistiques(StatistiquesMoyennes stats, bool compter_un_match = true)
		{
			if (stats == null)
				return;
			if (compter_un_match)
				_nbMatch++;
			_points += stats._points;
			_troisPtsReussis += stats._troisPtsReussis;
			_troisPtsTentes += stats._troisPtsTentes;
			_tirReussis += stats._tirReussis;
			_tirTentes += stats._tirTentes;
			_lfReussis += stats._lfReussis;
			_lfTentes += stats._lfTentes;
			_passesDecisives += stats._passesDecisives;
			_rebondsDef += stats._rebondsDef;
			_rebondsOff += stats._rebondsOff;
			_contres += stats._contres;
			_ballesPerdues += stats._ballesPerdues;
			_interceptions += stats._interceptions;
			_fautes += stats._fautes;
			_evaluation += stats._evaluation;
		}

		/// <summary>
		/// Divise toutes les valeurs par le nombre donné (des totaux sur n matchs deviennent des
		/// moyennes par match) ; rien ne change pour 0
		/// </summary>
		public void Diviser(int nombre)
		{
			if (nombre == 0)
				return;
			_points /= nombre;
			_troisPtsReussis /= nombre;
			_troisPtsTentes /= nombre;
			_tirReussis /= nombre;
			_tirTentes /= nombre;
			_lfReussis /= nombre;
			_lfTentes /= nombre;
			_passesDecisives /= nombre;
			_rebondsDef /= nombre;
			_rebondsOff /= nombre;
			_contres /= nombre;
			_ballesPerdues /= nombre;
			_interceptions /= nombre;
			_fautes /= nombre;
			_evaluation /= nombre;
		}

		/// <summary>
		/// Le total si cumule vaut CUMULE, sinon la moyenne par match arrondie à une décimale (0 sans match)
		/// </summary>
		private double CumuleOuMoyen(double total, byte cumule)
		{
			if (cumule == CUMULE)
				return total;
			if (_nbMatch == 0)
				return 0;
			return Math.Round(total / _nbMatch, 1);
		}

		public double PointsCumuleOuMoyen(byte cumule) { return CumuleOuMoyen(_points, cumule); }
		public double PassesDecisivesCumuleOuMoyen(byte cumule) { return CumuleOuMoyen(_passesDecisives, cumule); }
		public double RebondsDefCumuleOuMoyen(byte cumule) { return CumuleOuMoyen(_rebondsDef, cumule); }
		public double RebondsOffCumuleOuMoyen(byte cumule) { return CumuleOuMoyen(_rebondsOff, cumule); }
		public double ContresCumuleOuMoyen(byte cumule) { return CumuleOuMoyen(_contres, cumule); }
		public double BallesPerduesCumuleOuMoyen(byte cumule) { return CumuleOuMoyen(_ballesPerdues, cumule); }
		public double InterceptionsCumuleOuMoyen(byte cumule) { return CumuleOuMoyen(_interceptions, cumule); }
		public double FautesCumuleOuMoyen(byte cumule) { return CumuleOuMoyen(_fautes, cumule); }

		public int Nb_match
		{
			get { return _nbMatch; }
			set { _nbMatch = value; }
		}

		public int Trois_pts_reussis
		{
			get { return (int)_troisPtsReussis; }
		}

		public int Trois_pts_tentes
		{
			get { return (int)_troisPtsTentes; }
		}

		public int Tir_reussis
		{
			get { return (int)_tirReussis; }
		}

		public int Tir_tentes
		{
			get { return (int)_tirTentes; }
		}

		public int Lf_reussis
		{
			get { return (int)_lfReussis; }
		}

		public int Lf_tentes
		{
			get { return (int)_lfTentes; }
		}

		public int Id_joueur { get; set; }
		public int Id_equipe { get; set; }

		/// <summary>
		/// Le match de la ligne (0 pour une ligne sur plusieurs matchs)
		/// </summary>
		public int Match_id { get; set; }

		public LibMETIER.Joueurs.Joueur Joueur { get; set; }
		public LibMETIER.Equipes.Equipe EquipeObjet { get; set; }

		/// <summary>
		/// La part des matchs que le joueur a commencés dans le cinq (de 0 à 1)
		/// </summary>
		public double CinqMajeurMoyen { get; set; }

		/// <summary>
		/// Le nombre de matchs que le joueur a commencés dans le cinq (1 ou 0 pour la ligne d'un match)
		/// </summary>
		public int Nb_Starter { get { return (int)Math.Round(CinqMajeurMoyen * _nbMatch); } }

		/// <summary>
		/// La réussite aux tirs, en pour cent à un chiffre après la virgule (0 sans tir tenté)
		/// </summary>
		public double Pourcentage { get { return _tirTentes > 0 ? Math.Round(100 * _tirReussis / _tirTentes, 1) : 0; } }

		/// <summary>
		/// La réussite à trois points, en pour cent arrondi (0 sans tir tenté)
		/// </summary>
		public double Pourcentage3pts { get { return _troisPtsTentes > 0 ? Math.Round(100 * _troisPtsReussis / _troisPtsTentes, 0) : 0; } }

		/// <summary>
		/// L'ordre de la phase la plus avancée où le joueur a joué
		/// </summary>
		public byte OrdrePhaseMax { get; set; }

		public double Points { get { return _points; } }
		public double PassesDecisives { get { return _passesDecisives; } }
		public double RebondsDef { get { return _rebondsDef; } }
		public double RebondsOff { get { return _rebondsOff; } }
		public double Rebonds { get { return _rebondsDef + _rebondsOff; } }
		public double Contres { get { return _contres; } }
		public double Interceptions { get { return _interceptions; } }
		public double BallesPerdues { get { return _ballesPerdues; } }
		public double Evaluation { get { return _evaluation; } }

		/// <summary>
		/// La note du meilleur joueur, comme celle de l'homme du match : évaluation + 0,3 x points
		/// </summary>
		public double NoteMVP { get { return _evaluation + 0.3 * _points; } }

		/// <summary>
		/// La note du meilleur défenseur : rebonds défensifs + 2 x (interceptions + contres)
		/// </summary>
		public double NoteDefense { get { return _rebondsDef + 2 * (_interceptions + _contres); } }
	}
}
