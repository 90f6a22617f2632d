/*
 * Models a city with its country, region, coordinates and one name per supported language. The
 * names come from a database row, where a flag can send each one through
 * String_Utils.DecompressString first. Two-letter codes can later read or replace them.
 * RechercherNomDeLaVille picks a display name for the current interface language and otherwise
 * falls back to GetOneNameOfTheCity, which returns the first non-empty name in a fixed order.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
using LibLOCA;

namespace LibMETIER.Geographie
{
    public class Ville
    {
        private int _id;
        private int _idPays;
        private int _idRegion;
        private double _latitude;
        private double _longitude;
        /// <summary>
        /// There are nine name fields, one per language. The suffixes Hn and Tu pair with the codes
        /// hu and tr in the code-based methods below.
        /// </summary>
        private string _nomVilleFr;
        private string _nomVilleEn;
        private string _nomVilleDa;
        private string _nomVilleDe;
        private string _nomVilleEs;
        private string _nomVilleHn;
        private string _nomVilleIt;
        private string _nomVilleNo;
        private string _nomVilleTu;


        /// <summary>
        /// All numbers are 0 and every name field stays null.
        /// </summary>
        public Ville()
            : this(0, 0, 0, 0, 0)
        {
        }

        /// <summary>
        /// The name fields are not set here and stay null until assigned.
        /// </summary>
        public Ville(int id, int id_pays, int id_region, double latitude, double longitude)
        {
            this._id = id;
            this._idPays = id_pays;
            this._idRegion = id_region;
            this._latitude = latitude;
            this._longitude = longitude;
        }

        public Ville(SQLiteDataReader r, bool isDatabaseCrypted)
        {
            // If any read or decompression throws, the error is logged and swallowed. Fields after
            // the failing step keep their defaults, so names can be null or still in their stored
            // form.
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPays = Convert.ToInt32(r["id_pays"]);
                this._idRegion = Convert.ToInt32(r["id_region"]);
                this._latitude = Convert.ToDouble(r["latitude"]);
                this._longitude = Convert.ToDouble(r["longitude"]);
                this._nomVilleFr = Convert.ToString(r["nom_ville_fr"]);
                this._nomVilleEn = Convert.ToString(r["nom_ville_en"]);
                this._nomVilleDa = Convert.ToString(r["nom_ville_da"]);
                this._nomVilleDe = Convert.ToString(r["nom_ville_de"]);
                this._nomVilleEs = Convert.ToString(r["nom_ville_es"]);
                this._nomVilleHn = Convert.ToString(r["nom_ville_hn"]);
                this._nomVilleIt = Convert.ToString(r["nom_ville_it"]);
                this._nomVilleNo = Convert.ToString(r["nom_ville_no"]);
                this._nomVilleTu = Convert.ToString(r["nom_ville_tu"]);

                // With the flag set, each name is replaced by the result of
                // String_Utils.DecompressString. Without it, the stored text is kept as it is.
                if (isDatabaseCrypted)
                {
                    this._nomVilleFr = String_Utils.DecompressString(this._nomVilleFr);
                    this._nomVilleEn = String_Utils.DecompressString(this._nomVilleEn);
                    this._nomVilleDa = String_Utils.DecompressString(this._nomVilleDa);
                    this._nomVilleDe = String_Utils.DecompressString(this._nomVilleDe);
                    this._nomVilleEs = String_Utils.DecompressString(this._nomVilleEs);
                    this._nomVilleHn = String_Utils.DecompressString(this._nomVilleHn);
                    this._nomVilleIt = String_Utils.DecompressString(this._nomVilleIt);
                    this._nomVilleNo = String_Utils.DecompressString(this._nomVilleNo);
                    this._nomVilleTu = String_Utils.DecompressString(this._nomVilleTu);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public string RechercherNomDeLaVille()
        {
            string saResult = string.Empty;
                // Only English has its own case. For any other language saResult stays empty and
                // the fallback below decides.
                switch (Localisation.CurrentLanguage)
                {
                    case GameLanguage.en:
                        saResult=this._nomVilleEn;//" nom_ville_en,"
                        break;
                    default:
                        break;
                }
                // With French as the current language the switch leaves an empty string, so the
                // first non-empty name in GetOneNameOfTheCity's order is returned, which is the
                // English one when it exists. When English is current, the English name must not
                // be null, or Length throws here.
                if (saResult.Length == 0)
                {
                    saResult = this.GetOneNameOfTheCity();
                }
            return saResult;
        }

        /// <summary>
        /// Checks en, fr, de, es, it, da, Hn, No and Tu in that order and returns the first
        /// non-empty name, or an empty string if all are empty. A null field throws when the check
        /// reaches it.
        /// </summary>
        public string GetOneNameOfTheCity()
        {
            if (this._nomVilleEn.Length > 0)
            {
                return  this._nomVilleEn;
            }
            if (this._nomVilleFr.Length > 0)
            {
                return this._nomVilleFr;
            }
            if (this._nomVilleDe.Length > 0)
            {
                return this._nomVilleDe;
            }
            if (this._nomVilleEs.Length > 0)
            {
                return this._nomVilleEs;
            }
            if (this._nomVilleIt.Length > 0)
            {
                return this._nomVilleIt;
            }
            if (this._nomVilleDa.Length > 0)
            {
                return this._nomVilleDa;
            }
            if (this._nomVilleHn.Length > 0)
            {
                return this._nomVilleHn;
            }
            if (this._nomVilleNo.Length > 0)
            {
                return this._nomVilleNo;
            }
            if (this._nomVilleTu.Length > 0)
            {
                return this._nomVilleTu;
            }
            return "";
        }

        /// <summary>
        /// Maps a two-letter code to a name through the properties. en, fr, es, de, da, no and it
        /// use the matching field, tr returns NomVilleTu and hu returns NomVilleHn. Any other code,
        /// including an uppercase one, gives an empty string.
        /// </summary>
        public string GetNameOfTheCityGoogleAPI(string langue)
        {
            string saResult = string.Empty;
            switch (langue)
            {
                case "en":
                    saResult = this.NomVilleEn;
                    break;
                case "fr":
                    saResult = this.NomVilleFr;
                    break;
                case "es":
                    saResult = this.NomVilleEs;
                    break;
                case "de":
                    saResult = this.NomVilleDe;
                    break;
                case "da":
                    saResult = this.NomVilleDa;
                    break;
                case "no":
                    saResult = this.NomVilleNo;
                    break;
                case "tr":
                    saResult = this.NomVilleTu;
                    break;
                case "hu":
                    saResult = this.NomVilleHn;
                    break;
                case "it":
                    saResult = this.NomVilleIt;
                    break;
                default:
                    break;
            }

            return saResult;
        }

        /// <summary>
        /// Uses the same code mapping as GetNameOfTheCityGoogleAPI, but writes the name. An unknown
        /// code changes nothing and reports nothing.
        /// </summary>
        public void SetNomVilleGoogleAPI(string nouveau_nom, string langue)
        {
            switch (langue)
            {
                case "en":
                    this._nomVilleEn = nouveau_nom;
                    break;
                case "fr":
                    this._nomVilleFr = nouveau_nom;
                    break;
                case "es":
                    this._nomVilleEs = nouveau_nom;
                    break;
                case "de":
                    this._nomVilleDe = nouveau_nom;
                    break;
                case "da":
                    this._nomVilleDa = nouveau_nom;
                    break;
                case "no":
                    this._nomVilleNo = nouveau_nom;
                    break;
                case "tr":
                    this._nomVilleTu = nouveau_nom;
                    break;
                case "hu":
                    this._nomVilleHn = nouveau_nom;
                    break;
                case "it":
                    this._nomVilleIt = nouveau_nom;
                    break;
                default:
                    break;
            }
        }

        public override string ToString()
        {
            // Returns the French name whatever the current language, and null for a city built
            // without names.
            return this.NomVilleFr;
        }

        #region Getter Setter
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

        public int IdRegion
        {
            get
            {
                return this._idRegion;
            }

            set
            {
                this._idRegion = value;
            }
        }

        public double Latitude
        {
            get
            {
                return this._latitude;
            }

            set
            {
                this._latitude = value;
            }
        }

        public double Longitude
        {
            get
            {
                return this._longitude;
            }

            set
            {
                this._longitude = value;
            }
        }

        public string NomVilleEn
        {
            get
            {
                return this._nomVilleEn;
            }

            set
            {
                this._nomVilleEn = value;
            }
        }

        public string NomVilleFr
        {
            get
            {
                return this._nomVilleFr;
            }

            set
            {
                this._nomVilleFr = value;
            }
        }

        public string NomVilleDa
        {
            get
            {
                return this._nomVilleDa;
            }

            set
            {
                this._nomVilleDa = value;
            }
        }

        public string NomVilleDe
        {
            get
            {
                return this._nomVilleDe;
            }

            set
            {
                this._nomVilleDe = value;
            }
        }

        public string NomVilleEs
        {
            get
            {
                return this._nomVilleEs;
            }

            set
            {
                this._nomVilleEs = value;
            }
        }

        /// <summary>
        /// Holds the name used for the hu code.
        /// </summary>
        public string NomVilleHn
        {
            get
            {
                return this._nomVilleHn;
            }

            set
            {
                this._nomVilleHn = value;
            }
        }

        public string NomVilleIt
        {
            get
            {
                return this._nomVilleIt;
            }

            set
            {
                this._nomVilleIt = value;
            }
        }

        public string NomVilleNo
        {
            get
            {
                return this._nomVilleNo;
            }

            set
            {
                this._nomVilleNo = value;
            }
        }

        /// <summary>
        /// Holds the name used for the tr code.
        /// </summary>
        public string NomVilleTu
        {
            get
            {
                return this._nomVilleTu;
            }

            set
            {
                this._nomVilleTu = value;
            }
        }
        #endregion
    }
}
