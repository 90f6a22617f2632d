namespace LibCONSTANTES.Parties
{
    /// <summary>
    /// Les versions du jeu et ce qu'elles activent
    /// </summary>
    public class Activations_CONSTANTES
    {
        /// <summary>
        /// Version du jeu : simplifiée par défaut, complète, ou l'édition DM 6 U17
        /// </summary>
        public enum TYPE_VERSION
        {
            SIMPLIFIE = 0,
            COMPLETE = 1,
            DM_6_U17 = 2
        }
    }
}
