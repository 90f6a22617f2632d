/*
 * Holds one read-only rule row that assigns a fixed final position to the team that finished at a
 * given position, in a given group and conference, of the phase with a given order, within one
 * competition. Everything is read from one SQLite row; if a column is missing or fails to convert,
 * the exception goes to Monitoring and the fields not yet read stay 0.
 */
namespace LibMETIER.Competitions.Regles
{
    using LibTRANSVERSE.Helper;
    using System;
    using System.Data.SQLite;

    public class ClassementFinalImpose
    {
        private int _idCompetition;
        private byte _positionEquipePhase;
        private byte _groupeEquipe;
        private byte _conferenceEquipe;
        private byte _phase;
        private Int16 _positionFinale;

        public ClassementFinalImpose(SQLiteDataReader r)
        {
            try
            {
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _positionEquipePhase = Convert.ToByte(r["position_equipe_phase"]);
                _groupeEquipe = Convert.ToByte(r["groupe_equipe"]);
                _conferenceEquipe = Convert.ToByte(r["conference_equipe"]);
                _phase = Convert.ToByte(r["phase"]);
                // Int16, so final positions can exceed 255, unlike the byte position within the
                // phase.
                _positionFinale = Convert.ToInt16(r["position_finale"]);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Accesseurs

        public int IdCompetition
        {
            get { return _idCompetition; }
        }

        public byte PositionEquipePhase
        {
            get { return _positionEquipePhase; }
        }

        public byte GroupeEquipe
        {
            get { return _groupeEquipe; }
        }

        public byte ConferenceEquipe
        {
            get { return _conferenceEquipe; }
        }

        /// <summary>
        /// Exposes the phase column; it is compared by phase order rather than by phase id.
        /// </summary>
        public byte OrdrePhase
        {
            get { return _phase; }
        }

        public Int16 PositionFinale
        {
            get { return _positionFinale; }
        }

        #endregion
    }
}
