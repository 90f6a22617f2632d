namespace LibMETIER.Competitions
{
    /// <summary>
    /// Une compétition (championnat ou coupe de clubs, compétition de sélections) et ses règles
    /// </summary>
    public abstract class Competition
    {
        /// <summary>
        /// L'identifiant du championnat MELTANIA
        /// </summary>
        public const int Championnat_MELTANIA_ID = 44;
        /// <summary>
        /// La réputation d'une compétition va de 0 à REPUTATION_MAX
        /// </summary>
        public const byte REPUTATION_MAX = 100;

        protected int _id;
        protected string _nomCompetition;
        protected byte _typeCompetition;
        protected ReglesCompetition _regles;
        protected byte _typeDeSimulation;
        protected byte _reputation;
        protected byte _sexe;
        protected byte _categorieAgeCalendrier;

        protected Competition()
        {
            _nomCompetition = "";
            _regles = new ReglesCompetition();
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string NomCompetition
        {
            get { return _nomCompetition; }
            set { _nomCompetition = value; }
        }

        public byte TypeCompetition
        {
            get { return _typeCompetition; }
            set { _typeCompetition = value; }
        }

        /// <summary>
        /// Le prestige de la compétition, de 0 à REPUTATION_MAX
        /// </summary>
        public byte Reputation
        {
            get { return _reputation; }
            set { _reputation = value; }
        }

        /// <summary>
        /// Le sexe des joueurs de la compétition
        /// </summary>
        public byte Sexe
        {
            get { return _sexe; }
            set { _sexe = value; }
        }

        /// <summary>
        /// 0 pour une compétition de professionnels, 1 pour une compétition d'espoirs
        /// </summary>
        public byte CategorieAgeCalendrier
        {
            get { return _categorieAgeCalendrier; }
            set { _categorieAgeCalendrier = value; }
        }

        /// <summary>
        /// Comment la compétition se joue dans la partie : 0 si elle n'est pas jouable, sinon le type
        /// de simulation choisi (Competitions_SVC.TypesSimulationCompetition)
        /// </summary>
        public byte TypeDeSimulation
        {
            get { return _typeDeSimulation; }
            set { _typeDeSimulation = value; }
        }

        /// <summary>
        /// Les règles de la compétition : durée des matchs, phases, montées et descentes ...
        /// </summary>
        public ReglesCompetition Regles
        {
            get { return _regles; }
            set { _regles = value; }
        }
    }
}
