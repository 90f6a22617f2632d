/*
 * Holds an integer x and y pair that only the constructor sets.
 */
namespace LibMETIER.Matchs.Joue
{
    public struct PositionCase
    {
        private int x;
        private int y;

        public PositionCase(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
