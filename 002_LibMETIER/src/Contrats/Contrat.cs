using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Ce que tout contrat porte, joueur ou coach : l'équipe, les dates, le salaire mensuel, la
    /// prime, l'état (Accepte) et le type de contrat
    /// </summary>
    [Serializable]
    public abstract class Contrat
    {
        #region types de contrat

        /// <summary>Aucun type particulier : le contrat normal</summary>
        public const byte AUCUN = 0;
        /// <summary>Le contrat normal d'un joueur</summary>
        public const byte NORMAL = 0;
        /// <summary>Le contrat signé à la suite d'un transfert</summary>
        public const byte TRANSFERT = 1;
        /// <summary>Le contrat d'un pigiste médical, qui remplace un joueur blessé</summary>
        public const byte PIGISTE_MEDICAL = 2;
        public const byte MELTANIA_NORMAL = 30;
        public const byte MELTANIA_SUPERSTAR = 32;
        public const byte MELTANIA_ROSE = 33;
        public const byte MELTANIA_DESIGNATED = 34;
        public const byte MELTANIA_ROOKIE = 35;

        /// <summary>
        /// Le statut promis au joueur dans l'équipe
        /// </summary>
        public enum STATUTS
        {
            TITULAIRE_PUR = 0,
            TITULAIRE_CLASSIQUE = 1,
            TITULAIRE_EN_SENIOR = 2,
            TITULAIRE_PAR_DEFAUT = 3,
            TITULAIRE_ROLE = 4,
            REMPLACANT = 5,
            TITULAIRISATION_PAR_DEFAUT = 6,
            AUCUN = 7
        }

        /// <summary>
        /// Ce que l'équipe promet au joueur
        /// </summary>
        public enum PROMESSES
        {
            RIEN = 0,
            SELON_PERFORMANCE = 1,
            TITULARISATION_ASSUREE = 2,
            RECRUTEMENT_ASPIRANT = 3,
            RECRUTEMENT_COUP = 4,
            RECRUTEMENT_RENFORT = 5,
            PROJET = 6
        }

        #endregion

        protected int _id;
        protected int _idEquipe;
        protected byte _accepte;
        protected DateTime _dateDebut;
        protected DateTime _dateFin;
        protected DateTime _dateEmission;
        protected int _salaire;
        protected int _prime;
        protected byte _typeContrat;

        protected Contrat()
        {
        }

        protected Contrat(int id_equipe, DateTime date_debut, DateTime date_fin, int salaire, byte accepte, DateTime date_emission, int prime)
        {
            _idEquipe = id_equipe;
            _dateDebut = date_debut;
            _dateFin = date_fin;
            _salaire = salaire;
            _accepte = accepte;
            _dateEmission = date_emission;
            _prime = prime;
        }

        /// <summary>
        /// Lit les colonnes communes d'une ligne de contrat (DYN_contrat, DYN_contrat_espoir,
        /// DYN_contrat_coach)
        /// </summary>
        protected Contrat(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _accepte = Convert.ToByte(r["accepte"]);
                _dateDebut = new DateTime(Convert.ToInt32(r["debut_annee"]), Convert.ToInt32(r["debut_mois"]), Convert.ToInt32(r["debut_jour"]));
                _dateFin = new DateTime(Convert.ToInt32(r["fin_annee"]), Convert.ToInt32(r["fin_mois"]), Convert.ToInt32(r["fin_jour"]));
                _dateEmission = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_emission"]));
                _salaire = Convert.ToInt32(r["salaire"]);
                _prime = Convert.ToInt32(r["prime"]);
                _typeContrat = Convert.ToByte(r["type_contrat"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>L'id du contrat (0 tant qu'il n'est pas en base)</summary>
        public int Id { get { return _id; } set { _id = value; } }

        /// <summary>L'équipe du contrat</summary>
        public int Id_equipe { get { return _idEquipe; } set { _idEquipe = value; } }

        /// <summary>
        /// L'état du contrat : 0 en cours, 2 proposé, 3 signé en attente de début, 4 terminé, 5 refusé
        /// </summary>
        public byte Accepte { get { return _accepte; } set { _accepte = value; } }

        public DateTime DateDebutContrat { get { return _dateDebut; } set { _dateDebut = value; } }
        public DateTime DateFinContrat { get { return _dateFin; } set { _dateFin = value; } }

        /// <summary>La date à laquelle le contrat a été proposé</summary>
        public DateTime DateEmissionContrat { get { return _dateEmission; } set { _dateEmission = value; } }

        public int Debut_jour { get { return _dateDebut.Day; } }
        public int Debut_mois { get { return _dateDebut.Month; } }
        public int Debut_annee { get { return _dateDebut.Year; } }
        public int Fin_jour { get { return _dateFin.Day; } }
        public int Fin_mois { get { return _dateFin.Month; } }
        public int Fin_annee { get { return _dateFin.Year; } }

        /// <summary>
        /// La durée du contrat en mois entiers, du début à la fin (du 1er juillet au 1er juillet
        /// deux ans plus tard : 24)
        /// </summary>
        public int Duree
        {
            get
            {
                int mois = (_dateFin.Year - _dateDebut.Year) * 12 + _dateFin.Month - _dateDebut.Month;
                if (_dateFin.Day < _dateDebut.Day)
                    mois--;
                return mois < 0 ? 0 : mois;
            }
        }

        /// <summary>Le salaire mensuel</summary>
        public int Salaire { get { return _salaire; } set { _salaire = value; } }

        public int Prime { get { return _prime; } set { _prime = value; } }

        public byte TypeContrat { get { return _typeContrat; } set { _typeContrat = value; } }
    }
}
