using LibCONSTANTES.Equipes;

namespace LibMETIER.Evenements.Enumeration
{
    /// <summary>
    /// Le genre des opérations bancaires que font les événements de la saison
    /// </summary>
    public enum BudgetGenre : byte
    {
        /// <summary>
        /// Les primes du titre de champion, une prime de résultat sportif
        /// </summary>
        PrimeVictoireChampionnat = Banque_CONSTANTES.TYPE_TRANSAC_PRIME_RESULTAT
    }
}
