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
        protected byte _debutJour = 1;
        protected byte _debutMois = 1;
        protected short _debutAnnee = 1;
        protected byte _finJour = 1;
        protected byte _finMois = 1;
        protected short _finAnnee = 1;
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
            DateDebutContrat = date_debut;
            DateFinContrat = date_fin;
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
                _debutJour = Convert.ToByte(r["debut_jour"]);
                _debutMois = Convert.ToByte(r["debut_mois"]);
                _debutAnnee = Convert.ToInt16(r["debut_annee"]);
                _finJour = Convert.ToByte(r["fin_jour"]);
                _finMois = Convert.ToByte(r["fin_mois"]);
                _finAnnee = Convert.ToInt16(r["fin_annee"]);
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

        /// <summary>Le début du contrat, gardé en jour, mois et année</summary>
        public DateTime DateDebutContrat
        {
            get { return new DateTime(_debutAnnee, _debutMois, _debutJour); }
            set { _debutJour = (byte)value.Day; _debutMois = (byte)value.Month; _debutAnnee = (short)value.Year; }
        }

        /// <summary>La fin du contrat, gardée en jour, mois et année</summary>
        public DateTime DateFinContrat
        {
            get { return new DateTime(_finAnnee, _finMois, _finJour); }
            set { _finJour = (byte)value.Day; _finMois = (byte)value.Month; _finAnnee = (short)value.Year; }
        }

        /// <summary>La date à laquelle le contrat a été proposé</summary>
        public DateTime DateEmissionContrat { get { return _dateEmission; } set { _dateEmission = value; } }

        public byte Debut_jour { get { return _debutJour; } set { _debutJour = value; } }
        public byte Debut_mois { get { return _debutMois; } set { _debutMois = value; } }
        public short Debut_annee { get { return _debutAnnee; } set { _debutAnnee = value; } }
        public byte Fin_jour { get { return _finJour; } set { _finJour = value; } }
        public byte Fin_mois { get { return _finMois; } set { _finMois = value; } }
        public short Fin_annee { get { return _finAnnee; } set { _finAnnee = value; } }

        /// <summary>
        /// La durée du contrat en mois entiers, du début à la fin (du 1er juillet au 1er juillet
        /// deux ans plus tard : 24)
        /// </summary>
        public int Duree
        {
            get
            {
                int mois = (_finAnnee - _debutAnnee) * 12 + _finMois - _debutMois;
                if (_finJour < _debutJour)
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
