namespace LibCONSTANTES.Calendriers
{
    /// <summary>
    /// Comment les équipes d'une phase à élimination sont réparties dans le tableau (type_repartition)
    /// </summary>
    public static class TypesConfigPhase
    {
        /// <summary>Selon le tableau de la phase</summary>
        public const byte Tableau = 0;
        /// <summary>Par tirage au sort</summary>
        public const byte Aleatoire = 1;
    }
}
