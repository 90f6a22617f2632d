using System.Collections.Generic;

namespace LibCONSTANTES.Interviews
{
    /// <summary>
    /// Les interviews d'après-match et les articles du journal : combien de questions chaque interview pose, combien
    /// de réponses chaque question a, combien de titres chaque article, et quelles interviews vont dans quel article.
    /// Les textes ont pour clés INTERVIEW_{type}_QUESTION{n}, INTERVIEW_{type}_QUESTION{n}_REPONSE{r} et
    /// PRESSE_TITRE_{article}_{ecart}{t}.
    /// </summary>
    public class Interviews_CONSTANTES
    {
        /// <summary>
        /// Le nombre de questions posées, par type d'interview
        /// </summary>
        public static readonly Dictionary<string, int> NB_QUESTION_INTERVIEW = new Dictionary<string, int>()
        {
            { "JOUEUR_VICTOIRE", 2 },
            { "JOUEUR_DEFAITE", 2 },
            { "COACH_VICTOIRE", 2 },
            { "COACH_DEFAITE", 2 }
        };

        /// <summary>
        /// Le nombre de réponses de chaque question, par type d'interview : autant d'entrées que de questions
        /// </summary>
        public static readonly Dictionary<string, int[]> NB_REPONSE_QUESTION_TYPE_INTERVIEW = new Dictionary<string, int[]>()
        {
            { "JOUEUR_VICTOIRE", new int[] { 3, 3, 3 } },
            { "JOUEUR_DEFAITE", new int[] { 3, 3, 3 } },
            { "COACH_VICTOIRE", new int[] { 3, 3, 3 } },
            { "COACH_DEFAITE", new int[] { 3, 3, 3 } }
        };

        /// <summary>
        /// Le nombre de titres, par type d'article et par écart au score
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, int>> NB_TITRE_TYPE_ARTICLE = new Dictionary<string, Dictionary<string, int>>()
        {
            { "MATCH", new Dictionary<string, int>() { { "PETIT_ECART", 3 }, { "MOYEN_ECART", 3 }, { "GRAND_ECART", 3 } } }
        };

        /// <summary>
        /// Les types d'interviews que rapporte chaque type d'article
        /// </summary>
        public static readonly Dictionary<string, List<string>> TYPE_ARTICLE_INTERVIEW = new Dictionary<string, List<string>>()
        {
            { "MATCH", new List<string>() { "JOUEUR_VICTOIRE", "JOUEUR_DEFAITE", "COACH_VICTOIRE", "COACH_DEFAITE" } }
        };
    }
}
