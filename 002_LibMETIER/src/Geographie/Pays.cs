/*
 * Describes a country: ids, localised name and nationality forms, area, a rent cost coefficient,
 * spoken languages, borders, regions and, for a composite country, the ids of its member
 * countries. The reader constructor fills the scalar fields from one row, then runs two more
 * queries on the given connection, one for member countries and one for regions. Failures are
 * logged and construction continues with the values read so far. The member list drives the two
 * nationality checks, which treat a plain country as made of itself. Equality and hashing use Id
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Geographie
{
    /// <summary>
    /// Déclaration d'un pays.
    /// </summary>
    public class Pays
    {

        /// <summary>
        /// String
        /// </summary>
        private string _nomPays = "";

        /// <summary>
        /// String
        /// </summary>
        private string _nationaliteMasculine = "";

        /// <summary>
        /// String
        /// </summary>
        private string _nationaliteFeminine = "";

        /// <summary>
        /// String
        /// </summary>
        private string _abrev = "";
        private int _id;
        private int _idContinentParent;
        private bool _estCeUneNationalite;
        private bool _estCeUnPaysCompose;
        private int _superficie;
        private float _coefficientCoutLoyer;
        /// <summary>
        /// Ids of member countries for a composite country, or just the country's own id otherwise,
        /// as set by the reader constructor.
        /// </summary>
        private List<int> _paysQuiComposent;
        private List<LangueDuPays> _languesParlees;
        private List<FrontierePays> _frontieres;
        private List<RegionDuPays> _regions;

        /// <summary>
        /// Creation d'un pays
        /// </summary>
        /// <param name="nom"></param>
        public Pays(string nom)
        {
            // Sets Id 0 and a rent coefficient of 1. The list fields stay null: LanguesParlees,
            // Frontieres and PaysQuiComposent can be assigned through their setters, but Regions
            // cannot.
            _id = 0;
            _nomPays = nom;
            _coefficientCoutLoyer = 1;
        }

        /// <summary>
        /// Pays : Création
        /// </summary>
        /// <param name="p"></param>
        /// <param name="connev"></param>
        /// <param name="chargerLangues"></param>
        public Pays(SQLiteDataReader p, SQLiteConnection connev, bool chargerLangues)
        {
            try
            {
                // The lists are created first, so they exist even if a later read fails and the
                // outer catch ends construction early.
                _languesParlees = new List<LangueDuPays>();
                _regions = new List<RegionDuPays>();
                // Informations de la nation
                try
                {
                    // Any failure reading id falls back to 0 instead of stopping construction.
                    _id = Convert.ToInt32(p["id"]);
                }
                catch
                {
                    _id = 0;
                }
                _abrev = Convert.ToString(p["abreviation"]);
                _idContinentParent = Convert.ToInt32(p["id_continent"]);
                EstCeUneNationalite = Convert.ToBoolean(p["isNationalite"]);
                EstCeUnPaysCompose = Convert.ToBoolean(p["isPaysCompose"]);
                _superficie = Convert.ToInt32(p["superficie"]);
                _coefficientCoutLoyer = Convert.ToSingle(p["coefficient_cout_loyer"]);
                try
                {
                    // With chargerLangues, the name and both nationality forms come from
                    // localisation resources keyed on the abbreviation; e.g. XYZ gives the keys
                    // PAYS_XYZ, NATION_XYZ and NATION_XYZ_1. Otherwise only the name is read from
                    // nom_pays, and both nationality strings stay empty.
                    if (chargerLangues)
                    {
                        _nomPays = Localisation.GetStringFromResources("PAYS_" + _abrev);
                        _nationaliteMasculine = Localisation.GetStringFromResources("NATION_" + _abrev);
                        _nationaliteFeminine = Localisation.GetStringFromResources("NATION_" + _abrev + "_1");
                    }
                    else
                    {
                        _nomPays = Convert.ToString(p["nom_pays"]);
                    }
                                       
                }
                catch (Exception ex)
                {
                    // A naming failure is only logged; the member and region queries still run.
                    Monitoring.Exception(ex, $"{GetType()} > Charger Nationalites > {MethodInfoHelper.GetCurrentMethod(".ctor")}");
                }

                #region NATIONS COMPOSEES
                //Sélection des pays qui composent celui actuellement créé.
                _paysQuiComposent = new List<int>();
                // A composite country loads its members from DYN_pays_compose by parent id on the
                // given connection, which must be open for ExecuteReader to succeed.
                if (EstCeUnPaysCompose == true)
                {
                    using (SQLiteCommand cmCompo = new SQLiteCommand("SELECT id_pays_fils FROM DYN_pays_compose WHERE id_pays_mere=@id", connev))
                    {
                        cmCompo.Parameters.AddWithValue("@id", _id);
                        using (SQLiteDataReader pCompo = cmCompo.ExecuteReader())
                        {
                            while (pCompo.Read())
                            {
                                // Pays enfant contenu dans le pays actuel.
                                _paysQuiComposent.Add(Convert.ToInt32(pCompo["id_pays_fils"]));
                            }
                            pCompo.Close();
                        }
                    }
                }
                else
                {
                    // A plain country lists itself, so membership checks on it reduce to an id
                    // match.
                    _paysQuiComposent.Add(Id);
                }
                #endregion

                #region CHARGER LES REGIONS

                // Each STA_pays_region row for this id becomes a RegionDuPays; this constructor
                // never sets _frontieres, so it stays null.
                using (SQLiteCommand cmFrontieres = new SQLiteCommand("SELECT * FROM STA_pays_region WHERE id_pays=@id", connev))
                {
                    cmFrontieres.Parameters.AddWithValue("@id", _id);
                    using (SQLiteDataReader u = cmFrontieres.ExecuteReader())
                    {
                        while (u.Read())
                        {
                            _regions.Add(new RegionDuPays(u));
                        }
                        u.Close();
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure in this block, including in the queries, is logged, and the partly
                // filled object is kept.
                Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod(".ctor")}");
            }

        }

        /// <summary>
        /// Copie du pays
        /// </summary>
        /// <param name="pays"></param>
        public Pays(Pays pays)
        {
            // Copies field by field; the list fields point to the same List instances as the
            // source, so adding a region or language through one object shows in the other.
            _abrev = pays._abrev;
            _estCeUneNationalite = pays._estCeUneNationalite;
            _estCeUnPaysCompose = pays._estCeUnPaysCompose;
            _frontieres = pays._frontieres;
            _id = pays._id;
            _idContinentParent = pays._idContinentParent;
            _languesParlees = pays._languesParlees;
            _nationaliteFeminine = pays._nationaliteFeminine;
            _nationaliteMasculine = pays._nationaliteMasculine;
            _nomPays = pays._nomPays;
            _paysQuiComposent = pays._paysQuiComposent;
            _coefficientCoutLoyer = pays._coefficientCoutLoyer;
            _superficie = pays._superficie;
            _regions = pays._regions;
        }

        /// <summary>
        /// Retourne le lien vers le drapeau du pays
        /// </summary>
        /// <returns></returns>
        public string GetLienDrapeau()
        {
            // Builds the path next to the executing assembly with backslash separators; e.g.
            // abbreviation XYZ gives the assembly folder plus \images\pays\XYZ.png. Whether the
            // file exists is not checked.
            var assemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var PathHome = System.IO.Path.GetDirectoryName(assemblyPath);
            var textPath = PathHome + @"\images\pays\" + _abrev + ".png";
            return textPath;
        }

        /// <summary>
        /// Comparaison des nationalités
        /// </summary>
        /// <param name="id_nat"></param>
        /// <returns></returns>
        public bool EstCeQueCestLaMemeNationalite(int id_nat)
        {
            try
            {
                // For a composite country and a different id, the result is whether id_nat is in
                // the member list, stopping at the first hit; otherwise it is a plain id match.
                // For country 10 made of 11 and 12, ids 12 and 10 give true and 13 gives false.
                if (EstCeUnPaysCompose == true && id_nat != _id)//Si c'est un pays composé et compare différente
                {
                    var rech = false;
                    for (int i = 0; i < _paysQuiComposent.Count && !rech; i++)
                    {
                        if (_paysQuiComposent[i] == id_nat)
                        {
                            rech = true;
                        }
                    }
                    return rech;
                }
                return Id == id_nat;
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as a different nationality.
                Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod("EstCeQueCestLaMemeNationalite")}");
                return false;
            
            }
        }

        /// <summary>
        /// Vérification si la nationalité renseignée est contenue dans le pays parent
        /// </summary>
        /// <param name="id_nationalite"></param>
        /// <returns></returns>
        public bool EstCeQueLaNationaliteEstContenue(int id_nationalite)
        {
            // Gives the same result as EstCeQueCestLaMemeNationalite but uses List.Contains and
            // has no catch, so exceptions reach the caller.
            if (EstCeUnPaysCompose == true && id_nationalite != _id)//Si c'est un pays composé et compare différente
            {
                //Est ce que ça contient la nationalité en question
                return _paysQuiComposent.Contains(id_nationalite);
            }
            else
            {
                return Id == id_nationalite;
            }

        }

        /// <summary>
        /// Ajouter une langue parlée
        /// </summary>
        /// <param name="_objetLangue"></param>
        /// <param name="langueAssociee"></param>
        public void AjouterLaLangue(LangueDuPays _objetLangue, Langue langueAssociee)
        {
            try
            {
                // The language is set on the caller's object before it is stored. Failures, such
                // as a null argument or an unset list, are logged, and nothing is added.
                _objetLangue.LangueAssociee = langueAssociee;
                _languesParlees.Add(_objetLangue);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod("AjouterLaLangue")}");

            }
        }

        /// <summary>
        /// Rechercher la Nationalité
        /// </summary>
        /// <param name="sexe"></param>
        /// <returns></returns>
        public string RechercherNationalite(byte sexe)
        {

            string nat = string.Empty;
            // Sex code 0 gives the masculine form, 1 the feminine form, and any other value an
            // empty string.
            switch (sexe)
            {

                case 0:
                    nat = NationaliteMasculine;
                    break;
                case 1:
                    nat = NationaliteFeminine;
                    break;
            }
            return nat;
        }

        /// <summary>
        /// To string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return NomPays;
        }

        /// <summary>
        /// Comparaison des identifiants
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two countries are equal when their Id matches, whatever their names or lists;
            // GetHashCode returns Id to stay consistent with this.
            if (obj is Pays)
            {
                var p = (Pays)obj;

                return Id == p.Id;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Id;
        }

        /// <summary>
        /// Recherche région par son id
        /// </summary>
        /// <param name="id_region"></param>
        /// <returns></returns>
        public RegionDuPays RechercherRegionParId(int id_region)
        {
            // Returns the first region with that IdRegion, or null when none matches.
            var reg = _regions.Where(u => u.IdRegion == id_region).FirstOrDefault();
            return reg;
        }


        #region PROPRIETES
        /// <summary>
        /// Identifiant
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public float CoefficientCoutLoyer
        {
            get
            {
                return _coefficientCoutLoyer;
            }

            set
            {
                _coefficientCoutLoyer = value;
            }
        }

        /// <summary>
        /// Nom du pays
        /// </summary>
        public string NomPays
        {
            get
            {
                return _nomPays;
            }

            set
            {
                _nomPays = value;
            }
        }

        /// <summary>
        /// Nationalite masculine
        /// </summary>
        public String NationaliteMasculine
        {
            get
            {
                return _nationaliteMasculine;
            }

            set
            {
                _nationaliteMasculine = value;
            }
        }

        /// <summary>
        /// Nationalite feminine
        /// </summary>
        public string NationaliteFeminine
        {
            get
            {
                return _nationaliteFeminine;
            }

            set
            {
                _nationaliteFeminine = value;
            }
        }

        /// <summary>
        /// Abrev
        /// </summary>
        public string Abrev
        {
            get
            {
                return _abrev;
            }

            set
            {
                _abrev = value;
            }
        }

        public int IdContinentParent
        {
            get
            {
                return _idContinentParent;
            }

            set
            {
                _idContinentParent = value;
            }
        }

        public bool EstCeUneNationalite
        {
            get
            {
                return _estCeUneNationalite;
            }

            set
            {
                _estCeUneNationalite = value;
            }
        }

        public bool EstCeUnPaysCompose
        {
            get
            {
                return _estCeUnPaysCompose;
            }

            set
            {
                _estCeUnPaysCompose = value;
            }
        }

        /// <summary>
        /// Liste des pays qui composent
        /// </summary>
        public List<int> PaysQuiComposent
        {
            get
            {
                return _paysQuiComposent;
            }

            set
            {
                _paysQuiComposent = value;
            }
        }

        /// <summary>
        /// Identifiant en base de la superficie du pays
        /// </summary>
        public int Superficie
        {
            get
            {
                return _superficie;
            }

            set
            {
                _superficie = value;
            }
        }

        /// <summary>
        /// Lanuges parlées
        /// </summary>
        public List<LangueDuPays> LanguesParlees
        {
            get
            {
                return _languesParlees;
            }

            set
            {
                _languesParlees = value;
            }
        }

        /// <summary>
        /// Frontière
        /// </summary>
        public List<FrontierePays> Frontieres
        {
            get
            {
                return _frontieres;
            }

            set
            {
                _frontieres = value;
            }
        }

        /// <summary>
        /// Liste des régions
        /// </summary>
        public List<RegionDuPays> Regions
        {
            // Get-only; regions are added to the returned list, which the reader constructor
            // fills.
            get
            {
                return _regions;
            }
        }
        #endregion

    }
}
