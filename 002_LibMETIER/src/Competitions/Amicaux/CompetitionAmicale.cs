using LibLOCA;

namespace LibMETIER.Competitions.Amicaux
{
    /// <summary>
    /// Les matchs amicaux (compétition 0, de type 2) ; un amical joué entre équipes d'une
    /// compétition en garde le pays, le sexe, la réputation, les règles et la simulation
    /// </summary>
    public class CompetitionAmicale : Competition
    {
        /// <summary>
        /// Le type des matchs amicaux (CalendrierMatch.Type_competition)
        /// </summary>
        public const byte TYPE_AMICAL = 2;

        public CompetitionAmicale()
        {
            _id = 0;
            _typeCompetition = TYPE_AMICAL;
            _nomCompetition = Localisation.GetStringFromResources("MATCH_AMICAL");
        }

        /// <summary>
        /// Un amical aux règles de cette compétition
        /// </summary>
        public CompetitionAmicale(Competition competition) : this()
        {
            if (competition == null)
                return;
            _championnatPays = competition.ChampionnatPays;
            _sexe = competition.Sexe;
            _reputation = competition.Reputation;
            _categorieAgeCalendrier = competition.CategorieAgeCalendrier;
            _regles = competition.Regles;
            _typeDeSimulation = competition.TypeDeSimulation;
        }
    }
}
