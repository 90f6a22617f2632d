using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that registers the players entering the draft of the competition given by Arg_id.
    /// </summary>
    public class GenererJoueursInscritsALaDraft : LibMETIER.Evenements.FonctionEvenement
    {
        public GenererJoueursInscritsALaDraft()
        {
            this.Nom = "GenererJoueursInscritsALaDraft";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Competitions.Clubs.Drafts_SVC.GenererJoueursInscritsALaDraft(req.Evenement.Arg_id);
            return rep;
        }
    }
}
