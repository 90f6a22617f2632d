
/*
 * A mutable pair of a byte position and a double average, both set by the constructor.
 */
namespace LibMETIER.Joueurs
{
    public class TupleAverageAttribute
    {
        public byte Item1 { get; set; }
        public double Item2 { get; set; }

        public TupleAverageAttribute(byte position, double valueAverage)
        {
            this.Item1 = position;
            this.Item2 = valueAverage;
        }
    }
}
