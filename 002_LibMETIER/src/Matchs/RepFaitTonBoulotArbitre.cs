/*
 * Specialises RepFaitTonBoulot to carry an ArbitreMatch, stored by the constructor in
 * ArbitreTraite.
 */
namespace LibMETIER.Matchs
{
    using LibMETIER.Matchs.Joue.Arbitres;

    public class RepFaitTonBoulotArbitre : RepFaitTonBoulot
    {
        public ArbitreMatch ArbitreTraite { get; set; }

        public RepFaitTonBoulotArbitre(ArbitreMatch arbitre)
        {
            this.ArbitreTraite = arbitre;
        }
    }
}
