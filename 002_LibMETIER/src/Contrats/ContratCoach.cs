using System;
using System.Data.SQLite;
using LibMETIER.Enumerations;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un coach, avec un club (ContratCoachClub) ou une sélection (ContratCoachInternational) :
    /// une ligne de DYN_contrat_coach, dont type_contrat vaut 0 pour un club et 1 pour une sélection
    /// </summary>
    [Serializable]
    public abstract class ContratCoach : Contrat
    {
        protected int _idCoach;

        protected ContratCoach(int id_coach, int id_equipe, DateTime date_debut, DateTime date_fin, int salaire, byte accepte, DateTime date_emission, int prime, byte type_contrat)
            : base(id_equipe, date_debut, date_fin, salaire, accepte, date_emission, prime)
        {
            _idCoach = id_coach;
            _typeContrat = type_contrat;
        }

        /// <summary>Lit une ligne de DYN_contrat_coach</summary>
        protected ContratCoach(SQLiteDataReader r)
            : base(r)
        {
            try
            {
                _idCoach = Convert.ToInt32(r["id_coach"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Le contrat du bon type depuis une ligne de DYN_contrat_coach
        /// </summary>
        public static ContratCoach RetournerUneInstanceDeContrat(SQLiteDataReader r)
        {
            if (Convert.ToByte(r["type_contrat"]) == (byte)eTypeCompetition.International)
                return new ContratCoachInternational(r);
            return new ContratCoachClub(r);
        }

        public int Id_coach { get { return _idCoach; } set { _idCoach = value; } }
    }
}
