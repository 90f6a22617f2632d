/*
 * Keeps, for one player, competition and phase, the best value seen so far in each of sixteen
 * statistic categories. Each category is a StatistiquesRecordJoueur slot identified by a type code
 * from 0 to 15. Slots are fed three ways: one candidate record at a time routed by its type code,
 * slot by slot from another RecordsJoueur, or from candidates built out of one game's
 * StatistiquesJoueur. In every path a slot is only filled when empty or raised when the new value
 * is strictly larger, and each change sets HasBeenModified. HasBeenAdded tells a record new to
 * this instance apart from one already stored, and RefreshHasBeenAdded clears it for slots that a
 * database snapshot also holds.
 */
using LibTRANSVERSE.Helper;

using System;

namespace LibMETIER.Statistiques
{
    /// <summary>
    /// Représente les records établis par un joueur pour une phase donnée d'une compétition
    /// </summary>
    public class RecordsJoueur
    {
        /// <summary>
        /// Player id. It is copied into every record created by the StatistiquesJoueur overload of
        /// UpdateUnRecord and is the first field written by ToString.
        /// </summary>
        private int _idJoueur;

        /// <summary>
        /// Competition id. It is the second field of ToString and the second id given to records
        /// built from game statistics.
        /// </summary>
        private int _idCompetition;

        /// <summary>
        /// Phase id, taken from the constructor's third parameter. It is the third field of
        /// ToString and is stamped on records built from game statistics.
        /// </summary>
        private int _idPhase;

        /// <summary>
        /// Le record du joueur en temps de jeu
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_TEMPS_JEU;

        /// <summary>
        /// Le record du joueur en points
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_POINTS;

        /// <summary>
        /// Le record du joueur en rebonds
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_REBONDS;

        /// <summary>
        /// Le record du joueur en rebonds defensifs
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_REBOND_DEFENSIF;

        /// <summary>
        /// Le record du joueur en rebonds offensifs
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_REBOND_OFFENSIF;

        /// <summary>
        /// Le record du joueur en passes décisives
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_PASSES_DECISIVES;

        /// <summary>
        /// Le record du joueur en interceptions
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_INTERCEPTIONS;

        /// <summary>
        /// Le record du joueur en contres
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_CONTRES;

        /// <summary>
        /// Le record du joueur en tirs réussis
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_TIRS_REUSSIS;

        /// <summary>
        /// Le record du joueur en tirs tentés
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_TIRS_TENTES;

        /// <summary>
        /// Le record du joueur en 3 points réussis
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_3PTS_REUSSIS;

        /// <summary>
        /// Le record du joueur en 3 points tentés
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_3PTS_TENTES;

        /// <summary>
        /// Le record du joueur en lancer francs réussis
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_LF_REUSSIS;

        /// <summary>
        /// Le record du joueur en lancer francs tentés
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_LF_TENTES;

        /// <summary>
        /// Le record du joueur en balles perdues
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_BALLES_PERDUES;

        /// <summary>
        /// Le record du joueur en évaluation
        /// </summary>
        private StatistiquesRecordJoueur TYPE_RECORD_EVALUATION;

        /// <summary>
        /// Constructeur
        /// <paramref name="idJoueur"/>L'identifiant du joueur
        /// <paramref name="idCompetition"/>L'identifiant de la competition
        /// </summary>
        public RecordsJoueur(int idJoueur, int idCompetition, int id_phase)
        {
            // Only the three ids are set here. All sixteen record slots start null, so every
            // Record accessor returns null until an update or merge method fills that slot.
            this._idJoueur = idJoueur;

            this._idCompetition = idCompetition;

            // The third parameter, id_phase, is the phase id kept for ToString and for new
            // records.
            this._idPhase = id_phase;
        }

        /// <summary>
        /// Chaîne de caractères à envoyer à la base de données
        /// </summary>
        /// <returns>La chaîne de caractères à envoyer à la base de données</returns>
        public override string ToString()
        {
            // Joins the three ids with semicolons; the record slots play no part in the text.
            // Example: player 12, competition 3 and phase 1 give "12;3;1".
            return this._idJoueur.ToString() + ";" + this._idCompetition.ToString() + ";" + this._idPhase.ToString(); ;
        }

        /// <summary>
        /// Offers one candidate record and keeps it only if it beats the slot chosen by its
        /// TypeRecord code. fromBdd marks candidates read from the database, so an empty slot
        /// filled from there is not flagged as newly added. The candidate instance itself is stored
        /// and its flags are overwritten, so the caller's object changes too. There is no try/catch
        /// here, so a null record throws NullReferenceException straight to the caller.
        /// </summary>
        public void UpdateUnRecord(StatistiquesRecordJoueur record, bool fromBdd = false)
        {
            // Codes 0 to 15 each map to exactly one slot. Any other TypeRecord matches no case and
            // leaves every slot and the candidate untouched.
            switch (record.TypeRecord)
            {
                // Every case uses a strict comparison, so a candidate equal to the held Valeur is
                // ignored and the record that first reached a value keeps it. Example: held 20 and
                // candidate 20 means the candidate is dropped; candidate 25 replaces the held
                // record.
                case 0:
                    //Record en temps de jeu
                    if (TYPE_RECORD_TEMPS_JEU == null || TYPE_RECORD_TEMPS_JEU.Valeur < record.Valeur)
                    {
                        // Worked out before the assignment below because it must know whether the
                        // slot was empty; after the assignment the slot is never null. It is true
                        // when the slot was empty and the candidate is not from the database, or
                        // when the candidate already carries HasBeenAdded. Example: empty slot
                        // with fromBdd false gives true; empty slot with fromBdd true and a
                        // candidate flag of false gives false.
                        bool hasBeenAdded = ((this.TYPE_RECORD_TEMPS_JEU == null && fromBdd == false) || record.HasBeenAdded);
                        // The slot now refers to the candidate object. The record it held before
                        // is dropped from this instance, and its own flags stay as they were.
                        TYPE_RECORD_TEMPS_JEU = record;
                        // Overwrites the candidate's HasBeenAdded with the value computed above.
                        // That value already ORs in the candidate's own flag, so a true flag is
                        // never lost here.
                        TYPE_RECORD_TEMPS_JEU.HasBeenAdded = hasBeenAdded;
                        // Set on every replacement, including when fromBdd is true. A record just
                        // loaded into an empty slot is therefore marked modified but not added.
                        TYPE_RECORD_TEMPS_JEU.HasBeenModified = true;
                    }
                    // If the candidate was not larger, the case ends without touching any slot or
                    // any flag on the candidate.
                    break;

                case 1:
                    //Record en points
                    if (TYPE_RECORD_POINTS == null || TYPE_RECORD_POINTS.Valeur < record.Valeur)
                    {
                        // Same rule for the points slot, code 1. Example: the slot holds 18 and a
                        // 30-point candidate arrives with fromBdd true and its flag false. It
                        // replaces the 18 with HasBeenAdded false, because the slot was not empty
                        // and the candidate was not flagged.
                        bool hasBeenAdded = ((this.TYPE_RECORD_POINTS == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_POINTS = record;
                        TYPE_RECORD_POINTS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_POINTS.HasBeenModified = true;
                    }
                    break;

                case 2:
                    //Record en rebonds
                    if (TYPE_RECORD_REBONDS == null || TYPE_RECORD_REBONDS.Valeur < record.Valeur)
                    {
                        // Code 2 is the total-rebounds slot. Here it is independent of codes 3 and
                        // 4, so offering a defensive or offensive record never changes this total.
                        bool hasBeenAdded = ((this.TYPE_RECORD_REBONDS == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_REBONDS = record;
                        TYPE_RECORD_REBONDS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_REBONDS.HasBeenModified = true;
                    }
                    break;

                case 3:
                    //Record en rebonds defensifs
                    if (TYPE_RECORD_REBOND_DEFENSIF == null || TYPE_RECORD_REBOND_DEFENSIF.Valeur < record.Valeur)
                    {
                        // Code 3, defensive rebounds. Example: the slot is empty and a candidate
                        // of 7 arrives with fromBdd false, so it is stored with HasBeenAdded true
                        // and HasBeenModified true.
                        bool hasBeenAdded = ((this.TYPE_RECORD_REBOND_DEFENSIF == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_REBOND_DEFENSIF = record;
                        TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_REBOND_DEFENSIF.HasBeenModified = true;
                    }
                    break;

                case 4:
                    //Record en rebonds offensifs
                    if (TYPE_RECORD_REBOND_OFFENSIF == null || TYPE_RECORD_REBOND_OFFENSIF.Valeur < record.Valeur)
                    {
                        // Code 4, offensive rebounds, handled like code 3 with no link to the
                        // total-rebounds slot.
                        bool hasBeenAdded = ((this.TYPE_RECORD_REBOND_OFFENSIF == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_REBOND_OFFENSIF = record;
                        TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_REBOND_OFFENSIF.HasBeenModified = true;
                    }
                    break;

                case 5:
                    //Record en passes décisives
                    if (TYPE_RECORD_PASSES_DECISIVES == null || TYPE_RECORD_PASSES_DECISIVES.Valeur < record.Valeur)
                    {
                        // Code 5, assists. Example: the slot holds 9 and candidates of 8 and then
                        // 12 arrive. The 8 changes nothing, and the 12 replaces the record.
                        bool hasBeenAdded = ((this.TYPE_RECORD_PASSES_DECISIVES == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_PASSES_DECISIVES = record;
                        TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_PASSES_DECISIVES.HasBeenModified = true;
                    }
                    break;

                case 6:
                    //Record en interceptions
                    if (TYPE_RECORD_INTERCEPTIONS == null || TYPE_RECORD_INTERCEPTIONS.Valeur < record.Valeur)
                    {
                        // Code 6, steals. A candidate already flagged HasBeenAdded keeps that flag
                        // even when it replaces an existing record.
                        bool hasBeenAdded = ((this.TYPE_RECORD_INTERCEPTIONS == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_INTERCEPTIONS = record;
                        TYPE_RECORD_INTERCEPTIONS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_INTERCEPTIONS.HasBeenModified = true;
                    }
                    break;

                case 7:
                    //Record en contres
                    if (TYPE_RECORD_CONTRES == null || TYPE_RECORD_CONTRES.Valeur < record.Valeur)
                    {
                        // Code 7, blocks. The same empty-or-strictly-larger rule applies.
                        bool hasBeenAdded = ((this.TYPE_RECORD_CONTRES == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_CONTRES = record;
                        TYPE_RECORD_CONTRES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_CONTRES.HasBeenModified = true;
                    }
                    break;

                case 8:
                    //Record en tirs réussis
                    if (TYPE_RECORD_TIRS_REUSSIS == null || TYPE_RECORD_TIRS_REUSSIS.Valeur < record.Valeur)
                    {
                        // Code 8, shots made. It is kept apart from code 9, so a made-shots record
                        // may come from a different game than the attempts record.
                        bool hasBeenAdded = ((this.TYPE_RECORD_TIRS_REUSSIS == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_TIRS_REUSSIS = record;
                        TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_TIRS_REUSSIS.HasBeenModified = true;
                    }
                    break;

                case 9:
                    //Record en tirs tentés
                    if (TYPE_RECORD_TIRS_TENTES == null || TYPE_RECORD_TIRS_TENTES.Valeur < record.Valeur)
                    {
                        // Code 9, shots attempted. It is not checked against code 8, so this slot
                        // may hold a record from a different game than the made-shots slot.
                        bool hasBeenAdded = ((this.TYPE_RECORD_TIRS_TENTES == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_TIRS_TENTES = record;
                        TYPE_RECORD_TIRS_TENTES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_TIRS_TENTES.HasBeenModified = true;
                    }
                    break;

                case 10:
                    //Record en 3 points réussis
                    if (TYPE_RECORD_3PTS_REUSSIS == null || TYPE_RECORD_3PTS_REUSSIS.Valeur < record.Valeur)
                    {
                        // Code 10, three-pointers made. It is kept apart from the attempts slot,
                        // code 11.
                        bool hasBeenAdded = ((this.TYPE_RECORD_3PTS_REUSSIS == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_3PTS_REUSSIS = record;
                        TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_3PTS_REUSSIS.HasBeenModified = true;
                    }
                    break;

                case 11:
                    //Record en 3 points tentés
                    if (TYPE_RECORD_3PTS_TENTES == null || TYPE_RECORD_3PTS_TENTES.Valeur < record.Valeur)
                    {
                        // Code 11, three-pointers attempted. The same rule applies, with no check
                        // against code 10.
                        bool hasBeenAdded = ((this.TYPE_RECORD_3PTS_TENTES == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_3PTS_TENTES = record;
                        TYPE_RECORD_3PTS_TENTES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_3PTS_TENTES.HasBeenModified = true;
                    }
                    break;

                case 12:
                    //Record en lancer francs réussis
                    if (TYPE_RECORD_LF_REUSSIS == null || TYPE_RECORD_LF_REUSSIS.Valeur < record.Valeur)
                    {
                        // Code 12, free throws made.
                        bool hasBeenAdded = ((this.TYPE_RECORD_LF_REUSSIS == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_LF_REUSSIS = record;
                        TYPE_RECORD_LF_REUSSIS.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_LF_REUSSIS.HasBeenModified = true;
                    }
                    break;

                case 13:
                    //Record en lancer francs tentés
                    if (TYPE_RECORD_LF_TENTES == null || TYPE_RECORD_LF_TENTES.Valeur < record.Valeur)
                    {
                        // Code 13, free throws attempted. It is not checked against code 12.
                        bool hasBeenAdded = ((this.TYPE_RECORD_LF_TENTES == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_LF_TENTES = record;
                        TYPE_RECORD_LF_TENTES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_LF_TENTES.HasBeenModified = true;
                    }
                    break;

                case 14:
                    //Record en balles perdues
                    if (TYPE_RECORD_BALLES_PERDUES == null || TYPE_RECORD_BALLES_PERDUES.Valeur < record.Valeur)
                    {
                        // Code 14, turnovers. Larger still wins, so this slot keeps the highest
                        // count seen.
                        bool hasBeenAdded = ((this.TYPE_RECORD_BALLES_PERDUES == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_BALLES_PERDUES = record;
                        TYPE_RECORD_BALLES_PERDUES.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_BALLES_PERDUES.HasBeenModified = true;
                    }
                    break;

                case 15:
                    //Record en évaluation
                    if (TYPE_RECORD_EVALUATION == null || TYPE_RECORD_EVALUATION.Valeur < record.Valeur)
                    {
                        // Code 15, evaluation. The comparison works on Valeur as a number, so a
                        // negative held value is beaten by any larger one, including zero.
                        bool hasBeenAdded = ((this.TYPE_RECORD_EVALUATION == null && fromBdd == false) || record.HasBeenAdded);
                        TYPE_RECORD_EVALUATION = record;
                        TYPE_RECORD_EVALUATION.HasBeenAdded = hasBeenAdded;
                        TYPE_RECORD_EVALUATION.HasBeenModified = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Takes an instance expected to hold what the database already stores, and clears
        /// HasBeenAdded on each of this instance's slots that the snapshot also has, so those
        /// records count as existing rather than new. Values are not compared and HasBeenModified
        /// is left alone, so a raised value still shows as modified. A slot that is null on either
        /// side is skipped.
        /// </summary>
        public void RefreshHasBeenAdded(RecordsJoueur record_bdd)
        {
            // A null record_bdd throws on the first field access. The exception is logged below
            // and no flag is changed.
            try
            {
                // The sixteen checks run in a different order from the type codes, but each is
                // independent, so their order has no effect. Example: if both sides hold
                // three-pointers made, this side's flag is cleared; if only this side holds it,
                // the flag stays as it was.
                if (record_bdd.TYPE_RECORD_3PTS_REUSSIS != null && this.TYPE_RECORD_3PTS_REUSSIS != null)
                {
                    this.TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_3PTS_TENTES != null && this.TYPE_RECORD_3PTS_TENTES != null)
                {
                    this.TYPE_RECORD_3PTS_TENTES.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_BALLES_PERDUES != null && this.TYPE_RECORD_BALLES_PERDUES != null)
                {
                    this.TYPE_RECORD_BALLES_PERDUES.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_CONTRES != null && this.TYPE_RECORD_CONTRES != null)
                {
                    this.TYPE_RECORD_CONTRES.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_INTERCEPTIONS != null && this.TYPE_RECORD_INTERCEPTIONS != null)
                {
                    this.TYPE_RECORD_INTERCEPTIONS.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_LF_REUSSIS != null && this.TYPE_RECORD_LF_REUSSIS != null)
                {
                    this.TYPE_RECORD_LF_REUSSIS.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_LF_TENTES != null && this.TYPE_RECORD_LF_TENTES != null)
                {
                    this.TYPE_RECORD_LF_TENTES.HasBeenAdded = false;
                }

                // Playing time is cleared only when both sides hold a record. A database value
                // lower than this one still clears the flag.
                if (record_bdd.TYPE_RECORD_TEMPS_JEU != null && this.TYPE_RECORD_TEMPS_JEU != null)
                {
                    this.TYPE_RECORD_TEMPS_JEU.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_PASSES_DECISIVES != null && this.TYPE_RECORD_PASSES_DECISIVES != null)
                {
                    this.TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded = false;
                }

                // Points follow the same presence-only test; the two Valeur figures are never
                // compared.
                if (record_bdd.TYPE_RECORD_POINTS != null && this.TYPE_RECORD_POINTS != null)
                {
                    this.TYPE_RECORD_POINTS.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_REBOND_DEFENSIF != null && this.TYPE_RECORD_REBOND_DEFENSIF != null)
                {
                    this.TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_REBOND_OFFENSIF != null && this.TYPE_RECORD_REBOND_OFFENSIF != null)
                {
                    this.TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_TIRS_REUSSIS != null && this.TYPE_RECORD_TIRS_REUSSIS != null)
                {
                    this.TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded = false;
                }

                if (record_bdd.TYPE_RECORD_TIRS_TENTES != null && this.TYPE_RECORD_TIRS_TENTES != null)
                {
                    this.TYPE_RECORD_TIRS_TENTES.HasBeenAdded = false;
                }

                // Total rebounds are tested on their own. Clearing the defensive or offensive flag
                // above does not affect this slot.
                if (record_bdd.TYPE_RECORD_REBONDS != null && this.TYPE_RECORD_REBONDS != null)
                {
                    this.TYPE_RECORD_REBONDS.HasBeenAdded = false;
                }

                // Evaluation is the last slot checked, so a failure earlier in the block leaves
                // this flag unchanged.
                if (record_bdd.TYPE_RECORD_EVALUATION != null && this.TYPE_RECORD_EVALUATION != null)
                {
                    this.TYPE_RECORD_EVALUATION.HasBeenAdded = false;
                }
            }
            catch (Exception e)
            {
                // Logs the exception with the class and method name instead of rethrowing, and the
                // method then returns normally.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RefreshHasBeenAdded"));
            }
        }

        /// <summary>
        /// Folds every non-null slot of another RecordsJoueur into this one, using the same
        /// strictly-larger rule as the single-record UpdateUnRecord. The ids of the two instances
        /// are not compared, so the caller must pass records for the same player, competition and
        /// phase. A replaced slot refers to the source's object, so both instances then share it
        /// and later flag changes affect both.
        /// </summary>
        public void MergerLesRecords(RecordsJoueur record, bool fromBdd = false)
        {
            // An exception stops the merge where it occurs. Slots merged before it keep their new
            // values, and later slots are not examined.
            try
            {
                // Null source slots are skipped, so a sparse source never empties a slot here.
                if (record.TYPE_RECORD_3PTS_REUSSIS != null)
                {
                    // Ties keep this instance's record. Example: this holds 4 made threes and the
                    // source holds 4, so nothing changes; if the source holds 6, its record is
                    // taken.
                    if (this.TYPE_RECORD_3PTS_REUSSIS == null || this.TYPE_RECORD_3PTS_REUSSIS.Valeur < record.TYPE_RECORD_3PTS_REUSSIS.Valeur)
                    {
                        // Computed before the assignment, as in UpdateUnRecord. Example: this slot
                        // is empty and fromBdd is false, so the result is true whatever the source
                        // flag says; with fromBdd true, the source flag decides.
                        bool hasBeenAdded = ((this.TYPE_RECORD_3PTS_REUSSIS == null && fromBdd == false) || record.TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded);
                        this.TYPE_RECORD_3PTS_REUSSIS = record.TYPE_RECORD_3PTS_REUSSIS;
                        // This also writes the flag onto the source instance's object, since both
                        // now hold the same reference.
                        this.TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded = hasBeenAdded;
                        // Set for every taken slot, so after a merge the shared object reads as
                        // modified from either instance.
                        this.TYPE_RECORD_3PTS_REUSSIS.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_3PTS_TENTES != null)
                {
                    if (this.TYPE_RECORD_3PTS_TENTES == null || this.TYPE_RECORD_3PTS_TENTES.Valeur < record.TYPE_RECORD_3PTS_TENTES.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_3PTS_TENTES == null && fromBdd == false) || record.TYPE_RECORD_3PTS_TENTES.HasBeenAdded);
                        this.TYPE_RECORD_3PTS_TENTES = record.TYPE_RECORD_3PTS_TENTES;
                        this.TYPE_RECORD_3PTS_TENTES.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_3PTS_TENTES.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_BALLES_PERDUES != null)
                {
                    if (this.TYPE_RECORD_BALLES_PERDUES == null || this.TYPE_RECORD_BALLES_PERDUES.Valeur < record.TYPE_RECORD_BALLES_PERDUES.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_BALLES_PERDUES == null && fromBdd == false) || record.TYPE_RECORD_BALLES_PERDUES.HasBeenAdded);
                        this.TYPE_RECORD_BALLES_PERDUES = record.TYPE_RECORD_BALLES_PERDUES;
                        this.TYPE_RECORD_BALLES_PERDUES.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_BALLES_PERDUES.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_CONTRES != null)
                {
                    if (this.TYPE_RECORD_CONTRES == null || this.TYPE_RECORD_CONTRES.Valeur < record.TYPE_RECORD_CONTRES.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_CONTRES == null && fromBdd == false) || record.TYPE_RECORD_CONTRES.HasBeenAdded);
                        this.TYPE_RECORD_CONTRES = record.TYPE_RECORD_CONTRES;
                        this.TYPE_RECORD_CONTRES.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_CONTRES.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_INTERCEPTIONS != null)
                {
                    if (this.TYPE_RECORD_INTERCEPTIONS == null || this.TYPE_RECORD_INTERCEPTIONS.Valeur < record.TYPE_RECORD_INTERCEPTIONS.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_INTERCEPTIONS == null && fromBdd == false) || record.TYPE_RECORD_INTERCEPTIONS.HasBeenAdded);
                        this.TYPE_RECORD_INTERCEPTIONS = record.TYPE_RECORD_INTERCEPTIONS;
                        this.TYPE_RECORD_INTERCEPTIONS.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_INTERCEPTIONS.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_LF_REUSSIS != null)
                {
                    if (this.TYPE_RECORD_LF_REUSSIS == null || this.TYPE_RECORD_LF_REUSSIS.Valeur < record.TYPE_RECORD_LF_REUSSIS.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_LF_REUSSIS == null && fromBdd == false) || record.TYPE_RECORD_LF_REUSSIS.HasBeenAdded);
                        this.TYPE_RECORD_LF_REUSSIS = record.TYPE_RECORD_LF_REUSSIS;
                        this.TYPE_RECORD_LF_REUSSIS.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_LF_REUSSIS.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_LF_TENTES != null)
                {
                    if (this.TYPE_RECORD_LF_TENTES == null || this.TYPE_RECORD_LF_TENTES.Valeur < record.TYPE_RECORD_LF_TENTES.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_LF_TENTES == null && fromBdd == false) || record.TYPE_RECORD_LF_TENTES.HasBeenAdded);
                        this.TYPE_RECORD_LF_TENTES = record.TYPE_RECORD_LF_TENTES;
                        this.TYPE_RECORD_LF_TENTES.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_LF_TENTES.HasBeenModified = true;
                    }
                }

                // Playing time is merged on its stored Valeur as is; no scaling happens here,
                // unlike when records are built from game statistics.
                if (record.TYPE_RECORD_TEMPS_JEU != null)
                {
                    if (this.TYPE_RECORD_TEMPS_JEU == null || this.TYPE_RECORD_TEMPS_JEU.Valeur < record.TYPE_RECORD_TEMPS_JEU.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_TEMPS_JEU == null && fromBdd == false) || record.TYPE_RECORD_TEMPS_JEU.HasBeenAdded);
                        this.TYPE_RECORD_TEMPS_JEU = record.TYPE_RECORD_TEMPS_JEU;
                        this.TYPE_RECORD_TEMPS_JEU.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_TEMPS_JEU.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_PASSES_DECISIVES != null)
                {
                    if (this.TYPE_RECORD_PASSES_DECISIVES == null || this.TYPE_RECORD_PASSES_DECISIVES.Valeur < record.TYPE_RECORD_PASSES_DECISIVES.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_PASSES_DECISIVES == null && fromBdd == false) || record.TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded);
                        this.TYPE_RECORD_PASSES_DECISIVES = record.TYPE_RECORD_PASSES_DECISIVES;
                        this.TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_PASSES_DECISIVES.HasBeenModified = true;
                    }
                }

                // Points: a larger source value replaces this record and its team, opponent and
                // date along with it, because the whole object is swapped.
                if (record.TYPE_RECORD_POINTS != null)
                {
                    if (this.TYPE_RECORD_POINTS == null || this.TYPE_RECORD_POINTS.Valeur < record.TYPE_RECORD_POINTS.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_POINTS == null && fromBdd == false) || record.TYPE_RECORD_POINTS.HasBeenAdded);
                        this.TYPE_RECORD_POINTS = record.TYPE_RECORD_POINTS;
                        this.TYPE_RECORD_POINTS.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_POINTS.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_REBOND_DEFENSIF != null)
                {
                    if (this.TYPE_RECORD_REBOND_DEFENSIF == null || this.TYPE_RECORD_REBOND_DEFENSIF.Valeur < record.TYPE_RECORD_REBOND_DEFENSIF.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_REBOND_DEFENSIF == null && fromBdd == false) || record.TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded);
                        this.TYPE_RECORD_REBOND_DEFENSIF = record.TYPE_RECORD_REBOND_DEFENSIF;
                        this.TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_REBOND_DEFENSIF.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_REBOND_OFFENSIF != null)
                {
                    if (this.TYPE_RECORD_REBOND_OFFENSIF == null || this.TYPE_RECORD_REBOND_OFFENSIF.Valeur < record.TYPE_RECORD_REBOND_OFFENSIF.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_REBOND_OFFENSIF == null && fromBdd == false) || record.TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded);
                        this.TYPE_RECORD_REBOND_OFFENSIF = record.TYPE_RECORD_REBOND_OFFENSIF;
                        this.TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_REBOND_OFFENSIF.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_TIRS_REUSSIS != null)
                {
                    if (this.TYPE_RECORD_TIRS_REUSSIS == null || this.TYPE_RECORD_TIRS_REUSSIS.Valeur < record.TYPE_RECORD_TIRS_REUSSIS.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_TIRS_REUSSIS == null && fromBdd == false) || record.TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded);
                        this.TYPE_RECORD_TIRS_REUSSIS = record.TYPE_RECORD_TIRS_REUSSIS;
                        this.TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_TIRS_REUSSIS.HasBeenModified = true;
                    }
                }

                if (record.TYPE_RECORD_TIRS_TENTES != null)
                {
                    if (this.TYPE_RECORD_TIRS_TENTES == null || this.TYPE_RECORD_TIRS_TENTES.Valeur < record.TYPE_RECORD_TIRS_TENTES.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_TIRS_TENTES == null && fromBdd == false) || record.TYPE_RECORD_TIRS_TENTES.HasBeenAdded);
                        this.TYPE_RECORD_TIRS_TENTES = record.TYPE_RECORD_TIRS_TENTES;
                        this.TYPE_RECORD_TIRS_TENTES.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_TIRS_TENTES.HasBeenModified = true;
                    }
                }

                // Total rebounds are merged on their own value and are not recomputed from the
                // defensive and offensive slots.
                if (record.TYPE_RECORD_REBONDS != null)
                {
                    if (this.TYPE_RECORD_REBONDS == null || this.TYPE_RECORD_REBONDS.Valeur < record.TYPE_RECORD_REBONDS.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_REBONDS == null && fromBdd == false) || record.TYPE_RECORD_REBONDS.HasBeenAdded);
                        this.TYPE_RECORD_REBONDS = record.TYPE_RECORD_REBONDS;
                        this.TYPE_RECORD_REBONDS.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_REBONDS.HasBeenModified = true;
                    }
                }

                // Evaluation is merged last. A source value that is negative but larger than this
                // one still replaces it.
                if (record.TYPE_RECORD_EVALUATION != null)
                {
                    if (this.TYPE_RECORD_EVALUATION == null || this.TYPE_RECORD_EVALUATION.Valeur < record.TYPE_RECORD_EVALUATION.Valeur)
                    {
                        bool hasBeenAdded = ((this.TYPE_RECORD_EVALUATION == null && fromBdd == false) || record.TYPE_RECORD_EVALUATION.HasBeenAdded);
                        this.TYPE_RECORD_EVALUATION = record.TYPE_RECORD_EVALUATION;
                        this.TYPE_RECORD_EVALUATION.HasBeenAdded = hasBeenAdded;
                        this.TYPE_RECORD_EVALUATION.HasBeenModified = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and not rethrown. The caller gets no signal that some slots were left
                // unmerged.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MergerLesRecords"));
            }
        }

        /// <summary>
        /// Turns one game's statistics into candidate records for all sixteen slots, stamped with
        /// the game date, the player's team from the statistics and the opposing team passed in. An
        /// empty slot is created only when the game value is above zero (for evaluation, non-zero).
        /// An existing slot is raised in place only when the game value is strictly larger. New
        /// slots get both flags set; raised slots get only HasBeenModified and keep their
        /// HasBeenAdded.
        /// </summary>
        public void UpdateUnRecord(StatistiquesJoueur statistiquesJoueur, DateTime dateTime, int id_equipe_contre)
        {
            try
            {
                // A zero count creates nothing, so a player who never made a three in these games
                // has no slot for it. Example: TroisPtsReussi 0 leaves the slot null, while 2
                // creates a record with Valeur 2.
                if (this.TYPE_RECORD_3PTS_REUSSIS == null && statistiquesJoueur.TroisPtsReussi > 0)
                {
                    // The record takes this instance's three ids and type code 10, the code that
                    // the switch in UpdateUnRecord maps to this same slot. The codes written here
                    // and the cases there must stay in step.
                    this.TYPE_RECORD_3PTS_REUSSIS = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)10, statistiquesJoueur.TroisPtsReussi, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    // Marked added because this instance had no such slot. RefreshHasBeenAdded can
                    // clear the flag later if the database snapshot already holds the slot.
                    this.TYPE_RECORD_3PTS_REUSSIS.HasBeenAdded = true;
                    this.TYPE_RECORD_3PTS_REUSSIS.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_3PTS_REUSSIS != null && this.TYPE_RECORD_3PTS_REUSSIS.Valeur < statistiquesJoueur.TroisPtsReussi)
                {
                    // The existing object is changed in place rather than replaced, so its
                    // HasBeenAdded is kept: a slot loaded from the database stays not-added and is
                    // only marked modified. Example: held 3 and game 5 sets Valeur to 5 with this
                    // game's teams and date.
                    this.TYPE_RECORD_3PTS_REUSSIS.Valeur = statistiquesJoueur.TroisPtsReussi;
                    // Team, opponent and date are all replaced with this game's, so the record
                    // describes the game that set the value.
                    this.TYPE_RECORD_3PTS_REUSSIS.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_3PTS_REUSSIS.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_3PTS_REUSSIS.Date = dateTime;
                    this.TYPE_RECORD_3PTS_REUSSIS.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_3PTS_TENTES == null && statistiquesJoueur.TroisPtsTente > 0)
                {
                    // Three-pointers attempted, code 11. It is created or raised independently of
                    // made threes, so the two may describe different games.
                    this.TYPE_RECORD_3PTS_TENTES = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)11, statistiquesJoueur.TroisPtsTente, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_3PTS_TENTES.HasBeenAdded = true;
                    this.TYPE_RECORD_3PTS_TENTES.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_3PTS_TENTES != null && this.TYPE_RECORD_3PTS_TENTES.Valeur < statistiquesJoueur.TroisPtsTente)
                {
                    this.TYPE_RECORD_3PTS_TENTES.Valeur = statistiquesJoueur.TroisPtsTente;
                    this.TYPE_RECORD_3PTS_TENTES.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_3PTS_TENTES.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_3PTS_TENTES.Date = dateTime;
                    this.TYPE_RECORD_3PTS_TENTES.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_BALLES_PERDUES == null && statistiquesJoueur.BallesPerdues > 0)
                {
                    // Turnovers, code 14. A game with no turnovers leaves an empty slot empty.
                    this.TYPE_RECORD_BALLES_PERDUES = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)14, statistiquesJoueur.BallesPerdues, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_BALLES_PERDUES.HasBeenAdded = true;
                    this.TYPE_RECORD_BALLES_PERDUES.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_BALLES_PERDUES != null && this.TYPE_RECORD_BALLES_PERDUES.Valeur < statistiquesJoueur.BallesPerdues)
                {
                    this.TYPE_RECORD_BALLES_PERDUES.Valeur = statistiquesJoueur.BallesPerdues;
                    this.TYPE_RECORD_BALLES_PERDUES.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_BALLES_PERDUES.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_BALLES_PERDUES.Date = dateTime;
                    this.TYPE_RECORD_BALLES_PERDUES.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_CONTRES == null && statistiquesJoueur.Contres > 0)
                {
                    // Blocks, code 7.
                    this.TYPE_RECORD_CONTRES = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)7, statistiquesJoueur.Contres, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_CONTRES.HasBeenAdded = true;
                    this.TYPE_RECORD_CONTRES.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_CONTRES != null && this.TYPE_RECORD_CONTRES.Valeur < statistiquesJoueur.Contres)
                {
                    this.TYPE_RECORD_CONTRES.Valeur = statistiquesJoueur.Contres;
                    this.TYPE_RECORD_CONTRES.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_CONTRES.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_CONTRES.Date = dateTime;
                    this.TYPE_RECORD_CONTRES.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_INTERCEPTIONS == null && statistiquesJoueur.Interceptions > 0)
                {
                    // Steals, code 6.
                    this.TYPE_RECORD_INTERCEPTIONS = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)6, statistiquesJoueur.Interceptions, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_INTERCEPTIONS.HasBeenAdded = true;
                    this.TYPE_RECORD_INTERCEPTIONS.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_INTERCEPTIONS != null && this.TYPE_RECORD_INTERCEPTIONS.Valeur < statistiquesJoueur.Interceptions)
                {
                    this.TYPE_RECORD_INTERCEPTIONS.Valeur = statistiquesJoueur.Interceptions;
                    this.TYPE_RECORD_INTERCEPTIONS.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_INTERCEPTIONS.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_INTERCEPTIONS.Date = dateTime;
                    this.TYPE_RECORD_INTERCEPTIONS.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_LF_REUSSIS == null && statistiquesJoueur.LfReussis > 0)
                {
                    // Free throws made, code 12.
                    this.TYPE_RECORD_LF_REUSSIS = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)12, statistiquesJoueur.LfReussis, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_LF_REUSSIS.HasBeenAdded = true;
                    this.TYPE_RECORD_LF_REUSSIS.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_LF_REUSSIS != null && this.TYPE_RECORD_LF_REUSSIS.Valeur < statistiquesJoueur.LfReussis)
                {
                    this.TYPE_RECORD_LF_REUSSIS.Valeur = statistiquesJoueur.LfReussis;
                    this.TYPE_RECORD_LF_REUSSIS.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_LF_REUSSIS.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_LF_REUSSIS.Date = dateTime;
                    this.TYPE_RECORD_LF_REUSSIS.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_LF_TENTES == null && statistiquesJoueur.LfTentes > 0)
                {
                    // Free throws attempted, code 13.
                    this.TYPE_RECORD_LF_TENTES = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)13, statistiquesJoueur.LfTentes, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_LF_TENTES.HasBeenAdded = true;
                    this.TYPE_RECORD_LF_TENTES.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_LF_TENTES != null && this.TYPE_RECORD_LF_TENTES.Valeur < statistiquesJoueur.LfTentes)
                {
                    this.TYPE_RECORD_LF_TENTES.Valeur = statistiquesJoueur.LfTentes;
                    this.TYPE_RECORD_LF_TENTES.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_LF_TENTES.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_LF_TENTES.Date = dateTime;
                    this.TYPE_RECORD_LF_TENTES.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_TEMPS_JEU == null && statistiquesJoueur.TempsDeJeu > 0)
                {
                    // Playing time, code 0, is divided by 1000 before it is stored. Example: a
                    // TempsDeJeu of 90000 gives a Valeur of 90. A TempsDeJeu of 0 creates no slot.
                    this.TYPE_RECORD_TEMPS_JEU = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)0, statistiquesJoueur.TempsDeJeu / 1000, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_TEMPS_JEU.HasBeenAdded = true;
                    this.TYPE_RECORD_TEMPS_JEU.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_TEMPS_JEU != null && this.TYPE_RECORD_TEMPS_JEU.Valeur < (statistiquesJoueur.TempsDeJeu / 1000d))
                {
                    // Stored with the same division by 1000 as on creation, so held and new values
                    // stay in the same unit.
                    this.TYPE_RECORD_TEMPS_JEU.Valeur = statistiquesJoueur.TempsDeJeu / 1000;
                    this.TYPE_RECORD_TEMPS_JEU.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_TEMPS_JEU.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_TEMPS_JEU.Date = dateTime;
                    this.TYPE_RECORD_TEMPS_JEU.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_PASSES_DECISIVES == null && statistiquesJoueur.PassesDecisives > 0)
                {
                    // Assists, code 5.
                    this.TYPE_RECORD_PASSES_DECISIVES = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)5, statistiquesJoueur.PassesDecisives, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_PASSES_DECISIVES.HasBeenAdded = true;
                    this.TYPE_RECORD_PASSES_DECISIVES.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_PASSES_DECISIVES != null && this.TYPE_RECORD_PASSES_DECISIVES.Valeur < statistiquesJoueur.PassesDecisives)
                {
                    this.TYPE_RECORD_PASSES_DECISIVES.Valeur = statistiquesJoueur.PassesDecisives;
                    this.TYPE_RECORD_PASSES_DECISIVES.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_PASSES_DECISIVES.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_PASSES_DECISIVES.Date = dateTime;
                    this.TYPE_RECORD_PASSES_DECISIVES.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_POINTS == null && statistiquesJoueur.Points > 0)
                {
                    // Points, code 1. Example: a first game with 22 points creates Valeur 22; a
                    // later game with 22 changes nothing because the comparison is strict.
                    this.TYPE_RECORD_POINTS = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)1, statistiquesJoueur.Points, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_POINTS.HasBeenAdded = true;
                    this.TYPE_RECORD_POINTS.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_POINTS != null && this.TYPE_RECORD_POINTS.Valeur < statistiquesJoueur.Points)
                {
                    this.TYPE_RECORD_POINTS.Valeur = statistiquesJoueur.Points;
                    this.TYPE_RECORD_POINTS.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_POINTS.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_POINTS.Date = dateTime;
                    this.TYPE_RECORD_POINTS.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_REBOND_DEFENSIF == null && statistiquesJoueur.RebondsDef > 0)
                {
                    // Defensive rebounds, code 3.
                    this.TYPE_RECORD_REBOND_DEFENSIF = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)3, statistiquesJoueur.RebondsDef, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_REBOND_DEFENSIF.HasBeenAdded = true;
                    this.TYPE_RECORD_REBOND_DEFENSIF.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_REBOND_DEFENSIF != null && this.TYPE_RECORD_REBOND_DEFENSIF.Valeur < statistiquesJoueur.RebondsDef)
                {
                    this.TYPE_RECORD_REBOND_DEFENSIF.Valeur = statistiquesJoueur.RebondsDef;
                    this.TYPE_RECORD_REBOND_DEFENSIF.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_REBOND_DEFENSIF.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_REBOND_DEFENSIF.Date = dateTime;
                    this.TYPE_RECORD_REBOND_DEFENSIF.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_REBOND_OFFENSIF == null && statistiquesJoueur.RebondsOff > 0)
                {
                    // Offensive rebounds, code 4.
                    this.TYPE_RECORD_REBOND_OFFENSIF = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)4, statistiquesJoueur.RebondsOff, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_REBOND_OFFENSIF.HasBeenAdded = true;
                    this.TYPE_RECORD_REBOND_OFFENSIF.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_REBOND_OFFENSIF != null && this.TYPE_RECORD_REBOND_OFFENSIF.Valeur < statistiquesJoueur.RebondsOff)
                {
                    this.TYPE_RECORD_REBOND_OFFENSIF.Valeur = statistiquesJoueur.RebondsOff;
                    this.TYPE_RECORD_REBOND_OFFENSIF.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_REBOND_OFFENSIF.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_REBOND_OFFENSIF.Date = dateTime;
                    this.TYPE_RECORD_REBOND_OFFENSIF.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_TIRS_REUSSIS == null && statistiquesJoueur.TirsReussis > 0)
                {
                    // Shots made, code 8.
                    this.TYPE_RECORD_TIRS_REUSSIS = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)8, statistiquesJoueur.TirsReussis, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_TIRS_REUSSIS.HasBeenAdded = true;
                    this.TYPE_RECORD_TIRS_REUSSIS.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_TIRS_REUSSIS != null && this.TYPE_RECORD_TIRS_REUSSIS.Valeur < statistiquesJoueur.TirsReussis)
                {
                    this.TYPE_RECORD_TIRS_REUSSIS.Valeur = statistiquesJoueur.TirsReussis;
                    this.TYPE_RECORD_TIRS_REUSSIS.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_TIRS_REUSSIS.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_TIRS_REUSSIS.Date = dateTime;
                    this.TYPE_RECORD_TIRS_REUSSIS.HasBeenModified = true;
                }



                if (this.TYPE_RECORD_TIRS_TENTES == null && statistiquesJoueur.TirsTentes > 0)
                {
                    // Shots attempted, code 9.
                    this.TYPE_RECORD_TIRS_TENTES = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)9, statistiquesJoueur.TirsTentes, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_TIRS_TENTES.HasBeenAdded = true;
                    this.TYPE_RECORD_TIRS_TENTES.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_TIRS_TENTES != null && this.TYPE_RECORD_TIRS_TENTES.Valeur < statistiquesJoueur.TirsTentes)
                {
                    this.TYPE_RECORD_TIRS_TENTES.Valeur = statistiquesJoueur.TirsTentes;
                    this.TYPE_RECORD_TIRS_TENTES.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_TIRS_TENTES.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_TIRS_TENTES.Date = dateTime;
                    this.TYPE_RECORD_TIRS_TENTES.HasBeenModified = true;
                }

                //Record en rebond
                if (this.TYPE_RECORD_REBONDS == null && (statistiquesJoueur.RebondsDef + statistiquesJoueur.RebondsOff) > 0)
                {
                    // Total rebounds, code 2, are this game's defensive plus offensive rebounds,
                    // summed here rather than read from the statistics. Example: 4 defensive and 6
                    // offensive give a record of 10, even if the separate slots hold records from
                    // other games.
                    this.TYPE_RECORD_REBONDS = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)2, statistiquesJoueur.RebondsDef + statistiquesJoueur.RebondsOff, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_REBONDS.HasBeenAdded = true;
                    this.TYPE_RECORD_REBONDS.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_REBONDS != null && this.TYPE_RECORD_REBONDS.Valeur < statistiquesJoueur.RebondsDef + statistiquesJoueur.RebondsOff)
                {
                    // Raised to the new sum only when it is strictly larger than the held total.
                    this.TYPE_RECORD_REBONDS.Valeur = statistiquesJoueur.RebondsDef + statistiquesJoueur.RebondsOff;
                    this.TYPE_RECORD_REBONDS.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_REBONDS.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_REBONDS.Date = dateTime;
                    this.TYPE_RECORD_REBONDS.HasBeenModified = true;
                }

                //Record en évaluation
                if (this.TYPE_RECORD_EVALUATION == null && statistiquesJoueur.Evaluation != 0)
                {
                    // Evaluation, code 15, is created when non-zero rather than above zero, so a
                    // negative first evaluation starts the slot. Example: -3 creates Valeur -3,
                    // and a later game at 0 raises it to 0 in place; a first game at 0 creates
                    // nothing.
                    this.TYPE_RECORD_EVALUATION = new StatistiquesRecordJoueur(this._idJoueur, this._idCompetition, this._idPhase, (byte)15, statistiquesJoueur.Evaluation, statistiquesJoueur.IdEquipe, id_equipe_contre, dateTime);
                    this.TYPE_RECORD_EVALUATION.HasBeenAdded = true;
                    this.TYPE_RECORD_EVALUATION.HasBeenModified = true;
                }
                else if (this.TYPE_RECORD_EVALUATION != null && this.TYPE_RECORD_EVALUATION.Valeur < statistiquesJoueur.Evaluation)
                {
                    // Any larger evaluation replaces the held one, including a move from one
                    // negative value to a less negative one.
                    this.TYPE_RECORD_EVALUATION.Valeur = statistiquesJoueur.Evaluation;
                    this.TYPE_RECORD_EVALUATION.IdEquipe = statistiquesJoueur.IdEquipe;
                    this.TYPE_RECORD_EVALUATION.IdEquipeContre = id_equipe_contre;
                    this.TYPE_RECORD_EVALUATION.Date = dateTime;
                    this.TYPE_RECORD_EVALUATION.HasBeenModified = true;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed. Slots handled before the failure keep their changes, and
                // later ones are left as they were.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UpdateUnRecord"));
            }
        }

        #region Accesseurs
        #region _idJoueur

        /// <summary>
        /// Settable after construction. Records already created keep the ids they were built with;
        /// only records created afterwards from game statistics pick up the new value.
        /// </summary>
        public int IdJoueur
        {
            get { return this._idJoueur; }
            set { this._idJoueur = value; }
        }

        #endregion

        #region _idCompetition

        /// <summary>
        /// Changing it affects ToString and future records built from game statistics, not existing
        /// slots.
        /// </summary>
        public int IdCompetition
        {
            get { return this._idCompetition; }
            set { this._idCompetition = value; }
        }

        #endregion

        #region _idPhase

        /// <summary>
        /// The same applies to the phase id: existing records keep the phase they were created
        /// with.
        /// </summary>
        public int IdPhase
        {
            get { return this._idPhase; }
            set { this._idPhase = value; }
        }

        #endregion

        #region TYPE_RECORD_TEMPS_JEU

        /// <summary>
        /// Read-only accessor for code 0. It returns null until a playing-time record is set, and
        /// it hands out the live slot object, so editing it edits this instance's record.
        /// </summary>
        public StatistiquesRecordJoueur RecordTempsDeJeu
        {
            get { return this.TYPE_RECORD_TEMPS_JEU; }
        }

        #endregion

        #region TYPE_RECORD_POINTS

        /// <summary>
        /// Points record, code 1, or null if none has been set.
        /// </summary>
        public StatistiquesRecordJoueur RecordPoints
        {
            get { return this.TYPE_RECORD_POINTS; }
        }

        #endregion

        #region TYPE_RECORD_REBONDS

        /// <summary>
        /// Total-rebounds record, code 2, which is kept separately from the defensive and offensive
        /// slots.
        /// </summary>
        public StatistiquesRecordJoueur RecordRebonds
        {
            get { return this.TYPE_RECORD_REBONDS; }
        }

        #endregion

        #region TYPE_RECORD_REBOND_DEFENSIF

        /// <summary>
        /// Defensive-rebounds record, code 3, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordRebondsDefensifs
        {
            get { return this.TYPE_RECORD_REBOND_DEFENSIF; }
        }

        #endregion

        #region TYPE_RECORD_REBOND_OFFENSIF

        /// <summary>
        /// Offensive-rebounds record, code 4, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordRebondsOffensifs
        {
            get { return this.TYPE_RECORD_REBOND_OFFENSIF; }
        }

        #endregion

        #region TYPE_RECORD_PASSES_DECISIVES

        /// <summary>
        /// Assists record, code 5, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordPassesDecisives
        {
            get { return this.TYPE_RECORD_PASSES_DECISIVES; }
        }

        #endregion

        #region TYPE_RECORD_INTERCEPTIONS

        /// <summary>
        /// Steals record, code 6, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordInterceptions
        {
            get { return this.TYPE_RECORD_INTERCEPTIONS; }
        }

        #endregion

        #region TYPE_RECORD_CONTRES

        /// <summary>
        /// Blocks record, code 7, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordContres
        {
            get { return this.TYPE_RECORD_CONTRES; }
        }

        #endregion

        #region TYPE_RECORD_TIRS_REUSSIS

        /// <summary>
        /// Shots-made record, code 8. It may describe a different game than the attempts record.
        /// </summary>
        public StatistiquesRecordJoueur RecordTirsReussis
        {
            get { return this.TYPE_RECORD_TIRS_REUSSIS; }
        }

        #endregion

        #region TYPE_RECORD_TIRS_TENTES

        /// <summary>
        /// Shots-attempted record, code 9, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordTirsTentes
        {
            get { return this.TYPE_RECORD_TIRS_TENTES; }
        }

        #endregion

        #region TYPE_RECORD_3PTS_REUSSIS

        /// <summary>
        /// Three-pointers-made record, code 10, or null.
        /// </summary>
        public StatistiquesRecordJoueur Record3ptsReussis
        {
            get { return this.TYPE_RECORD_3PTS_REUSSIS; }
        }

        #endregion

        #region TYPE_RECORD_3PTS_TENTES

        /// <summary>
        /// Three-pointers-attempted record, code 11, or null.
        /// </summary>
        public StatistiquesRecordJoueur Record3ptsTentes
        {
            get { return this.TYPE_RECORD_3PTS_TENTES; }
        }

        #endregion

        #region TYPE_RECORD_LF_REUSSIS

        /// <summary>
        /// Free-throws-made record, code 12, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordLfReussis
        {
            get { return this.TYPE_RECORD_LF_REUSSIS; }
        }

        #endregion

        #region TYPE_RECORD_LF_TENTES

        /// <summary>
        /// Free-throws-attempted record, code 13, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordLfTentes
        {
            get { return this.TYPE_RECORD_LF_TENTES; }
        }

        #endregion

        #region TYPE_RECORD_BALLES_PERDUES

        /// <summary>
        /// Turnovers record, code 14, or null.
        /// </summary>
        public StatistiquesRecordJoueur RecordBallesPerdues
        {
            get { return this.TYPE_RECORD_BALLES_PERDUES; }
        }

        #endregion

        #region TYPE_RECORD_EVALUATION

        /// <summary>
        /// Evaluation record, code 15. It can hold a negative or zero Valeur, unlike the count
        /// slots filled from game statistics.
        /// </summary>
        public StatistiquesRecordJoueur RecordEvaluation
        {
            get { return this.TYPE_RECORD_EVALUATION; }
        }

        #endregion

        #endregion
    }
}
