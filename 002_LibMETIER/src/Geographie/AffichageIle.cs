/*
 * Holds one row of island display settings for a country: the country id, a line index, whether
 * the island is shown in multi-country display, and an image scale. All four values come from the
 * reader's columns in the constructor. The first three can be changed afterwards; the scale is
 * read-only.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Geographie
{
    public class AffichageIle
    {
        private int _idPays;
        private int _indexLigne;
        private bool _estAffiche;
        private float _scaleImage;

        /// <summary>
        /// Reads id_pays, index_ligne, affichage_multipays and scale_image in that order. If a
        /// conversion throws, the error is logged and swallowed, so that field and every later one
        /// keep their default (0, false or 0f).
        /// </summary>
        public AffichageIle(SQLiteDataReader r)
        {
            try
            {
                this._idPays = Convert.ToInt32(r["id_pays"]);
                this._indexLigne = Convert.ToInt32(r["index_ligne"]);
                this._estAffiche = Convert.ToBoolean(r["affichage_multipays"]);
                this._scaleImage = Convert.ToSingle(r["scale_image"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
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

        public int IndexLigne
        {
            get
            {
                return this._indexLigne;
            }

            set
            {
                this._indexLigne = value;
            }
        }

        public bool EstAffiche
        {
            get
            {
                return this._estAffiche;
            }

            set
            {
                this._estAffiche = value;
            }
        }

        public float ScaleImage
        {
            get
            {
                return this._scaleImage;
            }
        }
    }
}
