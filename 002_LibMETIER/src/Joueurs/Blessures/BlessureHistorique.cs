using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs.Blessures
{
    /// <summary>
    /// Une blessure qu'un joueur a subie : laquelle, quand et pour combien de jours (une ligne de
    /// DYN_blessure_historique)
    /// </summary>
    public class BlessureHistorique
    {
        private int _id;
        private int _idJoueur;
        private int _idBlessure;
        private DateTime _dateDebut;
        private short _duree;

        public BlessureHistorique(int id_joueur, DateTime date_debut, short duree, Blessure blessure)
        {
            _idJoueur = id_joueur;
            _dateDebut = date_debut;
            _duree = duree;
            BlessureObjet = blessure;
            _idBlessure = blessure == null ? 0 : blessure.id;
        }

        /// <summary>Lit une ligne de DYN_blessure_historique</summary>
        public BlessureHistorique(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idBlessure = Convert.ToInt32(r["id_blessure"]);
                _dateDebut = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut"]));
                _duree = Convert.ToInt16(r["duree"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get { return _id; } set { _id = value; } }
        public int IdJoueur { get { return _idJoueur; } }

        /// <summary>Le type de blessure (Blessure.id)</summary>
        public int IdBlessure { get { return _idBlessure; } }

        /// <summary>Le type de blessure, retrouvé parmi les blessures de la partie</summary>
        public Blessure BlessureObjet { get; set; }

        public DateTime DateDebutBlessure { get { return _dateDebut; } }

        /// <summary>Le nombre de jours d'arrêt</summary>
        public short DureeBlessure { get { return _duree; } }

        /// <summary>Le jour où le joueur peut rejouer</summary>
        public DateTime DateFinBlessure { get { return _dateDebut.AddDays(_duree); } }
    }
}
