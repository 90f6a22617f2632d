/*
 * Holds one set of recruitment-period rules for a competition, as stored before it is turned into
 * dated periods. Each of the three dates (negotiation start, signing start, end) stays a text rule
 * whose reading depends on its paired type byte. The two contract limit columns are text, parsed
 * by PeriodeRecrutement's static helpers into a dictionary and a list. The object can be built
 * field by field or from a reader row.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Regles
{
    /// <summary>
    /// Une période de recrutement de la compétition telle que les règles la décrivent, avant d'être
    /// datée pour une saison (PeriodeRecrutement) : chaque date est une règle ("jour;mois", ou
    /// "tour;mois;jours" selon son type) que PeriodesRecrutement_SVC transforme en date
    /// (une ligne de STA_competition_periodes_recrutement)
    /// </summary>
    [Serializable]
    public class PeriodeRecrutementTheorique
    {
        /// <summary>
        /// The argument order differs from the property order: id comes last, after type_periode,
        /// so positional callers must keep this order.
        /// </summary>
        public PeriodeRecrutementTheorique(int id_competition, byte type_date_debut_negociations, string date_debut_negociations, byte type_date_debut_signature, string date_debut_signature,
            byte type_date_fin, string date_fin, Dictionary<byte, byte> limites_contrats_possibles, List<byte> contrats_sans_limites, byte limites_nb_joueurs, byte renouvellement_autorise,
            byte trades_autorises, byte type_periode, int id)
        {
            Id = id;
            IdCompetition = id_competition;
            TypeDateDebutNegociations = type_date_debut_negociations;
            DateDebutNegociations = date_debut_negociations;
            TypeDateDebutSignature = type_date_debut_signature;
            DateDebutSignature = date_debut_signature;
            TypeDateFin = type_date_fin;
            DateFin = date_fin;
            // The dictionary and list references are stored as passed, so a caller that keeps them
            // and edits them changes this period's limits too.
            LimitesContratsPossibles = limites_contrats_possibles;
            TypesDeContratsSansLimites = contrats_sans_limites;
            LimitesNbJoueurs = limites_nb_joueurs;
            Renouvellement = renouvellement_autorise;
            Trades = trades_autorises;
            TypePeriode = type_periode;
        }

        public PeriodeRecrutementTheorique(SQLiteDataReader r)
        {
            // All fields are read in sequence inside one try block. If a column is missing or a
            // conversion fails, the exception is logged through Monitoring, and the fields read
            // before the failure keep their values while the rest stay at their defaults (0 or
            // null).
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                TypeDateDebutNegociations = Convert.ToByte(r["type_date_debut_negociations"]);
                DateDebutNegociations = Convert.ToString(r["date_debut_negociations"]);
                TypeDateDebutSignature = Convert.ToByte(r["type_date_debut_signature"]);
                DateDebutSignature = Convert.ToString(r["date_debut_signature"]);
                TypeDateFin = Convert.ToByte(r["type_date_fin"]);
                DateFin = Convert.ToString(r["date_fin"]);
                // Column and property names differ here: limites_contrats_sans_limites feeds
                // TypesDeContratsSansLimites, and the next lines map renouvellement_autorise and
                // trades_autorises to Renouvellement and Trades.
                LimitesContratsPossibles = PeriodeRecrutement.ParseContratsPossibles(Convert.ToString(r["limites_contrats_possibles"]));
                TypesDeContratsSansLimites = PeriodeRecrutement.ParseContratsSansLimites(Convert.ToString(r["limites_contrats_sans_limites"]));
                LimitesNbJoueurs = Convert.ToByte(r["limites_nb_joueurs"]);
                Renouvellement = Convert.ToByte(r["renouvellement_autorise"]);
                Trades = Convert.ToByte(r["trades_autorises"]);
                TypePeriode = Convert.ToByte(r["type_periode"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; set; }
        public int IdCompetition { get; set; }
        /// <summary>
        /// Each type byte is paired with the text date that follows it and decides how that text is
        /// read, so a type and its date must be changed together.
        /// </summary>
        public byte TypeDateDebutNegociations { get; set; }
        public string DateDebutNegociations { get; set; }
        public byte TypeDateDebutSignature { get; set; }
        public string DateDebutSignature { get; set; }
        public byte TypeDateFin { get; set; }
        public string DateFin { get; set; }
        /// <summary>
        /// Le nombre de contrats permis par type de contrat (null : sans limite)
        /// </summary>
        public Dictionary<byte, byte> LimitesContratsPossibles { get; set; }
        public List<byte> TypesDeContratsSansLimites { get; set; }
        public byte LimitesNbJoueurs { get; set; }
        public byte Renouvellement { get; set; }
        public byte Trades { get; set; }
        public byte TypePeriode { get; set; }
    }
}
