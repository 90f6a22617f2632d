using LibMETIER.Calendrier;

namespace LibMETIER.Matchs
{
    /// <summary>
    /// Un match du calendrier et son résultat, par exemple ceux qui se jouent en même temps que
    /// le match en cours.
    /// </summary>
    public class TupleGameAndResult
    {
        public CalendrierMatch Item1 { get; }
        public ResultatMatch Item2 { get; }

        public TupleGameAndResult(CalendrierMatch match, ResultatMatch resultat)
        {
            Item1 = match;
            Item2 = resultat;
        }
    }
}
