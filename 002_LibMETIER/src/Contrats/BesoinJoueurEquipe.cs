using System;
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
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get { return _id; } }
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
    }
}
