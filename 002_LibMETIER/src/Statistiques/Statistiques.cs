/*
 * Keeps one set of game statistics counters as shorts, plus playing time in milliseconds, and
 * derives made/attempted strings, shooting percentages, total rebounds and a minutes-and-seconds
 * display from them. Each setter stores a value only when it differs from the current one. It then
 * calls OnPropertyChanged with its own name and with the derived properties that read it, so a
 * subclass overriding that hook can refresh anything bound to them. AddStats folds another
 * instance into this one by writing the fields directly, which raises none of those notifications.
 */
using System;
using System.Diagnostics;

namespace LibMETIER.Statistiques
{
	public class Statistiques
	{
		#region variables
		/// <summary>
		/// All counters are shorts; the constructor zeroes them and AddStats adds into them
		/// directly.
		/// </summary>
		protected short _points;
		protected short _tirsTentes;
		protected short _tirsReussis;
		protected short _troisPtsTentes;
		protected short _troisPtsReussis;
		protected short _lfTentes;
		protected short _lfReussis;
		protected short _rebondsDef;
		protected short _rebondsOff;
		protected short _contres;
		protected short _passesDecisives;
		protected short _interceptions;
		protected short _fautes;
		protected short _fautesProvoquees;
		protected short _ballesPerdues;
		protected short _evaluation;
		/// <summary>
		/// Playing time is in milliseconds, not minutes; _MinuteStr's arithmetic and AddStats rely
		/// on that unit.
		/// </summary>
		protected int _tempsDeJeuEnMs;
		#endregion
		#region get et set
		public short Points
		{
			get { return _points; }
			set
			{
				// The equality check keeps reassigning the same value from raising change
				// notifications.
				if (_points != value)
				{
					_points = value;
					OnPropertyChanged("Points");
				}
			}
		}
		public short TirsTentes
		{
			get { return _tirsTentes; }
			set
			{
				if (_tirsTentes != value)
				{
					_tirsTentes = value;
					OnPropertyChanged("TirsTentes");
					// The derived names are raised as well, because _2pts and _Pourcentage2pts
					// read this value and would otherwise show stale text.
					OnPropertyChanged("_Pourcentage2pts");
					OnPropertyChanged("_2pts");
				}
			}
		}
		public short TirsReussis
		{
			get { return _tirsReussis; }
			set {
				if (_tirsReussis != value)
				{
					_tirsReussis = value;
					OnPropertyChanged("TirsReussis");
					OnPropertyChanged("_Pourcentage2pts");
					OnPropertyChanged("_2pts");
				}

			}
		}
		public short TroisPtsTente
		{
			get { return _troisPtsTentes; }
			set
			{
				if (_troisPtsTentes != value)
				{
					_troisPtsTentes = value;
					OnPropertyChanged("TroisPtsTentes");
					OnPropertyChanged("_Pourcentage3pts");
					OnPropertyChanged("_Pourcentage2pts");
					OnPropertyChanged("_2pts");
					OnPropertyChanged("_3pts");
				}
			}
		}
		public short TroisPtsReussi
		{
			get { return _troisPtsReussis; }
			set
			{
				if (_troisPtsReussis != value)
				{
					_troisPtsReussis = value;
					OnPropertyChanged("TroisPtsReussis");
					OnPropertyChanged("_Pourcentage3pts");
					OnPropertyChanged("_Pourcentage2pts");
					OnPropertyChanged("_2pts");
					OnPropertyChanged("_3pts");
				}
			}
		}
		/// <summary>
		/// Formats made over attempted, e.g. 4 made of 9 attempts gives "4/9".
		/// </summary>
		public string _2pts { get { return TirsReussis.ToString() + "/" + TirsTentes.ToString(); } }
		public string _3pts { get { return TroisPtsReussi.ToString() + "/" + TroisPtsTente.ToString(); } }
		public double _Pourcentage2pts
		{
			get
			{
				double p = 0;
				// Zero attempts returns 0 instead of dividing by zero. Example: 7 of 9 gives
				// 77.777..., rounded to one decimal as 77.8. Math.Round rounds an exact midpoint
				// to the even digit.
				if (_tirsTentes > 0)
				{
					double f = ((double)TirsReussis) / ((double)TirsTentes);
					p = 100 * f;
					p = Math.Round(p, 1);
				}

				return p;
			}
		}
		public double _Pourcentage3pts
		{
			get
			{
				double p = 0;
				if (TroisPtsTente > 0)
				{
					double f = ((double)TroisPtsReussi) / ((double)TroisPtsTente);
					p = 100 * f;
					// Rounds to a whole percent, unlike the one-decimal two-point figure. Example:
					// 2 of 3 gives 66.67, returned as 67, while 1 of 8 gives exactly 12.5, which
					// rounds to the even 12.
					p = Math.Round(p, 0);
				}

				return p;
			}
		}
		public short LfTentes
		{
			get { return _lfTentes; }
			set
			{
				if (_lfTentes != value)
				{
					_lfTentes = value;
					OnPropertyChanged("LfTentes");
					OnPropertyChanged("_PourcentageLf");
					OnPropertyChanged("_Lf");
				}
			}
		}
		public short LfReussis
		{
			get { return _lfReussis; }
			set
			{
				if (_lfReussis != value)
				{
					_lfReussis = value;
					OnPropertyChanged("LfReussis");
					OnPropertyChanged("_PourcentageLf");
					OnPropertyChanged("_Lf");
				}
			}
		}
		public string _Lf
		{
			get { return _lfReussis + "/" + LfTentes; }
		}
		public double _PourcentageLf
		{
			get
			{
				double p = 0;
				if (LfTentes > 0)
				{
					double f = ((double)_lfReussis) / ((double)LfTentes);
					p = 100 * f;
					// Uses the same whole-percent rounding as three-pointers, e.g. 5 of 6 gives
					// 83.33, returned as 83; zero attempts returns 0.
					p = Math.Round(p, 0);
				}

				return p;
			}
		}

		public short RebondsDef
		{
			get { return _rebondsDef; }
			set
			{
				if (_rebondsDef != value)
				{
					_rebondsDef = value;
					OnPropertyChanged("RebondsDef");
				}
			}
		}
		public short RebondsOff
		{
			get { return _rebondsOff; }
			set
			{
				if (_rebondsOff != value)
				{
					_rebondsOff = value;
					OnPropertyChanged("RebondsOff");
				}
			}
		}
		public short Rebonds
		{
			// The int sum is cast back to short. It has no setter, so changes arrive only through
			// RebondsDef and RebondsOff.
			get { return (short)(_rebondsDef + _rebondsOff); }
		}
		public short Contres
		{
			get { return _contres; }
			set
			{
				if (_contres != value)
				{
					_contres = value;
					OnPropertyChanged("Contres");
				}
			}
		}
		public short PassesDecisives
		{
			get { return _passesDecisives; }
			set
			{
				if (_passesDecisives != value)
				{
					_passesDecisives = value;
					OnPropertyChanged("PasseDecisives");
				}
			}
		}
		public short Interceptions
		{
			get { return _interceptions; }
			set
			{
				if (_interceptions != value)
				{
					_interceptions = value;
					OnPropertyChanged("Interceptions");
				}
			}
		}
		public short Fautes
		{
			get { return _fautes; }
			set
			{
				if (_fautes != value)
				{
					_fautes = value;
					OnPropertyChanged("Fautes");
				}
			}
		}
		public short FautesProvoquees
		{
			get { return _fautesProvoquees; }
			set
			{
				if (FautesProvoquees != value)
				{
					_fautesProvoquees = value;
					OnPropertyChanged("FautesProvoquees");
				}
			}
		}
		public short BallesPerdues
		{
			get { return _ballesPerdues; }
			set
			{
				if (_ballesPerdues != value)
				{
					_ballesPerdues = value;
					OnPropertyChanged("BallesPerdues");
				}
			}
		}
		public short Evaluation
		{
			get { return _evaluation; }
			set
			{
				if (_evaluation != value)
				{
					_evaluation = value;
					OnPropertyChanged("Evaluation");
				}
			}
		}
		public Int32 TempsDeJeu
		{
			[DebuggerStepThrough]
			get { return _tempsDeJeuEnMs; }
			[DebuggerStepThrough]
			set
			{
				if (_tempsDeJeuEnMs != value)
				{
					_tempsDeJeuEnMs = value;
					OnPropertyChanged("Minute");
					OnPropertyChanged("_MinuteStr");
				}
			}
		}
		public string _MinuteStr
		{
			get
			{
				string v = "";
				// Whole minutes come from milliseconds by decimal division and floor, e.g. 125000
				// ms gives 2.083..., so mm is 2.
				int mm = Convert.ToInt32(Math.Floor(((decimal)TempsDeJeu / (decimal)1000 / (decimal)60)));
				// The leftover milliseconds become whole seconds by integer division, dropping any
				// sub-second part: 125000 - 120000 = 5000, so ss is 5.
				int ss = (TempsDeJeu - (mm * 60 * 1000)) / 1000;
				//Si on a plus de 60 minutes on le met mais la durée de jeu ne peut être supérieure en principe
				if (ss < 10)
				{
					// Seconds under ten get a leading zero, so 125000 ms displays as "2 : 05".
					v = mm + " : 0" + ss;
				}
				else
				{
					// From ten seconds up, the separator comes from
					// LibLOCA.Localisation.GetColon(); e.g. 150000 ms gives 2, that separator,
					// then 30.
					v = mm + LibLOCA.Localisation.GetColon() + ss;
				}
				return v;
			}
		}
		#endregion
		/// <summary>
		/// Zeroes every counter and the playing time through the fields, so no notification fires
		/// during construction.
		/// </summary>
		public Statistiques()
		{
			_ballesPerdues = 0;
			_contres = 0;
			_evaluation = 0;
			_fautes = 0;
			_fautesProvoquees = 0;
			_interceptions = 0;
			_lfReussis = 0;
			_lfTentes = 0;
			_tempsDeJeuEnMs = 0;
			_passesDecisives = 0;
			_points = 0;
			_rebondsDef = 0;
			_rebondsOff = 0;
			_tirsReussis = 0;
			_tirsTentes = 0;
			_troisPtsReussis = 0;
			_troisPtsTentes = 0;
		}
		/// <summary>
		/// Empty in this class. Setters call it with the changed property name, and a subclass may
		/// override it to publish notifications.
		/// </summary>
		protected virtual void OnPropertyChanged(string name)
		{
		}
		/// <summary>
		/// Adds each counter of _stats into this instance, and a null argument leaves everything
		/// unchanged. Playing time is added only when ajouter_minutes is true; the default false
		/// keeps the current time.
		/// </summary>
		public void AddStats(Statistiques _stats, bool ajouter_minutes = false)
		{
			if (_stats != null)
			{
				// Compound assignment on short casts each int sum back to short, so a total above
				// 32767 wraps in an unchecked context.
				this._ballesPerdues +=  _stats._ballesPerdues;
				this._contres +=  _stats._contres;
				this._evaluation +=  _stats._evaluation;
				this._fautes +=  _stats._fautes;
				this._fautesProvoquees += _stats._fautesProvoquees;
				this._interceptions +=  _stats._interceptions;
				this._lfReussis +=  _stats._lfReussis;
				this._lfTentes +=  _stats._lfTentes;
				this._passesDecisives +=  _stats._passesDecisives;
				this._points +=  _stats._points;
				this._rebondsDef +=  _stats._rebondsDef;
				this._rebondsOff +=  _stats._rebondsOff;
				this._tirsReussis +=  _stats._tirsReussis;
				this._tirsTentes += _stats._tirsTentes;
				this._troisPtsReussis +=  _stats._troisPtsReussis;
				this._troisPtsTentes +=  _stats._troisPtsTentes;
				if(ajouter_minutes)
					this._tempsDeJeuEnMs += _stats._tempsDeJeuEnMs;
			}
		}


	}

}
