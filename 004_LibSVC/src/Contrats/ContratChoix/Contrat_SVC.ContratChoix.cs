/*
 * Scores how attractive an offered contract is to the coach or player receiving it, so offers can
 * be compared and possibly refused. Each subclass constructor loads the team, coach or player
 * through the service lookups and then calls CalculPointContrat. That pass adds points to a raw
 * `calcul` sum and to two value/total pairs, one for the team and one for the contract terms. The
 * interest properties turn those pairs into percentages. InteretGlobal weights the contract
 * percentage twice as heavily as the team percentage, except for the youth-player class, which
 * pools both pairs. RetournerUneInstanceDeContratChoix picks the scoring subclass from the runtime
 * type of the contract.
 */
using LibCONSTANTES.Competitions.Clubs;
using LibMETIER.Coachs;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace LibSVC.Contrats.ContratChoix
{
    /// <summary>
    /// Holds the shared accumulators and the percentage formulas. Points are only added by subclass
    /// scoring passes, so a plain instance keeps every interest at 0.
    /// </summary>
    public class ContratChoix
    {
        #region variables

        protected LibMETIER.Equipes.Equipe equipe;

        /// <summary>
        /// Takes the generator held by Partie_Memoire rather than creating a new one, so every
        /// instance draws from that same object.
        /// </summary>
        protected Random random;

        /// <summary>
        /// Stays 0 unless a scoring pass sets it. ContratChoixCoachClub.Salaire sets it to 2 when
        /// the salary score falls below -40.
        /// </summary>
        protected byte refus;

        /// <summary>
        /// variable de travail
        /// </summary>
        protected double calcul;
        /// <summary>
        /// Multiplies the coach value in ContratChoixCoachClub.Salaire. Scoring runs inside the
        /// constructor, so the value in force then is this default of 1.0, and setting the property
        /// afterwards does not rescore.
        /// </summary>
        private double coeff_temporel = 1.0;

        /// <summary>
        /// Each pair is numerator (Valeur) over maximum reachable points (Total). Valeur can go
        /// negative through penalties or exceed Total through bonuses, which is why the percentage
        /// getters clamp.
        /// </summary>
        protected double _interetPourEquipeValeur;
        protected double _interetPourEquipeTotal;
        protected double _interetPourLeContratValeur;
        protected double _interetPourLeContratTotal;

        /// <summary>
        /// Starts empty. RaisonsDuRefus exposes this same list object, so callers can read or add
        /// to it directly.
        /// </summary>
        protected List<LibMETIER.Contrats.RaisonsRefus.RaisonRefus> _raisonsRefus;
        #endregion variables

        /// <summary>
        /// Zeroes the four accumulators before any subclass constructor runs its scoring pass on
        /// top of them.
        /// </summary>
        public ContratChoix()
        {
            _raisonsRefus = new List<LibMETIER.Contrats.RaisonsRefus.RaisonRefus>();
            this.random = LibMEMOIRE.Partie.Partie_Memoire.random;

            _interetPourEquipeTotal = 0.0;
            _interetPourEquipeValeur = 0.0;
            _interetPourLeContratTotal = 0.0;
            _interetPourLeContratValeur = 0.0;
        }

        #region proprietes
        public LibMETIER.Equipes.Equipe Equipe
        {
            get { return equipe; }
            set { equipe = value; }
        }

        public byte Refus
        {
            get { return refus; }
            set { refus = value; }
        }

        public List<LibMETIER.Contrats.RaisonsRefus.RaisonRefus> RaisonsDuRefus
        {
            get { return _raisonsRefus; }
        }

        /// <summary>
        /// Public setter lets callers overwrite the raw sum. The percentages are computed from the
        /// accumulator fields and are not affected by it.
        /// </summary>
        public double Calcul
        {
            get { return calcul; }
            set { calcul = value; }
        }

        public double Coeff_temporel
        {
            get { return coeff_temporel; }
            set { coeff_temporel = value; }
        }
        #endregion proprietes

        #region proprietes INTERETS


        public double InteretPourEquipe
        {
            get
            {
                // A zero or negative total gives 0 instead of dividing by zero. Example: value 150
                // over total 200 gives 75.
                double d = _interetPourEquipeTotal > 0.0 ? 100.0 * (_interetPourEquipeValeur / _interetPourEquipeTotal) : 0;

                if (d > 100.0)
                {
                    d = 100.0;
                }
                else if (d < 0.0)
                {
                    d = 0.0;
                }
                return d;
            }
        }

        public double InteretPourLeContrat
        {
            get
            {
                // Same formula as the team side, applied to the contract pair and clamped to
                // 0–100.
                double d = _interetPourLeContratTotal > 0.0 ? 100.0 * (_interetPourLeContratValeur / _interetPourLeContratTotal) : 0;

                if (d > 100.0)
                {
                    d = 100.0;
                }
                else if (d < 0.0)
                {
                    d = 0.0;
                }
                return d;
            }
        }

        /// <summary>
        /// Allows up to 115 so a very good contract can make up for a weak team inside
        /// InteretGlobal. Example: team 40 and contract 115 give (40 + 230) / 3 = 90.
        /// </summary>
        private double InteretPourLeContrat115
        {
            get
            {
                double d = _interetPourLeContratTotal > 0.0 ? 100.0 * (_interetPourLeContratValeur / _interetPourLeContratTotal) : 0;

                if (d > 115.0)
                {
                    d = 115.0;
                }
                else if (d < 0.0)
                {
                    d = 0.0;
                }
                return d;
            }
        }

        /// <summary>
        /// Has no upper cap, only the floor at 0. It feeds InteretGlobalNonArrondi and ToString.
        /// </summary>
        private double InteretPourLeContratNonArrondi
        {
            get
            {
                double d = _interetPourLeContratTotal > 0.0 ? 100.0 * (_interetPourLeContratValeur / _interetPourLeContratTotal) : 0;

                if (d < 0.0)
                {
                    d = 0.0;
                }
                return d;
            }
        }

        public virtual double InteretGlobal
        {
            get
            {
                // Contract counts twice against the team once. Example: team 60 and contract 90
                // give (60 + 180) / 3 = 80.
                double d = (InteretPourEquipe + InteretPourLeContrat115 * 2.0) / 3.0;

                if (d > 100.0)
                {
                    d = 100.0;
                }
                else if (d < 0.0)
                {
                    d = 0.0;
                }
                return d;
            }
        }

        public double InteretGlobalNonArrondi
        {
            get
            {
                // Unclamped, so it can pass 100. Example: team 100 and uncapped contract 160 give
                // (100 + 320) / 3 = 140.
                double d = (InteretPourEquipe + InteretPourLeContratNonArrondi * 2.0) / 3.0;

                return d;

            }
        }
        #endregion proprietes INTERETS

        public override string ToString()
        {
            // Needs equipe to be set, so it throws on the fallback instance from the factory. It
            // always uses the base weighted formula, even for ContratChoixJoueurJeune, whose
            // InteretGlobal pools the pairs instead.
            return equipe.NomCourtEquipe + " - int glob:" + Math.Round(InteretGlobalNonArrondi) + ", sal: " + Math.Round(InteretPourLeContratNonArrondi) + ", equ:" + Math.Round(InteretPourEquipe);
        }

        #region methodes BDD

        /// <summary>
        /// A surcharger
        /// </summary>
        public virtual void InsererBDD()
        {

        }
        #endregion methodes BDD

        #region methodes partagees
        /// <summary>
        /// Surchargé
        /// </summary>
        protected virtual void CalculPointContrat()
        {

        }
        #endregion methodes partagees

        #region methodes statiques
        /// <summary>
        /// The type tests run in order and the first match wins, so a contract matching several
        /// listed types gets the earliest class.
        /// </summary>
        public static ContratChoix RetournerUneInstanceDeContratChoix(Contrat contrat)
        {
            if (contrat is LibMETIER.Contrats.ContratJoueurEspoir)
            {
                return new ContratChoixJoueurJeune((LibMETIER.Contrats.ContratJoueurEspoir)contrat);
            }
            if (contrat is LibMETIER.Contrats.ContratJoueurPigisteMedical)
            {
                return new ContratChoixJoueurPigisteMedical((LibMETIER.Contrats.ContratJoueurPigisteMedical)contrat);
            }
            if (contrat is LibMETIER.Contrats.ContratJoueurSimple)
            {
                return new ContratChoixJoueurSimple((LibMETIER.Contrats.ContratJoueurSimple)contrat, true);
            }
            if (contrat is LibMETIER.Contrats.ContratsMELTANIA.ContratJoueurMELTANIA)
            {
                return new ContratChoixJoueurMELTANIA((LibMETIER.Contrats.ContratsMELTANIA.ContratJoueurMELTANIA)contrat);
            }
            if (contrat is LibMETIER.Contrats.ContratCoachClub)
            {
                return new ContratChoixCoachClub((LibMETIER.Contrats.ContratCoachClub)contrat);
            }
            if (contrat is LibMETIER.Contrats.ContratCoachInternational)
            {
                return new ContratChoixCoachInternational((LibMETIER.Contrats.ContratCoachInternational)contrat);
            }
            // The fallback has no team and no scores. All interests read 0 and ToString throws
            // because equipe is null.
            return new ContratChoix();
        }
        #endregion methodes statiques
    }

    /// <summary>
    /// Constructor resolves the team and coach from the ids stored on the contract. The subclass
    /// scoring methods check coach for null but use Equipe without a check.
    /// </summary>
    public abstract class ContratChoixCoach : ContratChoix
    {

        #region variables
        /// <summary>
        /// Can be null. Every coach-dependent scoring step in the subclasses then gives its floor
        /// value.
        /// </summary>
        public Coach coach;
        protected LibMETIER.Contrats.ContratCoach contrat;
        #endregion variables

        #region constructeur
        public ContratChoixCoach(LibMETIER.Contrats.ContratCoach _mc)
        {
            this.contrat = _mc;
            // Reads the contrat field assigned just above, so that assignment must stay first.
            this.Equipe = Equipes_SVC.RechercherEquipeParId(contrat.Id_equipe);
            this.coach = Coachs_SVC.RechercherCoachParId(_mc.Id_coach);
        }
        #endregion constructeur

        #region methodes BDD
        /// <summary>
        /// Persists the wrapped coach contract, including any changes made through the Contrat
        /// setter.
        /// </summary>
        public override void InsererBDD()
        {
            Contrats_SVC.PersistContratCoach(contrat);
        }
        #endregion methodes BDD

        #region proprietes
        public LibMETIER.Contrats.ContratCoach Contrat
        {
            get { return contrat; }
            set { contrat = value; }
        }
        #endregion proprietes
    }

    public class ContratChoixCoachClub : ContratChoixCoach
    {

        #region constructeur
        /// <summary>
        /// The base constructor has already loaded equipe and coach, which CalculPointContrat
        /// needs.
        /// </summary>
        public ContratChoixCoachClub(LibMETIER.Contrats.ContratCoach _mc): base(_mc)
        {
            this.CalculPointContrat();
        }
        #endregion constructeur

        #region methodes partagees
        protected override void CalculPointContrat()
        {
            // Only calcul is reset here. The interest accumulators keep what they hold, and this
            // pass runs once, from the constructor.
            this.calcul = 0;
            int pa = Pays();

            // A coach already working for this team gets 400 on both contract value and contract
            // total, which pulls the contract percentage toward 100.
            if (this.coach!=null && this.coach.EquipeId == this.contrat.Id_equipe)
            {
                this.calcul += 400;
                this._interetPourLeContratTotal += 400;
                this._interetPourLeContratValeur += 400;
            }

            this.calcul += Primechampionnat();
            this.calcul += Primecoupe();
            this.calcul += Duree();
            this.calcul += BudgetEquipe();
            this.calcul += Salaire();
            this.calcul += RenomeeEquipe();
            // pa is 0 or 1, so nationality adds 0 or 60 to calcul.
            this.calcul += pa * 60;

            // Team pair gets 60 out of 60 on a nationality match and 0 out of 60 otherwise.
            this._interetPourEquipeValeur += pa*60;
            this._interetPourEquipeTotal += 60;
        }

        /**
         * Fonction qui évalue le différentiel entre la renomme du coach et celle de l'équipe
         * renomée équipe +5 = renomée coach ==> 200
         * différence de moins de 10 points ==> 150
         * différence de moins de 20 points ==> 100
         * différence de moins de 30 points ==> 50
         * différence de moins de 40 points ==>  25
         * différence de plus de 40 points ==> 5
         * @return void
         */
        private double RenomeeEquipe()
        {
            // The team total gains 200 on every path. With no coach the team side scores 0 out of
            // 200.
            double plancher = 0;

            if (coach == null)
            {
                _interetPourEquipeTotal += 200;
                return plancher;
            }

            // Teams up to 5 below the coach's renown, or above him, get the full 200. Example:
            // team 50 and coach 54 gives 200; team 50 and coach 58 gives diff 8 and 150.
            if(Equipe.Renomee + 5.0f >= coach.Renomee)
            {
                plancher = 200;
            }
            else
            {
                double diff = this.coach.Renomee - this.equipe.Renomee;

                if(diff < 10)
                {
                    plancher = 150;
                }
                else if(diff < 20)
                {
                    plancher = 100;
                }else  if(diff < 30)
                {
                    plancher = 50;
                }else  if(diff < 40)
                {
                    plancher = 25;
                }
                else
                {
                    plancher = 5;
                }
            }

            _interetPourEquipeTotal += 200;
            _interetPourEquipeValeur += plancher;

            return plancher;
        }

        /** Evaluation de l'interet pour le contrat avec pour le pays
         * Egalité ==> 1 points
         * autre ==> 0 points
         */
        private int Pays()
        {
            // Returns 1 only when the team's country equals the coach's nationality. With no coach
            // it returns 0.
            int pays = 0;
            if(coach!=null && Equipe.PaysId == coach.NationaliteId)
            {
                pays = 1;
            }

            return pays;
        }

        /** Evaluation de l'interet pour le contrat avec pour les primes sur la coupe
         * Une prime de 100 000€ = 14 points
         * @return void
         */
        private int Primecoupe()
        {
            // Requires a ContratCoachClub; the cast throws otherwise. Each 10 000 of cup bonus
            // earns 14 points, e.g. 50 000 gives 5 × 14 = 70. The amount goes to both value and
            // total, so it can only raise the contract percentage.
            int pc = Convert.ToInt32(Math.Round((((ContratCoachClub)this.contrat).Victoire_coupe / 10000), 0)) * 14;
            this._interetPourLeContratTotal += pc;
            this._interetPourLeContratValeur += pc;
            return pc;
        }

        /**
         * Evaluation de l'interet pour le contrat avec pour les primes sur le championnat
         * Une prime de 100 000€ = 14 points
         * @return void
         */
        private int Primechampionnat()
        {
            // Same rule as Primecoupe for the league bonus: 50 000 gives 70, added to both value
            // and total.
            int pc = Convert.ToInt32(Math.Round((((ContratCoachClub)this.contrat).Victoire_championnat / 10000), 0)) * 14;
            this._interetPourLeContratTotal += pc;
            this._interetPourLeContratValeur += pc;
            return pc;
        }

        /** Evaluation de l'interet pour le contrat avec pour la durée du contrat
         * Durée = 1 saison ==> 0 points
         * Durée = + 2 saisons ==> 70 points
         * Durée = + 3 saisons ==> 120 points
         * @return void
         */
        private int Duree()
        {
            int d = 0;
            // The later test overwrites the earlier one. Example: Duree 30 gives 70, Duree 40
            // gives 120, Duree 20 gives 0. The total gains 120 whatever the result.
            if (this.contrat.Duree > 22)
            {
                d = 70;
            }
            if (this.contrat.Duree > 34)
            {
                d = 120;
            }
            
            this._interetPourLeContratTotal += 120;
            this._interetPourLeContratValeur += d;
            return d;
        }

        /** Evaluation de l'interet pour le contrat avec pour la masse salariale
         * Masse salariale > 1M€ ==> 10 points
         * Masse salariale > 1.5M€ ==> 15 points
         * Masse salariale > 2M€ ==> 20 points
         * Masse salariale > 2.5M€ ==> 25 points
         * Masse salariale > 3M€ ==> 30 points
         * Masse salariale > 3.5M€ ==> 35 points
         * Masse salariale > 4M€ ==> 45 points
         * @return void
         */
        private int BudgetEquipe()
        {
            // Only club teams score. Later thresholds overwrite earlier ones, so 2 200 000 gives
            // 20. Any exception is swallowed and leaves 0, and the team total still gains 45.
            int b = 0;

            try
            {
                if (this.equipe is EquipeClub)
                {
                    Int64 masseSal = ((EquipeClub)this.equipe).MasseSalariale;
                    if (masseSal > 1000000)
                    {
                        b = 10;
                    }
                    if (masseSal > 1500000)
                    {
                        b = 15;
                    }
                    if (masseSal > 2000000)
                    {
                        b = 20;
                    }
                    if (masseSal > 2500000)
                    {
                        b = 25;
                    }
                    if (masseSal > 3000000)
                    {
                        b = 30;
                    }
                    if (masseSal > 3500000)
                    {
                        b = 35;
                    }
                    if (masseSal > 4000000)
                    {
                        b = 45;
                    }
                }
            }
            catch
            {
            }

            this._interetPourEquipeTotal += 45;
            this._interetPourEquipeValeur += b;
            return b;
        }

        /** Evaluation de l'interet pour le contrat avec pour le salaire
         *
         * @return void
         */
        private int Salaire()
        {
            int s = 0;

            if (coach != null)
            {
                // Coach value scaled by Coeff_temporel, which is 1.0 during constructor scoring.
                double valeurCoach = coach.Valeur;
                valeurCoach *= this.Coeff_temporel;
                double diff = this.contrat.Salaire - valeurCoach;
                // Cubic in the gap between offered salary and coach value. Near small gaps it acts
                // as about 0.1 × diff + 101.7. Example: diff 0 gives 102, diff 1000 gives 202,
                // diff -2000 gives -98.
                double va = ((-9.516982E-21 * diff * diff * diff) - (1.196613E-12 * diff * diff)) + (0.1000009 * diff) + 101.715;
                s = (int)Math.Round(va,0);

                // A gap below roughly -1417 makes va fall under -40 and marks the offer with Refus
                // 2. Points are still added.
                if (va < -40)
                {
                    this.Refus = 2;
                }
            }

            // The total gains at least 150. Scores above 150 add equally to value and total.
            // Negative scores lower the value. With no coach this side is 0 out of 150.
            this._interetPourLeContratTotal += s > 150 ? s : 150;
            this._interetPourLeContratValeur += s;
            return s;
        }
        #endregion methodes partagees
    }

    /// <summary>
    /// Scores national-team coaching offers. Compared with the club version it has a 200 same-team
    /// bonus, longer duration tiers, a nationality step worth 200, a different renown table, and no
    /// bonus or budget steps.
    /// </summary>
    public class ContratChoixCoachInternational : ContratChoixCoach
    {

        #region constructeur
        public ContratChoixCoachInternational(LibMETIER.Contrats.ContratCoach _mc) : base(_mc)
        {
            this.CalculPointContrat();
        }
        #endregion constructeur

        #region methodes partagees
        protected override void CalculPointContrat()
        {
            this.calcul = 0;

            // Same-team bonus of 200 goes to calcul and to both contract value and total.
            if (this.coach != null && this.coach.EquipeId == this.contrat.Id_equipe)
            {
                this.calcul += 200;
                this._interetPourLeContratTotal += 200;
                this._interetPourLeContratValeur += 200;
            }

            this.calcul += this.Duree();
            this.calcul += this.Salaire();
            this.calcul += this.Pays();
            this.calcul += this.RenomeeEquipe();
        }

        /** Evaluation de l'interet pour le contrat avec comme le pays
         * s'il match => 200 points
         * */
        private double Pays()
        {
            // Adds to both value and total only on a match. A mismatch leaves the team percentage
            // untouched rather than lowering it.
            double pays = 0;
            if (this.coach != null && this.Equipe.PaysId == coach.NationaliteId)
            {
                pays = 200;
                this._interetPourEquipeTotal += 200;
                this._interetPourEquipeValeur += 200;
            }
            return pays;
        }

        /** Evaluation de l'interet pour le contrat avec pour la durée du contrat
         * Durée = 1 saison ==> 0 points
         * Durée = + 2 saisons ==> 70 points
         * Durée = + 3 saisons ==> 120 points
         * Durée = + 4 saisons ==> 160 points
         * @return void
         */
        private int Duree()
        {
            // Later tests overwrite earlier ones. Example: Duree 40 gives 120 and Duree 50 gives
            // 160. The total gains 160 whatever the result.
            int d = 0;
            if (this.contrat.Duree > 22)
            {
                d = 70;
            }
            if (this.contrat.Duree > 34)
            {
                d = 120;
            }
            if (this.contrat.Duree > 46)
            {
                d = 160;
            }

            this._interetPourLeContratTotal += 160;
            this._interetPourLeContratValeur += d;
            return d;
        }
        /** Evaluation de l'interet pour le contrat avec pour le salaire
        *
        * @return void
        */
        private int Salaire()
        {
            int s = 0;

            
            return s;
        }

        /**
         * Fonction qui évalue le différentiel entre la renomme du coach et celle de l'équipe
         * renomée équipe +5 = renomée coach ==> 200
         * différence de moins de 10 points ==> 150
         * différence de moins de 20 points ==> 125
         * différence de moins de 30 points ==> 75
         * différence de moins de 40 points ==>  50
         * différence de plus de 40 points ==> 25
         * @return void
         */
        private double RenomeeEquipe()
        {
            // The team total gains 200 on every path, as in the club version. Only the tier values
            // differ. Example: team 55 and coach 80 gives diff 25 and 75.
            double plancher = 0;

            if (coach == null)
            {
                _interetPourEquipeTotal += 200;
                return plancher;
            }

            if (Equipe.Renomee + 5.0f >= coach.Renomee)
            {
                plancher = 200;
            }
            else
            {
                double diff = this.coach.Renomee - this.equipe.Renomee;

                if (diff < 10)
                {
                    plancher = 150;
                }
                else if (diff < 20)
                {
                    plancher = 125;
                }
                else if (diff < 30)
                {
                    plancher = 75;
                }
                else if (diff < 40)
                {
                    plancher = 50;
                }
                else
                {
                    plancher = 25;
                }
            }

            _interetPourEquipeTotal += 200;
            _interetPourEquipeValeur += plancher;

            return plancher;
        }


        #endregion methodes partagees
    }



    /// <summary>
    /// Base for player offers. The constructor loads the player's running contract, the player and
    /// the team, the last through the club-team service, so subclasses cast equipe to EquipeClub.
    /// </summary>
    public class ContratChoixJoueur : ContratChoix
    {
        #region variables
        protected Joueur joueur;
        protected ContratJoueur contratEnCours;
        /// <summary>
        /// Private to this class. ContratChoixJoueurJeune declares its own field of the same name
        /// and stores the same object in it.
        /// </summary>
        ContratJoueur contrat;

        /// <summary>
        /// Filled and sorted by etablirConcurence. It is never cleared there, so each call appends
        /// again.
        /// </summary>
        protected List<Joueur> listJoueurPoste1;
        protected List<Joueur> listJoueurPoste2;

        protected double _valeurSalaire;
        protected double _totalSalaire;

        #endregion variables

        #region constructeur
        public ContratChoixJoueur(ContratJoueur mc)
        {
            this.listJoueurPoste1 = new List<LibMETIER.Joueurs.Joueur>();
            this.listJoueurPoste2 = new List<LibMETIER.Joueurs.Joueur>();
            this.contrat = mc;
            this.contratEnCours = LibDAO.Contrats.Contrats_DAO.RechercherContratJoueurEnCours(mc.Id_joueur);
            this.joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(mc.Id_joueur);
            this.Equipe = EquipesClubs_SVC.RechercherEquipeParId(mc.Id_equipe);
        }
        #endregion constructeur

        #region methodes partagees

        /// <summary>
        /// Builds the player's competition in the squad. Positions where the player has aptitude of
        /// 80 or more are collected, then each teammate is matched on those positions. A teammate
        /// can land in listJoueurPoste2 once per matching secondary position.
        /// </summary>
        protected void etablirConcurence()
        {
            try
            {
                List<int> listPoste = new List<int>();
                Byte p = joueur.Aptitudes.GetAptitudePrincipale();
                int[] tabApt = joueur.Aptitudes.Poste;
                // Starts at index 1, so position 0 of Poste is never collected.
                for (int i = 1; i < tabApt.Length; i++)
                {
                    if (tabApt[i] >= 80)
                    {

                        listPoste.Add(i);
                    }
                }

                for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                {
                    // Recuperation du joueur a analyser
                    Joueur jt = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);
                    int[] _tabApt = jt.Aptitudes.Poste;
                    for (int j = 0; j < listPoste.Count; j++)
                    {
                        // The main position counts only when the teammate is at exactly 100 there.
                        // Other collected positions need the teammate at exactly 80.
                        if (listPoste[j] == p && _tabApt[listPoste[j]] == 100)
                        {
                            listJoueurPoste1.Add(jt);
                        }
                        else if (listPoste[j] != p && _tabApt[listPoste[j]] == 80)
                        {
                            listJoueurPoste2.Add(jt);
                        }
                    }
                }

                // Best average first. On an exception both lists keep whatever was added before
                // it, unsorted.
                if (listJoueurPoste1.Count != 0)
                {
                    listJoueurPoste1 = listJoueurPoste1.OrderByDescending(u => u.Moyenne).ToList();
                }
                if (listJoueurPoste2.Count != 0)
                {
                    listJoueurPoste2 = listJoueurPoste2.OrderByDescending(u => u.Moyenne).ToList();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("etablirConcurence"));
            }
        }

        /// <summary>
        /// No-op here. Subclasses may override it to rescore after a salary change.
        /// </summary>
        public virtual void ReCalculerPointsApresChangementSalaire()
        {
        }

        #endregion methodes partagees

        #region proprietes
        public LibMETIER.Joueurs.Joueur Joueur
        {
            get { return joueur; }
            set { joueur = value; }
        }

        public virtual ContratJoueur Contrat
        {
            get { return contrat;  }
        }




        #endregion proprietes


    }



    #region class ContratJoueurJeune
    public class ContratChoixJoueurJeune : ContratChoixJoueur
    {
        #region variables
        ContratJoueurEspoir contrat;
        #endregion variables

        #region constructeur
        /// <summary>
        /// The base constructor has already loaded joueur, equipe and contratEnCours, which every
        /// evaluation step reads.
        /// </summary>
        public ContratChoixJoueurJeune(ContratJoueurEspoir mc) : base(mc)
        {
            this.contrat = mc; 
            this.CalculPointContrat();
        }
        #endregion constructeur

        #region methodes partagees
        /// <summary>
        /// Each step adds to the shared accumulators. All but EvalRole catch and log their own
        /// exceptions, so a failing step keeps what it added before the failure and the later steps
        /// still run.
        /// </summary>
        protected override void CalculPointContrat()
        {
            EvalEquipe();
            EvalManifestationsInterets();
            EvalPays();
            EvalRole();
        }

        private void EvalManifestationsInterets()
        {
            try
            {
                // Only the first recorded interest for this team counts. Three times its value
                // goes to both value and total, so it pulls the team percentage toward 100.
                JoueurInteret ji = joueur.Mental.ListeInterets.Where(u => u.IdEquipe == this.equipe.IdEquipe).FirstOrDefault();
                if(ji != null)
                {
                    _interetPourEquipeTotal +=3* ji.ValeurInteret;
                    _interetPourEquipeValeur += 3* ji.ValeurInteret;
                }
            }            
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalManifestationsInterets"));
            }
        }

        private void EvalPays()
        {
            try
            {
                // The second nationality counts only when it is positive. A match adds 40 to
                // calcul and to the team value. The total gains 40 on both outcomes.
                if (joueur.EtatCivil.Nationalite == equipe.PaysId || (joueur.EtatCivil.Nationalite_bis > 0 && joueur.EtatCivil.Nationalite_bis == equipe.PaysId))
                {
                    this.calcul += 40;
                    this._interetPourEquipeValeur += 40;
                }
                this._interetPourEquipeTotal += 40;
                // This penalty hits only the team value, not calcul or the total. A ChampionnatId
                // of 0 short-circuits before the competition lookup. A non-club team makes the
                // cast throw after the total has already gained 40.
                if(this.joueur.EtatCivil.Nationalite == 2 && ((EquipeClub)equipe).ChampionnatId >0 && LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(((EquipeClub)equipe).ChampionnatId).ChampionnatPays != 2)
                {
                    _interetPourEquipeValeur -= 200;
                }

            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalPays"));
            }
        }

        /// <summary>
        /// Each helper is capped at 50, so the sum can reach at most 150. The helpers update the
        /// contract accumulators themselves, and this method adds the sum to calcul only.
        /// </summary>
        private void EvalRole()
        {
            // Sur 150
            Int32 nRole = 0;
            nRole += this.evalPromesse();
            nRole += this.evalStatut();
            nRole += this.evalResponsabilité();
            nRole = nRole > 150 ? 150 : nRole;
            this.calcul += nRole;
        }

        private Int32 evalResponsabilité()
        {
            // 50
            int i = 0;
            // Responsibilities not listed here, or listed without an increment, score 0. The
            // contract total still gains 50.
            switch (contrat.Responsabilite)
            {
                case Poste.SansIntéret:
                    i = i;
                    break;
                case Poste.Titulaire:
                case Poste.MembreDeLaRotation:
                case Poste.DualyStarter:
                    i += 50;
                    break;
                case Poste.RemplacantInconditionel:
                    i += 40;
                    break;
                case Poste.ExJoueurDepaysé:
                    i += 20;
                        break;
            }
            i = i > 50 ? 50 : i;
            _interetPourLeContratTotal += 50;
            _interetPourLeContratValeur += i;
            return i;
        }

        private Int32 evalPromesse()
        {
            // 50
            int i = 0;
            // With no promise, the score depends on age: 23 or under gives 40, older gives 10.
            switch (contrat.Promesse)
            {
                case PromesseDUnContrat.ClauseLibératoire:
                case PromesseDUnContrat.Ambition:
                    i += 50;
                    break;
                case PromesseDUnContrat.Retraite:
                    i += 40;
                    break;
                case PromesseDUnContrat.Formation:
                    i += 30;
                    break;
                case PromesseDUnContrat.JoueurJeune:
                    i += 20;
                        break;
                case PromesseDUnContrat.Aucune:
                    if (joueur.EtatCivil.Age <= 23)
                    {
                        i += 40;
                    }
                    else
                    {
                        i += 10;
                    }
                    break;
                case PromesseDUnContrat.ApportFinancierERavalement:
                    i = i;
                    break;
            }
            i = i > 50 ? 50 : i;
            _interetPourLeContratTotal += 50;
            _interetPourLeContratValeur += i;
            return i;
        }

        private Int32 evalStatut()
        {
            // 50
            int i = 0;
            // Four statuses earn the full 50. MeilleurEspoir earns 35 only up to age 23.
            // Everything else earns 20, e.g. MeilleurEspoir at 25 gets 20.
            if (contrat.Statut == SatisfactionStatut.JoueurCadre || contrat.Statut == SatisfactionStatut.Capitaine || contrat.Statut == SatisfactionStatut.SolideElement || contrat.Statut == SatisfactionStatut.CoqueleuxDuVestiaire)
            {
                i += 50;
            }
            else if (contrat.Statut == SatisfactionStatut.MeilleurEspoir && joueur.EtatCivil.Age <= 23)
            {
                i += 35;
            }
            else
            {
                i += 20;
            }
            i = i > 50 ? 50 : i;
            _interetPourLeContratTotal += 50;
            _interetPourLeContratValeur += i;
            return i;
        }
        #endregion methodes partagees

        #region methodes privees
        /// <summary>
        /// Needs a club team; the first cast throws otherwise, and that skips every later step of
        /// this method.
        /// </summary>
        protected void EvalEquipe()
        {
            try
            {
                // A team with no championship skips the league reputation step, and its 25 points
                // are not added to the total.
                if(((EquipeClub) equipe).ChampionnatId> 0)
                {
                    calcul += this.reputationChampionnat();
                }
                calcul += this.reputationEquipe();
                calcul += this.EcartParRapportAMaCote();
                calcul += this.FutursCoequipiers();
                // An age category of 0 gives 100 out of 100, pushing the team percentage up.
                if (((EquipeClub)equipe).CategorieAgeCalendrier == 0)
                {
                    calcul += 100;
                    _interetPourEquipeTotal += 100;
                    _interetPourEquipeValeur += 100;
                }
                calcul += this.ancienneEquipe();

                if (joueur.EtatCivil.Nationalite == 2 && ((EquipeClub) equipe).ChampionnatId != CompetitionConstantes.COMPETITION_NCAA)
                {
                    // The total is left unchanged, so the -500 lowers the team percentage and
                    // calcul without raising the maximum.
                    _interetPourEquipeTotal += 0;
                    _interetPourEquipeValeur += -500;
                    calcul -= 500;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalEquipe"));
            }
        }

        
        /// <summary>
        /// Compares the player's overall rating with the team's renown, using national renown for
        /// clubs. The further the player sits above the team, the lower the score.
        /// </summary>
        private double EcartParRapportAMaCote()
        {
            double i = 0;
            double coteJoueur = Joueurs_SVC.CalculerCoteDuJoueurGlobale(this.joueur, this.equipe.PaysId);
            double diff = coteJoueur - (this.Equipe is EquipeClub ? ((EquipeClub)this.Equipe).RenomeeNationale : this.equipe.Renomee);

            // Example: rating 70 against renown 60 gives diff 10 and 48. The result is then
            // clamped to 0–120.
            i = -1.2 * diff + 60;

            if (i < 0)
            {
                i = 0;
            }
            else if (i > 120)
            {
                i = 120;
            }

            // For low-rated players a weak result is replaced by a rating-only line. Example:
            // rating 40 gives 37.143 − 27.428 = 9.7.
            if (coteJoueur < 50 && i < 30)
            {
                i = -0.6857 * coteJoueur + 37.143;
            }

            int pl = 60;
            // The total gains the larger of i and 60, measured before the bonus below.
            this._interetPourEquipeTotal += i>pl? i: pl;

            // Je rajoute des points car c'est le motif le plus important de non signature de contrat
            if (i > pl+35)
            {
                // Above 95, 35 is added. Between 60 and 95, i becomes 2i − 60, e.g. 80 becomes 100
                // against a total of 80, so strong fits push the team value past its total.
                i += 35;
            }
            else if (i>pl)
            {
                i += i - pl;
            }
            if (i<0)
            {
                i = 0;
            }

            _interetPourEquipeValeur += i;
            return i;
        }

        private double FutursCoequipiers()
        {
            // Counts affinities of 70 or more of type 1 whose person id is in the team's player
            // list. Each one adds 40.
            List<LibMETIER.Humains.Affinites.Affinite> listAffEquipe = this.joueur.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite >= 70 && u.TypePersonneAimee == 1 && this.equipe.ListeJoueurs.Contains(u.IdPersonneAimee)).ToList();
            double valeurAffEquipe = 40 * listAffEquipe.Count;

            // A type 2 affinity of 70 or more with the team's coach id adds 65. It is only checked
            // when the team has a coach id above 0.
            if (this.equipe.CoachId>0 && (this.joueur.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite >= 70 && u.TypePersonneAimee == 2 && u.IdPersonneAimee == this.equipe.CoachId)).FirstOrDefault() != null)
            {
                valeurAffEquipe += 65;
            }


            // Value and total grow by the same amount, so teammates and the coach can only raise
            // the team percentage. Example: two friends plus the coach give 145 out of 145.
            this._interetPourEquipeTotal += valeurAffEquipe;
            this._interetPourEquipeValeur += valeurAffEquipe;

            return valeurAffEquipe;
        }

        private Int32 ancienneEquipe()
        {
            int i = 0;

            int anciennete = 0;
            // Sums the durations of the player's past contracts with this team.
            List<ContratJoueur> anciensCtr = LibDAO.Contrats.Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(this.joueur.EtatCivil.IdJoueur, 50);
            for (int y = 0; y < anciensCtr.Count; y++)
            {
                if (anciensCtr[y].Id_equipe == this.Equipe.IdEquipe)
                {
                    anciennete += anciensCtr[y].Duree;
                }
            }

            // A running contract with this same team adds its duration and a flat 15.
            if(this.contratEnCours!= null && this.contratEnCours.Id_equipe == this.Equipe.IdEquipe)
            {
                anciennete += this.contratEnCours.Duree;
                i += 15;
            }

            // Example: 24 running plus 20 past gives 44, so 15 + 40 = 55, capped to 50. The total
            // always gains 50.
            if (anciennete > 36)
            {
                i += 40;
            }
            else if (anciennete > 24)
            {
                i += 32;
            }
            else if (anciennete > 15)
            {
                i += 20;
            }
            i = i > 50 ? 50 : i;
            this._interetPourEquipeTotal += 50;
            this._interetPourEquipeValeur += i;

            return i;
        }

        private Int32 niveauEquipe()
        {
            int i = 0;

            
            return i;
        }

        private Int32 reputationChampionnat()
        {
            // Scales the league's Reputation to at most 25, e.g. Reputation 80 gives 20. The
            // lookup here goes through CompetitionsClubs_SVC.
            int i = 25*LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)this.equipe).ChampionnatId).Reputation / 100;
            i = i > 25 ? 25 : i;

            this._interetPourEquipeTotal += 25;
            this._interetPourEquipeValeur += i;

            return i;
        }

        private Int32 reputationEquipe()
        {
            double renomee = this.Equipe is EquipeClub ? ((EquipeClub)this.Equipe).RenomeeNationale : this.equipe.Renomee;

            // Fifth-degree curve in renown. Convert.ToInt32 rounds to the nearest integer, e.g.
            // renown 30 gives about 4.26 and so 4. The clamps below keep the result within 0–50.
            Int32 i = Convert.ToInt32((-0.00000005 * Math.Pow(renomee, 5)) + (0.00001 * Math.Pow(renomee, 4)) - (0.0012 * Math.Pow(renomee, 3)) + (0.0384 * Math.Pow(renomee, 2)) - (0.1677 * renomee) + (0.2483));
            //=-0,00000005X^5+0,00001X^4-0,0012X^3+0,0384X^2-0,1677X+0,2483
            //-0.00000005x5+0.00001x4-0.0012x3+0.0384x2-0.1677x+0.2483
            
            i = i > 50 ? 50: i;
            i = i < 0 ? 0 : i;

            
            float coef = 1.0f;

            switch (joueur.Mental.InteretPourRenommeeEquipe)
            {
                // 0 ==> 100%
                // 1 ==> 60%
                // 2 ==> 80%
                // 3 ==> 100%
                // 4 ==> 120%
                // 5 ==> 140%
                case 1 :
                    coef = 0.6f;
                    break;
                case 2:
                    coef = 0.8f;
                    break;
                case 4:
                    coef = 1.2f;
                    break;
                case 5:
                    coef = 1.4f;
                    break;
            }

            // The coefficient scales both value and total, while the unscaled i goes back into
            // calcul. Example: coefficient 1.4 and i 4 give value +5.6 and total +70. Values 0, 3
            // and anything unlisted keep 1.0.
            _interetPourEquipeTotal += 50 * coef;
            _interetPourEquipeValeur += i * coef;

            return i;
        }

        /// <summary>
        /// Il faut faire aussi le calcul de l'interet de l'equipe
        /// </summary>
        public override double InteretGlobal
        {
            get
            {
                double d = 0;
                // Pools the raw points of both pairs instead of weighting the two percentages.
                // Example: team 120 out of 300 and contract 150 out of 150 give 270 / 450 = 60,
                // where the base formula would give 80.
                if(this._interetPourLeContratTotal != 0 || this._interetPourEquipeTotal !=0)
                {
                    d = 100* (this._interetPourEquipeValeur + this._interetPourLeContratValeur) / (this._interetPourEquipeTotal + this._interetPourLeContratTotal);
                }

                if (d > 100.0)
                {
                    d = 100.0;
                }
                else if (d < 0.0)
                {
                    d = 0.0;
                }
                return d;
            }
        }
        #endregion methodes privees


    }
    #endregion class ContratJoueurJeune








}
