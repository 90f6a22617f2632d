/*
 * Keeps, for one team in one competition phase, the best value reached for each of sixteen record
 * types, together with every record that ties that best value. Each type has its own list, created
 * empty by the private constructor that both public constructors chain to. A record enters through
 * UpdateUnRecord, which picks the list from the record's TypeRecord, replaces the list when the
 * record is strictly higher, appends it when equal and ignores it when lower. MergerLesRecords
 * applies the same rule list by list to fold another instance into this one. GetRecordsFromType
 * and the read-only properties hand out the live lists, so callers see later updates and any
 * change they make is kept.
 */
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMETIER.Statistiques.Records
{
    /// <summary>
    /// Cette classe permet de stocker les records par équipe. Pareil, elle est initialisée avec un premier record mais stock tous les records égaux au premier.
    /// </summary>
    public class RecordsEquipe
    {
        /// <summary>
        /// Team identifier, copied from the first record by the record-based constructor or given
        /// directly. Unlike the competition and the phase, no property in this class exposes it,
        /// and ToString leaves it out.
        /// </summary>
        protected int _idEquipe;

        /// <summary>
        /// Competition identifier, readable and writable through IdCompetition. Changing it later
        /// does not touch the records already held.
        /// </summary>
        protected int _idCompetition;

        /// <summary>
        /// Phase identifier, exposed through IdPhase and shown by ToString.
        /// </summary>
        protected int _idPhase;

        #region liste des différents type de records
        /// <summary>
        /// Each list below holds the current best records for one type. When it is filled only
        /// through UpdateUnRecord and MergerLesRecords from lists built the same way, all entries
        /// of a list share one Valeur, which is why the code reads element 0 as the value of the
        /// whole list. An empty list means no record of that type has been seen yet.
        /// </summary>
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_TEMPS_JEU;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_POINTS;

        /// <summary>
        /// Total rebounds are kept as a type of their own beside the defensive and offensive lists.
        /// Nothing in this class derives one of these lists from the others.
        /// </summary>
        protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBONDS;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBOND_DEFENSIF;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBOND_OFFENSIF;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_PASSES_DECISIVES;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_INTERCEPTIONS;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_CONTRES;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_TIRS_REUSSIS;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_TIRS_TENTES;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_3PTS_REUSSIS;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_3PTS_TENTES;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_LF_REUSSIS;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_LF_TENTES;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_BALLES_PERDUES;

        protected List<StatistiquesRecordJoueur> TYPE_RECORD_EVALUATION;
        #endregion
        #region constructeurs
        /// <summary>
        /// Initialise des records vides pour une équipe, une compétition et une phase
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="idCompetition"></param>
        /// <param name="id_phase"></param>
        public RecordsEquipe(int id_equipe, int idCompetition, int id_phase)
            : this()
        {
            // The lists are already created by the chained private constructor, so this instance
            // starts with every type empty and will take any first record offered.
            this._idEquipe = id_equipe;
            this._idCompetition = idCompetition;
            this._idPhase = id_phase;
        }

        /// <summary>
        /// Initialise en prenant en compte le premier record de l'équipe
        /// </summary>
        /// <param name="stats"></param>
        public RecordsEquipe(StatistiquesRecordJoueur stats)
            : this()
        {
            // The identifiers come from the record itself. Later records passed to UpdateUnRecord
            // are not checked against them.
            this._idEquipe = stats.IdEquipe;
            this._idCompetition = stats.IdCompetition;
            this._idPhase = stats.IdPhase;

            // The lists exist by now because this() ran first. If the record's type matches none
            // of the handled constants, nothing is stored and the instance stays empty apart from
            // its identifiers.
            UpdateUnRecord(stats);
        }

        /// <summary>
        /// Le constructeur de base
        /// </summary>
        private RecordsEquipe()
        {
            // Every list must exist before any public method runs, because UpdateUnRecord,
            // MergerLesRecords and the properties read them without creating them. Both public
            // constructors reach this code through this().
            TYPE_RECORD_3PTS_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_3PTS_TENTES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_BALLES_PERDUES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_CONTRES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_EVALUATION = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_INTERCEPTIONS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_LF_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_LF_TENTES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_PASSES_DECISIVES = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_POINTS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBOND_DEFENSIF = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBOND_OFFENSIF = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_REBONDS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TEMPS_JEU = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TIRS_REUSSIS = new List<StatistiquesRecordJoueur>();
            TYPE_RECORD_TIRS_TENTES = new List<StatistiquesRecordJoueur>();
        }

        #endregion
        #region fonctions ToString
        /// <summary>
        /// le ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example: competition 12 and phase 3 give "12, phase :3". The team identifier is not
            // part of the text.
            return this._idCompetition.ToString() + ", phase :" + this._idPhase.ToString();
        }
        #endregion
        #region Gestion des records
        /// <summary>
        /// Cette fonction renvoie la liste des records de l'équipe pour le type de record demandé, ou null si le type est inconnu.
        /// </summary>
        /// <param name="type_record"></param>
        /// <returns></returns>
        public List<StatistiquesRecordJoueur> GetRecordsFromType(byte type_record)
        {
            // Maps a type constant to the matching list. The list returned is the instance's own,
            // not a copy, so adding to it or clearing it changes what this object holds.
            switch (type_record)
            {
                // Each case label is a constant of StatistiquesRecordJoueur, the same constants
                // UpdateUnRecord switches on, so a record stored under type t is found again here
                // with t.
                case StatistiquesRecordJoueur.TEMPS_DE_JEU:
                    return TYPE_RECORD_TEMPS_JEU;
                case StatistiquesRecordJoueur.POINTS:
                    return TYPE_RECORD_POINTS;
                case StatistiquesRecordJoueur.REBONDS:
                    return TYPE_RECORD_REBONDS;
                case StatistiquesRecordJoueur.REBONDS_DEFENSIFS:
                    return TYPE_RECORD_REBOND_DEFENSIF;
                case StatistiquesRecordJoueur.REBONDS_OFFENSIFS:
                    return TYPE_RECORD_REBOND_OFFENSIF;
                case StatistiquesRecordJoueur.PASSES_DECISIVES:
                    return TYPE_RECORD_PASSES_DECISIVES;
                case StatistiquesRecordJoueur.INTERCEPTIONS:
                    return TYPE_RECORD_INTERCEPTIONS;
                case StatistiquesRecordJoueur.CONTRE:
                    return TYPE_RECORD_CONTRES;
                case StatistiquesRecordJoueur.TIRS_REUSSIS:
                    return TYPE_RECORD_TIRS_REUSSIS;
                case StatistiquesRecordJoueur.TIRS_TENTES:
                    return TYPE_RECORD_TIRS_TENTES;
                case StatistiquesRecordJoueur.TIRS_3PTS_REUSSIS:
                    return TYPE_RECORD_3PTS_REUSSIS;
                case StatistiquesRecordJoueur.TIRS_3PTS_TENTES:
                    return TYPE_RECORD_3PTS_TENTES;
                case StatistiquesRecordJoueur.LANCERS_FRANCS_REUSSIS:
                    return TYPE_RECORD_LF_REUSSIS;
                case StatistiquesRecordJoueur.LANCERS_FRANCS_TENTES:
                    return TYPE_RECORD_LF_TENTES;
                case StatistiquesRecordJoueur.BALLES_PERDUES:
                    return TYPE_RECORD_BALLES_PERDUES;
                case StatistiquesRecordJoueur.EVALUATION:
                    return TYPE_RECORD_EVALUATION;
            }
            // Reached for any byte that matches none of the sixteen constants, so callers must
            // handle null before using the result.
            return null;
        }

        /// <summary>
        /// Vois si le record envoyé égal, est meilleur ou n'est pas au niveau des records déjà existant dans la liste.
        /// </summary>
        /// <param name="record"></param>
        public void UpdateUnRecord(StatistiquesRecordJoueur record)
        {
            // Dispatches on the record's type. A type outside the sixteen cases falls through the
            // switch, and the record is dropped without any signal. Every case applies the same
            // three-way rule to its own list.
            switch (record.TypeRecord)
            {
                case StatistiquesRecordJoueur.TIRS_3PTS_REUSSIS:
                    // The record is kept when the list is empty or when its current best, read
                    // from element 0, is not higher. Trace with the list [A at 12]: a record of 10
                    // fails this test and is ignored, while one of 12 or 15 goes on.
                    if (TYPE_RECORD_3PTS_REUSSIS.Count == 0 || TYPE_RECORD_3PTS_REUSSIS[0].Valeur <= record.Valeur)
                    {
                        // Only a strictly higher value clears the list. With [A at 12], a record
                        // of 15 empties it, so the list becomes [that record]. A record of 12
                        // skips the clear and is appended, giving [A, record].
                        if (TYPE_RECORD_3PTS_REUSSIS.Count > 0 && TYPE_RECORD_3PTS_REUSSIS[0].Valeur < record.Valeur)
                            TYPE_RECORD_3PTS_REUSSIS.Clear();
                        // The record is appended after any clear, so element 0 is the earliest
                        // record kept at the current best value.
                        TYPE_RECORD_3PTS_REUSSIS.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.TIRS_3PTS_TENTES:
                    if (TYPE_RECORD_3PTS_TENTES.Count == 0 || TYPE_RECORD_3PTS_TENTES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_3PTS_TENTES.Count > 0 && TYPE_RECORD_3PTS_TENTES[0].Valeur < record.Valeur)
                            TYPE_RECORD_3PTS_TENTES.Clear();
                        TYPE_RECORD_3PTS_TENTES.Add(record);
                    }
                    break;
                // As in every case, a higher value counts as the better record, so this list keeps
                // the highest number of lost balls seen, not the lowest.
                case StatistiquesRecordJoueur.BALLES_PERDUES:
                    if (TYPE_RECORD_BALLES_PERDUES.Count == 0 || TYPE_RECORD_BALLES_PERDUES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_BALLES_PERDUES.Count > 0 && TYPE_RECORD_BALLES_PERDUES[0].Valeur < record.Valeur)
                            TYPE_RECORD_BALLES_PERDUES.Clear();
                        TYPE_RECORD_BALLES_PERDUES.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.CONTRE:
                    if (TYPE_RECORD_CONTRES.Count == 0 || TYPE_RECORD_CONTRES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_CONTRES.Count > 0 && TYPE_RECORD_CONTRES[0].Valeur < record.Valeur)
                            TYPE_RECORD_CONTRES.Clear();
                        TYPE_RECORD_CONTRES.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.INTERCEPTIONS:
                    if (TYPE_RECORD_INTERCEPTIONS.Count == 0 || TYPE_RECORD_INTERCEPTIONS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_INTERCEPTIONS.Count > 0 && TYPE_RECORD_INTERCEPTIONS[0].Valeur < record.Valeur)
                            TYPE_RECORD_INTERCEPTIONS.Clear();
                        TYPE_RECORD_INTERCEPTIONS.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.LANCERS_FRANCS_REUSSIS:
                    if (TYPE_RECORD_LF_REUSSIS.Count == 0 || TYPE_RECORD_LF_REUSSIS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_LF_REUSSIS.Count > 0 && TYPE_RECORD_LF_REUSSIS[0].Valeur < record.Valeur)
                            TYPE_RECORD_LF_REUSSIS.Clear();
                        TYPE_RECORD_LF_REUSSIS.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.LANCERS_FRANCS_TENTES:
                    if (TYPE_RECORD_LF_TENTES == null || TYPE_RECORD_LF_TENTES.Count == 0 || TYPE_RECORD_LF_TENTES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_LF_TENTES.Count > 0 && TYPE_RECORD_LF_TENTES[0].Valeur < record.Valeur)
                            TYPE_RECORD_LF_TENTES.Clear();
                        TYPE_RECORD_LF_TENTES.Add(record);
                    }
                    break;
                // Comparison uses <= and < on Valeur like every other type, so all records given
                // to this instance must express playing time in the same unit for the best to be
                // meaningful.
                case StatistiquesRecordJoueur.TEMPS_DE_JEU:
                    if (TYPE_RECORD_TEMPS_JEU.Count == 0 || TYPE_RECORD_TEMPS_JEU[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_TEMPS_JEU.Count > 0 && TYPE_RECORD_TEMPS_JEU[0].Valeur < record.Valeur)
                            TYPE_RECORD_TEMPS_JEU.Clear();
                        TYPE_RECORD_TEMPS_JEU.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.PASSES_DECISIVES:
                    if (TYPE_RECORD_PASSES_DECISIVES.Count == 0 || TYPE_RECORD_PASSES_DECISIVES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_PASSES_DECISIVES.Count > 0 && TYPE_RECORD_PASSES_DECISIVES[0].Valeur < record.Valeur)
                            TYPE_RECORD_PASSES_DECISIVES.Clear();
                        TYPE_RECORD_PASSES_DECISIVES.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.POINTS:
                    if (TYPE_RECORD_POINTS == null || TYPE_RECORD_POINTS.Count == 0 || TYPE_RECORD_POINTS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_POINTS.Count > 0 && TYPE_RECORD_POINTS[0].Valeur < record.Valeur)
                            TYPE_RECORD_POINTS.Clear();
                        TYPE_RECORD_POINTS.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.REBONDS_DEFENSIFS:
                    if (TYPE_RECORD_REBOND_DEFENSIF.Count == 0 || TYPE_RECORD_REBOND_DEFENSIF[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_REBOND_DEFENSIF.Count > 0 && TYPE_RECORD_REBOND_DEFENSIF[0].Valeur < record.Valeur)
                            TYPE_RECORD_REBOND_DEFENSIF.Clear();
                        TYPE_RECORD_REBOND_DEFENSIF.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.REBONDS_OFFENSIFS:
                    if (TYPE_RECORD_REBOND_OFFENSIF.Count == 0 || TYPE_RECORD_REBOND_OFFENSIF[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_REBOND_OFFENSIF.Count > 0 && TYPE_RECORD_REBOND_OFFENSIF[0].Valeur < record.Valeur)
                            TYPE_RECORD_REBOND_OFFENSIF.Clear();
                        TYPE_RECORD_REBOND_OFFENSIF.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.TIRS_REUSSIS:
                    if (TYPE_RECORD_TIRS_REUSSIS.Count == 0 || TYPE_RECORD_TIRS_REUSSIS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_TIRS_REUSSIS.Count > 0 && TYPE_RECORD_TIRS_REUSSIS[0].Valeur < record.Valeur)
                            TYPE_RECORD_TIRS_REUSSIS.Clear();
                        TYPE_RECORD_TIRS_REUSSIS.Add(record);
                    }
                    break;
                case StatistiquesRecordJoueur.TIRS_TENTES:
                    if (TYPE_RECORD_TIRS_TENTES.Count == 0 || TYPE_RECORD_TIRS_TENTES[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_TIRS_TENTES.Count > 0 && TYPE_RECORD_TIRS_TENTES[0].Valeur < record.Valeur)
                            TYPE_RECORD_TIRS_TENTES.Clear();
                        TYPE_RECORD_TIRS_TENTES.Add(record);
                    }
                    break;
                // Total rebounds are compared on their own value. A new offensive or defensive
                // record does not touch this list.
                case StatistiquesRecordJoueur.REBONDS:
                    if (TYPE_RECORD_REBONDS.Count == 0 || TYPE_RECORD_REBONDS[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_REBONDS.Count > 0 && TYPE_RECORD_REBONDS[0].Valeur < record.Valeur)
                            TYPE_RECORD_REBONDS.Clear();
                        TYPE_RECORD_REBONDS.Add(record);
                    }
                    break;
                // This is the last case. Like the others it compares raw Valeur, so the evaluation
                // list holds the highest value seen, ties included.
                case StatistiquesRecordJoueur.EVALUATION:
                    if (TYPE_RECORD_EVALUATION.Count == 0 || TYPE_RECORD_EVALUATION[0].Valeur <= record.Valeur)
                    {
                        if (TYPE_RECORD_EVALUATION.Count > 0 && TYPE_RECORD_EVALUATION[0].Valeur < record.Valeur)
                            TYPE_RECORD_EVALUATION.Clear();
                        TYPE_RECORD_EVALUATION.Add(record);
                    }
                    break;

            }
        }

        /// <summary>
        /// Permet de fusionner les records d'une liste à l'autre : pour chaque type, les records les plus élevés sont conservés, les égalités sont cumulées.
        /// </summary>
        /// <param name="record"></param>
        public void MergerLesRecords(RecordsEquipe record, bool fromBdd = false)
        {
            // The body is wrapped so that any exception, including one from a null argument, is
            // logged instead of thrown. Types handled before the failure stay merged, so a failed
            // call can leave this instance partly updated.
            try
            {
                // An empty list in the other instance has nothing to offer and is skipped, which
                // also keeps its element 0 from being read.
                if (record.TYPE_RECORD_3PTS_REUSSIS.Count > 0)
                {
                    // Only the first entry of each side is compared, relying on every entry of a
                    // list sharing one value. Example: this list [A at 20] with other [B at 20, C
                    // at 20] gives [A, B, C]. With other [D at 25] it gives [D], and with other [E
                    // at 18] it stays [A].
                    if (TYPE_RECORD_3PTS_REUSSIS.Count == 0 || TYPE_RECORD_3PTS_REUSSIS[0].Valeur <= record.TYPE_RECORD_3PTS_REUSSIS[0].Valeur)
                    {
                        // A strictly higher best on the other side discards this side's entries
                        // before the copy, so the two values never mix in one list.
                        if (TYPE_RECORD_3PTS_REUSSIS.Count > 0 && TYPE_RECORD_3PTS_REUSSIS[0].Valeur < record.TYPE_RECORD_3PTS_REUSSIS[0].Valeur)
                            TYPE_RECORD_3PTS_REUSSIS.Clear();
                        // Copies the other list's record references into this one. No duplicates
                        // are removed, so merging the same source twice appends its tied records a
                        // second time.
                        TYPE_RECORD_3PTS_REUSSIS.AddRange(record.TYPE_RECORD_3PTS_REUSSIS);
                    }
                }
                // The remaining fifteen blocks repeat this rule, each on its own type. No check is
                // made that the other instance belongs to the same team, competition or phase.
                if (record.TYPE_RECORD_3PTS_TENTES.Count > 0)
                {
                    if (TYPE_RECORD_3PTS_TENTES.Count == 0 || TYPE_RECORD_3PTS_TENTES[0].Valeur <= record.TYPE_RECORD_3PTS_TENTES[0].Valeur)
                    {
                        if (TYPE_RECORD_3PTS_TENTES.Count > 0 && TYPE_RECORD_3PTS_TENTES[0].Valeur < record.TYPE_RECORD_3PTS_TENTES[0].Valeur)
                            TYPE_RECORD_3PTS_TENTES.Clear();
                        TYPE_RECORD_3PTS_TENTES.AddRange(record.TYPE_RECORD_3PTS_TENTES);
                    }
                }
                if (record.TYPE_RECORD_BALLES_PERDUES.Count > 0)
                {
                    if (TYPE_RECORD_BALLES_PERDUES.Count == 0 || TYPE_RECORD_BALLES_PERDUES[0].Valeur <= record.TYPE_RECORD_BALLES_PERDUES[0].Valeur)
                    {
                        if (TYPE_RECORD_BALLES_PERDUES.Count > 0 && TYPE_RECORD_BALLES_PERDUES[0].Valeur < record.TYPE_RECORD_BALLES_PERDUES[0].Valeur)
                            TYPE_RECORD_BALLES_PERDUES.Clear();
                        TYPE_RECORD_BALLES_PERDUES.AddRange(record.TYPE_RECORD_BALLES_PERDUES);
                    }
                }
                if (record.TYPE_RECORD_CONTRES.Count > 0)
                {
                    if (TYPE_RECORD_CONTRES.Count == 0 || TYPE_RECORD_CONTRES[0].Valeur <= record.TYPE_RECORD_CONTRES[0].Valeur)
                    {
                        if (TYPE_RECORD_CONTRES.Count > 0 && TYPE_RECORD_CONTRES[0].Valeur < record.TYPE_RECORD_CONTRES[0].Valeur)
                            TYPE_RECORD_CONTRES.Clear();
                        TYPE_RECORD_CONTRES.AddRange(record.TYPE_RECORD_CONTRES);
                    }
                }
                if (record.TYPE_RECORD_INTERCEPTIONS.Count > 0)
                {
                    if (TYPE_RECORD_INTERCEPTIONS.Count == 0 || TYPE_RECORD_INTERCEPTIONS[0].Valeur <= record.TYPE_RECORD_INTERCEPTIONS[0].Valeur)
                    {
                        if (TYPE_RECORD_INTERCEPTIONS.Count > 0 && TYPE_RECORD_INTERCEPTIONS[0].Valeur < record.TYPE_RECORD_INTERCEPTIONS[0].Valeur)
                            TYPE_RECORD_INTERCEPTIONS.Clear();
                        TYPE_RECORD_INTERCEPTIONS.AddRange(record.TYPE_RECORD_INTERCEPTIONS);
                    }
                }
                if (record.TYPE_RECORD_LF_REUSSIS.Count > 0)
                {
                    if (TYPE_RECORD_LF_REUSSIS.Count == 0 || TYPE_RECORD_LF_REUSSIS[0].Valeur <= record.TYPE_RECORD_LF_REUSSIS[0].Valeur)
                    {
                        if (TYPE_RECORD_LF_REUSSIS.Count > 0 && TYPE_RECORD_LF_REUSSIS[0].Valeur < record.TYPE_RECORD_LF_REUSSIS[0].Valeur)
                            TYPE_RECORD_LF_REUSSIS.Clear();
                        TYPE_RECORD_LF_REUSSIS.AddRange(record.TYPE_RECORD_LF_REUSSIS);
                    }
                }
                if (record.TYPE_RECORD_LF_TENTES.Count > 0)
                {
                    if (TYPE_RECORD_LF_TENTES.Count == 0 || TYPE_RECORD_LF_TENTES[0].Valeur <= record.TYPE_RECORD_LF_TENTES[0].Valeur)
                    {
                        if (TYPE_RECORD_LF_TENTES.Count > 0 && TYPE_RECORD_LF_TENTES[0].Valeur < record.TYPE_RECORD_LF_TENTES[0].Valeur)
                            TYPE_RECORD_LF_TENTES.Clear();
                        TYPE_RECORD_LF_TENTES.AddRange(record.TYPE_RECORD_LF_TENTES);
                    }
                }
                if (record.TYPE_RECORD_TEMPS_JEU.Count > 0)
                {
                    if (TYPE_RECORD_TEMPS_JEU.Count == 0 || TYPE_RECORD_TEMPS_JEU[0].Valeur <= record.TYPE_RECORD_TEMPS_JEU[0].Valeur)
                    {
                        if (TYPE_RECORD_TEMPS_JEU.Count > 0 && TYPE_RECORD_TEMPS_JEU[0].Valeur < record.TYPE_RECORD_TEMPS_JEU[0].Valeur)
                            TYPE_RECORD_TEMPS_JEU.Clear();
                        TYPE_RECORD_TEMPS_JEU.AddRange(record.TYPE_RECORD_TEMPS_JEU);
                    }
                }
                if (record.TYPE_RECORD_PASSES_DECISIVES.Count > 0)
                {
                    if (TYPE_RECORD_PASSES_DECISIVES.Count == 0 || TYPE_RECORD_PASSES_DECISIVES[0].Valeur <= record.TYPE_RECORD_PASSES_DECISIVES[0].Valeur)
                    {
                        if (TYPE_RECORD_PASSES_DECISIVES.Count > 0 && TYPE_RECORD_PASSES_DECISIVES[0].Valeur < record.TYPE_RECORD_PASSES_DECISIVES[0].Valeur)
                            TYPE_RECORD_PASSES_DECISIVES.Clear();
                        TYPE_RECORD_PASSES_DECISIVES.AddRange(record.TYPE_RECORD_PASSES_DECISIVES);
                    }
                }
                // Points follow the same rule. The other instance's lists are only read, never
                // changed, by any of these blocks.
                if (record.TYPE_RECORD_POINTS.Count > 0)
                {
                    if (TYPE_RECORD_POINTS.Count == 0 || TYPE_RECORD_POINTS[0].Valeur <= record.TYPE_RECORD_POINTS[0].Valeur)
                    {
                        if (TYPE_RECORD_POINTS.Count > 0 && TYPE_RECORD_POINTS[0].Valeur < record.TYPE_RECORD_POINTS[0].Valeur)
                            TYPE_RECORD_POINTS.Clear();
                        TYPE_RECORD_POINTS.AddRange(record.TYPE_RECORD_POINTS);
                    }
                }
                if (record.TYPE_RECORD_REBOND_DEFENSIF.Count > 0)
                {
                    if (TYPE_RECORD_REBOND_DEFENSIF.Count == 0 || TYPE_RECORD_REBOND_DEFENSIF[0].Valeur <= record.TYPE_RECORD_REBOND_DEFENSIF[0].Valeur)
                    {
                        if (TYPE_RECORD_REBOND_DEFENSIF.Count > 0 && TYPE_RECORD_REBOND_DEFENSIF[0].Valeur < record.TYPE_RECORD_REBOND_DEFENSIF[0].Valeur)
                            TYPE_RECORD_REBOND_DEFENSIF.Clear();
                        TYPE_RECORD_REBOND_DEFENSIF.AddRange(record.TYPE_RECORD_REBOND_DEFENSIF);
                    }
                }
                if (record.TYPE_RECORD_REBOND_OFFENSIF.Count > 0)
                {
                    if (TYPE_RECORD_REBOND_OFFENSIF.Count == 0 || TYPE_RECORD_REBOND_OFFENSIF[0].Valeur <= record.TYPE_RECORD_REBOND_OFFENSIF[0].Valeur)
                    {
                        if (TYPE_RECORD_REBOND_OFFENSIF.Count > 0 && TYPE_RECORD_REBOND_OFFENSIF[0].Valeur < record.TYPE_RECORD_REBOND_OFFENSIF[0].Valeur)
                            TYPE_RECORD_REBOND_OFFENSIF.Clear();
                        TYPE_RECORD_REBOND_OFFENSIF.AddRange(record.TYPE_RECORD_REBOND_OFFENSIF);
                    }
                }
                if (record.TYPE_RECORD_TIRS_REUSSIS.Count > 0)
                {
                    if (TYPE_RECORD_TIRS_REUSSIS.Count == 0 || TYPE_RECORD_TIRS_REUSSIS[0].Valeur <= record.TYPE_RECORD_TIRS_REUSSIS[0].Valeur)
                    {
                        if (TYPE_RECORD_TIRS_REUSSIS.Count > 0 && TYPE_RECORD_TIRS_REUSSIS[0].Valeur < record.TYPE_RECORD_TIRS_REUSSIS[0].Valeur)
                            TYPE_RECORD_TIRS_REUSSIS.Clear();
                        TYPE_RECORD_TIRS_REUSSIS.AddRange(record.TYPE_RECORD_TIRS_REUSSIS);
                    }
                }
                if (record.TYPE_RECORD_TIRS_TENTES.Count > 0)
                {
                    if (TYPE_RECORD_TIRS_TENTES.Count == 0 || TYPE_RECORD_TIRS_TENTES[0].Valeur <= record.TYPE_RECORD_TIRS_TENTES[0].Valeur)
                    {
                        if (TYPE_RECORD_TIRS_TENTES.Count > 0 && TYPE_RECORD_TIRS_TENTES[0].Valeur < record.TYPE_RECORD_TIRS_TENTES[0].Valeur)
                            TYPE_RECORD_TIRS_TENTES.Clear();
                        TYPE_RECORD_TIRS_TENTES.AddRange(record.TYPE_RECORD_TIRS_TENTES);
                    }
                }
                if (record.TYPE_RECORD_REBONDS.Count > 0)
                {
                    if (TYPE_RECORD_REBONDS.Count == 0 || TYPE_RECORD_REBONDS[0].Valeur <= record.TYPE_RECORD_REBONDS[0].Valeur)
                    {
                        if (TYPE_RECORD_REBONDS.Count > 0 && TYPE_RECORD_REBONDS[0].Valeur < record.TYPE_RECORD_REBONDS[0].Valeur)
                            TYPE_RECORD_REBONDS.Clear();
                        TYPE_RECORD_REBONDS.AddRange(record.TYPE_RECORD_REBONDS);
                    }
                }
                // This is the last type merged. After this block every list holds the higher best
                // of the two instances, with both sides' entries when they tie.
                if (record.TYPE_RECORD_EVALUATION.Count > 0)
                {
                    if (TYPE_RECORD_EVALUATION.Count == 0 || TYPE_RECORD_EVALUATION[0].Valeur <= record.TYPE_RECORD_EVALUATION[0].Valeur)
                    {
                        if (TYPE_RECORD_EVALUATION.Count > 0 && TYPE_RECORD_EVALUATION[0].Valeur < record.TYPE_RECORD_EVALUATION[0].Valeur)
                            TYPE_RECORD_EVALUATION.Clear();
                        TYPE_RECORD_EVALUATION.AddRange(record.TYPE_RECORD_EVALUATION);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the exception with the class name and this method's name, then returns
                // normally. The caller gets no sign that the merge stopped part way.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MergerLesRecords"));
            }
        }
        #endregion
        #region Getters/setters

        /// <summary>
        /// Permet de récupérer ou assigner l'identifiant de la compétition.
        /// </summary>
        /// <value>The _identifiant of the competition.</value>
        public int IdCompetition
        {
            get { return this._idCompetition; }
            // Setting a new identifier only relabels this instance. Stored records keep their own
            // IdCompetition, and nothing realigns them.
            set { this._idCompetition = value; }
        }

        /// <summary>
        /// Permet de récupérer ou assigner l'identifiant de la phase.
        /// </summary>
        /// <returns></returns>
        public int IdPhase
        {
            get { return this._idPhase; }
            // Same as IdCompetition: the phase stored in records already held is not updated.
            set { this._idPhase = value; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordTempsDeJeu
        {
            // Returns the live playing-time list. It is the same object GetRecordsFromType gives
            // for TEMPS_DE_JEU, so changes through either path are shared.
            get { return TYPE_RECORD_TEMPS_JEU; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordPoints
        {
            // Live list, as with every property here. An empty list means no points record yet,
            // since the constructor creates the list before any record arrives.
            get { return TYPE_RECORD_POINTS; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordRebonds
        {
            // Total rebounds only. The defensive and offensive bests are read from their own
            // properties and may come from different records.
            get { return TYPE_RECORD_REBONDS; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordRebondsDefensifs
        {
            get { return TYPE_RECORD_REBOND_DEFENSIF; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordRebondsOffensifs
        {
            get { return TYPE_RECORD_REBOND_OFFENSIF; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordPassesDecisives
        {
            get { return TYPE_RECORD_PASSES_DECISIVES; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordInterceptions
        {
            get { return TYPE_RECORD_INTERCEPTIONS; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordContres
        {
            get { return TYPE_RECORD_CONTRES; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordTirsReussis
        {
            get { return TYPE_RECORD_TIRS_REUSSIS; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordTirsTentes
        {
            // Attempted shots are a separate type from made shots, so the player holding this
            // record need not be the one holding RecordTirsReussis.
            get { return TYPE_RECORD_TIRS_TENTES; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> Record3ptsReussis
        {
            get { return TYPE_RECORD_3PTS_REUSSIS; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> Record3ptsTentes
        {
            get { return TYPE_RECORD_3PTS_TENTES; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordLfReussis
        {
            get { return TYPE_RECORD_LF_REUSSIS; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordLfTentes
        {
            // Returns the stored list itself. Adding a lower record directly here would break the
            // shared-value rule that UpdateUnRecord and MergerLesRecords rely on when they read
            // element 0.
            get { return TYPE_RECORD_LF_TENTES; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordBallesPerdues
        {
            // The best here is the highest count of lost balls, following the same higher-wins
            // comparison as every other type.
            get { return TYPE_RECORD_BALLES_PERDUES; }
        }

        /// <summary>
        /// Pour ceux qui n'aiment pas les majuscules de début de procédures, voici les renvoies des getFrom
        /// </summary>
        public List<StatistiquesRecordJoueur> RecordEvaluation
        {
            // This is the last accessor. Like the others it has no setter, so the list object
            // itself cannot be replaced from outside, only its contents changed.
            get { return TYPE_RECORD_EVALUATION; }
        }

        #endregion
    }
}
