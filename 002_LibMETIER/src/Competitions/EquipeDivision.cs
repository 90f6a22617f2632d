using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// La conférence et la division dans lesquelles une équipe joue un championnat (les colonnes de DYN_equipe)
    /// </summary>
    public class EquipeDivision
    {
        public EquipeDivision(SQLiteDataReader r)
        {
            try
            {
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                IdCompetition = Convert.ToInt32(r["championnat_id"]);
                Conference = Convert.ToInt32(r["conference"]);
                Division = Convert.ToInt32(r["division"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdEquipe { get; }
        public int IdCompetition { get; }
        public int Conference { get; }
        public int Division { get; }
    }
}
