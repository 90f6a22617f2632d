/*
 * Reads one division row from a SQLite reader into get-only properties; if a column is missing or
 * will not convert, the error goes to Monitoring and the object is still built.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Une division d'une conférence d'un championnat (une ligne de STA_division_championnat)
    /// </summary>
    public class DivisionChampionnat
    {
        public DivisionChampionnat(SQLiteDataReader r)
        {
            try
            {
                // Columns are read in order, so a failure on a later column keeps the earlier
                // values and leaves the rest at 0 or null.
                Id = Convert.ToInt32(r["id"]);
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                IdConference = Convert.ToInt32(r["id_conference"]);
                Nom = Convert.ToString(r["nom"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; }
        public int IdCompetition { get; }
        public int IdConference { get; }
        public string Nom { get; }
    }
}
