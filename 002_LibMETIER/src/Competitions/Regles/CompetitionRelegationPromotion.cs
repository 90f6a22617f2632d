/*
 * Describes one relegation or promotion rule of a competition: a phase order, conference and
 * group, the ranking position concerned, and an optional future competition id. It is built from a
 * SQLite row or from explicit values. RechercherPosition turns the stored position into a rank,
 * using the number of teams, when the position is counted from the end.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Competitions.Regles
{
    public class CompetitionRelegationPromotion
    {   //lit la base de donnée
        
        //le tableau des critéres de rélégation
        //le tableau des critéres de promotion
        private int _id;
        private int _idCompetition;
        private byte _type;
        private byte _ordrePhase;
        private short _idConference;
        private byte _groupe;
        private short _position;
        private byte _typePosition;
        private int _idCompetitionFuture;

        /// <summary>
        /// If a column is missing or a value does not convert, the exception is logged and not
        /// rethrown. Fields after the failing column stay 0.
        /// </summary>
        public CompetitionRelegationPromotion(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                _id = System.Convert.ToInt32(r["id"]);
                _idCompetition = System.Convert.ToInt32(r["id_competition"]);

                _type = System.Convert.ToByte(r["type"]);
                _ordrePhase = System.Convert.ToByte(r["ordre_phase"]);

                _position = System.Convert.ToInt16(r["position"]);
                _typePosition = System.Convert.ToByte(r["type_position"]);
                _groupe = System.Convert.ToByte(r["groupe"]);

                _idConference = System.Convert.ToInt16(r["id_conference"]);
                _idCompetitionFuture = System.Convert.ToInt32(r["id_competition_future"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Leaving out id_competition_future stores 0 in IdCompetitionFuture.
        /// </summary>
        public CompetitionRelegationPromotion(int id, int idCompetition, byte type, byte ordrePhase, short idConference, byte groupe, short position, byte typePosition, int id_competition_future = 0)
        {
            try
            {
                _id = id;
                _idCompetition = idCompetition;
                _type = type;
                _ordrePhase = ordrePhase;
                _idConference = idConference;
                _position = position;
                _typePosition = typePosition;
                _groupe = groupe;

                _idCompetitionFuture = id_competition_future;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Méthodes
        /// <summary>
        /// Only a TypePosition of 1 depends on the team count. Every other value just shifts the
        /// stored position by decalage.
        /// </summary>
        public short RechercherPosition(int nombre_equipe, int decalage = 0)
        {
            short position = _position;

            switch (_typePosition)
            {
                case 1:
                    // Example: 20 teams, position 2, decalage 1 gives 20 − 2 − 1 = 17.
                    position = (short)(nombre_equipe - position - decalage);
                    break;
                default:
                    // Example: position 3 with decalage 2 gives 5; nombre_equipe is ignored here.
                    position += (short)decalage;
                    break;
            }

            return position;
        }
        #endregion

        #region Getters/Setters
        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        /// <summary>
        /// Relégation ou promotion.
        /// </summary>
        public byte Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public byte OrdrePhase
        {
            get { return _ordrePhase; }
            set { _ordrePhase = value; }
        }

        public short IdConference
        {
            get { return _idConference; }
            set { _idConference = value; }
        }

        public byte Groupe
        {
            get { return _groupe; }
            set { _groupe = value; }
        }

        public short Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Type de position : 1 = position comptée depuis la fin du classement.
        /// </summary>
        public byte TypePosition
        {
            get { return _typePosition; }
            set { _typePosition = value; }
        }

        /// <summary>
        /// Read-only: it is set only by the constructors.
        /// </summary>
        public int IdCompetitionFuture
        {
            get { return _idCompetitionFuture; }
        }
        #endregion
    }
}
