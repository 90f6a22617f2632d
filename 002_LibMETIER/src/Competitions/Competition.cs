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
        /// Les règles de la compétition : durée des matchs, phases, montées et descentes ...
        /// </summary>
        public ReglesCompetition Regles
        {
            get { return _regles; }
            set { _regles = value; }
        }
    }
}
