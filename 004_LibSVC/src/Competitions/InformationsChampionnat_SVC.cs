/*
 * Service layer over InformationsChampionnat_DAO for reading, counting, sending and deleting
 * league information. Each method forwards its arguments to the DAO and returns its result, except
 * SupprimerInfosLigue, which shifts the date it passes on.
 */
using LibBDD;
using LibDAO.Competitions;
using LibMETIER.Competitions;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Web;

namespace LibSVC.Competitions
{
    public class InformationsChampionnat_SVC
    {
        public static InformationChampionnat RechercherInformationCompetitionParId(int id)
        {
            return InformationsChampionnat_DAO.RechercherInformationCompetitionParId(id);
        }

        public static List<InformationChampionnat> RechercherLesInformationsCompetition(int _idCompetition)
        {
            return InformationsChampionnat_DAO.RechercherLesInformationsCompetition(_idCompetition);
        }

        public static int RechercherLeNombreDInformationsDeLaCompetition(int id_competition)
        {
            return InformationsChampionnat_DAO.RechercherLeNombreDInformationsDeLaCompetition(id_competition);
        }
        
        /// <summary>
        /// The optional info values default to 0 and info10 to an empty string, and all of them are
        /// passed through as given.
        /// </summary>
        public static void envoyerInformationLigue(DateTime date, int ligue_id, string sujet, int type, int info1 = 0, int info2 = 0, int info3 = 0, int info4 = 0, int info5 = 0, int info6 = 0, int info7 = 0, int info8 = 0, int info9 = 0, string info10 = "")
        {
            InformationsChampionnat_DAO.envoyerInformationLigue(date, ligue_id, sujet, type, info1, info2, info3, info4, info5, info6, info7, info8, info9, info10);
        }

        public static void SupprimerInfosLigue(DateTime dateTime)
        {
            // The DAO receives a date 25 days before dateTime, not dateTime itself.
            new InformationsChampionnat_DAO().SupprimerInfosLigue(dateTime.AddDays(-25));
        }
    }
}
