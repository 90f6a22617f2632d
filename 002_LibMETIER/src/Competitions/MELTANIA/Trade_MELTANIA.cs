namespace LibMETIER.Competitions.MELTANIA
{
    /// <summary>
    /// Un échange de joueurs entre équipes du championnat MELTANIA
    /// </summary>
    public class Trade_MELTANIA
    {
        /// <summary>
        /// Le besoin en joueur de l'équipe auquel l'échange répond
        /// </summary>
        public int IdBesoin { get; set; }
    }
}
