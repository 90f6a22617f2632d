/*
 * Holds one language of a country as read from a database row: the country and language ids, a
 * rank and a percentage. The Langue object itself is not loaded here, so LangueAssociee stays null
 * until a caller assigns it.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Geographie
{
    public class LangueDuPays
    {
        private int _id;
        private int _idPays;
        private int _idLangue;
        /// <summary>
        /// The resolved object for IdLangue; it can be set only through the property.
        /// </summary>
        private Langue _langueAssociee;
        /// <summary>
        /// Rank read from the ordre column; this class does not sort by it.
        /// </summary>
        private int _ordre;
        private double _pourcentage;

        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public int IdPays
        {
            get
            {
                return this._idPays;
            }
            set
            {
                this._idPays = value;
            }
        }

        public int IdLangue
        {
            get
            {
                return this._idLangue;
            }
            set
            {
                this._idLangue = value;
            }
        }

        public Langue LangueAssociee
        {
            get
            {
                return this._langueAssociee;
            }
            set
            {
                this._langueAssociee = value;
            }
        }

        public int Ordre
        {
            get
            {
                return this._ordre;
            }
            set
            {
                this._ordre = value;
            }
        }

        public double Pourcentage
        {
            get
            {
                return this._pourcentage;
            }
            set
            {
                this._pourcentage = value;
            }
        }

        /// <summary>
        /// Reads the five columns in order. A conversion failure is logged and swallowed, leaving
        /// that field and every later one at 0.
        /// </summary>
        public LangueDuPays(SQLiteDataReader r, SQLiteConnection connev)
        {
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPays = Convert.ToInt32(r["id_pays"]);
                this._idLangue = Convert.ToInt32(r["id_langue"]);
                this._ordre = Convert.ToInt32(r["ordre"]);
                this._pourcentage = Convert.ToDouble(r["pourcentage"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
    }
}
