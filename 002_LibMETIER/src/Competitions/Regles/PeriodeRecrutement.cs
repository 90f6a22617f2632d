/*
 * Describes one recruitment period of a competition: when negotiations start, when signatures
 * start, when it ends, per-contract-type limits, contract types without limits, and several byte
 * limits and flags. The row constructor turns stored second counts into dates and parses both
 * contract lists from semicolon-separated text. The static write-back methods produce that same
 * text, so the lists survive a parse and write-back round trip. The constructor keeps the
 * dictionary and list references it is given, so later changes through the caller's objects show
 * here.
 */
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Text;

namespace LibMETIER.Competitions.Regles
{
    [Serializable]
    public class PeriodeRecrutement
    {
        private int _id;
        private int _idPeriodeTheorique;
        private int _idCompetition;
        private DateTime _dateDebutNegociations;
        private DateTime _dateDebutSignature;
        private DateTime _dateFin;
        private Dictionary<byte, byte> _limitesContratsPossibles;
        private List<byte> _typesContratsSansLimites;
        private byte _limitesNbJoueurs;
        private byte _renouvellementAutorise;
        private byte _tradesAutorises;
        private byte _typePeriode;
        private byte _limiteNbJoueursEffectif;

        /// <summary>
        /// The type_trades argument is stored as TradesAutorises. If omitted, the effective player
        /// limit defaults to 255 and trades and period type to 0.
        /// </summary>
        public PeriodeRecrutement(int id_competition, int id_periode_theorique, DateTime date_debut_negociations, DateTime date_debut_signature, DateTime date_fin, Dictionary<byte, byte> limites_contrats_possibles, List<byte> contrats_sans_limites, byte limites_nb_joueurs, byte renouvellement_autorise
            , byte limite_nb_joueurs_effectif = (byte)255, byte type_trades = 0, byte type_periode = 0)
        {
            _id = 0;    // Pour l'instant (1ere insertion), l'id est forcément à 0
            _idCompetition = id_competition;
            _dateDebutNegociations = date_debut_negociations;
            _dateDebutSignature = date_debut_signature;
            _dateFin = date_fin;
            // The caller's dictionary is stored as-is, not copied. The same applies to the list
            // assigned below.
            _limitesContratsPossibles = limites_contrats_possibles;
            _limitesNbJoueurs = limites_nb_joueurs;
            _typesContratsSansLimites = contrats_sans_limites;
            _renouvellementAutorise = renouvellement_autorise;
            _typePeriode = type_periode;
            _tradesAutorises = type_trades;
            _limiteNbJoueursEffectif = limite_nb_joueurs_effectif;
            _idPeriodeTheorique = id_periode_theorique;
        }

        /// <summary>
        /// Every listed column must be present. On any exception the error is logged and not
        /// rethrown, and fields after the failing column keep defaults (0, null or
        /// DateTime.MinValue).
        /// </summary>
        public PeriodeRecrutement(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);

                // Each date is stored as a whole number of seconds and converted by
                // DateMetier.RechercherDateDepuisSecondes. Convert.ToInt32 bounds it to the int
                // range.
                _dateDebutNegociations = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut_negociations"]));
                _dateDebutSignature = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut_signature"]));
                _dateFin = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"]));

                // Both list columns are parsed here. A parse exception is caught by this
                // constructor's catch.
                _limitesContratsPossibles = ParseContratsPossibles(Convert.ToString(r["limites_contrats_possibles"]));
                _limitesNbJoueurs = Convert.ToByte(r["limites_nb_joueurs"]);
                // The column limites_contrats_sans_limites fills TypesDeContratsSansLimites.
                _typesContratsSansLimites = ParseContratsSansLimites(Convert.ToString(r["limites_contrats_sans_limites"]));
                _typePeriode = Convert.ToByte(r["type_periode"]);

                _renouvellementAutorise = Convert.ToByte(r["renouvellement_autorise"]);
                _tradesAutorises = Convert.ToByte(r["trades_autorises"]);
                _limiteNbJoueursEffectif = Convert.ToByte(r["limite_nb_joueurs_effectif"]);
                _idPeriodeTheorique = Convert.ToInt32(r["id_periode_theorique"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Format is "type,limit;" repeated. Example: "3,2;5;7,x;" gives {3:2, 5:255, 7:255}; the
        /// empty piece after the last semicolon is skipped.
        /// </summary>
        public static Dictionary<byte, byte> ParseContratsPossibles(string text)
        {
            int limite_t;

            // Empty text or text that is exactly 255 returns null rather than an empty dictionary.
            // text must not be null, because Length is read first.
            if (text.Length == 0 || (int.TryParse(text, out limite_t) && limite_t == (int)255)) return null;

            Dictionary<byte, byte> contrats_possibles = new Dictionary<byte, byte>();
            string[] limites_tab = text.Split(';');

            for (int i = 0; i < limites_tab.Length; i++)
            {
                if (limites_tab[i].Length > 0)
                {
                    string[] infos = limites_tab[i].Split(',');

                    // An entry with only a type gets a limit of 255.
                    if (infos.Length == 1)
                    {
                        byte type_contrat = 255;

                        if (byte.TryParse(infos[0], out type_contrat))
                        {
                            contrats_possibles.Add(type_contrat, 255);
                        }
                    }
                    else if (infos.Length >= 2)
                    {
                        byte type_contrat = 255;
                        byte limite = 255;

                        // An unreadable limit, such as "7,x", falls back to 255. Parts after the
                        // second comma are ignored.
                        if (!byte.TryParse(infos[1], out limite))
                        {
                            limite = 255;
                        }

                        if (byte.TryParse(infos[0], out type_contrat))
                        {
                            // An unreadable type drops the entry. A type already present makes
                            // Dictionary.Add throw ArgumentException.
                            contrats_possibles.Add(type_contrat, limite);
                        }
                    }
                }
            }

            return contrats_possibles;
        }

        /// <summary>
        /// Example: "3;5,2;8;" gives [3, 8]. The "5,2" entry has a comma, so this method ignores
        /// it. Empty text or "255" returns null.
        /// </summary>
        public static List<byte> ParseContratsSansLimites(string text)
        {
            int limite_t;

            if (text.Length == 0 || (int.TryParse(text, out limite_t) && limite_t == (int)255)) return null;

            List<byte> contrats_realises = new List<byte>();
            string[] limites_tab = text.Split(';');

            for (int i = 0; i < limites_tab.Length; i++)
            {
                if (limites_tab[i].Length > 0)
                {
                    string[] infos = limites_tab[i].Split(',');

                    if (infos.Length == 1)
                    {
                        byte type_contrat = 255;

                        if (byte.TryParse(infos[0], out type_contrat))
                        {
                            contrats_realises.Add(type_contrat);
                        }
                    }
                }
            }

            return contrats_realises;
        }

        /// <summary>
        /// Example: [3, 8] gives "3;8;", which ParseContratsSansLimites reads back as [3, 8]. A
        /// null or empty list gives "", which parses back to null.
        /// </summary>
        public static string ParseContratsSansLimitesBack(List<byte> list)
        {
            StringBuilder sb = new StringBuilder();

            if (list != null)
            {
                foreach (byte type_contrat in list)
                {
                    sb.Append(type_contrat + ";");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Example: {3:2, 5:255} gives "3,2;5,255;", which ParseContratsPossibles reads back
        /// unchanged. A null or empty dictionary gives "", which parses back to null.
        /// </summary>
        public static string ParseBackContratsPossibles(Dictionary<byte, byte> contratsPossibles)
        {
            StringBuilder sb = new StringBuilder();

            if (contratsPossibles != null)
            {
                foreach (KeyValuePair<byte, byte> pair in contratsPossibles)
                {
                    sb.Append(pair.Key + "," + pair.Value + ";");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Formats the negotiation start and the end with the invariant culture's short date
        /// pattern. The signature start date is not shown.
        /// </summary>
        public override string ToString()
        {
            return _dateDebutNegociations.ToString("d", System.Globalization.CultureInfo.InvariantCulture) + " - " + _dateFin.ToString("d", System.Globalization.CultureInfo.InvariantCulture);
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        /// <summary>
        /// This and the four getters after DateFin-related properties have no setter, so they
        /// change only through construction.
        /// </summary>
        public int IdPeriodeTheorique
        {
            get { return _idPeriodeTheorique; }
        }

        public DateTime DateDebutNegociations
        {
            get { return _dateDebutNegociations; }
            set { _dateDebutNegociations = value; }
        }
        public DateTime DateDebutSignature
        {
            get { return _dateDebutSignature; }
            set { _dateDebutSignature = value; }
        }

        public DateTime DateFin
        {
            get { return _dateFin; }
            set { _dateFin = value; }
        }

        public Dictionary<byte, byte> LimitesContratsPossibles
        {
            get { return _limitesContratsPossibles; }
            set { _limitesContratsPossibles = value; }
        }

        public byte LimitesNbJoueurs
        {
            get { return _limitesNbJoueurs; }
            set { _limitesNbJoueurs = value; }
        }

        public List<byte> TypesDeContratsSansLimites
        {
            get { return _typesContratsSansLimites; }
            set { _typesContratsSansLimites = value; }
        }

        public byte TypePeriode
        {
            get { return _typePeriode; }
        }

        public byte Renouvellement
        {
            get { return _renouvellementAutorise; }
        }

        public byte Trades
        {
            get { return _tradesAutorises; }
        }

        public byte LimiteNbJoueursEffectif
        {
            get { return _limiteNbJoueursEffectif; }
        }
    }
}
