using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Une étape de la progression d'un joueur : la valeur qu'une de ses caractéristiques a atteinte
    /// à une date, et dans quel sens elle a bougé (une ligne de DYN_progression_joueur)
    /// </summary>
    public class ProgressionJoueur
    {
        private int _idJoueur;
        private byte _typeCaracteristique;
        private float _valeurAtteinte;
        private byte _typeValeur;
        private byte _typeEvolution;
        private DateTime _date;

        public ProgressionJoueur(int id_joueur, byte type_caracteristique, float valeur_atteinte, byte type_valeur, byte type_evolution, DateTime date)
        {
            _idJoueur = id_joueur;
            _typeCaracteristique = type_caracteristique;
            _valeurAtteinte = valeur_atteinte;
            _typeValeur = type_valeur;
            _typeEvolution = type_evolution;
            _date = date;
        }

        /// <summary>Lit une ligne de DYN_progression_joueur</summary>
        public ProgressionJoueur(SQLiteDataReader r)
        {
            try
            {
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _typeCaracteristique = Convert.ToByte(r["type_caracteristique"]);
                _valeurAtteinte = Convert.ToSingle(r["valeur_atteinte"]);
                _typeValeur = Convert.ToByte(r["type_valeur"]);
                _typeEvolution = Convert.ToByte(r["type_evolution"]);
                _date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdJoueur { get { return _idJoueur; } }

        /// <summary>La caractéristique (ETypeAttribut)</summary>
        public byte TypeCaracteristique { get { return _typeCaracteristique; } }

        /// <summary>La valeur atteinte</summary>
        public float Valeur { get { return _valeurAtteinte; } }
        public byte TypeValeur { get { return _typeValeur; } }

        /// <summary>Le sens dans lequel la caractéristique a bougé</summary>
        public byte TypeEvolution { get { return _typeEvolution; } }

        public DateTime Date { get { return _date; } }
    }
}
