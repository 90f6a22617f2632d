namespace LibCONSTANTES.IHM
{
    public class Links_CONSTANTES
    {
        #region Hyperlink

        /// <summary>
        /// Indique qu'il ne s'agit pas d'un hyperlink
        /// </summary>
        public const byte TYPE_HYPERLINK_AUCUN = 0;
        /// <summary>
        /// The enum values name which text of an entity to render, while the byte constants below
        /// name which kind of entity the hyperlink targets; the two numberings are separate even
        /// though both start at 0.
        /// </summary>
        public enum TYPE_HYPERLINK { Default = 0, PlayerFullName = 1, PlayerShortName = 2, PlayerLastName = 3,
        TeamFullName = 4, TeamShortName = 5, TeamAbbreviation = 6,
        CoachFullName = 7, CoachShortName = 8, CoachLastName = 9,
        CompetitionFullName = 10, CompetitionAbbreviation = 11
        }

        /// <summary>
        /// Les hyperlink de type TYPE_HYPERLINK_JOUEUR pointent vers un CJoueur
        /// </summary>
        public const byte TYPE_HYPERLINK_JOUEUR = 1;

        /// <summary>
        /// Les hyperlink de type TYPE_HYPERLINK_EQUIPE pointent vers une CEquipe
        /// </summary>
        public const byte TYPE_HYPERLINK_EQUIPE = 2;

        /// <summary>
        /// Les hyperlink de type TYPE_HYPERLINK_COACH pointent vers un CCoach
        /// </summary>
        public const byte TYPE_HYPERLINK_COACH = 3;

        /// <summary>
        /// Les hyperlink de type TYPE_HYPERLINK_COMPETITION pointent vers une CCompetitionSaison
        /// </summary>
        public const byte TYPE_HYPERLINK_COMPETITION = 4;

        /// <summary>
        /// Les hyperlink de type TYPE_HYPERLINK_STATS pointent vers un StatsToDisplay
        /// </summary>
        public const byte TYPE_HYPERLINK_STATS = 5;

        /// <summary>
        /// Les hyperlink de type TYPE_HYPERLINK_COMPETITION_PHASE pointent vers une CCompetitionPhaseSaison
        /// </summary>
        public const byte TYPE_HYPERLINK_COMPETITION_PHASE = 6;

        #endregion
    }
}
