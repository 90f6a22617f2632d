using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler run the day after a playoff game: Arg_id4 is the game, whose series is checked and advanced.
    /// </summary>
    public class VerifierPlayoff : LibMETIER.Evenements.FonctionEvenement
    {
        public VerifierPlayoff()
        {
            this.Nom = "verifyplayoff";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Competitions.Competitions_SVC.AvancerVirerPlayoff(req.Evenement.Arg_id4);
            return rep;
        }
    }
}
