using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    /// <summary>
    /// Le journal d'un championnat à une date (une ligne de DYN_journal) et ses articles
    /// </summary>
    public class Journal
    {
        public Journal()
        {
            articles = new List<Article>();
        }

        /// <summary>
        /// Lit un journal ; ses articles se lisent à part
        /// </summary>
        public Journal(SQLiteDataReader r) : this()
        {
            try
            {
                id_journal = Convert.ToInt32(r["id"]);
                id_championnat = Convert.ToInt32(r["id_championnat"]);
                date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int id_journal { get; set; }

        public int id_championnat { get; set; }

        public DateTime date { get; set; }

        public List<Article> articles { get; set; }
    }
}
