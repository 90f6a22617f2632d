/*
 * Reads, inserts, updates and deletes player records in the SQLite table DYN_record_joueur, where
 * a row is found by player, competition, phase and record type and holds a value, two team ids and
 * a date. Each method gets the current connection from Connexion_Bdd, runs one parameterised
 * command, and closes the connection afterwards only when Item2 of the returned DatabaseInfos is
 * true. VerifierSiRecordDoitEtreInsere sorts one record as new (2), beaten (1) or neither (0).
 * PersisterRecords walks the sixteen records of a RecordsJoueur and sends each one to
 * InsererStatistiquesRecordJoueur or UpdateRecordJoueur according to its HasBeenAdded and
 * HasBeenModified flags. Every method catches any exception, hands it to Monitoring.Exception with
 * the class and method name, and then returns whatever default or partial result it holds.
 */
using LibBDD;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Statistiques
{
    /// <summary>
    /// Accès aux records des joueurs (table DYN_record_joueur)
    /// </summary>
    public class StatistiquesRecordJoueur_DAO
    {
        #region Méthodes de classe

        /// <summary>
        /// Prefix for log messages, giving text such as "StatistiquesRecordJoueur_DAO &gt; "
        /// followed by the current method name from MethodInfoHelper.
        /// </summary>
        private static string nomClasse = "StatistiquesRecordJoueur_DAO";

        /// <summary>
        /// Retourne 2 si le record n'existe pas encore en base et doit être inséré,
        /// 1 si le record en base est inférieur et doit être mis à jour, sinon 0.
        /// </summary>
        public static byte VerifierSiRecordDoitEtreInsere(StatistiquesRecordJoueur record)
        {
            // Stays 0 unless the query below changes it, so a non-positive value, a stored value
            // that is not lower, or an exception before the assignment all yield 0.
            byte enBase = 0;
            try
            {
                // A value of zero or less is never looked up and returns 0 at once, e.g. a player
                // with 0 rebounds produces neither an insert nor an update.
                if (record.Valeur > 0)
                {
                    // Sélectionne les données dans la table DYN_record_joueur
                    DatabaseInfos maCo = Connexion_Bdd.getCurrentSQLiteConnection();
                    // Matches on the four columns that UpdateRecordJoueur and SupprimerRecord also
                    // use in their WHERE clause, so the row found here is the one those methods
                    // would change.
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_record_joueur " +
                         " WHERE id_joueur=@idJoueur AND id_competition = @idCompetition" +
                        " AND id_phase = @idPhase AND type = @type", maCo.Item1))
                    {
                        // Bound with AddWithValue, so the parameter types follow the .NET types of
                        // the properties instead of the explicit DbType used by the write methods.
                        cmd.Parameters.AddWithValue("@idJoueur", record.IdJoueur);
                        cmd.Parameters.AddWithValue("@idCompetition", record.IdCompetition);
                        cmd.Parameters.AddWithValue("@idPhase", record.IdPhase);
                        cmd.Parameters.AddWithValue("@type", record.TypeRecord);

                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            // Si la ligne existe, c'est qu'il faut mettre à jour le record
                            if (reader.Read())
                            {
                                // Only a strictly greater new value beats the stored one: stored
                                // 12 and new 15 give 1, stored 15 and new 15 leave 0. Only the
                                // first row read is compared.
                                if (Convert.ToInt32(reader["valeur"]) < record.Valeur)
                                {
                                    enBase = 1;
                                }
                            }
                            else
                            {
                                // No row exists for this player, competition, phase and type, so
                                // the caller is told to insert.
                                enBase = 2;
                            }

                            reader.Close();
                        }
                    }

                    // The connection is closed only when Item2 is true; otherwise it is left open
                    // as Connexion_Bdd handed it over. The other methods follow the same rule.
                    if (maCo.Item2 == true)
                    {
                        maCo.Item1.Close();
                    }
                }
            }
            catch (Exception ee)
            {
                // The exception is logged and swallowed, and enBase keeps the value it had at that
                // point.
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return enBase;
        }

        /// <summary>
        /// Recherche tous les records d'un joueur
        /// </summary>
        public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUnJoueur(int id_joueur)
        {
            // Created before the try, so the caller gets an empty list rather than null when the
            // query fails or the player has no rows.
            List<StatistiquesRecordJoueur> records = new List<StatistiquesRecordJoueur>();
            try
            {
                // Sélectionne les données dans la table DYN_record_joueur
                DatabaseInfos maCo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Filters on the player only, so the list mixes records from every competition,
                // phase and type.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_record_joueur " +
                    " WHERE id_joueur=@idJoueur", maCo.Item1))
                {
                    cmd.Parameters.AddWithValue("@idJoueur", id_joueur);

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each object is built from the current reader row, and the list keeps
                            // the order in which SQLite returns the rows.
                            records.Add(new StatistiquesRecordJoueur(reader));
                        }

                        reader.Close();
                    }
                }

                if (maCo.Item2 == true)
                {
                    maCo.Item1.Close();
                }
            }
            catch (Exception ee)
            {
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return records;
        }

        /// <summary>
        /// Recherche tous les records d'une liste de joueurs
        /// La clé est l'id du joueur
        /// </summary>
        public static Dictionary<int, List<StatistiquesRecordJoueur>> RechercherTousLesRecordsDesJoueurs(List<int> ids_joueurs,byte[] types_records)
        {
            // Keyed by player id. Every requested id gets an entry, even when no row exists for
            // it.
            Dictionary<int, List<StatistiquesRecordJoueur>> records = new Dictionary<int, List<StatistiquesRecordJoueur>>();
            try
            {
                // Sélectionne les données dans la table DYN_record_joueur
                DatabaseInfos maCo = Connexion_Bdd.getCurrentSQLiteConnection();

                string idJoueurs = string.Empty;
                // Builds one numbered placeholder per id, e.g. ids [7, 9] give
                // "@idJoueur0,@idJoueur1", so the values are bound as parameters and not pasted
                // into the SQL. The same loop creates each player's empty list.
                for (int i=0;i< ids_joueurs.Count;i++)
                {
                    // Dictionary.Add throws on a repeated id. A list holding the same player twice
                    // therefore ends in the catch below, and the method returns only the entries
                    // added before that point.
                    records.Add(ids_joueurs[i], new List<StatistiquesRecordJoueur>());

                    if (i > 0)
                    {
                        idJoueurs += ",";
                    }

                    idJoueurs += "@idJoueur" + i;
                }

                string types = string.Empty;
                // Uses the same scheme for the record types: types [1, 4] give "@type0,@type1",
                // which makes the filter "id_joueur IN (@idJoueur0,@idJoueur1) AND type IN
                // (@type0,@type1)".
                for (int i = 0; i < types_records.Length; i++)
                {
                    if (i > 0)
                    {
                        types += ",";
                    }

                    types += "@type" + i;
                }

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_record_joueur " +
                    " WHERE id_joueur IN (" + idJoueurs + ") AND type IN (" + types + ")", maCo.Item1))
                {
                    // Values must be bound under the same indexed names that the loops above wrote
                    // into the SQL text.
                    for (int i = 0; i < ids_joueurs.Count; i++)
                    {
                        cmd.Parameters.AddWithValue("@idJoueur" + i, ids_joueurs[i]);
                    }

                    for (int i = 0; i < types_records.Length; i++)
                    {
                        cmd.Parameters.AddWithValue("@type" + i, types_records[i]);
                    }

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The IN filter limits the rows to requested ids, and each of those
                            // already has a list, so this lookup finds its key. The id comes from
                            // the row, not from the order of the input list.
                            records[Convert.ToInt32(reader["id_joueur"])].Add(new StatistiquesRecordJoueur(reader));
                        }

                        reader.Close();
                    }
                }

                if (maCo.Item2 == true)
                {
                    maCo.Item1.Close();
                }
            }
            catch (Exception ee)
            {
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return records;
        }

        /// <summary>
        /// Recherche les records d'un joueur dans une phase de la competition
        /// </summary>
        public static RecordsJoueur RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(int id_joueur, int id_competition,int id_phase)
        {
            // Built with the three ids before the query, so a player with no rows here, or a
            // failed query, still returns an object for that player, competition and phase.
            RecordsJoueur records = new RecordsJoueur(id_joueur, id_competition, id_phase);
            try
            {
                // Sélectionne les données dans la table DYN_record_joueur
                DatabaseInfos maCo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Unlike RechercherTousLesRecordsDesJoueurs, this query does not filter on type,
                // so every record type stored for this phase is read.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_record_joueur " +
                    " WHERE id_joueur=@idJoueur AND id_competition = @idCompetition" + 
                    " AND id_phase = @idPhase", maCo.Item1))
                {
                    cmd.Parameters.AddWithValue("@idJoueur", id_joueur);
                    cmd.Parameters.AddWithValue("@idCompetition", id_competition);
                    cmd.Parameters.AddWithValue("@idPhase", id_phase);

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            StatistiquesRecordJoueur stats = new StatistiquesRecordJoueur(reader);
                            // Each row is handed to RecordsJoueur.UpdateUnRecord with true, and
                            // that method decides where the row is placed.
                            records.UpdateUnRecord(stats,true);
                        }

                        reader.Close();
                    }
                }

                if (maCo.Item2 == true)
                {
                    maCo.Item1.Close();
                }
            }
            catch (Exception ee)
            {
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return records;
        }

        /// <summary>
        /// Persiste les records d'un joueur
        /// </summary>
        public static void PersisterRecords(RecordsJoueur record)
        {
            // A single try covers all sixteen record blocks. An exception in any block is logged
            // once, the blocks after it are skipped, and the ones already run stay written.
            try
            {
                #region Record à 3 pts réussis
                // Every block follows the same rule. A null record is skipped. HasBeenAdded takes
                // precedence over HasBeenModified and leads to an INSERT. HasBeenModified alone
                // leads to an UPDATE. A record with neither flag is left alone. The command
                // returned by the helper is disposed at once.
                if (record.Record3ptsReussis != null)
                {
                    if (record.Record3ptsReussis.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.Record3ptsReussis).Dispose();
                    }
                    else if (record.Record3ptsReussis.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.Record3ptsReussis).Dispose();
                    }
                }
                #endregion

                #region Record à 3 pts tentés
                if (record.Record3ptsTentes != null)
                {
                    if (record.Record3ptsTentes.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.Record3ptsTentes).Dispose();
                    }
                    else if (record.Record3ptsTentes.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.Record3ptsTentes).Dispose();
                    }
                }
                #endregion

                #region Record des balles perdues
                if (record.RecordBallesPerdues != null)
                {
                    if (record.RecordBallesPerdues.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordBallesPerdues).Dispose();
                    }
                    else if (record.RecordBallesPerdues.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordBallesPerdues).Dispose();
                    }
                }
                #endregion

                #region Record de contres
                if (record.RecordContres != null)
                {
                    if (record.RecordContres.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordContres).Dispose();
                    }
                    else if (record.RecordContres.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordContres).Dispose();
                    }
                }
                #endregion

                #region Record d'évaluation
                if (record.RecordEvaluation != null)
                {
                    if (record.RecordEvaluation.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordEvaluation).Dispose();
                    }
                    else if (record.RecordEvaluation.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordEvaluation).Dispose();
                    }
                }
                #endregion

                #region Record d'interceptions
                if (record.RecordInterceptions != null)
                {
                    if (record.RecordInterceptions.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordInterceptions).Dispose();
                    }
                    else if (record.RecordInterceptions.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordInterceptions).Dispose();
                    }
                }
                #endregion

                #region Record de lancers-francs réussis
                if (record.RecordLfReussis != null)
                {
                    if (record.RecordLfReussis.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordLfReussis).Dispose();
                    }
                    else if (record.RecordLfReussis.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordLfReussis).Dispose();
                    }
                }
                #endregion

                #region Record de lancers-francs tentés
                if (record.RecordLfTentes != null)
                {
                    if (record.RecordLfTentes.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordLfTentes).Dispose();
                    }
                    else if (record.RecordLfTentes.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordLfTentes).Dispose();
                    }
                }
                #endregion

                #region Record de temps de jeu
                if (record.RecordTempsDeJeu != null)
                {
                    if (record.RecordTempsDeJeu.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordTempsDeJeu).Dispose();
                    }
                    else if (record.RecordTempsDeJeu.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordTempsDeJeu).Dispose();
                    }
                }
                #endregion

                #region Record de passes décisives
                if (record.RecordPassesDecisives != null)
                {
                    if (record.RecordPassesDecisives.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordPassesDecisives).Dispose();
                    }
                    else if (record.RecordPassesDecisives.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordPassesDecisives).Dispose();
                    }
                }
                #endregion

                #region Record de points
                if (record.RecordPoints != null)
                {
                    if (record.RecordPoints.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordPoints).Dispose();
                    }
                    else if (record.RecordPoints.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordPoints).Dispose();
                    }
                }
                #endregion

                #region Record de rebonds
                if (record.RecordRebonds != null)
                {
                    if (record.RecordRebonds.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordRebonds).Dispose();
                    }
                    else if (record.RecordRebonds.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordRebonds).Dispose();
                    }
                }
                #endregion

                #region Record de rebonds défensifs
                if (record.RecordRebondsDefensifs != null)
                {
                    if (record.RecordRebondsDefensifs.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordRebondsDefensifs).Dispose();
                    }
                    else if (record.RecordRebondsDefensifs.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordRebondsDefensifs).Dispose();
                    }
                }
                #endregion

                #region Record de rebonds Offensifs
                if (record.RecordRebondsOffensifs != null)
                {
                    if (record.RecordRebondsOffensifs.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordRebondsOffensifs).Dispose();
                    }
                    else if (record.RecordRebondsOffensifs.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordRebondsOffensifs).Dispose();
                    }
                }
                #endregion

                #region Record de tirs réussis
                if (record.RecordTirsReussis != null)
                {
                    if (record.RecordTirsReussis.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordTirsReussis).Dispose();
                    }
                    else if (record.RecordTirsReussis.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordTirsReussis).Dispose();
                    }
                }
                #endregion

                #region Record de tirs tentés
                if (record.RecordTirsTentes != null)
                {
                    if (record.RecordTirsTentes.HasBeenAdded)
                    {
                        InsererStatistiquesRecordJoueur(record.RecordTirsTentes).Dispose();
                    }
                    else if (record.RecordTirsTentes.HasBeenModified)
                    {
                        UpdateRecordJoueur(record.RecordTirsTentes).Dispose();
                    }
                }
                #endregion
            }
            catch (Exception ee)
            {
                // PersisterRecords returns nothing, so a caller cannot tell from its result how
                // many records were written.
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Insérer des statistiques de joueur
        /// </summary>
        public static SQLiteCommand InsererStatistiquesRecordJoueur(StatistiquesRecordJoueur stats)
        {
            // Stays null if the connection lookup or the command constructor throws, and in that
            // case null is what the caller receives.
            SQLiteCommand cmd = null;
            try
            {
                DatabaseInfos maCo = Connexion_Bdd.getCurrentSQLiteConnection();

                // Eight columns take eight placeholders. The names here must match the
                // SQLiteParameter names added below, including "@id_Equipe_Contre".
                cmd = new SQLiteCommand("INSERT INTO DYN_record_joueur " +
                    " (id_joueur, id_competition, id_phase, type, valeur, id_equipe, id_equipe_contre, date)" +
                    "VALUES (@idJoueur, @idCompetition, @idPhase, @type, @valeur, @idEquipe, @id_Equipe_Contre, @date)", maCo.Item1);

                    cmd.Prepare();

                cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32)
                {
                    Value = stats.IdJoueur
                });

                cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32)
                {
                    Value = stats.IdCompetition
                });

                cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32)
                {
                    Value = stats.IdPhase
                });

                cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte)
                {
                    Value = stats.TypeRecord
                });

                // The record value is bound as Int16.
                cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16)
                {
                    Value = stats.Valeur
                });

                cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32)
                {
                    Value = stats.IdEquipe
                });

                cmd.Parameters.Add(new SQLiteParameter("@id_Equipe_Contre", DbType.Int32)
                {
                    Value = stats.IdEquipeContre
                });

                // The date is not stored as a DateTime:
                // DateMetier.RechercherNombreSecondesDansLaDate turns it into a number, which is
                // bound as Int32.
                cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32)
                {
                    Value = LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(stats.Date)
                });

                // Runs the INSERT. The command is not disposed here but returned, and
                // PersisterRecords disposes it.
                cmd.ExecuteNonQuery();

                if (maCo.Item2 == true)
                {
                    maCo.Item1.Close();
                }
            }
            catch (Exception ee)
            {
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // The caller owns the returned command and disposes it. After a failure, it may be
            // null or a command that did not run.
            return cmd;
        }

        /// <summary>
        /// Modifier des statistiques de joueur
        /// </summary>
        public static SQLiteCommand UpdateRecordJoueur(StatistiquesRecordJoueur stats)
        {
            SQLiteCommand cmd = null;
            try
            {
                DatabaseInfos maCo = Connexion_Bdd.getCurrentSQLiteConnection();

                // Only the value, both team ids and the date change, while the four key columns
                // select the row. When no row matches, the statement changes nothing, so a record
                // that was never inserted stays absent.
                cmd = new SQLiteCommand("UPDATE DYN_record_joueur " +
                    "SET valeur=@valeur, id_equipe=@idEquipe, id_equipe_contre=@id_Equipe_Contre, date=@date " +
                    " WHERE id_joueur=@idJoueur AND id_competition=@idCompetition " +
                    "AND id_phase=@idPhase AND type=@type", maCo.Item1);

                cmd.Prepare();

                cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32)
                {
                    Value = stats.IdJoueur
                });

                cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32)
                {
                    Value = stats.IdCompetition
                });

                cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32)
                {
                    Value = stats.IdPhase
                });

                cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte)
                {
                    Value = stats.TypeRecord
                });

                cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16)
                {
                    Value = stats.Valeur
                });

                cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32)
                {
                    Value = stats.IdEquipe
                });

                cmd.Parameters.Add(new SQLiteParameter("@id_Equipe_Contre", DbType.Int32)
                {
                    Value = stats.IdEquipeContre
                });

                // Uses the same date conversion as the insert, so a date written by either method
                // is stored in the same form.
                cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32)
                {
                    Value = LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(stats.Date)
                });

                // Runs the UPDATE. As with the insert, the command goes back to the caller for
                // disposal.
                cmd.ExecuteNonQuery();

                if (maCo.Item2 == true)
                {
                    maCo.Item1.Close();
                }
            }
            catch (Exception ee)
            {
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return cmd;
        }

        /// <summary>
        /// Supprime un record d'un joueur
        /// </summary>
        public static void SupprimerRecord(StatistiquesRecordJoueur stats)
        {
            try
            {
                DatabaseInfos maCo = Connexion_Bdd.getCurrentSQLiteConnection();

                // Deletes the rows matching the same four-column key that the update and
                // VerifierSiRecordDoitEtreInsere use. The other columns of the record are ignored.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_joueur " +
                    "WHERE id_joueur = @idJoueur AND id_competition = @idCompetition AND id_phase = @idPhase " +
                    "AND type = @type", maCo.Item1))
                {

                    cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32)
                    {
                        Value = stats.IdJoueur
                    });

                    cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32)
                    {
                        Value = stats.IdCompetition
                    });

                    cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32)
                    {
                        Value = stats.IdPhase
                    });

                    cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32)
                    {
                        Value = stats.TypeRecord
                    });

                    cmd.ExecuteNonQuery();
                }


                if (maCo.Item2 == true)
                {
                    maCo.Item1.Close();
                }
            }
            catch (Exception ee)
            {
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Supprime tous les records
        /// </summary>
        public static void SupprimerTousLesRecords()
        {
            try
            {
                DatabaseInfos maCo = Connexion_Bdd.getCurrentSQLiteConnection();

                // Has no WHERE clause: every row of DYN_record_joueur is removed, for all players,
                // competitions, phases and types.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_joueur", maCo.Item1))
                {
                    cmd.ExecuteNonQuery();
                }

                if (maCo.Item2 == true)
                {
                    maCo.Item1.Close();
                }
            }
            catch (Exception ee)
            {
                // The exception is logged and swallowed, so the caller gets no sign that the table
                // may still hold rows.
                Monitoring.Exception(ee, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
    }
}
