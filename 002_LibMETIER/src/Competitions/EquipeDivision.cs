using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// La conférence et la division dans lesquelles une équipe joue un championnat (une ligne de DYN_equipe_conference)
    /// </summary>
    public class EquipeDivision
    {
        public EquipeDivision(SQLiteDataReader r)
        {
            try
            {
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                Conference = Convert.ToInt32(r["id_conference"]);
                Division = Convert.ToInt32(r["id_division"]);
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
