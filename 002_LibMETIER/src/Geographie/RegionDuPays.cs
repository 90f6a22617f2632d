/*
 * Represents a region within a country. It is either a new region with id 0 or one read from a
 * database row. ToString joins the name with its abbreviation in parentheses when there is one.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Geographie
{
    public class RegionDuPays
    {
        private int _id;
        private int _idPays;
        private string _nom;
        private string _abreviation;
        
        /// <summary>
        /// The strings start empty rather than null so that ToString works on a blank instance.
        /// </summary>
        public RegionDuPays()
        {
            this._id = 0;
            this._idPays = 0;
            this._nom = String.Empty;
            this._abreviation = "";
        }

        //Cas d'une nouvelle région
        public RegionDuPays(int id_pays, string nom, string abreviation)
        {
            this._id = 0;
            this._idPays = id_pays;
            this._nom = nom;
            this._abreviation = abreviation;
        }

        public RegionDuPays(SQLiteDataReader r)
        {
            // Errors are logged and swallowed. Fields after the failing column keep their
            // defaults, and the strings then stay null.
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPays = Convert.ToInt32(r["id_pays"]);
                this._nom = Convert.ToString(r["nom"]);
                this._abreviation = Convert.ToString(r["abreviation"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            } 
        }

        public override string ToString()
        {
            // Name Nord with abbreviation N gives Nord(N), with no space, while an empty
            // abbreviation gives just Nord. The abbreviation must not be null.
            return this._nom + (this._abreviation.Length > 0 ? "(" + this._abreviation + ")" : "");
        }

        public string Nom
        {
            get
            {
                return this._nom;
            }
            set
            {
                this._nom=value;
            }
        }

        public string Abreviation
        {
            get
            {
                return this._abreviation;
            }
        }

        /// <summary>
        /// Exposes _id under the name IdRegion.
        /// </summary>
        public int IdRegion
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
        }

    }
}
