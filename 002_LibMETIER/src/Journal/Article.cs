using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    /// <summary>
    /// Un article du journal (une ligne de DYN_journal_article) : son type, la clé de son titre et les identifiants
    /// que le titre affiche, son importance, et les interviews qu'il rapporte
    /// </summary>
    public class Article
    {
        public Article()
        {
            interviews = new List<Interview>();
        }

        /// <summary>
        /// Lit un article ; ses interviews se lisent à part
        /// </summary>
        public Article(SQLiteDataReader r) : this()
        {
            try
            {
                id_article = Convert.ToInt32(r["id"]);
                type_article = Convert.ToString(r["type_article"]);
                id_titre = Convert.ToString(r["id_titre"]);
                importance = Convert.ToInt32(r["importance"]);
                info1 = Convert.ToInt32(r["info1"]);
                info2 = Convert.ToInt32(r["info2"]);
                info3 = Convert.ToInt32(r["info3"]);
                info4 = Convert.ToInt32(r["info4"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int id_article { get; set; }

        public string type_article { get; set; }

        public string id_titre { get; set; }

        public int importance { get; set; }

        public int info1 { get; set; }

        public int info2 { get; set; }

        public int info3 { get; set; }

        public int info4 { get; set; }

        public List<Interview> interviews { get; set; }
    }
}
