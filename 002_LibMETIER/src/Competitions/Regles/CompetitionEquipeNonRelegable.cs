/*
 * Holds one team's promotion and relegation restrictions within a competition, read from a single
 * SQLite row, and answers whether the team may move up or down. It also gives a localized
 * description of the restriction. A failed read is reported to Monitoring, and the unread flags
 * stay false, which blocks movement in both directions.
 */
namespace LibMETIER.Competitions.Regles
{
    using LibLOCA;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Data.SQLite;

    public class CompetitionEquipeNonRelegable
    {
        private int _id;
        private int _idCompetition;
        private int _idEquipe;
        private bool _peutMonter;
        private bool _peutDescendre;

        public CompetitionEquipeNonRelegable(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _peutMonter = Convert.ToBoolean(r["peut_monter"]);
                _peutDescendre = Convert.ToBoolean(r["peut_descendre"]);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// 0: descendre
        /// 1: monter
        /// </summary>
        public Boolean EstCeQueLEquipePeutMonterOuDescendre(byte type)
        {
            Boolean resultat = true;

            switch (type)
            {
                case (0):
                    {
                        resultat = _peutDescendre;
                    }
                    break;
                case (1):
                    {
                        resultat = _peutMonter;
                    }
                    break;
            }

            return resultat;
        }

        #region Accesseurs

        public Int32 IdEquipe
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }

        public String Description
        {
            get
            {
                // Checking both flags first matters: with both false the team would otherwise only
                // get the "no promotion" text. Each message is looked up from localized resources
                // by its key.
                if (!_peutDescendre && !_peutMonter)
                {
                    return Localisation.GetStringFromResources("COMPETITION_CLASSEMENT_EQUIPE_BLOQUEE");
                }
                else if (!_peutMonter)
                {
                    return Localisation.GetStringFromResources("COMPETITION_CLASSEMENT_EQUIPE_AUCUNE_MONTEE");
                }
                else if (!_peutDescendre)
                {
                    return Localisation.GetStringFromResources("COMPETITION_CLASSEMENT_EQUIPE_AUCUNE_DESCENTE");
                }
                else
                {
                    // A team allowed to move both ways has no restriction, so it gets no text.
                    return "";
                }
            }
        }

        #endregion
    }
}
