/*
 * Stores post-match interviews with their question and answer rows, and reads them back either by
 * championship and date window or by the article that reports them. An interview is first inserted
 * with id_article 0, and the id SQLite assigns is written back into the object. That id lets the
 * question rows refer to the interview and lets RattacherALArticle later point it at an article.
 * Every method catches exceptions and logs them through Monitoring instead of throwing, so callers
 * get false, an empty or partly filled list, or nothing. After the work, the connection is reset
 * when the Item2 flag returned with it is set.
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
	/// Les interviews d'après-match (DYN_interview) et leurs questions (DYN_interview_question)
	/// </summary>
	public class Interview_DAO
	{
		private const string nomClasse = "Interview_DAO";

		/// <summary>Enregistre une interview et ses questions ; elle reçoit son identifiant</summary>
		public static bool persisterInterview(Interview interview)
		{
			bool enregistree = false;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// id_article starts at 0; the interview belongs to no article until
				// RattacherALArticle sets it.
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_interview (id_article, type_interview, id_match, id_joueur, id_coach, id_titre_interview, date, info1, info2, info3, info4) "
					+ "VALUES (0, @type_interview, @id_match, @id_joueur, @id_coach, @id_titre_interview, @date, @info1, @info2, @info3, @info4)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@type_interview", interview.type_interview);
					command.Parameters.AddWithValue("@id_match", interview.id_match);
					command.Parameters.AddWithValue("@id_joueur", interview.id_joueur);
					command.Parameters.AddWithValue("@id_coach", interview.id_coach);
					command.Parameters.AddWithValue("@id_titre_interview", interview.id_titre_interview);
					command.Parameters.AddWithValue("@date", DateMetier.RechercherNombreSecondesDansLaDate(interview.date));
					command.Parameters.AddWithValue("@info1", interview.info1);
					command.Parameters.AddWithValue("@info2", interview.info2);
					command.Parameters.AddWithValue("@info3", interview.info3);
					command.Parameters.AddWithValue("@info4", interview.info4);
					command.ExecuteNonQuery();
					// LastInsertRowId is read on the same connection right after this insert and
					// before any other, so it is this interview's id; the question rows below
					// depend on it.
					interview.id_interview = Convert.ToInt32(sqlDBInfos.Item1.LastInsertRowId);
				}
				// Each question becomes its own row keyed by the new interview id; with an empty
				// list, the interview is stored alone.
				foreach (QuestionReponse question in interview.questions)
				{
					using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_interview_question (id_interview, id_question, id_reponse, info1, info2, info3, info4) "
						+ "VALUES (@id_interview, @id_question, @id_reponse, @info1, @info2, @info3, @info4)", sqlDBInfos.Item1))
					{
						command.Parameters.AddWithValue("@id_interview", interview.id_interview);
						command.Parameters.AddWithValue("@id_question", question.id_question);
						command.Parameters.AddWithValue("@id_reponse", question.id_reponse);
						command.Parameters.AddWithValue("@info1", question.info1);
						command.Parameters.AddWithValue("@info2", question.info2);
						command.Parameters.AddWithValue("@info3", question.info3);
						command.Parameters.AddWithValue("@info4", question.info4);
						command.ExecuteNonQuery();
					}
				}
				// Reached only if every insert succeeded; an exception jumps to the catch, skips
				// the reset and leaves the result false.
				enregistree = true;
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("persisterInterview")); }
			return enregistree;
		}

		/// <summary>Recherche les interviews des matchs d'un championnat joués après debut et jusqu'à fin comprise, avec leurs questions
		/// (le journal du dimanche lit les sept jours qui finissent ce dimanche : un match n'est que dans un journal)</summary>
		public static List<Interview> recupererInterviewChampionnatEntreDeuxDates(DateTime debut, DateTime fin, int id_championnat)
		{
			// The join keeps only interviews whose match belongs to this competition in
			// DYN_calendrier. The window is open at the start and closed at the end: with debut
			// 100 and fin 700 in seconds, an interview dated 100 is left out, while ones dated 101
			// and 700 are kept.
			return RechercherInterviews("SELECT i.* FROM DYN_interview i JOIN DYN_calendrier c ON c.match_id = i.id_match "
				+ "WHERE c.id_competition = @id_championnat AND i.date > @debut AND i.date <= @fin ORDER BY i.date, i.id", "recupererInterviewChampionnatEntreDeuxDates",
				new SQLiteParameter("@id_championnat", id_championnat), new SQLiteParameter("@debut", DateMetier.RechercherNombreSecondesDansLaDate(debut)),
				new SQLiteParameter("@fin", DateMetier.RechercherNombreSecondesDansLaDate(fin)));
		}

		/// <summary>Recherche les interviews que rapporte un article, avec leurs questions</summary>
		public static List<Interview> RechercherLesInterviewsDeLArticle(int id_article)
		{
			return RechercherInterviews("SELECT * FROM DYN_interview WHERE id_article = @id_article ORDER BY id", "RechercherLesInterviewsDeLArticle", new SQLiteParameter("@id_article", id_article));
		}

		/// <summary>Un article rapporte ces interviews</summary>
		public static void RattacherALArticle(List<Interview> interviews, int id_article)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				foreach (Interview interview in interviews)
				{
					// One UPDATE per interview, matched on id_interview, so the interviews must
					// already be stored; an empty list changes nothing.
					using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_interview SET id_article = @id_article WHERE id = @id", sqlDBInfos.Item1))
					{
						command.Parameters.AddWithValue("@id_article", id_article);
						command.Parameters.AddWithValue("@id", interview.id_interview);
						command.ExecuteNonQuery();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RattacherALArticle")); }
		}

		/// <summary>
		/// Runs the given interview query, then loads each interview's questions with one more
		/// query per interview; methode only names the caller in a logged exception.
		/// </summary>
		private static List<Interview> RechercherInterviews(string requete, string methode, params SQLiteParameter[] parametres)
		{
			List<Interview> interviews = new List<Interview>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					command.Parameters.AddRange(parametres);
					// All interviews are read and this reader is disposed before the question
					// queries start, so only one reader is open at a time.
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							interviews.Add(new Interview(reader));
						}
					}
				}
				foreach (Interview interview in interviews)
				{
					// Ordering by rowid returns the questions in the order persisterInterview
					// inserted them.
					using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_interview_question WHERE id_interview = @id_interview ORDER BY rowid", sqlDBInfos.Item1))
					{
						command.Parameters.AddWithValue("@id_interview", interview.id_interview);
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								interview.questions.Add(new QuestionReponse(reader));
							}
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(methode)); }
			// After an exception, the list holds whatever was read before it, possibly including
			// interviews that lack some of their questions.
			return interviews;
		}
	}
}
