using System;

namespace LibMETIER.Statistiques
{
	/// <summary>
	/// Les totaux de plusieurs matchs, que l'on lit cumulés ou en moyenne par match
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
		private int _points;
		private int _troisPtsReussis;
		private int _troisPtsTentes;
		private int _tirReussis;
		private int _tirTentes;
		private int _lfReussis;
		private int _lfTentes;
		private int _passesDecisives;
		private int _rebondsDef;
		private int _rebondsOff;
		private int _contres;
		private int _ballesPerdues;
		private int _interceptions;
		private int _fautes;

		public StatistiquesMoyennes()
		{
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
		}

		/// <summary>
		/// Le total si cumule vaut CUMULE, sinon la moyenne par match arrondie à une décimale (0 sans match)
		/// </summary>
		private double CumuleOuMoyen(int total, byte cumule)
		{
			if (cumule == CUMULE)
				return total;
			if (_nbMatch == 0)
				return 0;
			return Math.Round((double)total / _nbMatch, 1);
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
			get { return _troisPtsReussis; }
		}

		public int Trois_pts_tentes
		{
			get { return _troisPtsTentes; }
		}

		public int Tir_reussis
		{
			get { return _tirReussis; }
		}

		public int Tir_tentes
		{
			get { return _tirTentes; }
		}

		public int Lf_reussis
		{
			get { return _lfReussis; }
		}

		public int Lf_tentes
		{
			get { return _lfTentes; }
		}
	}
}
