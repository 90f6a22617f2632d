using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Journal
{
    /// <summary>
    /// Une interview d'après-match d'un joueur ou d'un coach (une ligne de DYN_interview) : son type, son titre et
    /// les identifiants qu'il affiche, ses questions et leurs réponses
    /// </summary>
    public class Interview
    {
        public Interview()
        {
            questions = new List<QuestionReponse>();
        }

        /// <summary>
        /// Lit une interview ; ses questions se lisent à part
        /// </summary>
        public Interview(SQLiteDataReader r) : this()
        {
            try
            {
                id_interview = Convert.ToInt32(r["id"]);
                type_interview = Convert.ToString(r["type_interview"]);
                id_match = Convert.ToInt32(r["id_match"]);
                id_joueur = Convert.ToInt32(r["id_joueur"]);
                id_coach = Convert.ToInt32(r["id_coach"]);
                id_titre_interview = Convert.ToString(r["id_titre_interview"]);
                date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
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

        public int id_interview { get; set; }

        public string type_interview { get; set; }

        public int id_match { get; set; }

        /// <summary>
        /// Le joueur, ou le coach, interviewé (0 pour l'autre)
        /// </summary>
        public int id_joueur { get; set; }

        public int id_coach { get; set; }

        public string id_titre_interview { get; set; }

        public DateTime date { get; set; }

        public int info1 { get; set; }

        public int info2 { get; set; }

        public int info3 { get; set; }

        public int info4 { get; set; }

        public List<QuestionReponse> questions { get; set; }
    }
}
