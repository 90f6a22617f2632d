/*
 * Holds one scouting record: a scout id and pays id, a start and end date, a finished flag, an age
 * range, sexe, five Recherche flags, two exclusion flags, two byte options and a list of
 * RapportScouting. A blank instance gets defaults. The reader constructor first applies those same
 * defaults through this() and then overwrites them column by column. Each field has a plain
 * get/set property with no checks.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Scouting {
    public class ScoutingPays {

        private int _id;
        /// <summary>
        /// Defaults to -1, while _id and _scoutId default to 0.
        /// </summary>
        private int _paysId;
        private int _scoutId;
        /// <summary>
        /// Neither date is set by the parameterless constructor, so a blank instance holds
        /// DateTime.MinValue until a date is assigned or loaded.
        /// </summary>
        private DateTime _dateDebut;
        private DateTime _dateFin;
        private Boolean _isFini;
        /// <summary>
        /// Default to 15 and 40. The setters take any byte, so keeping AgeMinimum at or below
        /// AgeMaximum is up to callers.
        /// </summary>
        private byte _ageMinimum;
        private byte _ageMaximum;
        private byte _sexe;
        private Boolean _rechercheAilier;
        private Boolean _rechercheArriere;
        private Boolean _rechercheInterieur;
        private Boolean _rechercheMeneur;
        private Boolean _recherchePivot;
        private Boolean _exclureJoueursFaibles;
        private Boolean _exclureJoueursForts;
        /// <summary>
        /// Read from the inclure_agents_libres column; like _statutJoueurs it defaults to 0 and is
        /// only stored and returned here.
        /// </summary>
        private byte _agentsLibres;
        private byte _statutJoueurs;

        /// <summary>
        /// Starts empty and is not filled by the reader constructor. The setter swaps the
        /// reference, and the getter hands out the live list.
        /// </summary>
        private List<RapportScouting> _listeRapports;

        public ScoutingPays() {
            _scoutId = 0;
            _id = 0;
            _paysId = -1;
            _isFini = false;
            _ageMinimum = 15;
            _ageMaximum = 40;
            _sexe = 100;
            _rechercheAilier = false;
            _rechercheArriere = false;
            _rechercheInterieur = false;
            _rechercheMeneur = false;
            _recherchePivot = false;
            _exclureJoueursFaibles = false;
            _exclureJoueursForts = false;
            _agentsLibres = 0;
            _statutJoueurs = 0;
            _listeRapports = new List<RapportScouting>();
        }

        /// <summary>
        /// All columns are read inside one try block, so the first conversion that throws ends the
        /// copy. Example: if age_minimum holds 300, Convert.ToByte overflows; _id through _isFini
        /// keep their row values, while the ages stay 15 and 40 and every flag stays false.
        /// </summary>
        public ScoutingPays(SQLiteDataReader r) : this() {
            try {
                _id = Convert.ToInt32(r["id"]);
                _scoutId = Convert.ToInt32(r["scout_id"]);
                _paysId = Convert.ToInt32(r["pays_id"]);
                // Both dates are stored as integer seconds and converted by
                // DateMetier.RechercherDateDepuisSecondes.
                _dateDebut = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut"]));
                _dateFin = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"]));
                _isFini = Convert.ToBoolean(r["is_fini"]);
                _ageMinimum = Convert.ToByte(r["age_minimum"]);
                _ageMaximum = Convert.ToByte(r["age_maximum"]);
                _sexe = Convert.ToByte(r["sexe"]);
                _rechercheAilier = Convert.ToBoolean(r["recherche_ailier"]);
                _rechercheArriere = Convert.ToBoolean(r["recherche_arriere"]);
                _rechercheInterieur = Convert.ToBoolean(r["recherche_interieur"]);
                _rechercheMeneur = Convert.ToBoolean(r["recherche_meneur"]);
                _recherchePivot = Convert.ToBoolean(r["recherche_pivot"]);
                _exclureJoueursFaibles = Convert.ToBoolean(r["exclure_joueurs_faibles"]);
                _exclureJoueursForts = Convert.ToBoolean(r["exclure_joueurs_forts"]);
                _agentsLibres = Convert.ToByte(r["inclure_agents_libres"]);
                _statutJoueurs = Convert.ToByte(r["statut_joueurs"]);
                
            } catch (Exception ex) {
                // Reports the exception with the runtime type name and does not rethrow, so the
                // caller still receives the partly filled object.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        public Int32 Id {
            get { return _id; }
            set { _id = value; }
        }

        public int PaysId {
            get { return _paysId; }
            set { _paysId = value; }
        }

        public int ScoutId {
            get { return _scoutId; }
            set { _scoutId = value; }
        }

        public DateTime DateDebut {
            get { return _dateDebut; }
            set { _dateDebut = value; }
        }

        public DateTime DateFin {
            get { return _dateFin; }
            set { _dateFin = value; }
        }

        public bool IsFini {
            get { return _isFini; }
            set { _isFini = value; }
        }

        public List<RapportScouting> ListeRapports {
            get { return _listeRapports; }
            set { _listeRapports = value; }
        }

        public byte AgeMinimum {
            get { return _ageMinimum; }
            set { _ageMinimum = value; }
        }

        public byte AgeMaximum {
            get { return _ageMaximum; }
            set { _ageMaximum = value; }
        }

        public byte Sexe {
            get { return _sexe; }
            set { _sexe = value; }
        }

        public bool RechercheAilier {
            get { return _rechercheAilier; }
            set { _rechercheAilier = value; }
        }

        public bool RechercheArriere {
            get { return _rechercheArriere; }
            set { _rechercheArriere = value; }
        }

        public bool RechercheInterieur {
            get { return _rechercheInterieur; }
            set { _rechercheInterieur = value; }
        }

        public bool RechercheMeneur {
            get { return _rechercheMeneur; }
            set { _rechercheMeneur = value; }
        }

        public bool RecherchePivot {
            get { return _recherchePivot; }
            set { _recherchePivot = value; }
        }

        public bool ExclureJoueursFaibles {
            get { return _exclureJoueursFaibles; }
            set { _exclureJoueursFaibles = value; }
        }

        public bool ExclureJoueursForts {
            get { return _exclureJoueursForts; }
            set { _exclureJoueursForts = value; }
        }

        public byte AgentsLibres {
            get { return _agentsLibres; }
            set { _agentsLibres = value; }
        }

        public byte StatutJoueurs {
            get { return _statutJoueurs; }
            set { _statutJoueurs = value; }
        }
    }
}
