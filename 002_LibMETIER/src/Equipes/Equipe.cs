/*
 * Models a team and its links to other teams. Equipe keeps identity and display data, two rival
 * ids, three cohesion ratings, player id lists and per-competition complementary statistics.
 * EquipeAssociee is a read-only record tying a team to a parent team with an association type and
 * an age range. The parameterless constructor creates every list and also runs before the reader
 * constructor, so collections are empty rather than null after construction. Cohesion ratings
 * start at 50 and change only through InitialisationCohesion or their setters. Win and loss
 * results update a streak held in the statistics entry of the matching competition.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes
{
    /// <summary>
    /// Read-only pairing of a team with a parent team: every value comes from the constructor and
    /// no property has a setter.
    /// </summary>
    public class EquipeAssociee
    {
        private int _idEquipe;
        private int _idEquipeParente;
        private byte _typeAssociation;
        private byte _ageMin;
        private byte _ageMax;

        public EquipeAssociee(int id_equipe, int id_equipe_parente, byte type_association, byte age_min, byte age_max)
        {
            _idEquipe = id_equipe;
            _idEquipeParente = id_equipe_parente;
            _typeAssociation = type_association;
            _ageMin = age_min;
            _ageMax = age_max;
        }

        public int IdEquipe
        {
            get
            {
                return _idEquipe;
            }
        }

        public int IdEquipeParente
        {
            get
            {
                return _idEquipeParente;
            }
        }

        public byte TypeAssociation
        {
            get
            {
                return _typeAssociation;
            }
        }

        public byte AgeMin
        {
            get
            {
                return _ageMin;
            }
        }

        public byte AgeMax
        {
            get
            {
                return _ageMax;
            }
        }
    }
    /// <summary>
    /// représente une équipe
    /// </summary>
    public class Equipe
    {
        #region CHAMPS

        protected int id_equipe;
        protected string nom_equipe;
        protected string nom_court_equipe;
        private string _abrevLogo;
        private int _couleurHome;
        private int _couleurAway;
        /// <summary>
        /// Ids of up to two rival teams, compared against another team's IdEquipe by IsRivalTeam.
        /// </summary>
        private int _ennemie1;
        private int _ennemie2;
        /// <summary>
        /// Protected, so derived classes can write it directly; the public Sexe property has no
        /// setter.
        /// </summary>
        protected byte _sexe;
        private int _coach;
        private int _paysId;
        private string _abrevNom;
        private bool isEquipeActive;
        private List<StatistiqueComplementaireEquipe> _statsComplementaires;
        /// <summary>
        /// Player ids in list order; indexOfIdj returns positions in this list.
        /// </summary>
        private List<int> _ListeJoueurs;
        private List<int> _ListeJoueursADisposition;

        private float _cohesionAttaque;
        private float _cohesionDefenseIndividuelle;
        private float _cohesionDefenseZone;
        private float renommee;
        /// <summary>
        /// Staff de l'équipe
        /// </summary>
        private Staff _staffObjet;
        protected List<EquipeAssociee> _equipesAssociees;
        #endregion
        #region CONSTRUCTEURS
        /// <summary>
        /// Sets empty strings, empty lists and a cohesion of 50 for each of the three ratings;
        /// IdEquipe, colours, rivals, coach, country and renown stay at 0.
        /// </summary>
        public Equipe()
        {
            _coach = 0;
            nom_court_equipe = "";
            nom_equipe = "";
            _sexe = 0;
            _abrevNom = "";
            _abrevLogo = "";
            ListeJoueurs = new List<int>();
            _ListeJoueursADisposition = new List<int>();
            IsEquipeActive = false;
            _statsComplementaires = new List<StatistiqueComplementaireEquipe>();
            _cohesionAttaque = 50;
            _cohesionDefenseIndividuelle = 50;
            _cohesionDefenseZone = 50;
            _equipesAssociees = new List<EquipeAssociee>();
        }

        /// <summary>
        /// Runs only the parameterless constructor, so the result has the same defaults; the reader
        /// and connection are not read here, and cohesion is loaded by a separate
        /// InitialisationCohesion call.
        /// </summary>
        public Equipe(SQLiteDataReader r,SQLiteConnection connev) : this()
        {

        }

        /// <summary>
        /// Overwrites the three cohesion ratings from the cohesion_attaque,
        /// cohesion_defense_individuelle and cohesion_defense_zone columns, in that order. If one
        /// read fails, the error is logged and that rating and the following ones keep their
        /// previous values.
        /// </summary>
        public void InitialisationCohesion(SQLiteDataReader r, SQLiteConnection connev)
        {
            try
            {
                _cohesionAttaque = Convert.ToSingle(r["cohesion_attaque"]);
                _cohesionDefenseIndividuelle = Convert.ToSingle(r["cohesion_defense_individuelle"]);
                _cohesionDefenseZone = Convert.ToSingle(r["cohesion_defense_zone"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod("InitialisationCohesion")}");
            }
        }

        #endregion


        #region METHODES


        /// <summary>
        /// Méthode de récupération de l'indexe dans feuille de match
        /// </summary>
        /// <param name="idj"></param>
        /// <returns></returns>
        public int indexOfIdj(int idj)
        {
            // The loop does not stop at the first match, so the last position holding idj is
            // returned: with [7, 9, 7] and idj 7 the result is 2, and -1 means absent.
            int index = -1;
            for (int i = 0; i < _ListeJoueurs.Count; i++)
            {
                if (_ListeJoueurs[i] == idj)
                    index = i;
            }
            return index;
        }

        /// <summary>
        /// Returns the index of the first statistics entry whose IdCompetition matches, or -1 when
        /// none does.
        /// </summary>
        public int RechercherStatParIdCompetition(int id_competition)
        {
            int i_compete = -1;
            for (int i = 0; i < _statsComplementaires.Count; i++)
            {
                if (_statsComplementaires[i].IdCompetition == id_competition)
                {
                    return i;
                }
            }
            return i_compete;
        }
        /// <summary>
        /// Keeps a streak in the competition's statistics entry: positive values count consecutive
        /// wins, negative values count consecutive losses. The competition must already have an
        /// entry in StatsComplementaires, because the index from RechercherStatParIdCompetition is
        /// used without a check.
        /// </summary>
        public void ajouterVictoireSerie(bool vict,int id_competition)
        {
            var i=RechercherStatParIdCompetition(id_competition);
       
            // A win extends a streak of 0 or more (3 becomes 4, 0 becomes 1) and resets a losing
            // streak to 1 (-2 becomes 1).
            if (vict == true)
            {//Si victoire
                if (_statsComplementaires[i].Serie >= 0)
                {//Si positive
                    _statsComplementaires[i].Serie += 1;
                }
                else
                {
                    _statsComplementaires[i].Serie = 1;
                }
            }
            else
            {
                // A loss extends a streak of 0 or less (-2 becomes -3, 0 becomes -1) and resets a
                // winning streak to -1 (4 becomes -1).
                if (_statsComplementaires[i].Serie <= 0)
                {//Si negative
                    _statsComplementaires[i].Serie -= 1;
                }
                else
                {
                    _statsComplementaires[i].Serie = -1;
                }

            }
        }

        /// <summary>
        /// Ajoute une association entre deux équipes
        /// </summary>
        /// <param name="equipe"></param>
        public virtual void AjouterAssociation(Equipe equipe)
        {


        }

        /// <summary>
        /// Comparer les deux équipes
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public bool IsRivalTeam(Equipe equipe)
        {
            // True when the other team's IdEquipe equals either stored rival id; equipe must not
            // be null.
            return this._ennemie1 == equipe.IdEquipe || this._ennemie2 == equipe.IdEquipe;
        }


        public override string ToString()
        {
            // Formats the team as its id and short name, e.g. id 12 with short name ABC gives "12
            // - ABC".
            return this.id_equipe + " - " + this.nom_court_equipe;
        }

        #endregion

        #region PROPRIETES
        /// <summary>
        /// The base team is never on holiday: the getter always returns false and the setter
        /// discards the value. Derived classes can override both.
        /// </summary>
        public virtual bool EstEnVacances
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Objet staff
        /// </summary>
        public Staff StaffObjet
        {
            get
            {
                return _staffObjet;
            }

            set
            {
                _staffObjet = value;
            }
        }

        /// <summary>
        /// Identifiant de l'équipe
        /// </summary>
        public int IdEquipe
        {
            get
            {
                return id_equipe;
            }

            set
            {
                id_equipe = value;
            }
        }

        public string NomEquipe
        {
            get
            {
                return nom_equipe;
            }

            set
            {
                nom_equipe = value;
            }
        }

        public string NomCourtEquipe
        {
            get
            {
                return nom_court_equipe;
            }

            set
            {
                nom_court_equipe = value;
            }
        }

        public string AbrevLogo
        {
            get
            {
                return _abrevLogo;
            }

            set
            {
                _abrevLogo = value;
            }
        }

        public int CouleurHome
        {
            get
            {
                return _couleurHome;
            }

            set
            {
                _couleurHome = value;
            }
        }

        public int CouleurAway
        {
            get
            {
                return _couleurAway;
            }

            set
            {
                _couleurAway = value;
            }
        }

        public int Ennemie1
        {
            get
            {
                return _ennemie1;
            }

            set
            {
                _ennemie1 = value;
            }
        }

        public int Ennemie2
        {
            get
            {
                return _ennemie2;
            }

            set
            {
                _ennemie2 = value;
            }
        }


        /// <summary>
        /// Sexe de l'équipe
        /// </summary>
        public byte Sexe
        {
            // No setter, so the value can change only through the protected _sexe field; it is 0
            // by default.
            get
            {
                return _sexe;
            }



        }





        /// <summary>
        /// Identifiant du coach
        /// </summary>
        public int CoachId
        {
            get
            {
                return _coach;
            }

            set
            {
                _coach = value;
            }
        }

        public int PaysId
        {
            get
            {
                return _paysId;
            }

            set
            {
                _paysId = value;
            }
        }

        public string AbrevNom
        {
            get
            {
                return _abrevNom;
            }

            set
            {
                _abrevNom = value;
            }
        }


        public bool IsEquipeActive
        {
            get
            {
                return isEquipeActive;
            }

            set
            {
                isEquipeActive = value;
            }
        }

        public List<StatistiqueComplementaireEquipe> StatsComplementaires
        {
            get
            {
                return _statsComplementaires;
            }

            // Replacing the list changes which entries RechercherStatParIdCompetition and
            // ajouterVictoireSerie work on.
            set
            {
                _statsComplementaires = value;
            }
        }

        public List<int> ListeJoueurs
        {
            get
            {
                return _ListeJoueurs;
            }

            // Replacing the list reference makes indexOfIdj search the new list.
            set
            {
                _ListeJoueurs = value;
            }
        }

        /// <summary>
        /// Liste des joueurs à disposition de l'équipe (blessés ou en sélections ...)
        /// </summary>
        public List<int> ListeJoueursADisposition
        {
            // No setter: the list created in the constructor stays in place and callers change its
            // contents.
            get
            {
                return _ListeJoueursADisposition;
            }

        }



        /// <summary>
        /// Cohesion d'attaque
        /// </summary>
        public float CohesionAttaque
        {
            get
            {
                return _cohesionAttaque;
            }

            set
            {
                _cohesionAttaque = value;
            }
        }

        /// <summary>
        /// Cohesion de défense individuelle
        /// </summary>
        public float CohesionDefenseIndividuelle
        {
            get
            {
                return _cohesionDefenseIndividuelle;
            }

            set
            {
                _cohesionDefenseIndividuelle = value;
            }
        }

        /// <summary>
        /// Cohesion de défense de zone
        /// </summary>
        public float CohesionDefenseZone
        {
            get
            {
                return _cohesionDefenseZone;
            }

            set
            {
                _cohesionDefenseZone = value;
            }
        }

        public float Renomee
        {
            get
            {
                return renommee;
            }

            set
            {
                renommee = value;
            }
        }

        public List<EquipeAssociee> EquipesAssociees
        {
            // Get-only; the list starts empty and grows only by adding to the returned instance,
            // since the base AjouterAssociation does nothing.
            get
            {
                return _equipesAssociees;
            }
        }
        #endregion
    }
}
