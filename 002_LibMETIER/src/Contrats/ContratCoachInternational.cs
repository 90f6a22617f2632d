using System;
using System.Data.SQLite;
using LibMETIER.Enumerations;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un coach avec une sélection nationale
    /// </summary>
    [Serializable]
    public class ContratCoachInternational : ContratCoach
    {
        public ContratCoachInternational(int id_coach, int id_equipe, DateTime date_debut, DateTime date_fin, int salaire, byte accepte, DateTime date_emission, int prime)
            : base(id_coach, id_equipe, date_debut, date_fin, salaire, accepte, date_emission, prime, (byte)eTypeCompetition.International)
        {
        }

        /// <summary>Lit une ligne de DYN_contrat_coach</summary>
        public ContratCoachInternational(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
