using LibCONSTANTES;
using LibCONSTANTES.Interviews;
using LibLOCA;
using LibMETIER.Joueurs;
using LibMETIER.Journal;
using LibMETIER.Calendrier;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Journals;
using LibTRANSVERSE.Helper;
using System;

namespace LibDOMAINES.Interviews
{
    /// <summary>
    /// Builds a post-match coach interview: picks question indices, draws a random localized answer
    /// for each, resolves the team, coach and league ids that the texts mention, and saves it all
    /// to the Journal.
    /// </summary>
    class InterviewApresMatchCoach_SVC
    {
        /// <summary>
        /// Méthode récupérant l'identifiant adéquat pour une variable donnée
        /// </summary>
        /// <param name="lettre">La lettre de la variable</param>
        /// <param name="numero">Le numéro de la variable</param>
        /// <param name="parametres">Les paramètres utiles pour la méthode</param>
        /// <returns>L'identifiant recherché, 0 si pas trouvé</returns>
        static int recupererIdentifiantVariableInterview(string lettre, int numero, int[] parametres)
        {
            // Any failure, including a missing match or a short parametres array, yields 0, the
            // same value as an unknown variable.
            try
            {
                int resultat = 0;//Variable de retour

                // parametres must hold at least { id_coach, id_match } in that order, as built by
                // both callers.
                int idCoach = parametres[0];

                int idMatch = parametres[1];

                if (lettre == "t")//Pour une équipe
                {
                    if (numero == 1)//numéro 1 => l'équipe du coach
                    {
                        resultat = Coachs_SVC.RechercherEquipeIdCoach(idCoach, false);
                    }
                    else if (numero == 2)//numéro 2 => l'équipe adverse
                    {
                        int idEquipe = Coachs_SVC.RechercherEquipeIdCoach(idCoach, false);

                        CalendrierMatch cal = Calendrier_SVC.RechercherMatchParId(idMatch);

                        int idAway = cal.EquipeAway;

                        int idHome = cal.EquipeHome;

                        // The opponent is whichever side is not the coach's team; if the coach's
                        // team is in neither slot, the away team is returned.
                        if (idAway == idEquipe)
                        {
                            resultat = idHome;
                        }
                        else
                        {
                            resultat = idAway;
                        }
                    }
                }
                else if (lettre == "k")//Pour un coach
                {
                    if (numero == 1)//Numéro 1 => le coach principal
                    {
                        resultat = idCoach;
                    }
                    else if (numero == 2)//Numéro 2 => le coach adverse
                    {
                        int idEquipe = Coachs_SVC.RechercherEquipeIdCoach(idCoach, false);

                        CalendrierMatch cal = Calendrier_SVC.RechercherMatchParId(idMatch);

                        int idAway = cal.EquipeAway;

                        int idHome = cal.EquipeHome;

                        int idOpposant;
                        // Same opponent rule as for "t" number 2, then the opponent team is mapped
                        // to its coach.
                        if(idAway == idEquipe)
                        {
                            idOpposant = idHome;
                        }
                        else
                        {
                            idOpposant = idAway;
                        }

                        resultat = Coachs_SVC.RechercherCoachIdEquipe(idOpposant);
                    }
                }
                else if (lettre == "c")//Pour un championnat
                {
                    if (numero == 1)//Numéro 1 => le championnat du coach
                    {
                        resultat = Coachs_SVC.RechercherChampionnatCoach(idCoach, false);
                    }
                }

                // Any letter or number not handled above falls through as 0.
                return resultat;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Méthode d'encapsulation des traitements des questions-réponses
        /// </summary>
        /// <param name="typeInterview">Le type d'interview</param>
        /// <param name="indiceQuestion">L'indice de la quesiton</param>
        /// <param name="sexeCoach">Le sexe du coach</param>
        /// <param name="id_coach">L'identifiant du coach</param>
        /// <param name="id_match">L'identifiant du match associé</param>
        /// <returns>La question-réponse, null en cas d'erreur</returns>
        static QuestionReponse traitementQuestionReponses(string typeInterview, int indiceQuestion, string sexeCoach, int id_coach, int id_match)
        {
            string nomMethode = MethodInfoHelper.GetCurrentMethod("traitementQuestionReponses").ToString();//Affichage de la méthode en cours
            try
            {
            // The resource key without the sex suffix is also the prefix of the answer keys, e.g.
            // "INTERVIEW_X_QUESTION2" gives answers under "INTERVIEW_X_QUESTION2_REPONSE".
            string idVariableQuestion = String.Format("INTERVIEW_{0}_QUESTION{1}", typeInterview, indiceQuestion);//Traitement de l'identifiant de la question (pour vérifier dans l'accès aux ressources)

            // The sex letter is appended only for the question text and its stored id, e.g.
            // "INTERVIEW_X_QUESTION2F".
            string idVariableQuestionSexe = String.Format("{0}{1}", idVariableQuestion, sexeCoach);//L'identifiant de la question avec le sexe en plus
                QuestionReponse question = new QuestionReponse();
            question.id_question = idVariableQuestionSexe;//Persistance de l'identifiant de la question dans le Journal

            string libelleQuestion = Localisation.GetStringFromResources(idVariableQuestion + sexeCoach);//Récupérer la question choisie pour l'interview (par accès aux ressources)
            
            if (libelleQuestion == null)//Rencontre d'un null
            {
                    InterviewUtils_SVC.erreurVariable(idVariableQuestion + sexeCoach, nomMethode);
                    return null;
            }                        

            // Indexed by question number, so indiceQuestion must lie within the array for this
            // interview type or the exception handler returns null.
            int nbReponsePossible = Interviews_CONSTANTES.NB_REPONSE_QUESTION_TYPE_INTERVIEW[typeInterview][indiceQuestion];//Récupérer le nombre de réponses possibles à une question

            if (nbReponsePossible == -1)
            {
                Monitoring.Error(String.Format("Le nombre de réponse n'a pas été trouvé pour l'interview de type {0} et pour la question numéro {1}", typeInterview, indiceQuestion), nomMethode);
                return null;
            }

            // Item1 is the chosen answer text and Item2 its identifier; only the identifier is
            // stored, so the text is rebuilt from resources when read.
            Tuple<string, string> tupleLibelleIndice = InterviewUtils_SVC.recupererRandomLibelleIdentifiant(idVariableQuestion + "_REPONSE", nbReponsePossible, sexeCoach);//Récupérer un random pour la réponse

            question.id_reponse = tupleLibelleIndice.Item2;//Persistance de l'indice de la réponse dans le Journal

            //Récupération des 4 variables possibles dans la question
            int[] tabIdentifiants = InterviewUtils_SVC.recupererIdentifiantVariableTexte(String.Format("{0}.{1}", libelleQuestion, tupleLibelleIndice.Item1), new int[] { id_coach, id_match}, InterviewApresMatchCoach_SVC.recupererIdentifiantVariableInterview);

            question.info1 = tabIdentifiants[0];
            question.info2 = tabIdentifiants[1];
            question.info3 = tabIdentifiants[2];
            question.info4 = tabIdentifiants[3];

                return question;
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, nomMethode);
                return null;
            }
        }

        /// <summary>
        /// Méthode permettant de créer une interview pour un coach
        /// </summary>
        /// <param name="type_interview">Le type d'interview à faire</param>
        /// <param name="id_coach">L'identifiant du coach</param>
        /// <param name="id_match">L'identifiant du match associé</param>
        /// <returns>true si créer, false si pas créer</returns>
        public static bool creerInterviewCoach(string type_interview, DateTime date, int id_coach, int id_match)
        {
            string nomMethode = MethodInfoHelper.GetCurrentMethod("creerInterviewCoach").ToString();//Affichage de la méthode en cours
            try
            {
                // Any sex code other than 1, including an unknown coach, falls back to "M".
                string sexeCoach = "M";

                switch (Coachs_SVC.RechercherSexeCoach(id_coach, false))
                {
                    case 1:
                        sexeCoach = "F";
                        break;
                }

            // Both counts come from the same type-keyed tables; an unknown type raises and ends in
            // false through the catch.
            int nbQuestions = Interviews_CONSTANTES.NB_QUESTION_INTERVIEW[type_interview];//Récupérer le nombre de questions à poser pour l'interview choisie

            if (nbQuestions == -1)
            {
                return false;
            }

            int nbQuestionsPossibles = Interviews_CONSTANTES.NB_REPONSE_QUESTION_TYPE_INTERVIEW[type_interview].Length;//Récupérer le nombre de questions possibles pour l'interview choisie

            if (nbQuestionsPossibles == -1)
            {
                return false;
            }

            Interview interview = new Interview();//Préparation de l'interview pour le Journal

            interview.date = date;

            interview.id_match = id_match;

            interview.id_coach = id_coach;

            interview.type_interview = type_interview;

            // Fewer questions than available: a random subset of indices is drawn. Equal: every
            // question is asked in order 0..n-1. More: the interview cannot be filled.
            if (nbQuestions < nbQuestionsPossibles)//S'il y a plus de question possible que de question pour l'interview
            {
                int[] tabIndiceQuestion = InterviewUtils_SVC.getTabIntRandomInterview(nbQuestionsPossibles, nbQuestions);//Récupérer les indices de la question

                for (int i = 0; i < tabIndiceQuestion.Length; i++)//Boucle pour chaque question
                {
                    QuestionReponse question = InterviewApresMatchCoach_SVC.traitementQuestionReponses(type_interview, tabIndiceQuestion[i], sexeCoach, id_coach, id_match);

                    if (question != null)
                    {
                        interview.questions.Add(question);
                    }
                    else//Sinon on a un souci dans les traitements
                    {
                        // One failing question abandons the whole interview, so nothing partial is
                        // persisted.
                        return false;
                    }
                }
            }
            else if(nbQuestions == nbQuestionsPossibles)//S'il y a autant de question possible que de question pour l'interview
            {
                for(int i = 0; i < nbQuestionsPossibles; i++)
                {
                    //i = numéro de la question prise
                    QuestionReponse question = InterviewApresMatchCoach_SVC.traitementQuestionReponses(type_interview, i, sexeCoach, id_coach, id_match);

                    if (question != null)
                    {
                        interview.questions.Add(question);
                    }
                    else//Sinon on a un souci dans les traitements
                    {
                        return false;
                    }
                }
            }
            else//S'il y a plus de question que de question possible
            {
                Monitoring.Error(String.Format("Il n'y a pas assez de question pour remplir l'interview de type {0}.", type_interview), nomMethode);
                return false;
            }

            //Création du titre de l'interview
            string titreInterview = Localisation.GetStringFromResources(InterviewApresMatchCoach_SVC.id_titre_interview);//Récupérer le titre de l'interview choisie (par accès aux ressources)

            if (titreInterview == null)//Rencontre d'un null
            {
                InterviewUtils_SVC.erreurVariable(InterviewApresMatchCoach_SVC.id_titre_interview, nomMethode);
                return false;
            }

            //Récupération des 4 variables possibles dans le titre
            int[] tabIdentifiantsTitre = InterviewUtils_SVC.recupererIdentifiantVariableTexte(titreInterview, new int[] { id_coach, id_match }, InterviewApresMatchCoach_SVC.recupererIdentifiantVariableInterview);

            interview.id_titre_interview = InterviewApresMatchCoach_SVC.id_titre_interview;
            interview.info1 = tabIdentifiantsTitre[0];
            interview.info2 = tabIdentifiantsTitre[1];
            interview.info3 = tabIdentifiantsTitre[2];
            interview.info4 = tabIdentifiantsTitre[3];

            //Persistance de tout dans le Journal
            if (Interview_SVC.persisterInterview(interview))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
            catch(Exception e)
            {
                Monitoring.Exception(e, nomMethode);
                return false;
            }
        }

        /// <summary>
        /// Variables globales
        /// </summary>
        private static string id_titre_interview = "INTERVIEW_COACH_TITRE";
    }
}
