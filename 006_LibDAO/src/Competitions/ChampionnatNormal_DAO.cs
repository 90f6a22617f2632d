/*
 * Looks up one championship row in DYN_championnat by id and builds a CompetitionClub from it
 * through the shared SQLite connection. The constructor receives the open reader, the connection,
 * the current year and the database encryption flag. Failures are logged through Monitoring.
 */
using System;
using System.Data;
using System.Data.SQLite;

using LibBDD;
using LibMETIER.Competitions.Clubs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Competitions
{
    public class ChampionnatNormal_DAO
    {
        private const String nomClasse = "ChampionnatNormal_DAO";

        /// <summary>
        /// Returns null when no row matches or when any exception is caught and logged.
        /// </summary>
        public static CompetitionClub RechercherChampionnatParId(int id, int annee_actuelle)
        {
            CompetitionClub championnat = null;

            try
            {

                var infosConnexion = Connexion_Bdd.getCurrentSQLiteConnection();

                String requeteSQL = "SELECT * FROM DYN_championnat WHERE id = @id";

                using (SQLiteCommand cmd = new SQLiteCommand(requeteSQL, infosConnexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id });

                    using (SQLiteDataReader returnSQL = cmd.ExecuteReader())
                    {
                        // If several rows share the id, each overwrites the previous one, so the
                        // last row read is returned.
                        while (returnSQL.Read())
                        {

                            championnat = new CompetitionClub(returnSQL, infosConnexion.Item1, annee_actuelle, Connexion_Bdd.IsOpenDatabaseCrypted);
                        }

                        returnSQL.Close();
                    }
                }

                // The connection is closed only when the second tuple element is true.
                if (infosConnexion.Item2)
                {
                    infosConnexion.Item1.Close();
                }

            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatParId"));
            }

            return championnat;

        }


    }
}
