using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Classements
{
    /// <summary>
    /// La place finale d'une équipe dans une compétition pour une saison, et l'ordre de la phase
    /// où elle a été éliminée (DYN_classement_final)
    /// </summary>
    public class ClassementFinal : Classement
    {
        public ClassementFinal(int id_competition, int id_equipe, short position, short annee, byte phase_elimination)
        {
            IdCompetition = id_competition;
            IdEquipe = id_equipe;
            Position = position;
            Annee = annee;
            PhaseElimination = phase_elimination;
        }

        public ClassementFinal(SQLiteDataReader r)
        {
            try
            {
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                Position = Convert.ToInt16(r["position"]);
                Annee = Convert.ToInt16(r["annee"]);
                PhaseElimination = Convert.ToByte(r["phase_elimination"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// L'ordre de la phase où l'équipe a terminé sa compétition
        /// </summary>
        public byte PhaseElimination { get; set; }
    }
}
