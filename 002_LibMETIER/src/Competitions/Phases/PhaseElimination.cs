/*
 * Extends the phase settings with the elimination-specific values: qualified team count, number of
 * matches in the final, and highest round. They are read either from explicit constructor values
 * or from the same SQLite row as the base settings. The reader constructor reads its three columns
 * after the base constructor has finished, and it does so even when the base read failed, because
 * the base swallows its own exception.
 */
namespace LibMETIER.Competitions.Phases
{
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Linq;

    public abstract class PhaseElimination : PhaseCompetition
    {
        protected byte _nombreEquipesQualifiees;
        protected byte _nombreMatchsFinale;
        protected byte _tourMax;

        public PhaseElimination(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipes_qualifiees, byte nombre_matchs_finale, byte tour_max)
            : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement)
        {
            _nombreEquipesQualifiees = nombre_equipes_qualifiees;
            _nombreMatchsFinale = nombre_matchs_finale;
            _tourMax = tour_max;
        }

        public PhaseElimination(SQLiteDataReader r)
            : base(r)
        {
            try
            {
                // nombre_equipes_qualifiees is also read by the base constructor into the
                // per-group field; here the same column fills the phase-wide count.
                _nombreEquipesQualifiees = Convert.ToByte(r["nombre_equipes_qualifiees"]);
                _nombreMatchsFinale = Convert.ToByte(r["nombre_matchs_finale"]);
                _tourMax = Convert.ToByte(r["tour_max"]);
            }
            catch (Exception exception)
            {
                // A failure is reported and swallowed, leaving the remaining elimination fields at
                // 0.
                Monitoring.Exception(exception, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// The base version returns an empty playoff round name for any round.
        /// </summary>
        public virtual String RechercherNomDuTourDePlayoff(byte tour)
        { return ""; }

        #region Accesseurs

        public byte NombreEquipesQualifiees
        {
            get { return _nombreEquipesQualifiees; }
        }

        public byte NombreMatchsFinale
        {
            get { return _nombreMatchsFinale; }
        }

        public byte TourMax
        {
            get { return _tourMax; }
        }

        #endregion
    }
}
