using System;
using System.Data.SQLite;
using LibMETIER.Enumerations;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un coach avec un club, avec ses primes de titre
    /// </summary>
    [Serializable]
    public class ContratCoachClub : ContratCoach
    {
        private double _victoireChampionnat;
        private double _victoireCoupe;

        public ContratCoachClub(int id_coach, int id_equipe, DateTime date_debut, DateTime date_fin, int salaire, byte accepte, DateTime date_emission, int prime, double victoire_championnat, double victoire_coupe)
            : base(id_coach, id_equipe, date_debut, date_fin, salaire, accepte, date_emission, prime, (byte)eTypeCompetition.Club)
        {
            _victoireChampionnat = victoire_championnat;
            _victoireCoupe = victoire_coupe;
        }

        /// <summary>Lit une ligne de DYN_contrat_coach</summary>
        public ContratCoachClub(SQLiteDataReader r)
            : base(r)
        {
            try
            {
                _victoireChampionnat = Convert.ToDouble(r["victoire_championnat"]);
                _victoireCoupe = Convert.ToDouble(r["victoire_coupe"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>La prime versée si le club gagne le championnat</summary>
        public double Victoire_championnat { get { return _victoireChampionnat; } set { _victoireChampionnat = value; } }

        /// <summary>La prime versée si le club gagne la coupe</summary>
        public double Victoire_coupe { get { return _victoireCoupe; } set { _victoireCoupe = value; } }
    }
}
