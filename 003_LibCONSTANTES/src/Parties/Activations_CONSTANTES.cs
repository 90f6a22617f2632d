namespace LibCONSTANTES.Parties
{
    /// <summary>
    /// Les versions du jeu qu'une activation peut ouvrir
    /// </summary>
    public class Activations_CONSTANTES
    {
        /// <summary>
        /// Le type de version : simplifiée (par défaut) ou l'édition DM_6_U17
        /// </summary>
        public enum TYPE_VERSION
        {
            SIMPLIFIE,
            DM_6_U17
        }
    }
}
