/*
 * Stores one point of a country's border outline: its country, coordinates, line index and point
 * order. A point is built from explicit values or from a database row, and only latitude,
 * longitude and line index are exposed.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Geographie
{
    public class FrontierePays
    {
        private int _id;
        private int _idPays;
        private double _latitude;
        private double _longitude;
        private short _indexLigne; //Permet de savoir si on relie les deux derniers points pour fermer la région
        private int _ordrePoint;

        /// <summary>
        /// This constructor leaves the line index and the point order at 0.
        /// </summary>
        public FrontierePays(int id, int id_pays, double latitude, double longitude)
        {
            this._id = id;
            this._idPays = id_pays;
            this._latitude = latitude;
            this._longitude = longitude;
        }

        public FrontierePays(SQLiteDataReader r)
        {
            // Conversion errors are logged and swallowed, so fields after the failing column keep
            // their defaults.
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPays = Convert.ToInt32(r["id_pays"]);
                this._latitude = Convert.ToDouble(r["latitude"]);
                this._longitude = Convert.ToDouble(r["longitude"]);
                this._indexLigne = Convert.ToInt16(r["index_ligne"]);
                this._ordrePoint = Convert.ToInt32(r["ordre_point"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public double Latitude
        {
            get
            {
                return this._latitude;
            }
        }

        public double Longitude
        {
            get
            {
                return this._longitude;
            }
        }

        public int IndexLigne
        {
            get
            {
                // The stored short is widened to int.
                return this._indexLigne;
            }
        }

    }
}
