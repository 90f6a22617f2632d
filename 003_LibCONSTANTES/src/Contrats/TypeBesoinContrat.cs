namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Comment une équipe veut combler un besoin (le type d'un BesoinJoueurEquipe)
    /// </summary>
    public class TypeBesoinContrat
    {
        /// <summary>Par un contrat proposé à un joueur</summary>
        public const byte CONTRAT = 0;
        /// <summary>Par un échange de joueurs avec une autre équipe</summary>
        public const byte TRADE = 1;
    }
}
