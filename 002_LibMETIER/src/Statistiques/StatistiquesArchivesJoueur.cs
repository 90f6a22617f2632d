/*
 * Accumulates one player's totals as ints over a period for a team, competition and phase, with
 * the first and last dates of that period and the number of matches. An instance is filled from
 * explicit totals or from an SQLite row, or it starts at zero and grows through
 * AjouterStatistiques. That method adds one StatistiquesJoueur per call and widens the date range.
 * Per-match averages and shooting percentages are computed on read from the totals. ToString and
 * GetHeaders produce a semicolon-separated data line and its matching header line.
 */
using System;
using LibBDD;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using LibMETIER.Statistiques;

namespace LibMETIER.Statistiques
{
	public class StatistiquesArchivesJoueur 
	{

		#region properties
		private int _idJoueur;
		public int IdJoueur 
		{
			get { return _idJoueur; }
			set { this._idJoueur = value; }
		}

		
		private int _idEquipe;
		public int IdEquipe 
		{
			get { return _idEquipe; }
			set { this._idEquipe = value; }
		}

		
		private int _idCompetition;
		public int IdCompetition 
		{
			get { return _idCompetition; }
			set { this._idCompetition = value; }
		}

		/// <summary>
		/// Set from the idPays constructor argument or the pays_id column.
		/// </summary>
		private int _paydId;
		public int PaydId
		{
			get { return _paydId; }
			set { this._paydId = value; }
		}

		/// <summary>
		/// Set to 0 by the detailed constructor, from the argument by the zeroing constructor, or
		/// from the type_competition column.
		/// </summary>
		private byte _typeCompetition;
		public byte  TypeCompetition
		{
			get { return _typeCompetition; }
			set { this._typeCompetition = value; }
		}

		private int _idPhase;
		public int IdPhase 
		{
			get { return _idPhase; }
			set { this._idPhase = value; }
		}

		private DateTime _dateDebutPeriode;
		public DateTime  DateDebutPeriode 
		{
			get { return _dateDebutPeriode; }
			set { this._dateDebutPeriode = value; }
		}

		private DateTime  _dateFinPeriode;
		public DateTime  DateFinPeriode 
		{
			get { return _dateFinPeriode; }
			set { this._dateFinPeriode = value; }
		}

		/// <summary>
		/// Divisor for every per-match average; AjouterStatistiques increments it once per call.
		/// </summary>
		private int  _NbMatchsJoues;
		public int  NbMatchsJoues 
		{
			get { return _NbMatchsJoues; }
			set { this._NbMatchsJoues = value; }
		}

		private int  _points;
		public int PointsTotalPeriode 
		{
			get { return _points; }
			set { this._points = value; }
		}

		private int  _tirsReussis;
		public int TirsReussisPeriode 
		{
			get { return _tirsReussis; }
			set { this._tirsReussis = value; }
		}

		private int  _tirsTentes;
		public int TirsTentesPeriode 
		{
			get { return _tirsTentes; }
			set { this._tirsTentes = value; }
		}

		private int  _tirsA3ptsReussis;
		public int TirsA3ptsReussisPeriode 
		{
			get { return _tirsA3ptsReussis; }
			set { this._tirsA3ptsReussis = value; }
		}

		private int  _tirsA3ptsTentes;
		public int TirsA3ptsTentesPeriode 
		{
			get { return _tirsA3ptsTentes; }
			set { this._tirsA3ptsTentes = value; }
		}

		private int  _lfReussis;
		public int LFReussisPeriode 
		{
			get { return _lfReussis; }
			set { this._lfReussis = value; }
		}

		private int  _lfTentes;
		public int LFTentesPeriode 
		{
			get { return _lfTentes; }
			set { this._lfTentes = value; }
		}

		private int  _rebondsDefensifs;
		public int RebondsDefensifsPeriode 
		{
			get { return _rebondsDefensifs; }
			set { this._rebondsDefensifs = value; }
		}

		private int  _rebondsOffensifs;
		public int RebondsOffensifsPeriode 
		{
			get { return _rebondsOffensifs; }
			set { this._rebondsOffensifs = value; }
		}

		/// <summary>
		/// Sum of the defensive and offensive totals, with no setter of its own.
		/// </summary>
		public int RebondsPeriodes
		{ 
			get 
			{
				return _rebondsDefensifs + _rebondsOffensifs;
			}
		}

		private int  _interceptions;
		public int InterceptionsPeriode 
		{
			get { return _interceptions; }
			set { this._interceptions = value; }
		}

		private int  _ballesPerdues;
		public int BallesPerduesPeriode 
		{
			get { return _ballesPerdues; }
			set { this._ballesPerdues = value; }
		}

		/// <summary>
		/// Total playing time in seconds. AjouterStatistiques converts each match's milliseconds
		/// into it, and the SQLite constructor fills it from the minutes column.
		/// </summary>
		private int  _secondes;
		public int SecondesPeriode 
		{
			get { return _secondes; }
			set { this._secondes = value; }
		}

		private int  _evaluation;
		public int EvaluationPeriode 
		{
			get { return _evaluation; }
			set { this._evaluation = value; }
		}

		private int  _fautes;
		public int FautesPeriode 
		{
			get { return _fautes; }
			set { this._fautes = value; }
		}

		private int  _fautesProvoquees;
		public int FautesProvoqueesPeriode 
		{
			get { return _fautesProvoquees; }
			set { this._fautesProvoquees = value; }
		}

		private int _contres;
		public int ContresPeriode 
		{
			get { return _contres; }
			set { this._contres = value; }
		}
		private int  _passesDecisives;
		public int PassesDecisivesPeriode 
		{
			get { return _passesDecisives; }
			set { this._passesDecisives = value; }
		}


		#region Statistique par match
		
		public double PointsParMatchs 
		{
			get 
			{
				// With at least one match, the total is divided and rounded to one decimal, e.g.
				// 47 points over 3 matches gives 15.666..., returned as 15.7. With no matches, the
				// raw total comes back unchanged, which is 0 after the zeroing constructor. The
				// other ParMatchs properties follow this pattern.
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_points/ (double)_NbMatchsJoues),1);
				else
					return _points;
			}
		}
		public double TirsReussisParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_tirsReussis/ (double)_NbMatchsJoues),1);
				else
					return _tirsReussis;
			}
		}
		public double TirsTentesParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_tirsTentes/ (double)_NbMatchsJoues),1);
				else
					return _tirsTentes;
			}
		}
		public double PourcentageTirs
		{
			get
			{
				// The made count is multiplied by 100 in int arithmetic before the division, e.g.
				// 7 of 9 gives 700 / 9 = 77.77..., rounded to 77.8. No attempts returns 0.
				if (_tirsTentes > 0)
					return Math.Round(((double)(_tirsReussis * 100) / (double)_tirsTentes), 1);
				return 0;
			}
		}
		public double TirsA3ptsReussisParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_tirsA3ptsReussis/ (double)_NbMatchsJoues),1);
				else
					return _tirsA3ptsReussis;
			}
		}
		public double TirsA3ptsTentesParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_tirsA3ptsTentes/ (double)_NbMatchsJoues),1);
				else
					return _tirsA3ptsTentes;
			}
		}
		public double PourcentageA3Pts
		{
			get
			{
				if (_tirsA3ptsTentes > 0)
					return Math.Round(((double)(_tirsA3ptsReussis * 100) / (double)_tirsA3ptsTentes), 1);
				return 0;
			}
		}
		public double LFReussisParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_lfReussis/ (double)_NbMatchsJoues),1);
				else
					return _lfReussis;
			}
		}
		public double LFTentesParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_lfTentes/ (double)_NbMatchsJoues),1);
				else
					return _lfTentes;
			}
		}
		public double PourcentageAuxLF
		{
			get
			{
				if (_lfTentes > 0)
					return Math.Round(((double)(_lfReussis * 100) / (double)_lfTentes), 1);
				return 0;
			}
		}
		public double RebondsDefensifsParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_rebondsDefensifs/ (double)_NbMatchsJoues),1);
				else
					return _rebondsDefensifs;
			}
		}
		public double RebondsOffensifsParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_rebondsOffensifs/ (double)_NbMatchsJoues),1);
				else
					return _rebondsOffensifs;
			}
		}
		/// <summary>
		/// Divides the combined total once, so it can differ by a tenth from adding the two
		/// separately rounded averages. With 4 defensive and 4 offensive over 3 matches, each
		/// average is 1.3 (summing to 2.6), but 8 / 3 gives 2.7 here.
		/// </summary>
		public double RebondsParMatchs
		{
			get
			{
				if (_NbMatchsJoues > 0)
					return Math.Round(((double)RebondsPeriodes / (double)_NbMatchsJoues), 1);
				else
					return _rebondsOffensifs + _rebondsDefensifs;
			}
		}
		public double InterceptionsParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_interceptions/ (double)_NbMatchsJoues),1);
				else
					return _interceptions;
			}
		}
		public double BallesPerduesParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_ballesPerdues/ (double)_NbMatchsJoues),1);
				else
					return _ballesPerdues;
			}
		}
		/// <summary>
		/// Averages seconds, not minutes: 5400 seconds over 3 matches gives 1800.0.
		/// </summary>
		public double SecondesParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_secondes/ (double)_NbMatchsJoues),1);
				else
					return _secondes;
			}
		}
		public double EvaluationParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_evaluation/ (double)_NbMatchsJoues),1);
				else
					return _evaluation;
			}
		}
		public double FautesParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_fautes/ (double)_NbMatchsJoues),1);
				else
					return _fautes;
			}
		}
		public double FautesProvoqueesParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_fautesProvoquees/ (double)_NbMatchsJoues),1);
				else
					return _fautesProvoquees;
			}
		}
		public double ContresParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_contres/ (double)_NbMatchsJoues),1);
				else
					return _contres;
			}
		}
		public double PassesDecisivesParMatchs 
		{
			get 
			{
				if(_NbMatchsJoues > 0)
					return Math.Round(((double)_passesDecisives/ (double)_NbMatchsJoues),1);
				else
					return _passesDecisives;
			}
		}
		#endregion
		#endregion
		#region constructors

		/// <summary>
		/// Copies the supplied totals as they are, with no range checks and no check that made
		/// counts stay within attempts. FautesProvoqueesPeriode has no parameter and keeps its
		/// default of zero.
		/// </summary>
		public StatistiquesArchivesJoueur(
			int idCompetition, 
			int id_phase,
			int idJoueur, 
			int idEquipe,
			int idPays,
			DateTime dateDebutPeriode,
			DateTime dateFinPeriode,
			int nombreMatchJoues,
			int nombreSecondes,
			int tirsReussis,
			int tirsTentes,
			int troisPointsReussis,
			int troisPointsTentes,
			int lancersFrancsReussis,
			int lancersFrancsTentes,
			int rebondsOffensifs,
			int rebondsDefensifs,
			int passesDecisives,
			int interceptions,
			int contres,
			int points,
			int fautes,
			int ballesPerdues,
			int evaluation)
		{
			this._idCompetition = idCompetition;
			this._idPhase = id_phase;
			this._idJoueur = idJoueur;
			this._idEquipe = idEquipe;
			this._paydId = idPays;
			this._secondes = nombreSecondes;
			this._tirsReussis = tirsReussis;
			this._tirsTentes = tirsTentes;
			this._tirsA3ptsReussis = troisPointsReussis;
			this._tirsA3ptsTentes = troisPointsTentes;
			this._lfReussis = lancersFrancsReussis;
			this._lfTentes = lancersFrancsTentes;
			this._rebondsOffensifs = rebondsOffensifs;
			this._rebondsDefensifs = rebondsDefensifs;
			this._passesDecisives = passesDecisives;
			this._interceptions = interceptions;
			this._contres = contres;
			this._points = points;
			this._fautes = fautes;
			this._ballesPerdues = ballesPerdues;
			this._evaluation = evaluation;
			this._typeCompetition = 0; // Pas utile mais histoire de dire;
			// Both dates are assigned through their properties, which only store the value.
			this.DateDebutPeriode = dateDebutPeriode;
			this.DateFinPeriode = dateFinPeriode;
			this._NbMatchsJoues = nombreMatchJoues;

		}
		/// <summary>
		/// Starts an empty accumulator for AjouterStatistiques: every total and the match count are
		/// zero, and both dates are DateTime.MinValue.
		/// </summary>
		public StatistiquesArchivesJoueur(int id_joueur, int id_equipe, int id_competition, byte type_competition, int id_phase)
		{
			this._idJoueur = id_joueur;
			this._idEquipe = id_equipe;
			this._idPhase = id_phase;
			this._idCompetition = id_competition;
			this._typeCompetition = type_competition;
			// A MinValue start is replaced on the first AjouterStatistiques call because the match
			// count is 0. A MinValue end is earlier than any match date, so that first call sets
			// the end too.
			this.DateDebutPeriode = new DateTime();
			this.DateFinPeriode = new DateTime();
			this._NbMatchsJoues = 0;
			this._points = 0;
			this._tirsReussis = 0;
			this._tirsTentes = 0;
			this._tirsA3ptsReussis = 0;
			this._tirsA3ptsTentes = 0;
			this._lfReussis = 0;
			this._lfTentes = 0;
			this._rebondsDefensifs = 0;
			this._rebondsOffensifs = 0;
			this._interceptions = 0;
			this._ballesPerdues = 0;
			this._secondes = 0;
			this._evaluation = 0;
			this._fautes = 0;
			this._fautesProvoquees = 0;
			this._contres = 0;
			this._passesDecisives = 0;
		}
        /// <summary>
        /// Maps one SQLite row by column name. saison_debut and saison_fin hold second counts,
        /// which DateMetier.RechercherDateDepuisSecondes turns into dates.
        /// </summary>
        public StatistiquesArchivesJoueur(SQLiteDataReader r)
        {
            try
            {
				_idJoueur = Convert.ToInt32(r["id_joueur"]);
				_idEquipe = Convert.ToInt32(r["id_equipe"]);
				_idPhase= Convert.ToInt32(r["id_phase"]);
				_idCompetition= Convert.ToInt32(r["id_competition"]);
				_paydId= Convert.ToInt32(r["pays_id"]);
				_typeCompetition = Convert.ToByte(r["type_competition"]);
				DateDebutPeriode = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["saison_debut"]));
				DateFinPeriode = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["saison_fin"]));
				_NbMatchsJoues = Convert.ToInt32(r["match_joue"]);
				_points= Convert.ToInt32(r["points"]);
				_tirsReussis= Convert.ToInt32(r["tirs_reussis"]);
				_tirsTentes= Convert.ToInt32(r["tirs_tentes"]);
				_tirsA3ptsReussis= Convert.ToInt32(r["troispts_reussis"]);
				_tirsA3ptsTentes= Convert.ToInt32(r["troispts_tentes"]);
				_lfReussis= Convert.ToInt32(r["lf_reussis"]);
				_lfTentes= Convert.ToInt32(r["lf_tentes"]);
				_rebondsDefensifs= Convert.ToInt32(r["reb_def"]);
				_rebondsOffensifs= Convert.ToInt32(r["reb_off"]);
				_interceptions= Convert.ToInt32(r["interceptions"]);
				_ballesPerdues= Convert.ToInt32(r["balles_perdues"]);
				// The value read from the minutes column is stored in _secondes as it is, with no
				// unit conversion.
				_secondes = Convert.ToInt32(r["minutes"]);
				_evaluation= Convert.ToInt32(r["evaluation"]);
				_fautes = Convert.ToInt32(r["fautes"]);
				_fautesProvoquees= Convert.ToInt32(r["fautes_provoquees"]);
				_contres = Convert.ToInt32(r["contres"]);
				_passesDecisives= Convert.ToInt32(r["passes"]);


			}
            catch(Exception e)
            {
				// A missing column or a DBNull value makes the indexer or Convert throw. The
				// exception goes to Monitoring.Exception, the fields assigned before the failing
				// column keep their values, and the rest stay at their defaults.
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion
        #region public methodes
        /// <summary>
        /// Adds one match to the period: it widens the date range around date, increments the match
        /// count by one, and adds each counter of stats into the int totals.
        /// </summary>
        public void AjouterStatistiques(StatistiquesJoueur stats, DateTime date)
		{
			try
			{
				// The first match always sets the start, since the count is still 0. Later matches
				// move the start only to an earlier date.
				if(this._NbMatchsJoues == 0 || date < this.DateDebutPeriode)
				{
					this.DateDebutPeriode = date;
				}
				// The end only moves forward, so matches may be added in any order. Adding the
				// third, then the first, then the second match still ends on the third's date.
				if(date > this._dateFinPeriode)
				{
					this.DateFinPeriode = date;
				}
				// The count rises once per call, so adding the same match twice counts it twice.
				this._NbMatchsJoues ++;
				this._points += stats.Points;
				this._tirsReussis += stats.TirsReussis;
				this._tirsTentes += stats.TirsTentes;
				this._tirsA3ptsReussis += stats.TroisPtsReussi;
				this._tirsA3ptsTentes += stats.TroisPtsTente;
				this._lfReussis += stats.LfReussis;
				this._lfTentes += stats.LfTentes;
				this._rebondsDefensifs += stats.RebondsDef;
				this._rebondsOffensifs += stats.RebondsOff;
				this._interceptions += stats.Interceptions;
				this._ballesPerdues += stats.BallesPerdues;
				// TempsDeJeu is in milliseconds, and integer division drops the remainder on each
				// match. For example, 125999 ms adds 125 seconds, so the total can fall slightly
				// below the summed milliseconds.
				this._secondes += stats.TempsDeJeu / 1000;
				this._evaluation += stats.Evaluation;
				this._fautes += stats.Fautes;
				this._fautesProvoquees += stats.FautesProvoquees;
				this._contres += stats.Contres;
				this._passesDecisives += stats.PassesDecisives;
			}
			catch(Exception e)
			{
				// A null stats throws at stats.Points after the dates and match count have already
				// changed. The catch passes the exception to Monitoring.Exception, and those
				// earlier changes remain.
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterStatistiques"));
			}
		}
		#endregion
		#region output


		/// <summary>
		/// Joins identifiers, type, dates, match count and totals with semicolons, with no trailing
		/// separator, in the same column order as GetHeaders. Dates use DateTime.ToString with the
		/// current culture, and FautesPeriode is not written.
		/// </summary>
		public override string ToString()
		{
			String output = "";
			output += _idJoueur.ToString() + ";";
			output += _idEquipe.ToString() + ";";
			output += _idCompetition.ToString() + ";";
			output += _paydId.ToString() + ";";
			output += _idPhase.ToString() + ";";
			output += _typeCompetition.ToString() + ";";
			output += _dateDebutPeriode.ToString() + ";";
			output += _dateFinPeriode.ToString() + ";";
			output += _NbMatchsJoues.ToString() + ";";
			output += _points.ToString() + ";";
			// The three made counts come before the three attempted counts, matching the header
			// order.
			output += _tirsReussis + ";" + _tirsA3ptsReussis + ";" + _lfReussis.ToString() + ";";
			output += _tirsTentes.ToString() + ";" + _tirsA3ptsTentes.ToString() + ";" + _lfTentes.ToString() + ";";
			output += _rebondsDefensifs.ToString() + ";";
			output += _rebondsOffensifs.ToString() + ";";
			output += _interceptions.ToString() + ";";
			output += _ballesPerdues.ToString() + ";";
			output += _secondes.ToString() + ";";
			output += _evaluation.ToString() + ";";
			output += _fautesProvoquees.ToString() + ";";
			output += _contres.ToString() + ";";
			output += _passesDecisives.ToString();
			return output;
		}

		/// <summary>
		/// Static, so the header line can be written before any instance exists. Each name sits at
		/// the same position as its value in ToString, so adding a column means changing both
		/// methods.
		/// </summary>
		public static string GetHeaders()
		{
			String output = "";
			output += "IDJoueur" + ";";
			output +=  "IDEquipe" + ";";
			output +=  "IDCompetition" + ";";
			output +=  "IDPays" + ";";
			output += "Phase" + ";";
			output += "TypeCompetition" + ";";
			output += "DateDebutPeriode" + ";";
			output += "DateFinPeriode" + ";";
			output += "NBMatchsJouers" + ";";
			output += "Points" + ";";
			output +=  "TirsReussis" + ";" + "3PointsReussis"+ ";" + "LFReussis" + ";" + "TirsTentes" + ";";
			output += "3PointsTentes" + ";" + "LFTentes" + ";";
			output += "RebondsDefensifs" + ";";
			output += "RebondsOffensifs" + ";";
			output += "Interceptions" + ";";
			output += "BallesPerdues" + ";";
			output += "Secondes" + ";";
			output += "Evaluation" + ";";
			output += "FautesProvoquees" + ";";
			output += "Contres" + ";";
			output += "PassesDecisives";
			return output;
		
		}
		#endregion
	}
}
