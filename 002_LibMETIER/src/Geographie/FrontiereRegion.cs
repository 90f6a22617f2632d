/*
 * Stores one point of a region's border outline inside a country: the ids of the point, country
 * and region, the coordinates, a line index, a point order and a display type byte. Instances come
 * from explicit values or from a database row. Every field is exposed read-only except Id, which
 * can be reassigned.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Geographie
{
    public class FrontiereRegion
    {
        private int _id;
        private int _idPays;
        private int _idRegion;
        private double _latitude;
        private double _longitude;
        private short _indexLigne; //Permet de savoir si on relie les deux derniers points pour fermer la région
        private int _ordrePoint;
        /// <summary>
        /// Display type as read from type_affichage; this class gives no meaning to its values.
        /// </summary>
        private byte _typeAffichage;

        public FrontiereRegion(int id, int id_pays, int id_region, double latitude, double longitude, short index_ligne, int ordrePoint, byte typeAffichage)
        {
            this._id = id;
            this._idPays = id_pays;
            this._idRegion = id_region;
            this._latitude = latitude;
            this._longitude = longitude;
            this._indexLigne = index_ligne;
            this._ordrePoint = ordrePoint;
            this._typeAffichage = typeAffichage;
        }

        /// <summary>
        /// Reads each column in the order shown. A conversion failure is logged and swallowed,
        /// leaving that field and every later one at 0.
        /// </summary>
        public FrontiereRegion(SQLiteDataReader r)
        {
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPays = Convert.ToInt32(r["id_pays"]);
                this._idRegion = Convert.ToInt32(r["id_region"]);
                this._latitude = Convert.ToDouble(r["latitude"]);
                this._longitude = Convert.ToDouble(r["longitude"]);
                this._indexLigne = Convert.ToInt16(r["index_ligne"]);
                this._ordrePoint = Convert.ToInt32(r["ordre_point"]);
                // Convert.ToByte throws for a value outside 0 to 255, which the catch below then
                // logs.
                this._typeAffichage = Convert.ToByte(r["type_affichage"]);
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

        public int IdPays
        {
            get
            {
                return this._idPays;
            }
        }

        public int IdRegion
        {
            get
            {
                return this._idRegion;
            }
        }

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

        public int OrdrePoint
        {
            get
            {
                // Position of this point within its outline, as read from ordre_point.
                return this._ordrePoint;
            }
        }

        public byte TypeAffichage
        {
            get
            {
                return this._typeAffichage;
            }
        }
    }
}
