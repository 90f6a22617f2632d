/*
 * Builds a language record from a database row. It prefers a localised display name and falls back
 * to the row's own name column.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
using LibLOCA;

namespace LibMETIER.Geographie
{
    public class Langue
    {
        private int _id;
        private string _nomLangue;
        private string _abrev;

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

        public string NomLangue
        {
            get
            {
                return this._nomLangue;
            }
            set
            {
                this._nomLangue = value;
            }
        }

        public string Abrev
        {
            get
            {
                return this._abrev;
            }
            set
            {
                this._abrev = value;
            }
        }

        public Langue(SQLiteDataReader p, SQLiteConnection connev)
        {
            try
            {
                try
                {
                    // A missing or unconvertible id gives 0 instead of stopping the rest of the
                    // load.
                    this._id = Convert.ToInt32(p["id"]);
                }
                catch
                {
                    this._id = 0;
                }
                this._abrev = Convert.ToString(p["abrev"]);
                try
                {
                    // The key is LANGUE_ followed by the abbreviation, e.g. fr gives LANGUE_fr. If
                    // this lookup throws, nom_langue from the row is used instead.
                    this._nomLangue = Localisation.GetStringFromResources("LANGUE_" + this._abrev);
                }
                catch
                {
                    this._nomLangue = Convert.ToString(p["nom_langue"]);
                }
            }
            catch (Exception e)
            {
                // Reached only when reading abrev or the fallback nom_langue fails. The error is
                // logged and the object keeps whatever was set before.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            } 
        }

    }
}
