namespace LibSVC.Competitions.MELTANIA
{
    /// <summary>
    /// Les échanges de joueurs de la ligue MELTANIA
    /// </summary>
    public class Trade_MELTANIA_SVC
    {
        /// <summary>
        /// Où en est une équipe d'un échange (Trade_MELTANIA.Accepte_idt1) : 1 quand elle l'a choisi
        /// </summary>
        public enum StatusTrade : byte
        {
            Selectionne = 1
        }
    }
}
