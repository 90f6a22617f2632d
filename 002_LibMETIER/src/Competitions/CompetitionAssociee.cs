/*
 * Holds an immutable link from a competition to a parent competition, tagged with an association
 * type; the constructor sets all three values once and the properties only read them.
 */
namespace LibMETIER.Competitions
{
    public class CompetitionAssociee
    {
        #region █████████  ATTRIBUTS  █████████

        private int _idCompetition;
        private int _idCompetitionParente;
        /// <summary>
        /// Kind of link, kept exactly as passed in.
        /// </summary>
        private byte _typeAssociation;
        #endregion

        public CompetitionAssociee(int id_Competition, int id_Competition_parente, byte type_association)
        {
            _idCompetition = id_Competition;
            _idCompetitionParente = id_Competition_parente;
            _typeAssociation = type_association;
        }

        #region █████████  ACCESSEURS  █████████

        public int IdCompetition

        {
            get { return _idCompetition; }
        }
        public int IdCompetitionParente
        {
            get { return _idCompetitionParente; }
        }

        public byte TypeAssociation
        {
            get { return _typeAssociation; }
        }


        #endregion
    }
}
