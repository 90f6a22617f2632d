/*
 * Keeps each team's complementary statistics in step between the database, reached through
 * StatistiqueComplementaireEquipe_DAO, and the StatsComplementaires lists of the team objects
 * returned by Equipes_SVC. Most writes touch both sides: a row is inserted or updated through the
 * DAO, and the same stat object is added to, or cleared from, the team's in-memory list.
 * AjouterVictoireALaSerie applies one match result to the winner and the loser for a championship,
 * and creates the stat when a team has none yet. Several methods log exceptions through Monitoring
 * and return normally instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;


namespace LibSVC.Statistiques
{
    public class StatistiqueComplementaireEquipe_SVC
    {

        /// <summary>
        /// Prefix for the location text passed to Monitoring when an exception is logged.
        /// </summary>
        private const string nomClasse = "StatistiqueComplementaireEquipe_SVC";


        /// <summary>
        /// Empties the table first, then clears the list of each team returned by
        /// RechercherToutesLesEquipes(100). This keeps the loaded teams from holding stats that
        /// were deleted from the database.
        /// </summary>
        public static void ViderLesStatistiquesComplementaires()
        {
            try
            {
                // BDD
                LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.ViderLaTable();

                List<LibMETIER.Equipes.Equipe> equipes = LibSVC.Equipes.Equipes_SVC.RechercherToutesLesEquipes(100);

                for (int i = 0; i < equipes.Count; i++)
                {
                    equipes[i].StatsComplementaires.Clear();
                }


            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Writes the given stat back to the database only; the team's in-memory list is not
        /// touched.
        /// </summary>
        public static void MAJStat(LibMETIER.Statistiques.StatistiqueComplementaireEquipe stat)
        {
            LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.MAJStat(stat);
        }


        /// <summary>
        /// Creates one stat per team id in list, with 0 as the third constructor argument, inside a
        /// single SQLite transaction. Each stat is inserted and then attached to the team found by
        /// RechercherEquipeParId.
        /// </summary>
        public static void InsererToutesEquipeDeCalendrier(List<int>  list, int id_championnat)
        {
            SQLiteTransaction transa = LibBDD.Connexion_Bdd.CommencerTransaction();
            try
            {
                for (int i = 0; i < list.Count; i++)
                {
                    LibMETIER.Statistiques.StatistiqueComplementaireEquipe stat = new LibMETIER.Statistiques.StatistiqueComplementaireEquipe(list[i], id_championnat, 0);
                    LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.InsererEquipe(stat);



                        LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(list[i]).StatsComplementaires.Add(stat);
             
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());

            }

            // Commits the transaction opened at the top of the method.
            LibBDD.Connexion_Bdd.CommiterTransaction(transa);

        }

        /// <summary>
        /// Does the same work as one pass of InsererToutesEquipeDeCalendrier, but for a team object
        /// already in hand, with no transaction and no exception handling.
        /// </summary>
        public static void InsererStatComplementaireEquipe(LibMETIER.Equipes.Equipe equipe, int id_championnat)
        {           
            LibMETIER.Statistiques.StatistiqueComplementaireEquipe stat = new LibMETIER.Statistiques.StatistiqueComplementaireEquipe(equipe.IdEquipe, id_championnat, 0);
            LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.InsererEquipe(stat);
            equipe.StatsComplementaires.Add(stat);
        }


        public static List<LibMETIER.Statistiques.StatistiqueComplementaireEquipe> RecupererListStatComplementaire(int id_equipe)
        {
            return LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.RecupererListStatComplementaire(id_equipe);
        }

        public static Dictionary<int, List<LibMETIER.Statistiques.StatistiqueComplementaireEquipe>> RecupererListStatComplementaireParEquipe ()
        {
            return LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.RecupererListStatComplementaireParEquipe();
        }
        

        /// <summary>
        /// Both teams follow the same pattern. If a stat already exists for the championship, it is
        /// updated in memory through ajouterVictoireSerie and then saved with MAJStat. Otherwise a
        /// new stat is created, added to the team and inserted.
        /// </summary>
        public static void AjouterVictoireALaSerie(int id_vic, int id_def, int id_championnat)
        {
            try
            {
                LibMETIER.Equipes.Equipe vic = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_vic);
                LibMETIER.Equipes.Equipe def = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_def);

                // pos is an index into vic.StatsComplementaires and is used below to pick the stat
                // to save; -1 means the team has no stat for this championship.
                var pos = vic.RechercherStatParIdCompetition(id_championnat);

                if (pos > -1)
                {
                    vic.ajouterVictoireSerie(true,id_championnat);
                    LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.MAJStat(vic.StatsComplementaires[pos]);
                }
                else
                {
                    // With no stat yet, the winner's new stat gets 1 as its third constructor
                    // argument, and the loser's below gets -1.
                    LibMETIER.Statistiques.StatistiqueComplementaireEquipe stat = new LibMETIER.Statistiques.StatistiqueComplementaireEquipe(id_vic, id_championnat, 1);
                    vic.StatsComplementaires.Add(stat);
                    LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.InsererEquipe(stat);
                }

                var pos2 = def.RechercherStatParIdCompetition(id_championnat);

                if (pos2 > -1)
                {
                  
                    def.ajouterVictoireSerie(false, id_championnat);
                    LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.MAJStat(def.StatsComplementaires[pos2]);

                }
                else
                {
                    LibMETIER.Statistiques.StatistiqueComplementaireEquipe statDef = new LibMETIER.Statistiques.StatistiqueComplementaireEquipe(id_def, id_championnat, -1);
                    def.StatsComplementaires.Add(statDef);
                    LibDAO.Statistiques.StatistiqueComplementaireEquipe_DAO.InsererEquipe(statDef);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());

            }

        }




    }
}
