namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Les sexes des équipes qu'on recherche, en plus de ESexe
    /// </summary>
    public static class StatutClub
    {
        /// <summary>Les équipes des deux sexes</summary>
        public const byte Toutes = 100;
    }
}
