/*
 * Builds and saves a post-match interview for one player. creerInterviewJoueur picks the player's
 * gender suffix and chooses which question indices to ask from the counts in
 * Interviews_CONSTANTES. It then asks traitementQuestionReponses for each question, which draws a
 * random answer and stores the question and answer keys. Placeholders in the question, answer and
 * title texts become ids through InterviewUtils_SVC.recupererIdentifiantVariableTexte, which calls
 * back into recupererIdentifiantVariableInterview with the player id and the match id. The
 * interview is persisted only when every question and the title were built.
 */
using LibCONSTANTES;
using LibCONSTANTES.Interviews;
using LibDOMAINES.Interviews;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Joueurs;
using LibMETIER.Journal;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;

namespace LibSVC.Journals
{
	internal class InterviewApresMatchJoueur_SVC
	{
		/// <summary>
		/// Resource key of the title: it is looked up to read the title's placeholders and is also
		/// stored on the interview.
		/// </summary>
		private static string id_titre_interview = "INTERVIEW_JOUEUR_TITRE";

		/// <summary>
		/// Resolves one placeholder to an id, with parametres holding the player id at [0] and the
		/// match id at [1]. t1 is the player's team, t2 the opposing team, j1 the player, k1 the
		/// player's coach, k2 the opposing team's coach and c1 the player's championship. Any other
		/// combination yields 0, and an exception is logged and also yields 0.
		/// </summary>
		private static int recupererIdentifiantVariableInterview(string lettre, int numero, int[] parametres)
		{
			try
			{
				int identifiant = 0;
				int id_joueur = parametres[0];
				int id_match = parametres[1];
				if (lettre == "t")
				{
					if (numero == 1)
					{
						identifiant = Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);
					}
					else if (numero == 2)
					{
						int equipeJoueur = Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);
						CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(id_match);
						int equipeAway = match.EquipeAway;
						int equipeHome = match.EquipeHome;
						// The home team is the opponent only when the player's team plays away; if
						// it plays home, or matches neither side, the away team is returned.
						if (equipeAway == equipeJoueur)
						{
							identifiant = equipeHome;
						}
						else
						{
							identifiant = equipeAway;
						}
					}
				}
				else if (lettre == "j")
				{
					if (numero == 1)
					{
						identifiant = id_joueur;
					}
				}
				else if (lettre == "k")
				{
					if (numero == 1)
					{
						identifiant = Coachs_SVC.RechercherIdCoachJoueur(id_joueur);
					}
					else if (numero == 2)
					{
						int equipeJoueur = Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);
						CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(id_match);
						int equipeAdverse;
						int equipeAway = match.EquipeAway;
						int equipeHome = match.EquipeHome;
						if (equipeAway == equipeJoueur)
						{
							equipeAdverse = equipeHome;
						}
						else
						{
							equipeAdverse = equipeAway;
						}
						identifiant = Coachs_SVC.RechercherCoachIdEquipe(equipeAdverse);
					}
				}
				else if (lettre == "c" && numero == 1)
				{
					identifiant = Joueurs_SVC.RechercherChampionnatJoueur(id_joueur);
				}
				return identifiant;
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "InterviewApresMatchJoueur_DOMAINE > " + MethodInfoHelper.GetCurrentMethod("recupererIdentifiantVariableInterview"));
				return 0;
			}
		}

		/// <summary>
		/// Builds one question/answer pair. With JOUEUR_VICTOIRE, index 2 and suffix F, the
		/// question key is INTERVIEW_JOUEUR_VICTOIRE_QUESTION2F and the answer key is
		/// INTERVIEW_JOUEUR_VICTOIRE_QUESTION2_REPONSE0F up to REPONSE(n-1)F, where n is the answer
		/// count. A missing text or count, or any exception, returns null.
		/// </summary>
		private static QuestionReponse traitementQuestionReponses(string typeInterview, int indiceQuestion, string sexeJoueur, int id_joueur, int id_match)
		{
			string methode = MethodInfoHelper.GetCurrentMethod("traitementQuestionReponses").ToString();
			try
			{
				string idQuestion = string.Format("INTERVIEW_{0}_QUESTION{1}", typeInterview, indiceQuestion);
				string idQuestionSexe = string.Format("{0}{1}", idQuestion, sexeJoueur);
				QuestionReponse questionReponse = new QuestionReponse();
				questionReponse.id_question = idQuestionSexe;
				string libelleQuestion = Localisation.GetStringFromResources(idQuestion + sexeJoueur);
				if (libelleQuestion == null)
				{
					InterviewUtils_SVC.erreurVariable(idQuestion + sexeJoueur, methode);
					return null;
				}
				// The table holds -1 where the answer count of a question is unknown, and such a
				// question is refused.
				int nbReponse = Interviews_CONSTANTES.NB_REPONSE_QUESTION_TYPE_INTERVIEW[typeInterview][indiceQuestion];
				if (nbReponse == -1)
				{
					Monitoring.Error(string.Format("Le nombre de réponse n'a pas été trouvé pour l'interview de type {0} et pour la question numéro {1}", typeInterview, indiceQuestion), methode);
					return null;
				}
				// Item1 is the answer text and Item2 its resource key. If the result is null, the
				// next line throws, and the catch turns that into a null return.
				Tuple<string, string> reponse = InterviewUtils_SVC.recupererRandomLibelleIdentifiant(idQuestion + "_REPONSE", nbReponse, sexeJoueur);
				questionReponse.id_reponse = reponse.Item2;
				// The question and answer texts are joined so that their placeholders are numbered
				// together. If the question holds #j1 and the answer holds #t1 then #t2, info1 is
				// the player, info2 the player's team, info3 the opponent, and info4 stays 0.
				int[] identifiants = InterviewUtils_SVC.recupererIdentifiantVariableTexte(string.Format("{0}.{1}", libelleQuestion, reponse.Item1), new int[] { id_joueur, id_match }, new InterviewUtils_SVC.recupererIdentifiantVariable(recupererIdentifiantVariableInterview));
				questionReponse.info1 = identifiants[0];
				questionReponse.info2 = identifiants[1];
				questionReponse.info3 = identifiants[2];
				questionReponse.info4 = identifiants[3];
				return questionReponse;
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, methode);
				return null;
			}
		}

		/// <summary>
		/// Returns true only when the interview was persisted. A missing text, a failed question or
		/// an exception returns false, and nothing is saved, so no partial interview is stored.
		/// </summary>
		public static bool creerInterviewJoueur(string type_interview, DateTime date, int id_joueur, int id_match)
		{
			string methode = MethodInfoHelper.GetCurrentMethod("creerInterviewJoueur").ToString();
			try
			{
				string sexeJoueur = "M";
				// A sex value of 1 selects the F suffix on resource keys; every other value keeps
				// M.
				int? sexe = (int)Joueurs_SVC.RechercherSexeJoueur(id_joueur);
				if (sexe.HasValue && sexe.Value == 1)
				{
					sexeJoueur = "F";
				}
				int nbQuestion = Interviews_CONSTANTES.NB_QUESTION_INTERVIEW[type_interview];
				int nbQuestionDisponible = Interviews_CONSTANTES.NB_REPONSE_QUESTION_TYPE_INTERVIEW[type_interview].Length;
				Interview interview = new Interview();
				interview.date = date;
				interview.id_match = id_match;
				interview.id_joueur = id_joueur;
				interview.type_interview = type_interview;
				// With more questions available than asked, distinct indices are drawn at random,
				// for example 3 out of 5. With exactly as many, each question is asked in order.
				// With fewer, the interview cannot be filled.
				if (nbQuestion < nbQuestionDisponible)
				{
					int[] indicesQuestions = InterviewUtils_SVC.getTabIntRandomInterview(nbQuestionDisponible, nbQuestion);
					for (int indice = 0; indice < indicesQuestions.Length; indice++)
					{
						QuestionReponse questionReponse = traitementQuestionReponses(type_interview, indicesQuestions[indice], sexeJoueur, id_joueur, id_match);
						if (questionReponse != null)
						{
							interview.questions.Add(questionReponse);
						}
						else
						{
							return false;
						}
					}
				}
				else if (nbQuestion == nbQuestionDisponible)
				{
					for (int indice = 0; indice < nbQuestionDisponible; indice++)
					{
						QuestionReponse questionReponse = traitementQuestionReponses(type_interview, indice, sexeJoueur, id_joueur, id_match);
						if (questionReponse != null)
						{
							interview.questions.Add(questionReponse);
						}
						else
						{
							return false;
						}
					}
				}
				else
				{
					Monitoring.Error(string.Format("Il n'y a pas assez de question pour remplir l'interview de type {0}.", type_interview), methode);
					return false;
				}
				string titre = Localisation.GetStringFromResources(id_titre_interview);
				if (titre == null)
				{
					InterviewUtils_SVC.erreurVariable(id_titre_interview, methode);
					return false;
				}
				// The title's placeholders use the same resolver, so their ids land in the
				// interview's own info1 to info4.
				int[] identifiants = InterviewUtils_SVC.recupererIdentifiantVariableTexte(titre, new int[] { id_joueur, id_match }, new InterviewUtils_SVC.recupererIdentifiantVariable(recupererIdentifiantVariableInterview));
				interview.id_titre_interview = id_titre_interview;
				interview.info1 = identifiants[0];
				interview.info2 = identifiants[1];
				interview.info3 = identifiants[2];
				interview.info4 = identifiants[3];
				if (Interview_SVC.persisterInterview(interview))
				{
					return true;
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
