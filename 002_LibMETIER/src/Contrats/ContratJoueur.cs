using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un joueur avec une équipe : en plus du contrat, le statut, la
    /// responsabilité et la promesse faits au joueur, ses avantages, ses primes et ses clauses
    /// (une ligne de DYN_contrat ou de DYN_contrat_espoir)
    /// </summary>
    [Serializable]
    public abstract class ContratJoueur : Contrat
    {
        protected int _idJoueur;
        protected byte _statut;
        protected byte _responsabilite;
        protected byte _promesse;
        protected bool _voiture;
        protected bool _logement;
        protected int _victoireChampionnat;
        protected int _victoireCoupe;
        protected int _clauseLiberatoire;
        protected bool _liberationNonQualificationEurope;
        protected bool _liberationRelegation;
        protected float _augmentationAnnuelle;
        protected byte _typeException;
        protected byte _typeNegociation;
        protected int _idBesoinAssocie;

        protected ContratJoueur()
        {
        }

        protected ContratJoueur(int id_joueur, int id_equipe, int id_besoin_associe, DateTime date_debut, DateTime date_fin, int salaire, byte statut, byte responsabilite, byte promesse, byte accepte, DateTime date_emission, int prime)
            : base(id_equipe, date_debut, date_fin, salaire, accepte, date_emission, prime)
        {
            _idJoueur = id_joueur;
            _idBesoinAssocie = id_besoin_associe;
            _statut = statut;
            _responsabilite = responsabilite;
            _promesse = promesse;
        }

        /// <summary>
        /// Lit une ligne de DYN_contrat ou de DYN_contrat_espoir
        /// </summary>
        protected ContratJoueur(SQLiteDataReader r)
            : base(r)
        {
            try
            {
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _statut = Convert.ToByte(r["statut"]);
                _responsabilite = Convert.ToByte(r["responsabilite"]);
                _promesse = Convert.ToByte(r["promesse"]);
                _voiture = Convert.ToBoolean(r["voiture"]);
                _logement = Convert.ToBoolean(r["logement"]);
                _victoireChampionnat = Convert.ToInt32(r["victoire_championnat"]);
                _victoireCoupe = Convert.ToInt32(r["victoire_coupe"]);
                _clauseLiberatoire = Convert.ToInt32(r["clause_liberatoire"]);
                _liberationNonQualificationEurope = Convert.ToBoolean(r["liberation_non_qualification_europe"]);
                _liberationRelegation = Convert.ToBoolean(r["liberation_relegation"]);
                _augmentationAnnuelle = Convert.ToSingle(r["augmentation_annuelle"]);
                _typeException = Convert.ToByte(r["type_exception"]);
                _typeNegociation = Convert.ToByte(r["type_negociation"]);
                _idBesoinAssocie = Convert.ToInt32(r["id_besoin_associe"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id_joueur { get { return _idJoueur; } set { _idJoueur = value; } }

        /// <summary>Le statut promis dans l'équipe (Contrat.STATUTS)</summary>
        public byte Statut { get { return _statut; } set { _statut = value; } }

        public byte Responsabilite { get { return _responsabilite; } set { _responsabilite = value; } }

        /// <summary>La promesse faite au joueur (Contrat.PROMESSES)</summary>
        public byte Promesse { get { return _promesse; } set { _promesse = value; } }

        /// <summary>Le salaire sur une année : douze mois de salaire</summary>
        public int SalaireAnnuel { get { return _salaire * 12; } set { _salaire = value / 12; } }

        public bool Voiture { get { return _voiture; } set { _voiture = value; } }
        public bool Logement { get { return _logement; } set { _logement = value; } }

        /// <summary>La prime versée si l'équipe gagne le championnat</summary>
        public int Victoire_championnat { get { return _victoireChampionnat; } set { _victoireChampionnat = value; } }

        /// <summary>La prime versée si l'équipe gagne la coupe</summary>
        public int Victoire_coupe { get { return _victoireCoupe; } set { _victoireCoupe = value; } }

        /// <summary>Le montant qui libère le joueur de son contrat (0 : pas de clause)</summary>
        public int Clause_liberatoire { get { return _clauseLiberatoire; } set { _clauseLiberatoire = value; } }

        public bool Liberation_non_qualification_europe { get { return _liberationNonQualificationEurope; } set { _liberationNonQualificationEurope = value; } }
        public bool Liberation_relegation { get { return _liberationRelegation; } set { _liberationRelegation = value; } }

        /// <summary>L'augmentation du salaire chaque année, en pourcentage</summary>
        public float Augmentation_annuelle { get { return _augmentationAnnuelle; } set { _augmentationAnnuelle = value; } }

        /// <summary>L'exception de la ligue MELTANIA sous laquelle le contrat est signé (0 : aucune)</summary>
        public byte TypeException { get { return _typeException; } set { _typeException = value; } }

        /// <summary>Où en est la négociation (TypeNegociation)</summary>
        public byte TypeNegociation { get { return _typeNegociation; } set { _typeNegociation = value; } }

        /// <summary>Le besoin de l'équipe pour lequel le contrat a été proposé (0 : aucun)</summary>
        public int IdBesoinAssocie { get { return _idBesoinAssocie; } set { _idBesoinAssocie = value; } }

        /// <summary>
        /// Le même contrat, aux mêmes conditions et jusqu'à la même fin, dans une autre équipe à partir
        /// de date (un joueur échangé garde son contrat) : un nouveau contrat, pas encore enregistré
        /// </summary>
        public ContratJoueur TransfererDansLEquipe(int id_equipe, DateTime date)
        {
            ContratJoueur contrat = (ContratJoueur)MemberwiseClone();
            contrat.Id = 0;
            contrat.Id_equipe = id_equipe;
            contrat.DateDebutContrat = date;
            return contrat;
        }
    }
}
