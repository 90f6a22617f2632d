using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that holds the real draft of the competition given by Arg_id.
    /// </summary>
    public class SimulerLaDraft : LibMETIER.Evenements.FonctionEvenement
    {
        public SimulerLaDraft()
        {
            this.Nom = "SimulerLaDraft";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Competitions.Clubs.Drafts_SVC.SimulerLaDraft(LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id));
            return rep;
        }
    }
}
