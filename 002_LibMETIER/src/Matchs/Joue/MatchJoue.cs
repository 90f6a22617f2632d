/*
 * Holds the live state of a match being played (teams, score, ball, referees, path-finding grids,
 * per-team probability lists and the catalogue of offensive systems) and picks the system the team
 * in possession runs next. The constructor creates the collections and publishes the instance
 * through the static _This. SetTailleTerrain caches shooting targets, distances and zone limits.
 * ChercherSystemeEnFonctionDuTempsDeLaDefense reads the team's cached candidate list, which
 * DeterminerLesSystemesPossibles builds, and filters it by remaining time. It then honours a
 * pending user choice under LockChoixFuturSysteme, or walks candidates with loosening conditions
 * before falling back to a random pick. Dispose cuts the histories and releases the lists.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;

using LibTRANSVERSE;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using Helper = LibTRANSVERSE.Helper;


using LibCONSTANTES;
using LibCONSTANTES.Systemes;


using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue.Scores;
using LibMETIER.Calendrier;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes.Defense.Zone;



namespace LibMETIER.Matchs.Joue
{
	#region MatchJoue

	[System.Serializable]
	public partial class MatchJoue : Match
	{
        #region Constantes par défaut

        /// <summary>
        /// Event codes held in EtatDuMatch, which the constructor sets to CONSTANTE_AUCUN_EVT; the
        /// forfeit codes 50 and 51 sit apart from the in-play codes 0 to 8.
        /// </summary>
        public const int CONSTANTE_AUCUN_EVT = 0;
		public const int CONSTANTE_QUARTTEMPS_FINI = 1;
		public const int CONSTANTE_ARRET_DE_JEU = 2;
		public const int CONSTANTE_EXPULSES = 3;
		public const int CONSTANTE_BLESSES = 4;
		public const int CONSTANTE_MATCH_TERMINE = 5;
		public const int CONSTANTE_REMISE_EN_JEU = 6;
		public const int CONSTANTE_TEMPS_MORT_EN_COURS = 7;
		public const int CONSTANTE_CHANGEMENTS_EFFECTUES = 8;
		public const int CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME = 50;
		public const int CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY = 51;
        #endregion

        private const string nomClasse = nameof(MatchJoue);

        private MetricMatch _metrics;

		private bool _MajDeLIHM;
		private bool _estCeUneSimulationLongue;

		
		#region variables globales

		/// <summary>
		/// The constructor assigns this and Dispose resets it to null, so because it is static only
		/// the most recently constructed match is reachable through it.
		/// </summary>
		public static MatchJoue _This;					//	Cette variable permet d'avoir les propriétés et passer
																//	des paramètres aux méthodes esclaves sans avoir besoin de les
																//	recalculer à chaque fois

		
		private Systeme _prochainSysteme;
		/// <summary>
		/// Keeps the last non-null value given to ProchainSysteme, so clearing ProchainSysteme to
		/// null leaves this one intact.
		/// </summary>
		private Systeme _dernierSystemeMisEnPlace;

		//True if mode is online
        public bool reseau = false;
		
		/// <summary>
		/// Indexed by team rank, for example Score.EquipeQuiPossedeLaBalle; Dispose loops over
		/// ranks 0 and 1.
		/// </summary>
		public EquipeMatchJoue[] Equipes;
		
		private SalleMatch _salle = null;

		private ActionTerminee _actionPrecedente;
		private ActionFuture _actionFuture;

		public ScoreMatch Score;
		public Ballon BallonDuMatch;
		public List<Systeme> Systemes;
		public int[] IdSysteme;

		public int EncoursTimer = 0;
		public List<Event> ListeDesEvenements;

		
		/// <summary>
		/// This one generator serves every random draw in the system search: start index, duration
		/// tweaks, rejections and shuffles.
		/// </summary>
		public System.Random Aleatoire;

		public Stopwatch MesureDuTemps;

        private List<DetailTir> _detailsDesTirs;

        private List<ArbitreMatch> _arbitres;

        private List<LogAction> _logsActions;

        public bool IsGameSimulated;
        #endregion

        #region Bordures du terrain

        private int _xMinTerrain;
		private int _xMaxTerrain;
		private int _yMinTerrain;
		private int _yMaxTerrain;
		private int _xMinMilieuTerrain;
		private int _xMaxMilieuTerrain;

		#endregion

		#region Grilles Path finding

		
		private byte[,] grillePathFinderPlayers;
		private List<int>[,] grillePositionsDesJoueurs;
		
		private byte[,] grillePathFinderReferees;

		#endregion

		#region Probabilités

		

		/// <summary>
		/// One list per team rank; the constructor creates both slots as null and they are filled
		/// lazily on first use. Entries are zero-based positions, and the picker adds 1 to them.
		/// </summary>
		private List<int>[] probabilitesDernierePasse;
		private List<int>[] probabilitesJoueurQuiTire;

		/// <summary>
		/// These five values are set only by SetTailleTerrain.
		/// </summary>
		private Position _positionCibleGauche;
		private Position _positionCibleDroite;
		private double _distanceTirs3pts;
		private double _distanceTirsInterieurs;
		private double _distanceTirsSousLeCercle;

		#endregion

        #region Simulations

        private List<TupleGameAndResult> _resultatsMatchsEnCours;

		#endregion

        #region Autres datas du match

        public MetricMatch Metrics { get => _metrics; set => _metrics = value; }

        public bool MajDeLIHM { get => _MajDeLIHM; set => _MajDeLIHM = value; }

        public bool EstCeUneSimulationLongue { get => _estCeUneSimulationLongue; set => _estCeUneSimulationLongue = value; }

        public bool DesChangementsOntIlsEteEffectues { get; set; }

		public bool NewStatsHaveBeenAdded { get; set; }
		public int EtatDuMatch { get; set; }

		public List<Bruitage> ListeDesBruitages { get; set; }
		public Coefficients CoefficientsPourBorner { get; set; }

		/// <summary>
		/// Setting a non-null system also records it as the last system put in place; setting null
		/// clears only the next system.
		/// </summary>
		public Systeme ProchainSysteme
		{
			get
			{
				return _prochainSysteme;
			}
			set
			{
				_prochainSysteme = value;
				if (value != null)
				{
					_dernierSystemeMisEnPlace = value;
				}
			}
		}

		public ProchainSystemeObjet ChoixFuturSysteme { get; set; }
		public SalleMatch Salle { get => _salle; set => _salle = value; }
		public ActionTerminee ActionPrecedente { get => _actionPrecedente; set => _actionPrecedente = value; }
		public ActionFuture ActionFuture { get => _actionFuture; set => _actionFuture = null; }

		public byte[,] GridPathFinderPlayer { get => grillePathFinderPlayers;  }

		public byte[,] GridPathFinderReferees { get => grillePathFinderReferees; }

        public List<TupleGameAndResult> ResultatsMatchsEnCours { get => _resultatsMatchsEnCours; set => _resultatsMatchsEnCours = value; }
		#endregion

		public string StringSexe = string.Empty;

		/// <summary>
		/// The system search reads ChoixFuturSysteme and clears it while holding this lock.
		/// </summary>
		public object LockChoixFuturSysteme = new object();

		#region Constructeur
		/// <summary>
		/// Collections start empty and the probability arrays hold two null slots. Equipes and
		/// Systemes are not set here and must be assigned before the system search or Dispose runs.
		/// </summary>
		public MatchJoue(CalendrierMatch _cm, bool isGameSimulated) : base(_cm)
		{
			_This = this;
			NewStatsHaveBeenAdded = false;
			this.IsGameSimulated = isGameSimulated;
			this.BallonDuMatch = new Ballon();

			this.Aleatoire = new System.Random();
			this.ListeDesEvenements = new List<Event>();
			this.Score = new ScoreMatch(this);
			// The match starts with a FinQuartTemps as its previous action.
			this.ActionPrecedente = new FinQuartTemps(false, this);
			this.EtatDuMatch = CONSTANTE_AUCUN_EVT;
			this.ListeDesBruitages = new List<Bruitage>();
			this.CoefficientsPourBorner = new Coefficients(this);
			this._metrics = new MetricMatch();
			this.MesureDuTemps = new Stopwatch();
			this._detailsDesTirs = new List<DetailTir>();
			this._arbitres = new List<ArbitreMatch>();
			this.probabilitesDernierePasse = new List<int>[2];
			this.probabilitesJoueurQuiTire = new List<int>[2];
			this._logsActions = new List<LogAction>();
            this._resultatsMatchsEnCours = new List<TupleGameAndResult>();
							
		}
		#endregion

        #region Surcharge Dispose
		/// <summary>
		/// The histories are cut, and comments, sounds and events are nulled slot by slot, only
		/// when the ball's GetEnCours index is zero or more. Any exception is logged through
		/// Monitoring and swallowed, which skips the steps after it, including the final release of
		/// the lists and _This.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// The same count goes to SupprimerLesXPremiers on the ball, every player, every
				// referee and both coaches, so each history is cut by the same amount.
				int enCoursBalle = BallonDuMatch.GetEnCours();
				if(enCoursBalle >= 0)
				{
					BallonDuMatch.SupprimerLesXPremiers(enCoursBalle);

					Score.Dispose();

					for (int i = 0; i < 2; i++)
					{
						for (int j = 0; j < Equipes[i].NbJoueur; j++)
						{
							if(Equipes[i].Joueurs[j].PathFinderObjet != null)
							{
								Equipes[i].Joueurs[j].PathFinderObjet = null;
							}

							Equipes[i].Joueurs[j].SupprimerLesXPremiers(enCoursBalle);
						}
					}
					for (int i = 0; i < Arbitres.Count; i++)
					{
						Arbitres[i].SupprimerLesXPremiers(enCoursBalle);
					}
					for (int i = 0; i < Equipes.Length; i++)
					{
						Equipes[i].Coach.SupprimerLesXPremiers(enCoursBalle);

						// The coach reference is dropped only after its own history has been cut.
						Equipes[i].Coach = null;
					}
					
					for(int i = 0; i < this.Score.ListeDesCommentaires.Count; i++)
					{
						this.Score.ListeDesCommentaires[i] = null;
					}
					for (int i = 0; i < this.ListeDesBruitages.Count; i++)
					{
						this.ListeDesBruitages[i] = null;
					}
					for (int i = 0; i < ListeDesEvenements.Count; i++)
					{
						ListeDesEvenements[i] = null;
					}
				}
                // Clearing before nulling means any other holder of this list reference, through
                // ResultatsMatchsEnCours, sees it empty.
                if(_resultatsMatchsEnCours != null)
                {
					_resultatsMatchsEnCours.Clear();
				}

                _resultatsMatchsEnCours = null;
                ListeDesEvenements = null;
				_arbitres = null;
				_logsActions = null;
				_detailsDesTirs = null;
				// After this, MatchJoue._This reads null until another match is constructed.
				_This = null;
			}
			catch(Exception e)
			{
				Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
		#endregion

		/// <summary>
		/// Caches both target positions and the three shooting distances (6.25, 3.5 and 1.5), then
		/// has each zone-defence class compute its limits through static calls.
		/// </summary>
		public void SetTailleTerrain()
		{
			_positionCibleGauche = Cible.GetPositionCible(false);
			_positionCibleDroite = Cible.GetPositionCible(true);
			_distanceTirs3pts = 6.25;
			_distanceTirsInterieurs = 3.5;
			_distanceTirsSousLeCercle = 1.5;

            Zone131.CalculerLesLimitesDeZones();
            Zone32.CalculerLesLimitesDeZones();
            Zone23.CalculerLesLimitesDeZones();
            ZonePress.CalculerLesLimitesDeZones();
        }


		/// <summary>
		/// Counts systems that match end type, starting formation and defence; with isProtege,
		/// systems whose Protection is 2 are skipped. Defence 0 or 1 accepts systems of either
		/// type, e.g. type_defense 1 counts TypeDeDefense 0 and 1; any other value, 4 and 5
		/// included, must match exactly. On an exception the count reached so far is logged and
		/// returned.
		/// </summary>
		public int CompterLeNbDeSystemesSelonLaFin(int type_fin, int Formation, int type_defense, bool isProtege)
		{
			int retour = 0;
			try
			{
				for (int i = 0; i < this.Systemes.Count; i++)
				{
					if (!isProtege || this.Systemes[i].Protection != 2)
					{
						if (type_defense <= 1)
						{
							if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
								(this.Systemes[i].TypeDeDefense == 1 ||
								this.Systemes[i].TypeDeDefense == 0) &&
								this.Systemes[i].FormationDepart == Formation)
							{
								retour++;
							}
						}
						else if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
							this.Systemes[i].TypeDeDefense == type_defense &&
							this.Systemes[i].FormationDepart == Formation)
						{
							retour++;
						}
					}
				}
			}
			catch (Exception e)
			{
				Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return retour;
		}

        /// <summary>
        /// Returns null for an id of zero or less, or when no system carries it; with duplicate ids
        /// the first one in the list wins.
        /// </summary>
        public Systeme RechercherSystemeParId(int id_systeme)
        {
            int rang = -1;

            if(id_systeme > 0)
            {
                if((rang = this.Systemes.FindIndex(u => u.IdSysteme == id_systeme)) > -1)
                {
                    return this.Systemes[rang];
				}
            }

            return null;
        }

		#region Recupere les systemes

		/// <summary>
		/// Adds a shooter-position filter to the count rules and groups defences 4 and 5 as well as
		/// 0 and 1, e.g. _type_defense 5 accepts systems of type 4 or 5. On an exception, the
		/// systems found so far are returned.
		/// </summary>
		public List<Systeme> ChercherTousLesSystemesSelonLeJoueurFormationFinEtDefense(int type_fin, int poste, int type_formation_depart, int _type_defense, bool isProtege)
		{
			List<Systeme> retour = new List<Systeme>();
			try
			{
				for (int i = 0; i < this.Systemes.Count; i++)
				{
					if (!isProtege || this.Systemes[i].Protection != 2)
					{
						if (_type_defense == 0 || _type_defense == 1)
						{
							if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
								this.Systemes[i].FormationDepart == type_formation_depart &&
								(this.Systemes[i].TypeDeDefense <= 1) &&
								this.Systemes[i].JoueurQuiTire == poste)
							{
								retour.Add(this.Systemes[i]);
							}
						}
						else if (_type_defense == 5 || _type_defense == 4)
						{
							if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
								this.Systemes[i].FormationDepart == type_formation_depart &&
								(this.Systemes[i].TypeDeDefense == 5 || this.Systemes[i].TypeDeDefense == 4) &&
								this.Systemes[i].JoueurQuiTire == poste)
							{
								retour.Add(this.Systemes[i]);
							}
						}
						else if (this.Systemes[i].TypeDeFinDuSysteme == type_fin &&
							this.Systemes[i].FormationDepart == type_formation_depart &&
							this.Systemes[i].TypeDeDefense == _type_defense &&
							this.Systemes[i].JoueurQuiTire == poste)
						{
							retour.Add(this.Systemes[i]);
						}
					}
				}
			}
			catch (Exception e)
			{
				Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return retour;
		}

		/// <summary>
		/// Choisit le système d'attaque selon le temps disponible et le type de défense adverse
		/// </summary>
		private Systeme ChercherSystemeEnFonctionDuTempsDeLaDefense(int temps_max, int _type_defense)
		{
			Systeme retour = null;
			List<Systeme> temp_list_systeme = new List<Systeme>();
			try
			{
                #region Recherche tous les systèmes en fonction de la capacité de défense

                // The stopwatch only times three phases into tempsPassePartie1 to 3; it does not
                // affect the choice.
                mesure.Reset();
                mesure.Start();

                // The candidate list is cached per team and rebuilt only when empty, so a later
                // call with another _type_defense reuses the old list until it is emptied.
                if (this.Equipes[Score.EquipeQuiPossedeLaBalle].listeSystemesPossibles.Count == 0)
                {
                    DeterminerLesSystemesPossibles(Score.EquipeQuiPossedeLaBalle, _type_defense);
                }

                // Keeps only systems whose base duration in ticks fits in temps_max; if none fit,
                // the last branch widens the limit.
                temp_list_systeme = this.Equipes[Score.EquipeQuiPossedeLaBalle].listeSystemesPossibles.Where(u => u.DureeSystemeBaseEnTicks <= temps_max).ToList();
                mesure.Stop();
                tempsPassePartie1 += mesure.Elapsed.TotalMilliseconds;
                mesure.Reset();
                mesure.Start();
				bool peutAttendreUnPeuPourAvoirVideo = false;

                if (temp_list_systeme.Count > 0)
                {
					// For the team equal to UserId with a pending choice, an explicit system id
					// wins; otherwise a random system is taken for the chosen player and shot
					// type. The choice is cleared either way, so it applies to one search only.
					if (Score.EquipeQuiPossedeLaBalle == UserId && this.ChoixFuturSysteme != null)
					{
						lock(LockChoixFuturSysteme)
                        {
							if (this.ChoixFuturSysteme.IdSysteme > 0)
							{
								retour = temp_list_systeme.Where(u => u.IdSysteme == this.ChoixFuturSysteme.IdSysteme).FirstOrDefault();
							}
							else
							{
								int rangJoueur = this.Equipes[Score.EquipeQuiPossedeLaBalle].RechercherRangJoueurAPartirDeLId(this.ChoixFuturSysteme.IdDuJoueur);

								// Systems number shooters from 1, so rank 2 matches JoueurQuiTire
								// 3; ranks of 5 and above produce no pick.
								if (rangJoueur < 5)
								{
									retour = temp_list_systeme.Where(u => u.JoueurQuiTire == rangJoueur + 1 && u.TypeDeFinDuSysteme == this.ChoixFuturSysteme.TypeTir)
										  .OrderBy(x => Guid.NewGuid()).FirstOrDefault();
								}
							}

							ChoixFuturSysteme = null;
						}
					}
					else
					{
						// Shuffling with Guid keys puts the candidates in random order for the
						// index walk below.
						temp_list_systeme = temp_list_systeme.OrderBy(x => Guid.NewGuid()).ToList();
					}

					if (retour == null)
					{
                        #region  Système en fonction du joueur qui tire

                        int joueurQuiVaPrendreLaBalle = ChercherLeJoueurQuiVaTirer();
                        // The walk starts at a random index and wraps to 0 past the end.
                        int rangSysteme = Aleatoire.Next(0, temp_list_systeme.Count);

						byte duree_possession = this.Equipes[Score.EquipeQuiPossedeLaBalle].DureePossession;

						int poste_qui_a_fait_la_derniere_passe = ChoisirLeJoueurQuiFaitLaDernierePasse(Score.EquipeQuiPossedeLaBalle);
						// Stays -1 for a team where IsEquipeIA is true, which turns off the
						// shooting-distance check below.
						int distanceDefenseur = -1;
						bool possessionLongueNecessaire = CoefficientsPourBorner.UnePossessionLongueEstElleNecessaire(Score.EquipeQuiPossedeLaBalle);
						bool possessionCourteNecessaire = CoefficientsPourBorner.UnePossessionCourteEstElleNecessaire(Score.EquipeQuiPossedeLaBalle);

                        if (!this.IsEquipeIA(Score.EquipeQuiPossedeLaBalle))
                        {
                            distanceDefenseur = this.Equipes[Score.EquipeQuiPossedeLaBalle].DistanceTirs;
                        }

						double cinqSecond = 0.0;
						int typeDePossession = 0;
						bool condition1, condition2, condition3, condition4;
						bool bonneDistanceDefenseur = false;

                        // At most 110 candidates are tried, and each rejection moves to the next
                        // index. At attempt 50 the shooter and passer constraints drop to 0,
                        // meaning any; at 60 the forced short or long possession flags drop. So
                        // after 50 failures, condition2 and condition3 always hold.
                        for (int tryCpt = 0; retour == null && tryCpt < 110; tryCpt++)
                        {
                            if (tryCpt == 50)
                            {
                                joueurQuiVaPrendreLaBalle = 0;
                                poste_qui_a_fait_la_derniere_passe = 0;
                            }
                            else if (tryCpt == 60)
                            {
                                possessionLongueNecessaire = false;
                                possessionCourteNecessaire = false;
                            }

                            // Converts base ticks to seconds as ticks times INTERVAL_TICK divided
                            // by 1000, so a system lasting seven seconds yields 7.0.
                            cinqSecond = temp_list_systeme[rangSysteme].DureeSystemeBaseEnTicks * Systemes_CONSTANTES.INTERVAL_TICK / 1000.0;

                            if (possessionCourteNecessaire)
                            {
                                typeDePossession = 0;
                            }
                            else if (possessionLongueNecessaire)
                            {
                                typeDePossession = 2;
                            }
                            else
                            {
                                typeDePossession = RechercherLaDureeDeLaPossession(duree_possession, tryCpt);
                            }

                            // Short possession needs 7 s or less, normal more than 6 s and long
                            // more than 8 s; the windows overlap, so 6.5 s suits both short and
                            // normal.
                            condition1 = (typeDePossession == 0 && cinqSecond <= 7.0)
                                || (typeDePossession == 1 && cinqSecond > 6.0)
                                || (typeDePossession == 2 && cinqSecond > 8.0);

                            condition2 = joueurQuiVaPrendreLaBalle == 0 || temp_list_systeme[rangSysteme].JoueurQuiTire == joueurQuiVaPrendreLaBalle;
                            condition3 = poste_qui_a_fait_la_derniere_passe == 0 || temp_list_systeme[rangSysteme].PosteDuPasseur == poste_qui_a_fait_la_derniere_passe;

                            // When UnTroisPointsEstIlInterdit returns true for the attacking team,
                            // only systems whose end type is not 0 pass.
                            condition4 = !this.CoefficientsPourBorner.UnTroisPointsEstIlInterdit(Score.EquipeQuiPossedeLaBalle)
                                || temp_list_systeme[rangSysteme].TypeDeFinDuSysteme != 0;

                            peutAttendreUnPeuPourAvoirVideo = true;

                            // The & operator has no short-circuit, but both sides are plain bools,
                            // so the result matches &&. bonneDistanceDefenseur starts false and is
                            // set inside this block, so the user's shooting distance turns down at
                            // most one system per search.
                            if (!(distanceDefenseur == -1) & !bonneDistanceDefenseur)
                            {
                                // Next(0, 4) < 2 holds two times in four, so a distance above 75
                                // turns down a non-zero end type half the time, and one below 25
                                // turns down end type 0 half the time.
                                if (distanceDefenseur > 75 && temp_list_systeme[rangSysteme].TypeDeFinDuSysteme != 0 && Aleatoire.Next(0, 4) < 2)
                                {
									peutAttendreUnPeuPourAvoirVideo = false;
                                }
                                else if (distanceDefenseur < 25 && temp_list_systeme[rangSysteme].TypeDeFinDuSysteme == 0 && Aleatoire.Next(0, 4) < 2)
                                {
									peutAttendreUnPeuPourAvoirVideo = false;
                                }

                                if (!peutAttendreUnPeuPourAvoirVideo)
								{
									bonneDistanceDefenseur = true;
								}
                            }


							// Next(0, 10) > 8 holds only for 9, so one candidate with end type 0
							// in ten fails the duration test anyway.
							if (temp_list_systeme[rangSysteme].TypeDeFinDuSysteme == 0 && Aleatoire.Next(0, 10) > 8)
							{
								condition1 = false;
							}

							// All four conditions must hold, and the shooter must be allowed by
							// JoueurAutoriseATirer unless a one-in-three draw lets the candidate
							// through.
							if (condition1 && condition2 && condition3 && condition4
								&& peutAttendreUnPeuPourAvoirVideo && (this.JoueurAutoriseATirer(temp_list_systeme[rangSysteme], Score.EquipeQuiPossedeLaBalle) || Aleatoire.Next(0, 3) == 1))
							{
								retour = temp_list_systeme[rangSysteme];
							}
							else
                            {
								rangSysteme++;

								if (rangSysteme >= temp_list_systeme.Count)
								{
									rangSysteme = 0;
								}
							}
						}

						// If all 110 attempts fail, a random candidate is taken, so this branch
						// returns a system whenever the time-filtered list is not empty.
						if(retour == null)
                        {
							retour = temp_list_systeme.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
						}
						#endregion
					}

                    mesure.Stop();
					tempsPassePartie2 += mesure.Elapsed.TotalMilliseconds;

				}
				else
                {
					// Raises temps_max by one tick per attempt, up to 250 times, and scans the
					// whole catalogue with the same defence grouping, ignoring Protection.
					// Example: temps_max 40 with the shortest matching system at 43 ticks succeeds
					// on the third attempt.
					for (int tentative = 0; temp_list_systeme.Count == 0 && tentative < 250; tentative++)
                    {
						temps_max++;

						for (int i = 0; i < this.Systemes.Count; i++)
						{
							if (this.Systemes[i].DureeSystemeBaseEnTicks <= temps_max)
							{
								if ((_type_defense == 0 || _type_defense == 1) &&
									(this.Systemes[i].TypeDeDefense == 0 || this.Systemes[i].TypeDeDefense == 1))
								{
									temp_list_systeme.Add(this.Systemes[i]);
								}
								else if ((_type_defense == 5 || _type_defense == 4) &&
									(this.Systemes[i].TypeDeDefense == 4 || this.Systemes[i].TypeDeDefense == 5))
								{
									temp_list_systeme.Add(this.Systemes[i]);
								}
								else if (_type_defense == this.Systemes[i].TypeDeDefense)
								{
									temp_list_systeme.Add(this.Systemes[i]);
								}
							}
						}
                    }

					if (temp_list_systeme.Count > 0)
					{
						retour = temp_list_systeme.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
					}
					else
					{
						// The last resort is any system of the catalogue, null only when Systemes
						// is empty; an exception also leaves null, after logging.
						retour = this.Systemes.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
					}
					
					mesure.Stop();
					tempsPassePartie3 += mesure.Elapsed.TotalMilliseconds;
				}
				#endregion

				
			}
			catch (Exception e)
			{
				Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return retour;
		}

		/// <summary>
		/// Replaces the team's list outright; for a team where IsEquipeIA is true, systems with
		/// Protection 0 are left out. A defence value outside 0 to 5 leaves the new list empty.
		/// </summary>
		public void DeterminerLesSystemesPossibles(byte rang_equipe, int _type_defense)
        {
			this.Equipes[rang_equipe].listeSystemesPossibles = new List<Systeme>();
			bool isIA = IsEquipeIA(rang_equipe);

			switch (_type_defense)
			{
				case 0:
				case 1:
					if (isIA)
					{
						this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.Protection != 0 &&
							(u.TypeDeDefense == 0 || u.TypeDeDefense == 1)).ToList();
					}
					else
					{
						this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u =>
							(u.TypeDeDefense == 0 || u.TypeDeDefense == 1)).ToList();
					}
					break;
				case 4:
				case 5:
					if (isIA)
					{
						this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.Protection != 0 &&
							(u.TypeDeDefense == 5 || u.TypeDeDefense == 4)).ToList();
					}
					else
					{
						this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u =>
							u.TypeDeDefense == 5 || u.TypeDeDefense == 4).ToList();
					}
					break;
				case 2:
					if (isIA)
					{
						this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.Protection != 0 &&
							u.TypeDeDefense == 2).ToList();
					}
					else
					{
						this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.TypeDeDefense == 2).ToList();
					}
					break;
				case 3:
					if (isIA)
					{
						this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u =>
							u.Protection != 0 && u.TypeDeDefense == 3).ToList();
					}
					else
					{
						this.Equipes[rang_equipe].listeSystemesPossibles = this.Systemes.Where(u => u.TypeDeDefense == 3).ToList();
					}
					break;
			}
		}

        /// <summary>
        /// Varies the team's preferred duration, and varies it less as the attempt count
        /// chienDeGarde grows. From short (0), attempts 0 to 2 switch to normal three times in four
        /// (2/3 plus 1/3 × 1/4) and attempts 3 to 9 one time in four. Normal goes to long and long
        /// to normal one time in four before attempt 10. From attempt 10 on, and for values other
        /// than 0 to 2, the input comes back unchanged.
        /// </summary>
        private byte RechercherLaDureeDeLaPossession(byte duree_possession, int chienDeGarde)
        {
            byte retour = duree_possession;

            switch (duree_possession)
            {
                #region Possession courte
                case 0:
                    if (chienDeGarde < 3 && this.Aleatoire.Next(0, 3) != 1)
                    {
                        retour = 1;
                    }
                    else if (chienDeGarde < 10 && this.Aleatoire.Next(0, 4) == 1)
                    {
                        retour = 1;
                    }
                    break;
                #endregion
                #region Possession normale
                case 1:
                    if (chienDeGarde < 10)
                    {
                        if (this.Aleatoire.Next(0, 4) == 1)
                        {
                            retour = 2;
                        }
                    }
                    break;
                #endregion
                #region Possession longue
                case 2:
                    if (chienDeGarde < 10)
                    {
                        if (this.Aleatoire.Next(0, 4) == 1)
                        {
                            retour = 1;
                        }
                    }
                    break;
                    #endregion
            }

            return retour;
        }

		/// <summary>
		/// Returns 0, meaning no passer constraint, one time in five (Next(0, 5) == 3). Otherwise
		/// it draws uniformly from the team's list, so positions listed more often come out more
		/// often, and adds 1 to match PosteDuPasseur numbering. An exception also yields 0.
		/// </summary>
		private int ChoisirLeJoueurQuiFaitLaDernierePasse(byte rang_equipe_qui_attaque)
		{
			int retour = 0;
			try
			{
				if (this.Aleatoire.Next(0, 5) != 3)
				{
					if (this.probabilitesDernierePasse[rang_equipe_qui_attaque] == null || this.probabilitesDernierePasse[rang_equipe_qui_attaque].Count == 0)
					{
						CalculerProbabiliteDernierePasse(rang_equipe_qui_attaque);
					}
					retour = this.probabilitesDernierePasse[rang_equipe_qui_attaque][this.Aleatoire.Next(0, this.probabilitesDernierePasse[rang_equipe_qui_attaque].Count)] + 1;
				}
			}
			catch (Exception e)
			{
				Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return retour;
		}
		#endregion

		/// <summary>
		/// Rebuilds the last-pass and shooter lists for both teams, so the lazily built lists from
		/// before the changes are not reused.
		/// </summary>
		public void ReCalculerLesProbabilitesApresChangements()
		{
			this.CalculerProbabiliteDernierePasse(0);
			this.CalculerProbabiliteDernierePasse(1);
			CalculerProbabiliteTirer(0);
			CalculerProbabiliteTirer(1);
		}
	}
	#endregion
}
