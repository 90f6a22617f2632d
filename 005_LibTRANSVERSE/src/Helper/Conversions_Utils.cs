namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Les conversions de valeurs que les services partagent
    /// </summary>
    public static class Conversions_Utils
    {
        /// <summary>
        /// La fraction { numérateur, dénominateur } réduite : { 6, 4 } donne { 3, 2 } ; un dénominateur nul la laisse telle quelle
        /// </summary>
        public static int[] Simplify(int[] fraction)
        {
            int a = System.Math.Abs(fraction[0]), b = System.Math.Abs(fraction[1]);
            if (b == 0)
                return fraction;
            while (b != 0)
            {
                int reste = a % b;
                a = b;
                b = reste;
            }
            return a <= 1 ? fraction : new int[] { fraction[0] / a, fraction[1] / a };
        }
    }
}
