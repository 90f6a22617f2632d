using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Un besoin de recrutement d'une équipe : le poste, le niveau, le prix qu'elle peut y mettre
    /// (une ligne de DYN_besoin_equipe)
    /// </summary>
    public class BesoinJoueurEquipe
    {
        private int _id;
        private int _idEquipe;
        private byte _poste;
        private byte _status;
        private int _prix;
        private double _moyenne;
        private byte _type;
        private byte _age;
        private double _moyenneMax;
        private byte _exception;
        private byte _etranger;
        private byte _phase;
        private byte _importance;
        private byte _nationalite;
        private List<int> _joueurs = new List<int>();

        /// <summary>
        /// Un nouveau besoin, pas encore en base : un joueur à ce poste (Enumerations.PosteBesoinEquipe),
        /// de cette moyenne, payé jusqu'à ce salaire annuel
        /// </summary>
        public BesoinJoueurEquipe(int id_equipe, byte poste, byte status, int prix, byte age, double moyenne, double moyenne_max, byte type, byte etranger, byte exception, byte phase, byte importance)
        {
            _idEquipe = id_equipe;
            _poste = poste;
            _status = status;
            _prix = prix;
            _age = age;
            _moyenne = moyenne;
            _moyenneMax = moyenne_max;
            _type = type;
            _etranger = etranger;
            _exception = exception;
            _phase = phase;
            _importance = importance;
        }

        /// <summary>
        /// Lit une ligne de DYN_besoin_equipe
        /// </summary>
        public BesoinJoueurEquipe(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _poste = Convert.ToByte(r["poste"]);
                _status = Convert.ToByte(r["status"]);
                _prix = Convert.ToInt32(r["prix"]);
                _moyenne = Convert.ToDouble(r["moyenne"]);
                _type = Convert.ToByte(r["type"]);
                _age = Convert.ToByte(r["age"]);
                _moyenneMax = Convert.ToDouble(r["moyenne_max"]);
                _exception = Convert.ToByte(r["exception"]);
                _etranger = Convert.ToByte(r["etranger"]);
                _phase = Convert.ToByte(r["phase"]);
                _importance = Convert.ToByte(r["importance"]);
                _nationalite = Convert.ToByte(r["nationalite"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get { return _id; } set { _id = value; } }
        public int Id_equipe { get { return _idEquipe; } }
        public byte Poste { get { return _poste; } }
        /// <summary>
        /// Où en est le besoin (en analyse, en recherche, en attente de réponse ...)
        /// </summary>
        public byte Status { get { return _status; } set { _status = value; } }
        /// <summary>
        /// Le salaire annuel maximum que l'équipe met sur ce besoin
        /// </summary>
        public int Prix { get { return _prix; } }
        /// <summary>
        /// La moyenne du joueur recherché
        /// </summary>
        public double Moyenne { get { return _moyenne; } }
        public byte Type { get { return _type; } }
        /// <summary>
        /// La tranche d'âge recherchée (Enumerations.AgeBesoinEquipe)
        /// </summary>
        public byte Age { get { return _age; } }
        /// <summary>
        /// La moyenne maximum du joueur recherché, 0 sans limite
        /// </summary>
        public double MoyenneMax { get { return _moyenneMax; } }
        /// <summary>
        /// L'exception à la règle des étrangers acceptée (Enumerations.EtranglerParticulier)
        /// </summary>
        public byte Exception { get { return _exception; } }
        /// <summary>
        /// La nationalité recherchée (Enumerations.EtrangerBesoinEquipe)
        /// </summary>
        public byte Etranger { get { return _etranger; } }
        /// <summary>
        /// Où en est la recherche (Enumerations.PhaseBesoinEquipe)
        /// </summary>
        public byte Phase { get { return _phase; } set { _phase = value; } }
        /// <summary>
        /// La place du joueur recherché dans l'équipe (Enumerations.ImportanceBesoinJoueurEquipe)
        /// </summary>
        public byte Importance { get { return _importance; } }
        /// <summary>
        /// Le pays dont le joueur recherché doit être, 0 aucun
        /// </summary>
        public byte Nationalite { get { return _nationalite; } set { _nationalite = value; } }
        /// <summary>
        /// Les joueurs retenus pour ce besoin (DYN_besoin_equipe_joueurs)
        /// </summary>
        public List<int> Joueurs { get { return _joueurs; } }
    }
}
