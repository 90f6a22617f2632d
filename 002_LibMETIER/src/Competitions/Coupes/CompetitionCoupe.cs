namespace LibMETIER.Competitions.Coupes
{
    /// <summary>
    /// La coupe nationale d'un pays pour un sexe (type 50), quand on ne la connaît que par son pays
    /// </summary>
    public class CompetitionCoupe : Competition
    {
        /// <summary>
        /// Le type des coupes nationales
        /// </summary>
        public const byte TYPE_COUPE = 50;

        public CompetitionCoupe(int pays_id, byte sexe)
        {
            _typeCompetition = TYPE_COUPE;
            _championnatPays = pays_id;
            _sexe = sexe;
        }
    }
}
