/*
 * Specialises RepFaitTonBoulot to carry the JoueurMatchJoue given to the constructor, exposed as
 * JoueurTraite.
 */
namespace LibMETIER.Matchs
{
    using LibMETIER.Matchs.Joue;

    public class RepFaitTonBoulotJoueur : RepFaitTonBoulot
    {
        public JoueurMatchJoue JoueurTraite { get; set; }

        public RepFaitTonBoulotJoueur(JoueurMatchJoue _joueur)
        {
            this.JoueurTraite = _joueur;
        }
    }
}
