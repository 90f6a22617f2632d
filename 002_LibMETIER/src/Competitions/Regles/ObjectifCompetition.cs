/*
 * Holds one objective for a competition: the phase order it applies to, an objective type, a
 * position value named for budget or renown, and a target competition id. It is built from
 * explicit values or a SQLite row, exposes these read-only, and has no other behaviour.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Competitions.Regles
{
    public class ObjectifCompetition
    {
        private int _idCompetition;
        private byte _phaseObjectif;
        private byte _typeObjectif;
        private Int16 _positionBudgetOuRenomee;
        private int _idCompetitionObjectif;

        public ObjectifCompetition(int id_competition, byte phase_objectif, byte type_objectif, Int16 positionBudgetOuRenomee, int id_competition_objectif)
        {
            _idCompetition = id_competition;
            _phaseObjectif = phase_objectif;
            _typeObjectif = type_objectif;
            _positionBudgetOuRenomee = positionBudgetOuRenomee;
            _idCompetitionObjectif = id_competition_objectif;
        }

        /// <summary>
        /// Reads column position_budget_renomee. If any read fails, the error is logged and not
        /// rethrown, and later fields stay 0.
        /// </summary>
        public ObjectifCompetition(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _phaseObjectif = Convert.ToByte(r["phase_objectif"]);
                _positionBudgetOuRenomee = Convert.ToInt16(r["position_budget_renomee"]);
                _typeObjectif = Convert.ToByte(r["type_objectif"]);
                _idCompetitionObjectif = Convert.ToInt32(r["id_competition_objectif"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdCompetition { get { return (_idCompetition); } }
        /// <summary>
        /// Returns the value read from the phase_objectif column.
        /// </summary>
        public byte OrdrePhaseObjectif { get { return (_phaseObjectif); } }
        public byte TypeObjectif { get { return (_typeObjectif); } }
        public Int16 PositionBudgetOuRenomee { get { return (_positionBudgetOuRenomee); } }
        public int IdCompetitionObjectif { get { return (_idCompetitionObjectif); } }
    }
}
