namespace LibCONSTANTES.Types
{
    /// <summary>
    /// Les phases qu'une règle de montée ou de descente vise par leur ordre
    /// </summary>
    public static class TypeClassement
    {
        /// <summary>La saison régulière, la première phase</summary>
        public const byte ClassementRegulier = 0;
    }
}
