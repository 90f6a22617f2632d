namespace LibMETIER
{
    /// <summary>
    /// Comment les équipes d'une phase par poules sont réparties dans les poules (type_repartition) ;
    /// 1 est le tirage au sort d'une phase à élimination (TypesConfigPhase.Aleatoire)
    /// </summary>
    public enum RepartitionType : byte
    {
        /// <summary>Selon l'ordre des équipes qualifiées</summary>
        Default = 0,
        /// <summary>Par régions, les équipes proches dans la même poule</summary>
        Geographie = 2
    }
}
