namespace LibMEMOIRE.Options
{
    /// <summary>
    /// Les valeurs des options de la partie (Parameters)
    /// </summary>
    public class Options
    {
        /// <summary>
        /// Ordre des équipes dans l'affichage des matchs (Parameters.TYPE_AFFICHAGE_MATCHS) :
        /// domicile puis extérieur, ou l'inverse
        /// </summary>
        public static class AFFICHAGE_MATCHS
        {
            public const byte STANDARD = 0;
            public const byte INVERSE = 1;
        }
    }
}
