/*
 * Player type for simulated matches: its constructor only forwards to JoueurMatch. It takes the
 * team id and role from the composition, and the competition and phase ids from the scheduled
 * game.
 */
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;

namespace LibMETIER.Matchs.Simule
{
    public class JoueurMatchSimule : JoueurMatch
    {
        public JoueurMatchSimule(Joueur _j, byte cinq, CompositionEquipe compoEquipe, CalendrierMatch game)
            : base(_j, compoEquipe.IdEquipe, game.IdCompetition, game.IdPhase, cinq, compoEquipe)
        {
        }
    }
}
