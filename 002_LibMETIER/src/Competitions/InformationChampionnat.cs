using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// Une information de la ligue (transfert, blessure, record ...) : son type, son sujet et les
    /// ids qu'elle concerne (une ligne de DYN_information_championnat)
    /// </summary>
    public class InformationChampionnat
    {
        public InformationChampionnat(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                Date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                IdCompetition = Convert.ToInt32(r["ligue_id"]);
                Sujet = Convert.ToString(r["sujet"]);
                Type = Convert.ToInt32(r["type"]);
                Infos = new int[9];
                for (int i = 0; i < Infos.Length; i++)
                    Infos[i] = Convert.ToInt32(r["info" + (i + 1)]);
                Info10 = Convert.ToString(r["info10"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; }
        public DateTime Date { get; }
        public int IdCompetition { get; }
        public string Sujet { get; }
        public int Type { get; }
        /// <summary>
        /// info1 à info9 : les ids que l'information concerne, selon son type
        /// </summary>
        public int[] Infos { get; }
        public string Info10 { get; }
    }
}
