using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Humains
{
    /// <summary>
    /// Ce qu'ont en commun les humains du jeu (coachs, arbitres ...) : identité, naissance,
    /// nationalités, apparence et affinités
    /// </summary>
    [Serializable]
    public class Personne
    {
        private string _nom;
        private string _prenom;
        private byte _jourNaissance;
        private byte _moisNaissance;
        private short _anneeNaissance;
        private byte _age;
        private int _nationaliteId;
        private int _nationaliteBisId;
        private byte _sexe;
        private byte _typeCoiffure;
        private byte _couleurCheveux;
        private byte _couleurDePeau;
        private byte _typeBarbe;
        private List<Affinite> _listeDAffinites;

        /// <summary>
        /// Une personne sans identité
        /// </summary>
        public Personne()
        {
            _nom = "";
            _prenom = "";
            _listeDAffinites = new List<Affinite>();
        }

        /// <summary>
        /// Une personne d'une nationalité donnée
        /// </summary>
        /// <param name="nationalite">L'identifiant du pays</param>
        public Personne(int nationalite) : this()
        {
            _nationaliteId = nationalite;
        }

        /// <summary>
        /// Une personne complète
        /// </summary>
        public Personne(string nom, string prenom, byte jour_naissance, byte mois_naissance, short annee_naissance, byte age, int nationalite_id,
            int nationalite_bis_id, byte sexe, byte type_coiffure, byte couleur_cheveux, byte couleur_peau, byte type_barbe) : this()
        {
            _nom = nom;
            _prenom = prenom;
            _jourNaissance = jour_naissance;
            _moisNaissance = mois_naissance;
            _anneeNaissance = annee_naissance;
            _age = age;
            _nationaliteId = nationalite_id;
            _nationaliteBisId = nationalite_bis_id;
            _sexe = sexe;
            _typeCoiffure = type_coiffure;
            _couleurCheveux = couleur_cheveux;
            _couleurDePeau = couleur_peau;
            _typeBarbe = type_barbe;
        }

        /// <summary>
        /// Lit la personne depuis une ligne de la base et calcule son âge à la date donnée
        /// </summary>
        /// <param name="r">La ligne lue</param>
        /// <param name="date_actuelle">La date actuelle de la partie</param>
        public Personne(SQLiteDataReader r, DateTime date_actuelle) : this()
        {
            try
            {
                _nom = Convert.ToString(r["nom"]);
                _prenom = Convert.ToString(r["prenom"]);
                _jourNaissance = Convert.ToByte(r["jour_naissance"]);
                _moisNaissance = Convert.ToByte(r["mois_naissance"]);
                _anneeNaissance = Convert.ToInt16(r["annee_naissance"]);
                _nationaliteId = Convert.ToInt32(r["nationalite"]);
                _nationaliteBisId = Convert.ToInt32(r["nationalite_bis"]);
                _sexe = Convert.ToByte(r["sexe"]);
                _typeCoiffure = Convert.ToByte(r["type_coiffure"]);
                _couleurCheveux = Convert.ToByte(r["couleur_cheveux"]);
                _couleurDePeau = Convert.ToByte(r["couleur_peau"]);
                _typeBarbe = Convert.ToByte(r["type_barbe"]);
                _age = Utils.CalculAge(_jourNaissance, _moisNaissance, _anneeNaissance, date_actuelle);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Donne à la personne une apparence tirée au hasard : le sexe donné, une coiffure de ce sexe parmi celles
        /// proposées, une couleur de cheveux et de peau que cette coiffure permet, une barbe pour un homme
        /// </summary>
        public void GenererPersonneAleatoire(Random random, byte sexe, List<Coiffure> coiffures)
        {
            _sexe = sexe;
            List<Coiffure> coiffuresDuSexe = coiffures.FindAll(u => u.Sexe == sexe);
            if (coiffuresDuSexe.Count > 0)
            {
                Coiffure coiffure = coiffuresDuSexe[random.Next(0, coiffuresDuSexe.Count)];
                _typeCoiffure = coiffure.TypeCoiffure;
                if (coiffure.ListeCouleursCheveuxPossibles.Count > 0)
                    _couleurCheveux = coiffure.ListeCouleursCheveuxPossibles[random.Next(0, coiffure.ListeCouleursCheveuxPossibles.Count)];
                if (coiffure.ListeCouleursPeauPossibles.Count > 0)
                    _couleurDePeau = coiffure.ListeCouleursPeauPossibles[random.Next(0, coiffure.ListeCouleursPeauPossibles.Count)];
            }
            _typeBarbe = sexe == 0 ? LibCONSTANTES.Humains.Coiffures_CONSTANTES.RechercherBarbeAuHasard(random) : (byte)0;
        }

        public string Nom
        {
            get { return _nom; }
            set { _nom = value; }
        }

        public string Prenom
        {
            get { return _prenom; }
            set { _prenom = value; }
        }

        /// <summary>
        /// Le prénom puis le nom
        /// </summary>
        public string NomComplet
        {
            get { return string.Format("{0} {1}", _prenom, _nom); }
        }

        /// <summary>
        /// L'initiale du prénom, un point, puis le nom ("J.Martin") ; le nom seul sans prénom
        /// </summary>
        public string NomCourt
        {
            get { return string.IsNullOrEmpty(_prenom) ? _nom : string.Format("{0}.{1}", _prenom.Substring(0, 1), _nom); }
        }

        public byte JourNaissance
        {
            get { return _jourNaissance; }
            set { _jourNaissance = value; }
        }

        public byte MoisNaissance
        {
            get { return _moisNaissance; }
            set { _moisNaissance = value; }
        }

        public short AnneeNaissance
        {
            get { return _anneeNaissance; }
            set { _anneeNaissance = value; }
        }

        public byte Age
        {
            get { return _age; }
            set { _age = value; }
        }

        /// <summary>
        /// Calcule l'âge de la personne à cette date d'après sa date de naissance
        /// </summary>
        public void CalculAge(DateTime date_actuelle)
        {
            _age = Utils.CalculAge(_jourNaissance, _moisNaissance, _anneeNaissance, date_actuelle);
        }

        public int NationaliteId
        {
            get { return _nationaliteId; }
            set { _nationaliteId = value; }
        }

        public int NationaliteBisId
        {
            get { return _nationaliteBisId; }
            set { _nationaliteBisId = value; }
        }

        public byte Sexe
        {
            get { return _sexe; }
            set { _sexe = value; }
        }

        public byte TypeCoiffure
        {
            get { return _typeCoiffure; }
            set { _typeCoiffure = value; }
        }

        public byte CouleurCheveux
        {
            get { return _couleurCheveux; }
            set { _couleurCheveux = value; }
        }

        public byte CouleurDePeau
        {
            get { return _couleurDePeau; }
            set { _couleurDePeau = value; }
        }

        public byte TypeBarbe
        {
            get { return _typeBarbe; }
            set { _typeBarbe = value; }
        }

        /// <summary>
        /// Les affinités que la personne porte aux autres
        /// </summary>
        public List<Affinite> ListeDAffinites
        {
            get { return _listeDAffinites; }
            set { _listeDAffinites = value; }
        }
    }
}
