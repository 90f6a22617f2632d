/*
 * Stores a championship journal with its articles, and reads it back for a given date along with
 * the list of dates that have a journal. Saving inserts the journal, then each article with the
 * new journal id, then hands that article's interviews to Interview_DAO.RattacherALArticle.
 * Reading loads the journal, then its articles, then each article's interviews through
 * Interview_DAO.RechercherLesInterviewsDeLArticle. Exceptions are caught and logged, and
 * afterwards the connection is reset when the Item2 flag returned with it is set.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Journal;
using LibTRANSVERSE.Helper;

namespace LibDAO.Journals
{
	/// <summary>
	/// Les journaux des championnats (DYN_journal) et leurs articles (DYN_journal_article), qui rapportent des
	/// interviews (Interview_DAO)
	/// </summary>
	public class Journal_DAO
	{
		private const string nomClasse = "Journal_DAO";

		/// <summary>Enregistre un journal et ses articles ; chaque article rapporte ses interviews</summary>
		public static bool persisterJournal(Journal journal)
		{
			bool enregistre = false;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_journal (id_championnat, date) VALUES (@id_championnat, @date)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_championnat", journal.id_championnat);
					command.Parameters.AddWithValue("@date", DateMetier.RechercherNombreSecondesDansLaDate(journal.date));
					command.ExecuteNonQuery();
					// The new journal id is written back so the article rows can point to it.
					journal.id_journal = Convert.ToInt32(sqlDBInfos.Item1.LastInsertRowId);
				}
				foreach (Article article in journal.articles)
				{
					using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_journal_article (id_journal, type_article, id_titre, importance, info1, info2, info3, info4) "
						+ "VALUES (@id_journal, @type_article, @id_titre, @importance, @info1, @info2, @info3, @info4)", sqlDBInfos.Item1))
					{
						command.Parameters.AddWithValue("@id_journal", journal.id_journal);
						command.Parameters.AddWithValue("@type_article", article.type_article);
						command.Parameters.AddWithValue("@id_titre", article.id_titre);
						command.Parameters.AddWithValue("@importance", article.importance);
						command.Parameters.AddWithValue("@info1", article.info1);
						command.Parameters.AddWithValue("@info2", article.info2);
						command.Parameters.AddWithValue("@info3", article.info3);
						command.Parameters.AddWithValue("@info4", article.info4);
						command.ExecuteNonQuery();
						// The article id must exist before its interviews can be attached, so this
						// insert has to come first.
						article.id_article = Convert.ToInt32(sqlDBInfos.Item1.LastInsertRowId);
					}
					// RattacherALArticle catches and logs its own exceptions, so a failure there
					// does not stop this loop or change what this method returns.
					Interview_DAO.RattacherALArticle(article.interviews, article.id_article);
				}
				enregistre = true;
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("persisterJournal")); }
			return enregistre;
		}

		/// <summary>Recherche le journal d'un championnat à une date, ses articles du plus au moins important et leurs interviews (null s'il n'y en a pas)</summary>
		public static Journal recupererJournal(int id_championnat, DateTime date)
		{
			Journal journal = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Several journals may share a championship and date; ORDER BY id DESC LIMIT 1
				// picks the one inserted last.
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_journal WHERE id_championnat = @id_championnat AND date = @date ORDER BY id DESC LIMIT 1", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_championnat", id_championnat);
					command.Parameters.AddWithValue("@date", DateMetier.RechercherNombreSecondesDansLaDate(date));
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							journal = new Journal(reader);
						}
					}
				}
				// With no journal row, no articles are read and null is returned.
				if (journal != null)
				{
					// Articles of equal importance keep insertion order through the id tiebreak;
					// for example, importances 3, 5, 5 with ids 1, 2, 3 come back as ids 2, 3, 1.
					using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_journal_article WHERE id_journal = @id_journal ORDER BY importance DESC, id", sqlDBInfos.Item1))
					{
						command.Parameters.AddWithValue("@id_journal", journal.id_journal);
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								journal.articles.Add(new Article(reader));
							}
						}
					}
					foreach (Article article in journal.articles)
					{
						article.interviews.AddRange(Interview_DAO.RechercherLesInterviewsDeLArticle(article.id_article));
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("recupererJournal")); }
			// If an exception occurs after the journal row was read, the journal is returned with
			// whatever articles and interviews were loaded before it.
			return journal;
		}

		/// <summary>Recherche les dates des journaux d'un championnat, de la plus récente à la plus ancienne</summary>
		public static List<DateTime> recupererDatesJournal(int id_championnat)
		{
			List<DateTime> dates = new List<DateTime>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// DISTINCT lists each date once, even when several journals were saved for it.
				using (SQLiteCommand command = new SQLiteCommand("SELECT DISTINCT date FROM DYN_journal WHERE id_championnat = @id_championnat ORDER BY date DESC", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_championnat", id_championnat);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// The stored seconds count is read as an Int32 and turned back into a
							// DateTime by DateMetier.
							dates.Add(DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(reader["date"])));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("recupererDatesJournal")); }
			return dates;
		}
	}
}
