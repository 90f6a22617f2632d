using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    /// <summary>
    /// Une question d'une interview et la réponse choisie (une ligne de DYN_interview_question) : les clés de leurs
    /// textes et les identifiants qu'ils affichent
    /// </summary>
    public class QuestionReponse
    {
        public QuestionReponse()
        {
        }

        public QuestionReponse(SQLiteDataReader r)
        {
            try
            {
                id_question = Convert.ToString(r["id_question"]);
                id_reponse = Convert.ToString(r["id_reponse"]);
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

        public string id_question { get; set; }

        public string id_reponse { get; set; }

        public int info1 { get; set; }

        public int info2 { get; set; }

        public int info3 { get; set; }

        public int info4 { get; set; }
    }
}
