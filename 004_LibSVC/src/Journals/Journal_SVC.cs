/*
 * Creates and stores a press edition for a championship. creerJournal groups by match the
 * match-type interviews from the seven days before the given date. Each group becomes an article
 * whose title depends on the final score gap, and the edition is persisted through Journal_DAO.
 * The other public methods pass straight through to the DAO, and recupererIdentifiantVariable is
 * the placeholder resolver handed to InterviewUtils_SVC for the titles.
 */
using LibCONSTANTES;
using LibCONSTANTES.Interviews;
using LibDAO.Journals;
using LibMETIER.Calendrier;
using LibMETIER.Journal;
using LibMETIER.Matchs;
using LibSVC.Calendriers;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Journals
{
	public class Journal_SVC
	{
		private const string nomClasse = "Journal_SVC";

		public static bool persisterJournal(Journal journal)
		{
			return Journal_DAO.persisterJournal(journal);
		}

		public static Journal recupererJournal(int id_championnat, DateTime date)
		{
			return Journal_DAO.recupererJournal(id_championnat, date);
		}

		public static List<DateTime> recupererDatesJournal(int id_championnat)
		{
			return Journal_DAO.recupererDatesJournal(id_championnat);
		}

		/// <summary>
		/// Resolves title placeholders from parametres ordered as winning team, losing team,
		/// winning score, losing score. t1 and t2 give the teams, s1 and s2 the scores, and
		/// anything else gives 0.
		/// </summary>
		private static int recupererIdentifiantVariable(string lettre, int numero, int[] parametres)
		{
			try
			{
				int identifiant = 0;
				int equipeGagnante = parametres[0];
				int equipePerdante = parametres[1];
				int scoreGagnant = parametres[2];
				int scorePerdant = parametres[3];
				if (lettre == "t")
				{
					if (numero == 1)
					{
						identifiant = equipeGagnante;
					}
					else if (numero == 2)
					{
						identifiant = equipePerdante;
					}
				}
				else if (lettre == "s")
				{
					if (numero == 1)
					{
						identifiant = scoreGagnant;
					}
					else if (numero == 2)
					{
						identifiant = scorePerdant;
					}
				}
				return identifiant;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns true only if at least one article was built and the journal was saved. With no
		/// matching interviews in the window, nothing is persisted.
		/// </summary>
		public static bool creerJournal(DateTime date, int id_championnat)
		{
			string methode = MethodInfoHelper.GetCurrentMethod("creerJournal").ToString();
			try
			{
				Journal journal = new Journal();
				journal.id_championnat = id_championnat;
				journal.date = date;
				// The window runs from seven days before date up to date, with the bounds as the
				// interview service treats them. Only interview types listed for MATCH articles
				// are kept.
				Dictionary<int, List<Interview>> interviewsParMatch = Interview_SVC.recupererInterviewChampionnatEntreDeuxDates(date.AddDays(-7d), date, id_championnat)
					.Where(i => Interviews_CONSTANTES.TYPE_ARTICLE_INTERVIEW["MATCH"].Contains(i.type_interview))
					.GroupBy(i => i.id_match)
					.ToDictionary(g => g.Key, g => g.ToList());
				foreach (KeyValuePair<int, List<Interview>> interviewsMatch in interviewsParMatch)
				{
					Article article = new Article();
					int importance = 0;
					article.type_article = "MATCH";
					int[] identifiants = new int[4];
					CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(interviewsMatch.Value[0].id_interview);
					ResultatMatch resultat = null;
					if (interviewsMatch.Value.Count > 0)
					{
						if ((match = Calendrier_SVC.RechercherMatchParId(interviewsMatch.Value[0].id_match)) != null)
						{
							if ((resultat = Calendrier_SVC.RechercherResultatCompletMatch(interviewsMatch.Value[0].id_match)) != null)
							{
								int ecart = 0;
								try
								{
									ecart = Math.Abs(resultat.ScoreAway - resultat.ScoreHome);
								}
								catch (Exception ex)
								{
									Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("creerJournal"));
									return false;
								}
								string typeEcart = string.Empty;
								// The absolute score gap chooses the title family and the
								// importance: under 10 points gives 2, 10 to 24 gives 3, and 25 or
								// more gives 4. A 95–70 result has a gap of 25 and gets
								// GRAND_ECART.
								if (ecart < 10)
								{
									typeEcart = "PETIT_ECART";
									importance = 2;
								}
								else if (ecart >= 10 && ecart < 25)
								{
									typeEcart = "MOYEN_ECART";
									importance = 3;
								}
								else
								{
									typeEcart = "GRAND_ECART";
									importance = 4;
								}
								int nbTitre = Interviews_CONSTANTES.NB_TITRE_TYPE_ARTICLE["MATCH"][typeEcart];
								Tuple<string, string> titre = InterviewUtils_SVC.recupererRandomLibelleIdentifiant("PRESSE_TITRE_MATCH_" + typeEcart, nbTitre, "");
								article.id_titre = titre.Item2;
								article.importance = importance;
								// A tie counts the away team as the winner. The parameter order
								// must match recupererIdentifiantVariable, with the winner first.
								if (resultat.ScoreAway >= resultat.ScoreHome)
								{
									identifiants = InterviewUtils_SVC.recupererIdentifiantVariableTexte(titre.Item1, new int[] { match.EquipeAway, match.EquipeHome, resultat.ScoreAway, resultat.ScoreHome }, new InterviewUtils_SVC.recupererIdentifiantVariable(recupererIdentifiantVariable));
								}
								else
								{
									identifiants = InterviewUtils_SVC.recupererIdentifiantVariableTexte(titre.Item1, new int[] { match.EquipeHome, match.EquipeAway, resultat.ScoreHome, resultat.ScoreAway }, new InterviewUtils_SVC.recupererIdentifiantVariable(recupererIdentifiantVariable));
								}
								article.info1 = identifiants[0];
								article.info2 = identifiants[1];
								article.info3 = identifiants[2];
								article.info4 = identifiants[3];
							}
						}
					}
					// Interviews are attached even when the match or its result was not found,
					// which leaves that article with importance 0 and no title.
					foreach (Interview interview in interviewsMatch.Value)
					{
						article.interviews.Add(interview);
					}
					journal.articles.Add(article);
				}
				if (journal.articles.Count > 0)
				{
					return persisterJournal(journal);
				}
				return false;
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, methode);
				return false;
			}
		}
	}
}
