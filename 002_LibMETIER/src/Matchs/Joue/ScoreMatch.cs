/*
 * Keeps the running state of one played match: scores, team fouls per period, timeouts, ball
 * possession, attacking side, period clock, shot clock, score snapshots and commentaries.
 * Simulation code advances time with FairePasserLeTemps, records scoring and fouls with
 * AjouterStatistiques, and calls ResetLesInformationsDebutQuartTemps at the start of each period;
 * that call takes durations and counts from the rules given to SetRegles. AjouterEtatScoreActuel
 * writes each snapshot to two lists: a working list that SupprimerLesXPremiers trims after it is
 * consumed, and a complete list searched by elapsed time. The possession index selects an entry of
 * _droite, and IsDroite caches that entry. Two small tuple classes hold queued crowd changes and
 * substitutions.
 */
#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Systemes;
using LibMETIER.Competitions;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Scores;
using LibMETIER.Statistiques;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
#endregion Using

namespace LibMETIER.Matchs.Joue
{
    [Serializable]
	public class ScoreMatch
	{
		#region Variables privées
		private bool _isTempsDefileActuellement = false;
		

        /// <summary>du temps qui a commencé à defilé avec le tick en cours</summary>
        private int _horloge24 = 24000;
        private int _quartTempsActuel = 0;
        /// <summary>
        /// Remaining period time in milliseconds; each period start overwrites it with the rule
        /// duration times 60000, so a 10-minute period gives 600000.
        /// </summary>
        private int _quartTempsTime = 600000;
        /// <summary>
        /// Total elapsed match time. FairePasserLeTemps adds to it and the class never resets it,
        /// so it serves as the key of each snapshot in the complete list.
        /// </summary>
        private int _tempsEcoule = 0;
        private InformationsTirsMatchs _infosSurLesTirs;

        private List<Commentaire> _listeDesCommentaires;

        /// <summary>
        /// Team that opens the next period; ChercherLEquipeQuiFaitLaRemiseEnJeu hands it
        /// possession, then switches it for the following period.
        /// </summary>
        private byte _balleRemiseEnJeu;
        /// <summary>
        /// Attacking direction indexed by team rank (0 home, 1 away). Both entries are always
        /// flipped together, so they stay opposite.
        /// </summary>
        private bool[] _droite;
        int ScoreHome = 0;
        int ScoreAway = 0;
        private int _FauteHome = 0;
        private int _FauteAway = 0;
        /// <summary>
        /// Timeouts left per team. EnleverUnTempsMort decrements them with no lower bound, and
        /// RemettreNbTempsMorts restores them at set periods.
        /// </summary>
        private int _tempsmortHome = 2;
        private int _tempsmortAway = 2;

        // 0 toujours home si pas 0 deviens away
        private byte _possessionBalle = 0;
        /// <summary>
        /// Exposed only through the SangFroid property; nothing else in this class reads it.
        /// </summary>
        private int _sangFroid = 1;
        /// <summary>
        /// Restored to 15 at each period start by ResetLesInformationsDebutQuartTemps.
        /// </summary>
        private byte _tempsMortDemande = 15;

        // 0 domicile, 1 exterieur
        private List<TupleSubstitutePlayer>[] _Changement;
        /// <summary>
        /// Queue of pending crowd-state changes. AjouterEtatScoreActuel looks only at the head, so
        /// a later entry waits until every earlier one has been applied.
        /// </summary>
        public List<TupleChangeStateCrowd> _futurChangementPublic {
            get; set;
        }

        /// <summary>
        /// Working snapshot list; positions in it shift down each time SupprimerLesXPremiers
        /// removes entries.
        /// </summary>
        private List<EtatScore> _listeEtatsScore;
        /// <summary>
        /// Every snapshot ever added; SupprimerLesXPremiers never trims it, and
        /// GetEtatScoreFromTempsEcoule searches it.
        /// </summary>
        private List<EtatScore> _listeEtatsScoreComplet;

        public string LogoChamp;
		public string BilanHome = "";
		public string BilanAway = "";

        public bool IsDroite;

        /// <summary>
        /// Built with this instance and told about each scoring play, so GetSerieEnCours can report
        /// the current run.
        /// </summary>
        private SerieEnCoursActuelle _serieEnCours;

		public ArrayList EquipeReussi = new ArrayList();

        private MatchJoue _matchParent;

        private ReglesCompetition _regles;
        /// <summary>
        /// Stored by SetRegles and exposed through EcartProlongation; this class does not use it
        /// otherwise.
        /// </summary>
        private int _ecartProlongation;
        #endregion Variables privées

        #region constructeurs
        /// <summary>
        /// Possession and the next opening team both start at 0, home. Until SetRegles runs,
        /// durations, period count and shot clock come from ReglesCompetition(0).
        /// </summary>
        public ScoreMatch(MatchJoue match)
        {
            _droite = new bool[2] { true, false };
            _listeEtatsScore = new List<EtatScore>();
            _listeEtatsScoreComplet = new List<EtatScore>();
            _listeDesCommentaires = new List<Commentaire>();
            _isTempsDefileActuellement = false;
            IsMatchTermine = false;
            _matchParent = match;
            _Changement = new List<TupleSubstitutePlayer>[2];
            _Changement[0] = new List<TupleSubstitutePlayer>();
            _Changement[1] = new List<TupleSubstitutePlayer>();
            _futurChangementPublic = new List<TupleChangeStateCrowd>();
            _serieEnCours = new SerieEnCoursActuelle(this);
            _infosSurLesTirs = new InformationsTirsMatchs();
            _regles = new ReglesCompetition(0);
            _ecartProlongation = 0;
        }
        #endregion constructeurs

        #region Regles Match
        /// <summary>
        /// Must run before the first ResetLesInformationsDebutQuartTemps so that the period length,
        /// period count and shot clock follow the competition's rules.
        /// </summary>
        public void SetRegles(ReglesCompetition regles, int paysHote, int ecart_prolongation) {
            _regles = regles;
            _ecartProlongation = ecart_prolongation;
        }
        #endregion

        #region action division
        /// <summary>
        /// Any nonzero value becomes 0. IsDroite is refreshed at once so it matches the new
        /// possessor.
        /// </summary>
        public void InverserPossession()
        {
			if (_possessionBalle == 0)
			{
				_possessionBalle = 1;
			}
			else
			{
				_possessionBalle = 0;
			}
			SetIsDroite();
		}// fin setEquipeQuiPossedeLaBalle


		/// <summary>
		/// Does not refresh IsDroite. ResetLesInformationsDebutQuartTemps calls SetIsDroite
		/// afterwards for that reason.
		/// </summary>
		public void InverserLeCoteDAttaque()
		{
			_droite[0] = !_droite[0];
			_droite[1] = !_droite[1];
		}
		#endregion action division

		#region Getters
		/// <summary>
		/// Any rank other than HOME returns the away score.
		/// </summary>
		public int GetPoints(int rang_equipe)
		{
			if (rang_equipe == (int)Match.Equipes.HOME)
			{
				return ScoreHome;
			}
			else
			{
				return ScoreAway;
			}
        }// fin getPoints

        public int GetPointsHome()
        {
            return ScoreHome;
        }
        public int GetPointsAway()
        {
            return ScoreAway;
        }

        public int QuartTempsActuel
        {
            get { return _quartTempsActuel; }
            set { _quartTempsActuel = value; }
        }
        #endregion Getters

        #region annexes 
        /// <summary>
        /// The clock is loaded before the period number is increased, and the overtime duration
        /// replaces the normal one when prolongation is true. Team fouls restart at zero each
        /// period. Timeouts are restored from the new period number, so the increment must come
        /// first. SetIsDroite runs last so IsDroite reflects both the new possessor and any side
        /// swap. Exceptions are logged and swallowed, which can leave the state partly updated.
        /// </summary>
        public void ResetLesInformationsDebutQuartTemps(bool prolongation)
        {
            try
            {
                _tempsMortDemande = 15;

                _quartTempsTime = QuartTempsDureeMax * 60000;

                if (prolongation) {
                    _quartTempsTime = _regles.DureeProlongation * 60000;
                }

                _quartTempsActuel++;
                _FauteAway = 0;
                _FauteHome = 0;

                ChercherLEquipeQuiFaitLaRemiseEnJeu();
                RemettreNbTempsMorts();

                // With 4 periods, 4/2+1 = 3, so sides swap at the start of the third period. With
                // 2 halves the swap comes at the second.
                if (_quartTempsActuel == (NombreDeQuartsTemps / 2) + 1)
                {
                    // inverser le cote d'attaque
                    InverserLeCoteDAttaque();
                }

                SetIsDroite();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ResetLesInformationsDebutQuartTemps"));
            }
        }//fin resetLesInformationsDebutQuartTemps
        /// <summary>
        /// Reads the period number just incremented. At period 2, at the last period and at every
        /// overtime, a team with 0 timeouts gets 1 and any other count, negatives included, becomes
        /// 2. At the first period of the second half both teams get 2. Example with 2 halves:
        /// period 2 matches all three of the first tests and both teams end with 2. Period 1
        /// changes nothing, so the starting value of 2 holds.
        /// </summary>
        private void RemettreNbTempsMorts()
        {
            try {
                if (QuartTempsActuel == 2) {
                    if (_tempsmortHome == 0) {
                        _tempsmortHome = 1;
                    } else {
                        _tempsmortHome = 2;
                    }

                    if (_tempsmortAway == 0) {
                        _tempsmortAway = 1;
                    } else {
                        _tempsmortAway = 2;
                    }
                }

                if (QuartTempsActuel == (NombreDeQuartsTemps / 2) + 1) {
                    _tempsmortHome = 2;
                    _tempsmortAway = 2;
                }

                if (QuartTempsActuel == NombreDeQuartsTemps)
                {
                    if (_tempsmortHome == 0) {
                        _tempsmortHome = 1;
                    } else {
                        _tempsmortHome = 2;
                    }

                    if (this._tempsmortAway == 0) {
                        _tempsmortAway = 1;
                    } else {
                        _tempsmortAway = 2;
                    }
                }

                if (QuartTempsActuel > NombreDeQuartsTemps)
                {
                    if (_tempsmortHome == 0) {
                        _tempsmortHome = 1;
                    } else {
                        _tempsmortHome = 2;
                    }

                    if (_tempsmortAway == 0) {
                        _tempsmortAway = 1;
                    } else {
                        _tempsmortAway = 2;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemettreNbTempsMorts"));
            }
        }
        private void ChercherLEquipeQuiFaitLaRemiseEnJeu()
		{
            // Does not refresh IsDroite; the caller does that.
            _possessionBalle = _balleRemiseEnJeu;

            // Stores, for the next period, the value Match.GetEquipeAutre returns for the current
            // opener.
            _balleRemiseEnJeu = Match.GetEquipeAutre(_balleRemiseEnJeu);
        }

        /// <summary>
        /// Points take priority: when a stat carries points, its fouls are not counted here. Any
        /// rank other than HOME is credited to the away team. Each scoring play also goes to the
        /// current run.
        /// </summary>
        public void AjouterStatistiques(int rang_equipe, StatistiquesJoueur statistiques)
		{
			if (statistiques.Points > 0)
			{
				if (rang_equipe == (int)Match.Equipes.HOME)
				{
					AddPointsScoreHome(statistiques.Points);
				}
				else
				{
					AddPointsScoreAway(statistiques.Points);
				}

                this._serieEnCours.AjouterScore(rang_equipe, statistiques.Points);
			}
			else if (statistiques.Fautes > 0)
			{
				if (rang_equipe == (int)Match.Equipes.HOME)
				{
					AddFauteHome();
				}
				else
				{
					AddFauteAway();
				}
			}
		}// fin action

		/// <summary>
		/// No clamping is done, so both clocks can go below zero; callers compare the getters
		/// against zero or against their own limits.
		/// </summary>
		public void FairePasserLeTemps(int temps_passe)
		{
			_quartTempsTime -= temps_passe;
			_tempsEcoule += temps_passe;

			_horloge24 -= temps_passe;
		}// fin ticker
		
		
        public int GetTempsRestantQuartTemps()
        {
            return _quartTempsTime;
        }

        public int GetTempsRestant24Secondes()
        {
            return _horloge24;
        }
        
        /// <summary>
        /// Reset le timer des 24 secondes au moment d'une remise en jeu
        /// </summary>
        public void ResetTempsRestant24Secondes()
        {
            // DureePossession is in seconds; 24 gives 24000 ms.
            _horloge24 = _regles.DureePossession * 1000;
        }




        /// <summary>
        /// The same object goes into both lists, so trimming the working list leaves it reachable
        /// in the complete list.
        /// </summary>
        public void AjouterEtatScore(EtatScore Es)
        {
            _listeEtatsScore.Add(Es);
            _listeEtatsScoreComplet.Add(Es);
        }
        /// <summary>
        /// tick is a position in the working list, counted after any trimming. Past the end it
        /// returns the last snapshot, and on an empty list a fresh EtatScore(0, 0).
        /// </summary>
        public EtatScore GetEtatScoreFromTick(int tick)
        {
            EtatScore e_to_return = new EtatScore(0, 0);

            if (_listeEtatsScore.Count > tick)
            {
                e_to_return = _listeEtatsScore[tick];
            }
            else if (_listeEtatsScore.Count > 0)
            {
                e_to_return = _listeEtatsScore[_listeEtatsScore.Count - 1];
            }

            return e_to_return;
        }



        /// <summary>
        /// An exact match on elapsed time wins. When even the fallback finds nothing, the result is
        /// null, and callers must handle that.
        /// </summary>
        public EtatScore GetEtatScoreFromTempsEcoule(int temps_ecoule)
        {
            EtatScore to_return = _listeEtatsScoreComplet.Where(u => u != null && u.TempsEcoule == temps_ecoule).FirstOrDefault();
            if (to_return == null) {
                // Fallback when no snapshot has exactly this elapsed time: takes the first
                // snapshot within one tick interval of the wanted time, on either side.
                to_return = _listeEtatsScoreComplet.Where(u => u != null && Math.Abs(u.TempsEcoule - temps_ecoule) <= Systemes_CONSTANTES.INTERVAL_TICK).FirstOrDefault();
            }
            return to_return;
        }

        /// <summary>
        /// The crowd state carries over from the latest snapshot unless the head of the queue is
        /// due. The complete list is consulted only when the last working entry is null, because an
        /// empty working list yields a fresh EtatScore instead.
        /// </summary>
        public void AjouterEtatScoreActuel()
        {
            EtatScore lastTmp = GetLastEtatScore();
            if (lastTmp == null) { lastTmp = GetLastEtatScoreComplet(); }
            byte etatPublic = lastTmp.EtatPublic;
            
            // A change is due once its Item1 is at most the working-list count. Example: Item1 = 5
            // applies to the snapshot added while the list holds 5 or more entries. At most one
            // queued change is applied per snapshot.
            if (_futurChangementPublic.Count > 0 && _futurChangementPublic[0].Item1 <= _listeEtatsScore.Count) {
                etatPublic = _futurChangementPublic[0].Item2;
                _futurChangementPublic.RemoveAt(0);
            }

            AjouterEtatScore(new EtatScore(this.GetPointsHome(), this.GetPointsAway()) {
                TempsRestantDansLeQuartTemps = this.GetTempsRestantQuartTemps(),
                TempsRestantSurLes24Secondes = this.GetTempsRestant24Secondes(),
                TempsEcoule = this._tempsEcoule,
                QuartTempsActuel = this._quartTempsActuel,
                FauteHome = this.FauteHome,
                FauteAway = this.FauteAway,
                RangEquipeQuiPossedeLaBalle = EquipeQuiPossedeLaBalle,
                EtatPublic = etatPublic
            });
        }



        /// <summary>
        /// Same measure that queued crowd changes are compared against.
        /// </summary>
        public int GetEnCoursEtats()
        {
            return _listeEtatsScore.Count;
        }

        public string GetSerieEnCours()
        {
            // Short names are passed home team first, then away.
            return this._serieEnCours.GetSerieEnCours(_matchParent.Equipes[0].ObjetEquipe.NomCourtEquipe, _matchParent.Equipes[1].ObjetEquipe.NomCourtEquipe);
        }

        public void AjouterUnCommentaire(Commentaire commentaire)
        {
            // Commentaries with empty text are dropped, so positions count only non-empty ones.
            if (commentaire.TexteDuCommentaire.Length > 0) {
                _listeDesCommentaires.Add(commentaire);
            }
        }
        /// <summary>
        /// Out-of-range positions return a new empty Commentaire instead of failing.
        /// </summary>
        public Commentaire GetCommentaireFromTick(int tick_souhaite)
        {
            if (_listeDesCommentaires.Count > tick_souhaite)
            {
                return _listeDesCommentaires[tick_souhaite];
            }
            else
            {
                return new Commentaire();
            }
        }
        internal Commentaire GetLastCommentaire()
        {
            if (_listeDesCommentaires.Count > 0)
            {
                return _listeDesCommentaires[_listeDesCommentaires.Count - 1];
            }
            else
            {
                return new Commentaire();
            }
        }

        /// <summary>
        /// Fouls since the current period began, because each period start resets them.
        /// </summary>
        public int GetFautes(int rang_equipe)
		{
			if (rang_equipe == (int) Match.Equipes.HOME)
			{
				return FauteHome;
			}
			else
			{
				return FauteAway;
			}
        }// fin getfautes

        /// <summary>
        /// encours_du_changement is compared with the working-list count when later snapshots are
        /// added.
        /// </summary>
        public void AjouterChangementDePublic(int encours_du_changement, byte etat)
        {
            _futurChangementPublic.Add(new TupleChangeStateCrowd(encours_du_changement, etat));
        }

        /// <summary>
        /// Ranks other than HOME or AWAY are ignored. The count can go below zero, and
        /// RemettreNbTempsMorts treats a negative count as nonzero.
        /// </summary>
        public void EnleverUnTempsMort(int rang_equipe)
        {
            try
            {
                if (rang_equipe == (int)Match.Equipes.HOME)
                {
                    _tempsmortHome--;
                }
                else if (rang_equipe == (int)Match.Equipes.AWAY)
                {
                    _tempsmortAway--;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EnleverUnTempsMort"));
            }
        }
        #endregion annexes

        #region Dual Core
        /// <summary>
        /// Supprime les X premier etats score qui on déjà était traité
        /// </summary>
        /// <param name="nombreASupprimer"></param>
        public void SupprimerLesXPremiers(int nombreASupprimer)
        {
            try
            {
                // Entries are nulled before removal. When nombreASupprimer exceeds Count, every
                // entry is removed.
                for (int i = 0; i < _listeEtatsScore.Count && i < nombreASupprimer; i++)
                {
                    _listeEtatsScore[i] = null;
                }

                _listeEtatsScore.RemoveRange(0, Math.Min(nombreASupprimer, _listeEtatsScore.Count));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesXPremiers"));
            }
        }
        #endregion

        #region Garbage
        /// <summary>
        /// Empties both snapshot lists. Scores, clocks and commentaries stay as they are.
        /// </summary>
        public void Dispose()
		{
			try
            {
                for (int i = 0; i < _listeEtatsScore.Count; i++)
                {
                    _listeEtatsScore[i] = null;
                }

                _listeEtatsScore.Clear();

                for (int i = 0; i < _listeEtatsScoreComplet.Count; i++)
                {
                    _listeEtatsScoreComplet[i] = null;
                }

                _listeEtatsScoreComplet.Clear();
			}
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Dispose"));
            }
		}// fin dispose
        #endregion Garbage

        #region SET Prives
        /// <summary>
        /// Pour les joueurs a la fin
        /// </summary>
        private void AddFauteHome()
        {
            this._FauteHome++;
        }
        /// <summary>
        /// Pour les joueurs a la fin
        /// </summary>
        private void AddFauteAway()
        {
            this._FauteAway++;
        }

        /// <summary>
        /// Keeps the home team's AvanceMax at the largest lead seen. Example: home 50, away 42
        /// gives a lead of 8, which replaces an AvanceMax of 6. A tie or deficit changes nothing.
        /// </summary>
        private void AddPointsScoreHome(int nb_points)
        {
            ScoreHome += nb_points;
          

            int ecartMax = this.ScoreHome - this.ScoreAway;

            if (ecartMax > 0)
            {
                if (ecartMax > _matchParent.Equipes[0].AvanceMax)
                {
                    _matchParent.Equipes[0].AvanceMax = ecartMax;
                }
            }
        }

        /// <summary>
        /// Mirror of AddPointsScoreHome, updating AvanceMax on Equipes[1].
        /// </summary>
        private void AddPointsScoreAway(int nb_points)
        {
            ScoreAway += nb_points;

            int ecartMax = this.ScoreAway - this.ScoreHome;

            if (ecartMax > 0)
            {
                if (ecartMax > _matchParent.Equipes[1].AvanceMax)
                {
                    _matchParent.Equipes[1].AvanceMax = ecartMax;
                }
            }
        }

        // recupere le dernier etat score
        private EtatScore GetLastEtatScore()
        {
            EtatScore e_to_return = new EtatScore(0, 0);

            if (_listeEtatsScore.Count > 0)
            {
                e_to_return = _listeEtatsScore[_listeEtatsScore.Count - 1];
            }

            return e_to_return;
        }//fin recuprerLeDernier

        // recupere le dernier etat score
        private EtatScore GetLastEtatScoreComplet()
        {
            EtatScore e_to_return = new EtatScore(0, 0);

            if (_listeEtatsScoreComplet.Count > 0)
            {
                e_to_return = _listeEtatsScoreComplet[_listeEtatsScoreComplet.Count - 1];
            }

            return e_to_return;
        }//fin recuprerLeDernier

        /// <summary>
        /// Variable qui permet de gerer le cote ou l'on attaque
        /// </summary>
        private void SetIsDroite()
        {
            // Possession indexes _droite directly, so it must be 0 or 1; any other byte throws.
            IsDroite = _droite[_possessionBalle];
        }

        /// <summary>
        /// Computes the side without storing it, so it can differ from IsDroite after
        /// InverserLeCoteDAttaque until SetIsDroite runs.
        /// </summary>
        public bool IsDroiteProvisoire()
        {
            return _droite[_possessionBalle];
        }
        #endregion SET Prives

        #region Accesseurs
        public InformationsTirsMatchs InfosSurLesTirs
        {
            get { return _infosSurLesTirs; }
            set { _infosSurLesTirs = value; }
        }

        public List<Commentaire> ListeDesCommentaires
        {
            get { return _listeDesCommentaires; }
            set { _listeDesCommentaires = value; }
        }//fin get liste des commentaires

        public List<TupleSubstitutePlayer>[] Changement
        {
            get { return _Changement; }
            set { _Changement = value; }
        }//fin get changement

        public List<EtatScore> ListeEtatsScore
		{
			get { return _listeEtatsScore; }
			// Replaces only the working list; the complete list keeps its own references.
			set { _listeEtatsScore = value; }
        } // fin get listeEtatsScore

        public bool IsTempsDefileActuellement
        {
            get { return _isTempsDefileActuellement; }
            set { _isTempsDefileActuellement = value; }
        } // fin  getter

        public int Horloge24
		{
			get { return _horloge24; }
			set { _horloge24 = value; }
		}// fin get horloge24

		public int QuartTempsTime
		{
			get { return _quartTempsTime; }
			set { _quartTempsTime = value; }
		}// fin get quartTempsTime

		public int TempsEcoule
		{
			get { return _tempsEcoule; }
			set { _tempsEcoule = value; }
		}// fin getter

		public byte BalleRemiseEnJeu
		{
			get { return _balleRemiseEnJeu; }
			set { _balleRemiseEnJeu = value; }
		}// fin get balleRemiseEnJeu

		public bool[] Droite
		{
			get { return _droite; }
			set { _droite = value; }
		}// fin multiple get

		public int FauteHome
		{
			// Read-only; it changes only through AjouterStatistiques and the reset at each period
			// start.
			get { return _FauteHome; }
		}

		public int FauteAway
		{
			get { return _FauteAway; }
		}

		public int TempsmortHome
		{
			get { return _tempsmortHome; }
			set { _tempsmortHome = value; }
		}// fin get tempsMortHome

		public int TempsmortAway
		{
			get { return _tempsmortAway; }
			set { _tempsmortAway = value; }
		}// fin get tempsMortAway

		public bool IsMatchTermine { get; set; }

		public int SangFroid
		{
			get { return _sangFroid; }
			set { _sangFroid = value; }
        }


        /** @attribute de:EquipeQuiPossedeLaBalle
		 */
        public byte EquipeQuiPossedeLaBalle
        {

            get { return _possessionBalle; }
            set
            {
				// Takes 0 or 1. The setter refreshes IsDroite, which assigning _possessionBalle
				// directly does not.
				_possessionBalle = value;
				SetIsDroite();
            }
        }//fin getter	

        public byte TempsMortDemande
        {
            get { return _tempsMortDemande; }
            set { _tempsMortDemande = value; }
        }//fin getter

        public int QuartTempsDureeMax
        {
            get
            {
                // In minutes, because the period start multiplies it by 60000.
                return _regles.QuartTempsDuree;
            }
        }

        public int NombreDeQuartsTemps
        {
            get
            {
                return _regles.NbQuartTemps;
            }
        }

        public int FauteMax
        {
            get {
                return _regles.Faute_max;
            }
        }

        public MatchJoue MatchParent
        {
            get { return _matchParent; }
            set { _matchParent = value; }
        }

        public ReglesCompetition ReglesDuMatch
        {
            get { return _regles; }
            set { _regles = value; }
        }

        public int EcartProlongation {
            get { return _ecartProlongation; }
        }
        #endregion Accesseurs
    }

    /// <summary>
    /// Item1 is the working-list count at which the change applies; Item2 is the new crowd state
    /// written into the snapshot.
    /// </summary>
    public class TupleChangeStateCrowd {
        public TupleChangeStateCrowd(int encours_changement, byte newState) {
            this.Item1 = encours_changement;
            this.Item2 = newState;
        }

        public int Item1 { get; set; }
        public byte Item2 { get; set; }
    }

    /// <summary>
    /// Item1 holds the id of the incoming player and Item2 the rank of the player to replace, as
    /// the constructor parameters show; instances sit in the per-team lists of Changement.
    /// </summary>
    public class TupleSubstitutePlayer {
        public TupleSubstitutePlayer(int idNewPlayer, byte rankPlayerToSub) {
            this.Item1 = idNewPlayer;
            this.Item2 = rankPlayerToSub;
        }

        public int Item1 { get; set; }
        public byte Item2 { get; set; }
    }
}
